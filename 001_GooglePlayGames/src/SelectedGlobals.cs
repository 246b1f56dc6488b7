/*
 * Holds the shared selection state for the team screens: the selected player card, the selected
 * player, the filter and the sort. It also holds the colour and sprite tables used to render
 * players. Each Select method stores its value and then raises its event. Loading a waiting scene
 * drops every subscriber of these events, while any other load re-registers clearing of the
 * selected card when a team is selected. The colour helpers map grades and fractions onto the
 * configured colour arrays.
 */
using System;
using privivan.MatchSupport;
using UnityEngine;
using static privivan.MatchSupport.MatchPlayer;
using UnityEngine.UI;
using static privivan.MatchSupport.Tactics;

public class SelectedGlobals : TeamLoader<SelectedGlobals>
{
    public static readonly Color Positive = new Color32(39, 206, 110, 255);
    public static readonly Color Negative = new Color32(247, 56, 65, 255);

    public Color GoalKeeperColor;
    public Color[] PositionColors;
    public Color[] HealthColors;
    public Color[] SuitabilityColors;

    public Sprite QualityEmpty;
    public Sprite[] QualityFull;
    public Sprite[] QualityHalf;
    public Sprite LegendIcon;
    public Sprite[] qualityIcons;
    public float[] qualityCenter;
    public Sprite DeltaArrowUp;
    public Sprite DeltaArrowDown;
    public Sprite DeltaArrowNoChange;
    
    private PlayerCard selectedPlayerPosition;
    public PlayerCard SelectedPlayerPosition { get { return selectedPlayerPosition; } }
    
    private Player selectedPlayer;
    public Player SelectedPlayer { get { return selectedPlayer; } }
    
    private LobbyFilter.FilterTypes selectedFilter = LobbyFilter.FilterTypes.CurrentPosition;
    public LobbyFilter.FilterTypes SelectedFilter { get { return selectedFilter; } }

    /// <summary>
    /// Reads the current comparison through the singleton at call time, so a later SelectPlayerSort
    /// takes effect without replacing this wrapper. Ties are broken by player id, so two players
    /// never compare equal unless their ids match.
    /// </summary>
    private Comparison<Player> selectedPlayerSortWrapper = (a, b) =>
    {
        int res = ManualSingleton<SelectedGlobals>.Instance.selectedPlayerSort(a, b);
        if(res == 0)
        {
            res = a.BasePlayer.id.CompareTo(b.BasePlayer.id);
        }
        return res;
    };

    /// <summary>
    /// The default order is by first name.
    /// </summary>
    private Comparison<Player> selectedPlayerSort = (a, b) => a.BasePlayer.firstName.CompareTo(b.BasePlayer.firstName);
    public Comparison<Player> SelectedPlayerSort { get { return selectedPlayerSortWrapper; } }

    /// <summary>
    /// Fired whenever an PlayerPositionSelected change has been detected
    /// </summary>
    public event Action OnPlayerPositionSelected;
    
    /// <summary>
    /// Fired whenever a Player change has been detected
    /// </summary>
    public event Action OnPlayerSelected;
    
    /// <summary>
    /// Fired whenever a Filter changes has been detected
    /// </summary>
    public event Action OnFilterSelected;

    /// <summary>
    /// Fired when the player starts dragging a player from a team
    /// </summary>
    public event Action<Team, Player> OnPlayerDragStart;
    
    /// <summary>
    /// Fired when the player ends dragging a player from a team
    /// </summary>
    public event Action<Team, Player> OnPlayerDragEnd;

    /// <summary>
    /// Fired when the drop target changes during dragging
    /// </summary>
    public event Action<Player, PlayerCard, PlayerCard> OnPlayerDropTargetChange;

    public void PlayerDragStart(Player player)
    {
        if (OnPlayerDragStart != null)
        {
            // The team is looked up from the player's team id, not passed in.
            OnPlayerDragStart(Team.GetByID(player.UserPlayer.teamID), player);
        }
    }

    public void PlayerDragEnd(Player player)
    {
        if (OnPlayerDragEnd != null)
        {
            OnPlayerDragEnd(Team.GetByID(player.UserPlayer.teamID), player);
        }
    }

    public void PlayerDropTargetChange(Player player, PlayerCard was, PlayerCard now)
    {
        if (OnPlayerDropTargetChange != null)
        {
            OnPlayerDropTargetChange(player, was, now);
        }
    }

    private void Start()
    {
        RegisterEvents();
    }
    
    protected override void OnLevelWasLoaded(int level)
    {
        base.OnLevelWasLoaded(level);

        if (Scenes.IsWaiting(level))
        {
            // Setting each event to null drops all subscribers left from the previous scene;
            // OnTeamSelected is not cleared here.
            OnPlayerPositionSelected = null;
            OnPlayerSelected = null;
            OnFilterSelected = null;
            OnPlayerDragStart = null;
            OnPlayerDragEnd = null;
            OnPlayerDropTargetChange = null;
        }
        else
        {
            // Inside Lobby
            RegisterEvents();
        }
    }

    private void RegisterEvents()
    {
        // Runs from Start and again after each non-waiting level load, adding the handler each
        // time it runs.
        OnTeamSelected += ClearSelectedPlayerPosition;
    }

    private void ClearSelectedPlayerPosition()
    {
        selectedPlayerPosition = null;
    }

    public void SelectPlayer(Player player, bool triggerOnPlayerSelected = true)
    {
        selectedPlayer = player;
        
        // No event is raised when the player is null or when the caller asks to skip it.
        if (triggerOnPlayerSelected && OnPlayerSelected != null && selectedPlayer != null)
        {
            OnPlayerSelected();
        }
    }
    
    public void SelectPlayerPosition(PlayerCard playerPosition)
    {
        selectedPlayerPosition = playerPosition;
        
        // Raised even for a null card, so listeners must handle a cleared selection.
        if (OnPlayerPositionSelected != null)
        {
            OnPlayerPositionSelected();
        }
    }
    
    public void SelectFilter(LobbyFilter.FilterTypes filter)
    {
        selectedFilter = filter;
        
        if (OnFilterSelected != null)
        {
            OnFilterSelected();
        }
    }

    public void SelectPlayerSort(Comparison<Player> comparison)
    {
        selectedPlayerSort = comparison;
    }

    public Color GetColorFromGrade(MatchFilterValue.FilterGrade grade)
    {
        int gradeInt = (int)grade;

        if (gradeInt >= HealthColors.Length)
        {
            return Color.black;
        }

        // The index is reversed. With 4 colours, grade 0 maps to index 3 and grade 3 to index 0;
        // grade 4 or above returns black.
        gradeInt = HealthColors.Length - 1 - gradeInt;

        return HealthColors[gradeInt];
    }
    
    // Returns colors given a 0-1 percentage value
    public Color GetColorFromPercentage(float percentage)
    {
        if (HealthColors.Length == 0)
        {
            return Color.black;
        }
        
        // Splits 0–1 into equal bands. With 4 colours: below 0.25 gives index 0, below 0.5 index
        // 1, below 0.75 index 2, and anything else, including 1 or more, the last colour.
        float divisor = 1.0f / HealthColors.Length;

        for (int i = 0; i < HealthColors.Length; i++)
        {
            if (percentage < (divisor * (i + 1)))
            {
                return HealthColors[i];
            }
        }
        
        return HealthColors[HealthColors.Length - 1];
    }

    public Color GetSuitabilityColor(float percentage)
    {
        if (SuitabilityColors.Length == 0)
        {
            return Color.black;
        }

        // Spreads all but the last colour over 0–0.6. With 4 colours the divisor is 0.2, so up to
        // 0.2 gives index 0, up to 0.4 index 1, up to 0.6 index 2, and higher the last. With one
        // colour the divisor is infinite and index 0 is always returned.
        float divisor = 0.6f / (SuitabilityColors.Length - 1);
            
        for (int i = 0; i < SuitabilityColors.Length; i++)
        {
            if (percentage <= (divisor * (i + 1)))
            {
                return SuitabilityColors[i];
            }
        }

        return SuitabilityColors[SuitabilityColors.Length - 1];
    }

	public Sprite GetLegendSprite()
	{
		return LegendIcon;
	}

	public Sprite GetQualitySprite(PlayerStarLevel level)
	{
		return qualityIcons[(int)level];
	}

	public float GetQualityCenter(PlayerStarLevel level)
	{
		return qualityCenter[(int)level];
	}

	public void SetPlayerQualityDisplay(float quality, Image[] images)
	{
		// The sprite tier comes from half the floored quality, clamped to each array. Example: 6.5
		// floors to 6 and gives tier 3; 7 (flooredQuality) yields 3 full images, a half image at
		// index 3, and empty images after it.
		int q = Mathf.FloorToInt(quality)/2;
		Sprite halfSprite = QualityHalf[Mathf.Clamp(q, 0, QualityHalf.Length - 1)];
		Sprite fullSprite = QualityFull[Mathf.Clamp(q, 0, QualityFull.Length - 1)];

		int flooredQuality = Mathf.FloorToInt(quality) + 1; // +1 makes it work even after 99% when we used it as a count to have 100% filled
		int full = flooredQuality/2;
		bool half = (flooredQuality % 2) == 1;

		for (int imageIndex = 0; imageIndex < images.Length; imageIndex ++)
		{
			if (imageIndex < full)
			{
				images[imageIndex].sprite = fullSprite;
			}
			else if (imageIndex == full && half != false)
			{
				images[imageIndex].sprite = halfSprite;
			}
			else
			{
				images[imageIndex].sprite = QualityEmpty;
			}
		}
	}
    
    public Color GetPositionColor(Tactics.PlayerPosition playerPosition)
    {
        // Positions outside the colour array, negative or too large, are drawn grey.
        if ((playerPosition < 0) || (playerPosition >= (Tactics.PlayerPosition)PositionColors.Length))
        {
            return Color.grey;
        }

        return PositionColors[(int)playerPosition];
    }
}
