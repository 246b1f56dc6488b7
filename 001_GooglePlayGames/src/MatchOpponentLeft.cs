/*
 * Once the post-match outcome is ready, shows a connection-loss message when the opponent
 * disconnected, or a penalty shootout result when either team scored shootout goals; otherwise the
 * object is hidden. It does nothing if either team loader lacks match team data or the chosen team
 * has no user.
 */
using UnityEngine;
using privivan.MatchSupport;

public class MatchOpponentLeft : MonoBehaviour {

    public UIText message;
    public Team.Types TeamType = Team.Types.Local;

    // Use this for initialization
    void Start()
    {
        message.text = string.Empty;
        PostMatchNavigation.OnOutcomeReady(OnOutcomeReady);
    }

    void OnDestroy()
    {
        // Detaches the outcome handler when this object is destroyed.
        PostMatchNavigation.onOutcomeSafe -= OnOutcomeReady;
    }

    void OnOutcomeReady()
    {
        // won't exist when we quit
        if (!LocalTeamLoader.Instance.MatchTeamAvailable)
            return;
        if (!RemoteTeamLoader.Instance.MatchTeamAvailable)
            return;

        bool opponentLeft = MatchServerConnection.Instance != null && MatchServerConnection.Instance.OpponentDisconnected;

        Team team = Team.Get(TeamType);
        // won't exist when we quit
        if (!team.UserAvailable)
            return;
        float newRank = team.User.userRank;
        float oldRank = newRank;

        if (SceneNavigation.Instance is PostMatchNavigation)
        {
            oldRank = (SceneNavigation.Instance as PostMatchNavigation).UserOldRank;
        }


        // A positive LocalWinStatus is read as the opponent having lost the connection; any other
        // value shows the local-loss message.
        if (MatchEvents.Instance.LocalWinStatus() > 0)
        {
            message.text = Language.Get("OPPONENT_LOST_CONNECTION");
        }
        else
        {
            message.text = Language.Get("YOU_LOST_CONNECTION");
        }

        gameObject.SetActive(opponentLeft);



        if (!opponentLeft)
        {
            if (LocalTeamLoader.Instance.Team.penaltyShootoutGoals > 0 || RemoteTeamLoader.Instance.Team.penaltyShootoutGoals > 0)
            {

                int localgoals = LocalTeamLoader.Instance.Team.penaltyShootoutGoals;
                int remotegoals = RemoteTeamLoader.Instance.Team.penaltyShootoutGoals;
                // The larger count is formatted first; with equal counts the remote team's name is
                // used, so 3-3 reads as remote 3, local 3.
                if (localgoals > remotegoals)
                {
                    message.text = string.Format(Language.Get("PENALTY_WIN"), LocalTeamLoader.Instance.Team.GetTeamName(), localgoals, remotegoals);
                }
                else
                {
                    message.text = string.Format(Language.Get("PENALTY_WIN"), RemoteTeamLoader.Instance.Team.GetTeamName(), remotegoals, localgoals);
                }

                gameObject.SetActive(true);
            }

        }
    }
}
