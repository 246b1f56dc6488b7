/*
 * Holds a training upgrade cost table as a list of rows.
 */
using System;
using System.Collections.Generic;

namespace privivan.gameLobbyLib
{
    [Serializable]
    public class TrainingUpgradeCosts
    {
        public List<TrainingUpgradeCostsRow> Rows;
    }
}
