/*
 * Groups the effects of tactical changes into one list per setting. Each entry rates attack,
 * midfield, defence, risk and fitness on a five-step scale from MajorDecrease to MajorIncrease.
 */
using System.Collections.Generic;

namespace privivan.MatchSupport
{
    public class TacticsChangeSummary
    {
        public List<TacticsChangeValues> formationImpact;
        public List<TacticsChangeValues> mentalityImpact;
        public List<TacticsChangeValues> playStyleImpact;
        public List<TacticsChangeValues> playFocusImpact;
        public List<TacticsChangeValues> aggressionImpact;

        public List<TacticsChangeValues> offsideImpact;
        public List<TacticsChangeValues> counterAttackImpact;

        /// <summary>
        /// Creates every list empty so callers can add entries straight away without null checks.
        /// </summary>
        public TacticsChangeSummary()
        {
            formationImpact = new List<TacticsChangeValues>();
            mentalityImpact = new List<TacticsChangeValues>();
            playStyleImpact = new List<TacticsChangeValues>();
            playFocusImpact = new List<TacticsChangeValues>();
            aggressionImpact = new List<TacticsChangeValues>();

            offsideImpact = new List<TacticsChangeValues>();
            counterAttackImpact = new List<TacticsChangeValues>();
        }
    }

    public class TacticsChangeValues
    {
        public TacticalChangeImpact attackImpact, midfieldImpact, defenceImpact, riskImpact, fitnessImpact;

        /// <summary>
        /// Every rating starts at NoChange, the middle value (2) of the scale, so an entry left
        /// untouched reports no effect.
        /// </summary>
        public TacticsChangeValues()
        {
            attackImpact = TacticalChangeImpact.NoChange;
            midfieldImpact = TacticalChangeImpact.NoChange;
            defenceImpact = TacticalChangeImpact.NoChange;
            riskImpact = TacticalChangeImpact.NoChange;
            fitnessImpact = TacticalChangeImpact.NoChange;
        }

        /// <summary>
        /// Ordered from decrease to increase, so comparing the underlying numbers ranks the
        /// effects.
        /// </summary>
        public enum TacticalChangeImpact
        {
            MajorDecrease, MinorDeacrease, NoChange, MinorIncrease, MajorIncrease
        }
    }
}
