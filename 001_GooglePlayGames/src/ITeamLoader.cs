/*
 * Describes a named team loader: seven availability flags, each with a matching update event, plus
 * the current Team, a team-selection event and a registration-update event.
 */
using System;

public interface ITeamLoader {

    string Name { get; }

    bool UserAvailable { get; }

    bool UserTeamsAvailable { get; }

    bool MatchTeamAvailable { get; }

    bool BasePlayersAvailable { get; }

    bool UserPlayersAvailable { get; }

    bool MatchPlayersAvailable { get; }

    bool TacticsAvailable { get; }

    Team Team { get; }

    event Action OnTeamSelected;

    event Action OnUserUpdated;

    event Action OnUserTeamsUpdated;

    event Action OnMatchTeamUpdated;

    event Action OnBasePlayersUpdated;

    event Action OnUserPlayersUpdated;

    event Action OnMatchPlayersUpdated;

    event Action OnTacticsUpdated;

    event Action OnRegistrationUpdated;
}
