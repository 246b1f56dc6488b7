/*
 * Base for singleton components that show a sponsor-related sprite, loaded from Resources under
 * the subclass's Directory. A States value picks the name to load: the current sponsor from
 * SponsorManager or one of five fixed names. Each Show method sets the state and reloads at once.
 * Refresh is also subscribed to SponsorManager.OnSponsorReceived in Start and after every scene
 * load for which Scenes.IsWaiting is false, so a newly received sponsor redraws the Sponsor state.
 */
using UnityEngine;

public abstract class SponsorImage<T> : ManualSingleton<T> where T : SponsorImage<T>
{
    private enum States
    {
        Default, Sponsor, Draft, Team, Squad, Complete
    }

    protected abstract string Directory { get; }

    /// <summary>
    /// Starts in Sponsor, so the first Refresh loads SponsorManager's current name, which is
    /// DEFAULT until a status arrives.
    /// </summary>
    private States State = States.Sponsor;

    private void Start()
    {
        RegisterEvents();

        Refresh();
    }

    private void OnLevelWasLoaded(int level)
    {
        if (Scenes.IsWaiting(level))
        {
            return;
        }

        RegisterEvents();
    }

    private void RegisterEvents()
    {
        ManualSingleton<SponsorManager>.Instance.OnSponsorReceived += Refresh;
    }

    private void Refresh()
    {
        switch (State)
        {
            case States.Default:
                SetImage("DEFAULT");
                break;
            case States.Sponsor:
                SetImage(ManualSingleton<SponsorManager>.Instance.Sponsor);
                break;
            case States.Draft:
                SetImage("DRAFT");
                break;
            case States.Squad:
                SetImage("SQUAD");
                break;
            case States.Team:
                SetImage("TEAM");
                break;
            case States.Complete:
                SetImage("COMPLETE");
                break;
        }
    }

    public void ShowDefault()
    {
        State = States.Default;
        Refresh();
    }

    public void ShowSponsor()
    {
        State = States.Sponsor;
        Refresh();
    }

    public void ShowDraft()
    {
        State = States.Draft;
        Refresh();
    }

    public void ShowSquad()
    {
        State = States.Squad;
        Refresh();
    }

    public void ShowTeam()
    {
        State = States.Team;
        Refresh();
    }

    public void ShowComplete()
    {
        State = States.Complete;
        Refresh();
    }

    /// <summary>
    /// The name is appended to Directory; for SponsorLogo, DRAFT loads Sponsors/Logos/DRAFT.
    /// </summary>
    private void SetImage(string sponsor)
    {
        SetImage(Resources.Load<Sprite>(Directory + sponsor));
    }

    protected abstract void SetImage(Sprite sprite);
}
