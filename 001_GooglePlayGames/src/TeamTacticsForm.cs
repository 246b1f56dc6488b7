/*
 * A settings form for the selected team's six tactic choices. When playing, Start builds one enum
 * setting per tactic, fills them from the team, and fills them again on each SelectedGlobals
 * tactics update. The first Refresh that finds tactics hooks every setting's user-change event.
 * Each user change copies the current team tactics, overlays the six chosen values and submits the
 * result through ChangeTactics.
 */
using privivan.MatchSupport;
using System;
using System.Reflection;
using UnityEngine;

public class TeamTacticsForm : SettingsForm
{
    bool valuesLoaded;
    Setting Mentality;
    Setting PlayStyle;
    Setting PlayFocus;
    Setting Aggression;
    Setting Offside;
    Setting CounterAttack;

    void Start()
    {
        if (Application.isPlaying)
        {
            // GetSelected casts each chosen option index straight to its Tactics enum, so option
            // order decides the enum value. For example, index 1 on OFFSIDE becomes
            // Tactics.Offside value 1.
            Settings = new Setting[]
            {
                Mentality       = CreateNewSetting("MENTALITY",  SettingTypes.Enum, Enum.GetNames(typeof(Tactics.Mentality))),
                PlayStyle       = CreateNewSetting("PLAYSTYLE",  SettingTypes.Enum, Enum.GetNames(typeof(Tactics.PlayStyle))),
                PlayFocus       = CreateNewSetting("PLAYFOCUS",  SettingTypes.Enum, Enum.GetNames(typeof(Tactics.PlayFocus))),
                Aggression      = CreateNewSetting("AGGRESSION", SettingTypes.Enum, Enum.GetNames(typeof(Tactics.Aggression))),
                Offside         = CreateNewSetting("OFFSIDE", SettingTypes.Enum, "NOOFFSIDE", "PLAYOFFSIDE"),
                CounterAttack   = CreateNewSetting("COUNTERATTACK", SettingTypes.Enum, "NOCOUNTERATTACK", "PLAYCOUNTERATTACK"),
            };

            Refresh();
            ManualSingleton<SelectedGlobals>.Instance.OnTacticsUpdated += Refresh;
        }
    }

    public Tactics GetSelected(Tactics baseTactics)
    {
        var outcome = new Tactics();
        // Copies every public instance field from baseTactics, so fields the form does not edit
        // are carried over unchanged.
        foreach (var setting in typeof(Tactics).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            setting.SetValue(outcome, setting.GetValue(baseTactics));
        }

        outcome.mentality       = (Tactics.Mentality)   (int)((EnumInputSetting)Mentality.InputSetting).GetValue();
        outcome.playerStyle     = (Tactics.PlayStyle)   (int)((EnumInputSetting)PlayStyle.InputSetting).GetValue();
        outcome.playerFocus     = (Tactics.PlayFocus)   (int)((EnumInputSetting)PlayFocus.InputSetting).GetValue();
        outcome.aggression      = (Tactics.Aggression)  (int)((EnumInputSetting)Aggression.InputSetting).GetValue();
        outcome.offside         = (Tactics.Offside)     (int)((EnumInputSetting)Offside.InputSetting).GetValue();
        outcome.counterAttack   = (Tactics.CounterAttack)(int)((EnumInputSetting)CounterAttack.InputSetting).GetValue();

        return outcome;
    }

    void Refresh()
    {
        var team = ManualSingleton<SelectedGlobals>.Instance.Team;
        // Returns early until the team and its tactics are loaded, and no handlers are attached
        // before then.
        if (team == null)
            return;

        if (!team.TacticsAvailable)
            return;

        SetTactics(team.GetTactics());

        // Handlers are attached only once, because Refresh runs again on every tactics update.
        if (!valuesLoaded)
        {
            foreach (Setting setting in this.Settings)
            {
                ((EnumInputSetting)setting.InputSetting).OnUserChangedValue += OnUserChangedValue;
            }

            valuesLoaded = true;
        }
    }

    private void SetTactics(Tactics tactics)
    {
        SetEnumValue(Mentality, (int)tactics.mentality);
        SetEnumValue(PlayStyle, (int)tactics.playerStyle);
        SetEnumValue(PlayFocus, (int)tactics.playerFocus);
        SetEnumValue(Aggression, (int)tactics.aggression);

        SetEnumValue(Offside, (int)tactics.offside);
        SetEnumValue(CounterAttack, (int)tactics.counterAttack);
    }

    void SetEnumValue(Setting setting, int value)
    {
        ((EnumInputSetting)setting.InputSetting).SetValue(value);
    }
    
    void SetBoolValue(Setting setting, bool value)
    {
        ((BooleanInputSetting)setting.InputSetting).SetValue(value);
    }

    void OnUserChangedValue()
    {
        // During a match, when MatchGlobals exists, the match team's tactics are the base;
        // otherwise the active user team's tactics are.
        var tactics = ManualSingleton<MatchGlobals>.Instance != null ? ManualSingleton<SelectedGlobals>.Instance.Team.MatchTeam.teamTactics : ManualSingleton<SelectedGlobals>.Instance.Team.ActiveUserTeam.teamTactics;
        ManualSingleton<SelectedGlobals>.Instance.Team.ChangeTactics(GetSelected(tactics));
    }
}
