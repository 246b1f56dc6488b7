/*
 * Serializable record of a player's upgrade progress: total points, points for the next level,
 * percentage toward it and the current level.
 */
using System;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class PlayerUpgradeLevel
    {
        public int totalPoints;
        public int nextLevelPoints;
        public float percentToNextLevel;
        public int currentLevel;

        public PlayerUpgradeLevel()
        {
            //Needed for serialisation.
        }

        /// <summary>
        /// Copies the four values as given, without checking or deriving them.
        /// </summary>
        public PlayerUpgradeLevel(int totalPoints, int nextLevelPoints, float percentToNextLevel, int currentLevel)
        {
            this.totalPoints = totalPoints;
            this.nextLevelPoints = nextLevelPoints;
            this.percentToNextLevel = percentToNextLevel;
            this.currentLevel = currentLevel;
        }
    }
}
