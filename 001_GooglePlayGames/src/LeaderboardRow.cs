/*
 * One leaderboard row that either shows a user or acts as a loading spinner at the end of the
 * list. Set fills the position, avatar, rank, name and score. Spin shows the spinner and starts a
 * timer that asks Leaderboards for more results. OnClick opens the user dialog with a Team that is
 * filled afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using Tacticsoft;
using privivan.gameLobbyLib;

public class LeaderboardRow : TableViewCell
{
    public UIText position;
    public Avatar avatar;
    public UIText managerName;
    public UIText score;

    public TeamRank rank;

    public GameObject spinVis;
    public GameObject noSpinVis;

    float spinDuration = 0;

    User user;

    public void Spin()
    {
			SetSpin(true);
    }

    private void SetSpin(bool spin)
    {
        // A value of 0 means the timer is stopped; 0.01 starts it above zero so OnRenderObject
        // begins counting.
        spinDuration = !spin ? 0 : 0.01f;
        spinVis.SetActive(spin);
        noSpinVis.SetActive(!spin);
    }

    public void OnRenderObject()
    {
        if (spinDuration == 0f)
            return;

        if (spinDuration < 0.5f)
        {
            spinDuration += Time.deltaTime;
            // MoreResults runs only when the timer crosses 0.5, so each Spin calls it once; for
            // example 0.01 plus frame times reaching 0.51 triggers the call, and the timer then
            // stops counting.
            if (spinDuration >= 0.5f)
								AutoSingleton<Leaderboards>.Instance.MoreResults();
        }
    }

    public void Set(User user, int pos)
    {
        SetSpin(false);

        this.user = user;

        // Position text from the server takes priority; pos is used only when that text is empty.
        if (!string.IsNullOrEmpty(user.leaderboardPosition))
            position.text = user.leaderboardPosition;
        else
            position.text = pos.ToString();
				
				// For the local user, the display uses the GameGlobals LocalUser object, while the
				// field keeps the leaderboard entry stored above for OnClick.
				if ( user.id == ManualSingleton<GameGlobals>.Instance.LocalUser.id )
					user = ManualSingleton<GameGlobals>.Instance.LocalUser;
				
				avatar.Show(user, true);
        rank.Show(user);

        managerName.text = user.userName;
        score.text = user.leaderboardScore;
    }

    public void OnClick()
    {
			Team friendTeam = new Team();
			ManualSingleton<SelectedUserDialog>.Instance.Show( friendTeam, true ); 
				Team.GetTeam(user.id, friendTeam);
    }
}
