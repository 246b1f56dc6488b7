/*
 * Settings screen that binds the music and sound-effect toggles to AudioManager and the
 * measurement toggle to UnitsManager. Each change is applied to the manager, and the matching
 * label is then rebuilt from the manager's state: a localized ON or OFF for audio, and the
 * selected units' name in capitals for measurements.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour 
{
    public Toggle MusicToggle;
    public UIText UIMusicText;
    [SerializeField]
    private Text MusicText;
    public Toggle SoundEffectsToggle;
    public UIText UISoundEffectsText;
    [SerializeField]
    private Text SoundEffectsText;
    public Toggle MeasurementsToggle;
    public UIText UIMeasurementsText;
    [SerializeField]
    private Text MeasurementsText;
    
    private void Start() 
    {
        // Toggles get their state before listeners are added, so this first assignment does not
        // call back into AudioManager.
        MusicToggle.isOn = AutoSingleton<AudioManager>.Instance.IsMusicEnabled();
        SoundEffectsToggle.isOn = AutoSingleton<AudioManager>.Instance.IsEffectsEnabled();
        MusicToggle.onValueChanged.AddListener(ToggleMusic);
        SoundEffectsToggle.onValueChanged.AddListener(ToggleSoundEffects);
        MeasurementsToggle.onValueChanged.AddListener(ToggleMeasurements);
        RefreshMusicText();
        RefreshSoundEffectsText();
        RefreshMeasurementUnitsText();
    }
    
    public void ToggleMusic(bool isOn) 
    {
        AutoSingleton<AudioManager>.Instance.SetMusicEnabled(isOn);
        RefreshMusicText();
    }
    
    private void RefreshMusicText() 
    {
        // The label reads AudioManager's state rather than the toggle, so it shows what the
        // manager holds.
        if (AutoSingleton<AudioManager>.Instance.IsMusicEnabled())
            UIMusicText.text = Language.Get("BUTTON_ON");
        else
            UIMusicText.text = Language.Get("BUTTON_OFF");
    }
    
    public void ToggleSoundEffects(bool isOn) 
    {
        AutoSingleton<AudioManager>.Instance.SetEffectsEnabled(isOn);
        RefreshSoundEffectsText();
    }
    
    private void RefreshSoundEffectsText() 
    {
        if (AutoSingleton<AudioManager>.Instance.IsEffectsEnabled())
            UISoundEffectsText.text = Language.Get("BUTTON_ON");
        else
            UISoundEffectsText.text = Language.Get("BUTTON_OFF");
    }
    
    /// <summary>
    /// The bool is not read; each change moves to the next units in UnitsManager's cycle.
    /// </summary>
    public void ToggleMeasurements(bool isOn) 
    {
        CycleMeasurementUnits();
    }
    
    public void CycleMeasurementUnits() 
    {
        ManualSingleton<UnitsManager>.Instance.CycleSelectedUnits();
        RefreshMeasurementUnitsText();
    }

    private void RefreshMeasurementUnitsText() 
    {
        UIMeasurementsText.text = ManualSingleton<UnitsManager>.Instance.GetSelectedUnits().ToString().ToUpper();
    }
    
    /// <summary>
    /// Opens the page through Application.OpenURL, outside the game.
    /// </summary>
    public void ShowTermsAndConditions() 
    {
        Application.OpenURL("http://www.sportsapp.example/termsofservice");
    }
    
    public void ShowPrivacyPolicy() 
    {
        Application.OpenURL("http://www.sportsapp.example/privacypolicy");
    }
}
