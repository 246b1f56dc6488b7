using System;

namespace privivan.gameLobbyLib
{
    /// <summary>
    /// Deprecated. It has no members and is not marked Serializable.
    /// </summary>
    public class DailyChallenge {
        // Deprecated Class Due to Version 1.6.0

    }
}
