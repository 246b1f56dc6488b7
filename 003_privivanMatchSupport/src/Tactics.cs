/*
 * Holds one team's tactical setup: the formation, team-wide settings such as mentality, offside,
 * counter attack, focus, style and aggression, per-player instructions, a captain and penalty,
 * free-kick and corner taker lists. The constructor fills fixed lookup tables with one row of
 * eleven positions and one matching row of eleven indexes per formation, so a Formation value cast
 * to int selects its row. The inc and dec methods step a setting one enum value up or down and
 * stop at the ends instead of wrapping. That works because each nested enum counts from zero
 * without gaps. The central-count methods read only the formation field.
 */
using System;
using System.Collections.Generic;

namespace privivan.MatchSupport
{
    [Serializable]
    public class Tactics
    {
        /// <summary>
        /// Gives the depth and side of each of the sixteen on-pitch positions, stored in
        /// PlayerPosition order so that (int)position is the array index; there is no entry for
        /// PENALTY or NONE (16 and 17), so those values must not be used as an index.
        /// </summary>
        public PlayerPositionDetails[] positionDetails;

        public Formation formation;
        /// <summary>
        /// Not created by the constructor, so it stays null until a caller assigns it.
        /// </summary>
        public int[] playersInPosition;
        /// <summary>
        /// Like the other enum settings below, it starts at its enum's zero value, here
        /// ultraDefensive; offside starts as noOffside, counter attack as noCounterAttack, focus as
        /// wide and style as longBall.
        /// </summary>
        public Mentality mentality;
        public Offside offside;
        public CounterAttack counterAttack;
        public PlayFocus playerFocus;
        public PlayStyle playerStyle;

        /// <summary>
        /// Per-player settings for mentality, focus, aggression and style; the constructor does not
        /// create it, so it stays null until assigned.
        /// </summary>
        public TacticsInstruction[] playerInstructions;

        //Team Captain
        public int captainID;

        /// <summary>
        /// Starts at veryLow, the zero value; incAggression and decAggression keep it between
        /// veryLow and veryHigh.
        /// </summary>
        public Aggression aggression;

        /// <summary>
        /// Eleven positions per formation, one row per Formation value in enum order, filled by the
        /// constructor; row 3 is f442.
        /// </summary>
        public PlayerPosition[][] formationLists;

        /// <summary>
        /// Runs parallel to formationLists: entry j of a row belongs to position j of the same
        /// formation's row, and the values in these tables range from 0 to 24.
        /// </summary>
        public int[][] positionIndexes;

        /// <summary>
        /// Start at 0 and are not changed by any method in this class.
        /// </summary>
        public float physicalBoost;
        public float attackingBoost;
        public float defendingBoost;

        /// <summary>
        /// Left null by the constructor, so a caller must create these lists before adding to them.
        /// </summary>
        public List<int> penaltyTakers, freeKickTakers, cornerTakers;

        public Tactics()
        {
            // Entries follow PlayerPosition order: GK first, then left, central and right for each
            // depth from DEF to F. Each array index therefore equals the enum value.
            positionDetails = new PlayerPositionDetails[]
            {
                new PlayerPositionDetails(PlayerPosition.GK,PlayerDepth.GK,PlayerSide.CENTRAL),

                new PlayerPositionDetails(PlayerPosition.DL,PlayerDepth.DEF,PlayerSide.LEFT),
                new PlayerPositionDetails(PlayerPosition.DC,PlayerDepth.DEF,PlayerSide.CENTRAL),
                new PlayerPositionDetails(PlayerPosition.DR,PlayerDepth.DEF,PlayerSide.RIGHT),

                new PlayerPositionDetails(PlayerPosition.DML,PlayerDepth.DM,PlayerSide.LEFT),
                new PlayerPositionDetails(PlayerPosition.DMC,PlayerDepth.DM,PlayerSide.CENTRAL),
                new PlayerPositionDetails(PlayerPosition.DMR,PlayerDepth.DM,PlayerSide.RIGHT),

                new PlayerPositionDetails(PlayerPosition.ML,PlayerDepth.MID,PlayerSide.LEFT),
                new PlayerPositionDetails(PlayerPosition.MC,PlayerDepth.MID,PlayerSide.CENTRAL),
                new PlayerPositionDetails(PlayerPosition.MR,PlayerDepth.MID,PlayerSide.RIGHT),

                new PlayerPositionDetails(PlayerPosition.AML,PlayerDepth.AM,PlayerSide.LEFT),
                new PlayerPositionDetails(PlayerPosition.AMC,PlayerDepth.AM,PlayerSide.CENTRAL),
                new PlayerPositionDetails(PlayerPosition.AMR,PlayerDepth.AM,PlayerSide.RIGHT),

                new PlayerPositionDetails(PlayerPosition.FL,PlayerDepth.F,PlayerSide.LEFT),
                new PlayerPositionDetails(PlayerPosition.FC,PlayerDepth.F,PlayerSide.CENTRAL),
                new PlayerPositionDetails(PlayerPosition.FR,PlayerDepth.F,PlayerSide.RIGHT)
            };

            // Default formation; its enum value is 3, which selects formationLists[3] and
            // positionIndexes[3].
            formation = Formation.f442;

            // Sized to 12, the number of Formation values, so every value incFormation and
            // decFormation can reach has a row.
            formationLists = new PlayerPosition[12][];

            positionIndexes = new int[12][];

            // Row 0 matches f541: a goalkeeper, five defenders, four midfielders and one forward;
            // its goalkeeper pairs with index 0 and its DR with 21.
            formationLists[0] = new PlayerPosition[] { PlayerPosition.GK, PlayerPosition.DR, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DL, PlayerPosition.MR, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.ML, PlayerPosition.FC };
            positionIndexes[0] = new int[] { 0, 21, 16, 11, 6, 1, 23, 18, 8, 3, 15 };

            formationLists[1] = new PlayerPosition[] { PlayerPosition.GK, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DMR, PlayerPosition.DML, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.FC, PlayerPosition.FC };
            positionIndexes[1] = new int[] { 0, 16, 11, 6, 22, 2, 18, 13, 8, 20, 10 };

            formationLists[2] = new PlayerPosition[] { PlayerPosition.GK, PlayerPosition.DR, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DL, PlayerPosition.MR, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.ML, PlayerPosition.FC };
            positionIndexes[2] = new int[] { 0, 21, 16, 6, 1, 23, 18, 13, 8, 3, 15 };

            // Worked example for the default f442: formationLists[3][1] is DR and
            // positionIndexes[3][1] is 21, while the two forwards at entries 9 and 10 pair with 10
            // and 20.
            formationLists[3] = new PlayerPosition[] { PlayerPosition.GK, PlayerPosition.DR, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DL, PlayerPosition.MR, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.ML, PlayerPosition.FC, PlayerPosition.FC };
            positionIndexes[3] = new int[] { 0, 21, 16, 6, 1, 23, 18, 8, 3, 10, 20 };

            formationLists[4] = new PlayerPosition[] { PlayerPosition.GK, PlayerPosition.DR, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DL, PlayerPosition.MR, PlayerPosition.MC, PlayerPosition.ML, PlayerPosition.FC, PlayerPosition.FC, PlayerPosition.FC };
            positionIndexes[4] = new int[] { 0, 21, 16, 6, 1, 18, 13, 8, 10, 15, 20 };

            formationLists[5] = new PlayerPosition[] { PlayerPosition.GK, PlayerPosition.DR, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DL, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.AMR, PlayerPosition.FC, PlayerPosition.FC, PlayerPosition.AML };
            positionIndexes[5] = new int[] { 0, 21, 16, 6, 1, 18, 8, 24, 10, 20, 4 };

            formationLists[6] = new PlayerPosition[] { PlayerPosition.GK, PlayerPosition.DR, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DL, PlayerPosition.DMC, PlayerPosition.DMC, PlayerPosition.MC, PlayerPosition.AMC, PlayerPosition.AMC, PlayerPosition.FC };
            positionIndexes[6] = new int[] { 0, 21, 16, 6, 1, 17, 7, 13, 24, 9, 15 };

            formationLists[7] = new PlayerPosition[] { PlayerPosition.GK, PlayerPosition.DR, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DL, PlayerPosition.DMC, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.AMC, PlayerPosition.FC, PlayerPosition.FC };
            positionIndexes[7] = new int[] { 0, 21, 16, 6, 1, 12, 8, 18, 14, 10, 20 };

            formationLists[8] = new PlayerPosition[] { PlayerPosition.GK, PlayerPosition.DR, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DL, PlayerPosition.DMC, PlayerPosition.MR, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.ML, PlayerPosition.FC };
            positionIndexes[8] = new int[] { 0, 21, 16, 6, 1, 12, 23, 18, 8, 3, 15 };

            formationLists[9] = new PlayerPosition[] { PlayerPosition.GK, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DMR, PlayerPosition.DML, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.FC, PlayerPosition.FC, PlayerPosition.FC };
            positionIndexes[9] = new int[] { 0, 16, 11, 6, 22, 2, 18, 8, 20, 15, 10 };

            formationLists[10] = new PlayerPosition[] { PlayerPosition.GK, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.AMR, PlayerPosition.AML, PlayerPosition.FC, PlayerPosition.FC };
            positionIndexes[10] = new int[] { 0, 16, 11, 6, 18, 13, 8, 24, 4, 20, 10 };

            formationLists[11] = new PlayerPosition[] { PlayerPosition.GK, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.AMR, PlayerPosition.AML, PlayerPosition.FC, PlayerPosition.FC, PlayerPosition.FC };
            positionIndexes[11] = new int[] { 0, 16, 11, 6, 18, 8, 24, 4, 20, 15, 10 };
        }

        /// <summary>
        /// Returns the index row for a formation number, or null when the number is negative or 12
        /// or more, so callers must check for null.
        /// </summary>
        public int[] getFormationPositionIndexes(int formationID)
        {
            if (formationID < 0 || formationID >= positionIndexes.Length)
                return null;

            return positionIndexes[formationID];
        }

        /// <summary>
        /// Casts the enum straight to a row number with no range check, so it depends on Formation
        /// order matching the row order built in the constructor; f4231 (6) gives the row with two
        /// DMC and two AMC.
        /// </summary>
        public PlayerPosition[] getPlayerPositionsForFormation(Formation formation)
        {
            return formationLists[(int)formation];
        }

        /// <summary>
        /// Moves to the next formation unless already at the last; from f325 (11), 11 + 1 = 12
        /// reaches the count of 12, so the formation stays unchanged.
        /// </summary>
        public void incFormation()
        {
            int fCount = Enum.GetValues(typeof(Formation)).Length;

            if ((int)formation + 1 >= fCount)
                return;

            formation = (Formation)((int)formation + 1);
        }

        /// <summary>
        /// Moves to the previous formation, stopping at f541, the zero value.
        /// </summary>
        public void decFormation()
        {
            if (formation == Formation.f541)
                return;

            formation = (Formation)((int)formation - 1);
        }

        /// <summary>
        /// Same pattern as incFormation: allOutAttack is 4, and 4 + 1 = 5 reaches the five-value
        /// count, so the call leaves it there.
        /// </summary>
        public void incMentality()
        {
            int mCount = Enum.GetValues(typeof(Mentality)).Length;

            if ((int)mentality + 1 >= mCount)
                return;

            mentality = (Mentality)((int)mentality + 1);
        }

        /// <summary>
        /// Stops at ultraDefensive, the lowest value, so repeated calls never go below zero.
        /// </summary>
        public void decMentality()
        {
            if (mentality == Mentality.ultraDefensive)
                return;

            mentality = (Mentality)((int)mentality - 1);
        }

        /// <summary>
        /// Offside has two values, so incOffside and decOffside switch between noOffside and
        /// playOffside and do nothing when already at that end.
        /// </summary>
        public void incOffside()
        {
            int oCount = Enum.GetValues(typeof(Offside)).Length;

            if ((int)offside + 1 >= oCount)
                return;

            offside = (Offside)((int)offside + 1);
        }

        public void decOffside()
        {
            if (offside == Offside.noOffside)
                return;

            offside = (Offside)((int)offside - 1);
        }

        /// <summary>
        /// Steps playerStyle toward possessionPlay, the last value; decStyle stops at longBall.
        /// </summary>
        public void incStyle()
        {
            int pCount = Enum.GetValues(typeof(PlayStyle)).Length;

            if ((int)playerStyle + 1 >= pCount)
                return;

            playerStyle = (PlayStyle)((int)playerStyle + 1);
        }

        public void decStyle()
        {
            if (playerStyle == PlayStyle.longBall)
                return;

            playerStyle = (PlayStyle)((int)playerStyle - 1);
        }

        /// <summary>
        /// With two values, this only moves noCounterAttack to playCounterAttack; a second call
        /// does nothing.
        /// </summary>
        public void incCounterAttack()
        {
            int cCount = Enum.GetValues(typeof(CounterAttack)).Length;

            if ((int)counterAttack + 1 >= cCount)
                return;

            counterAttack = (CounterAttack)((int)counterAttack + 1);
        }

        public void decCounterAttack()
        {
            if (counterAttack == CounterAttack.noCounterAttack)
                return;

            counterAttack = (CounterAttack)((int)counterAttack - 1);
        }

        /// <summary>
        /// Steps through wide, central, left, right and mixed in declared order, stopping at mixed;
        /// decPlayerFocus stops at wide.
        /// </summary>
        public void incPlayerFocus()
        {
            int cCount = Enum.GetValues(typeof(PlayFocus)).Length;

            if ((int)playerFocus + 1 >= cCount)
                return;

            playerFocus = (PlayFocus)((int)playerFocus + 1);
        }

        public void decPlayerFocus()
        {
            if (playerFocus == PlayFocus.wide)
                return;

            playerFocus = (PlayFocus)((int)playerFocus - 1);
        }

        /// <summary>
        /// Stops at veryHigh; decAggression stops at veryLow.
        /// </summary>
        public void incAggression()
        {
            int cCount = Enum.GetValues(typeof(Aggression)).Length;

            if ((int)aggression + 1 >= cCount)
                return;

            aggression = (Aggression)((int)aggression + 1);
        }

        public void decAggression()
        {
            if (aggression == Aggression.veryLow)
                return;

            aggression = (Aggression)((int)aggression - 1);
        }

        /// <summary>
        /// Derived from the formation field alone, not from formationLists: the five formations
        /// listed give 3 and every other gives 2, so f442 gives 2.
        /// </summary>
        public int getFormationCentralDefenders()
        {
            if (formation == Formation.f325 || formation == Formation.f334 || formation == Formation.f343 || formation == Formation.f532 || formation == Formation.f541)
                return 3;

            return 2;
        }

        /// <summary>
        /// Checks the three-midfielder formations first, then f4231 as the single case giving 1;
        /// all others, for example f442 or f343, give 2.
        /// </summary>
        public int getFormationCentralMidfielders()
        {
            if (formation == Formation.f451 || formation == Formation.f433 || formation == Formation.f334 || formation == Formation.f532)
                return 3;

            if (formation == Formation.f4231)
                return 1;

            return 2;
        }

        /// <summary>
        /// Sorts formations into one, two or three strikers by name; f433, f343 and f325 are the
        /// ones reaching the final return of 3.
        /// </summary>
        public int getFormationCentralStrikers()
        {
            if (formation == Formation.f541 || formation == Formation.f451 || formation == Formation.f4231 || formation == Formation.f4141)
                return 1;

            if (formation == Formation.f4132 || formation == Formation.f532 || formation == Formation.f442 || formation == Formation.f424 || formation == Formation.f334)
                return 2;

            return 3;
        }

        /// <summary>
        /// Same lookup as getPlayerPositionsForFormation, but takes a plain number and returns null
        /// outside 0 to 11 instead of indexing.
        /// </summary>
        public PlayerPosition[] getFormationPositions(int formationID){
            if (formationID < 0 || formationID >= formationLists.Length)
                return null;

            return formationLists[formationID];
        }

        /// <summary>
        /// Numbered as the trailing comments show; GK to FR match the positionDetails indexes,
        /// while PENALTY and NONE appear in no formation row.
        /// </summary>
        public enum PlayerPosition
        {
            GK,//0
            DL,//1
            DC,//2
            DR,//3
            DML,//4 
            DMC,//5 
            DMR,//6 
            ML,//7 
            MC,//8 
            MR,//9
            AML,//10 
            AMC,//11 
            AMR,//12 
            FL,//13
            FC,//14
            FR,//15
            PENALTY,//16
            NONE//17
        }

        public enum PlayerSide
        {
            LEFT,
            CENTRAL,
            RIGHT
        }

        public enum PlayerDepth
        {
            GK, DEF, DM, MID, AM, F, WIDEMID,
            StrikerDefender
        }

        /// <summary>
        /// Declaration order is the row order of formationLists and positionIndexes and the step
        /// order of incFormation and decFormation, so inserting or reordering values shifts every
        /// lookup.
        /// </summary>
        public enum Formation
        {
            f541, f532, f451, f442, f433, f424, f4231, f4132, f4141, f343, f334, f325
        }

        /// <summary>
        /// The inc and dec methods treat this order as low to high, so ultraDefensive and
        /// allOutAttack are where they stop.
        /// </summary>
        public enum Mentality
        {
            ultraDefensive, defensive, balanced, attacking, allOutAttack
        }

        public enum PlayFocus
        {
            wide, central, left, right, mixed
        }

        public enum PlayStyle
        {
            longBall, directPlay, mixed, shortPassing, possessionPlay
        }

        public enum Aggression
        {
            veryLow, low, balanced, high, veryHigh
        }

        public enum Gamesmanship
        {
            veryLow, low, balanced, high, veryHigh
        }

        public enum CounterAttack
        {
            noCounterAttack, playCounterAttack
        }

        public enum Offside
        {
            noOffside, playOffside
        }

        public enum Weather
        {
            snowy, rain, drizzle, cloudy, calm, sunny, hot, stormy
        }
    }
}
