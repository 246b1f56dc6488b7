/*
 * One cost table row, held as an integer array read by index.
 */
using System;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class TrainingUpgradeCostsRow
    {
        public int[] Data;
    }
}
