/*
 * Defines the shared data model of a football match simulation. MatchSettings holds tuning
 * constants and the MatchStatus result codes, and the serializable classes carry configuration,
 * match input, per-event output, commentary and post-match reports. Most types only hold fields.
 * MatchEngineData is the input: its constructor creates rules, config and two teams, and its get
 * methods turn those into JSON text. Constructors in MatchOutcome and FlavorTextActionEvent seed
 * defaults. Attributes fills a player's skill values and averages chosen groups of them into
 * ratings used for positions such as midfield depths.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;

using privivan.MatchSupport;
using static privivan.MatchSupport.Tactics;


/// <summary>
/// Sits in the global namespace, outside privivan.MatchSupport, so the classes below reach it by
/// its bare name. Every field is public static and not readonly, so any code can reassign it at run
/// time and the change affects every match. Static fields are not part of an instance's serialized
/// data.
/// </summary>
[Serializable]
   public class MatchSettings {

        /// <summary>
        /// NUM_TEAMS agrees with the two-element teams array that MatchEngineData's constructor
        /// builds.
        /// </summary>
        public static int NUM_TEAMS = 2;
        public static int SQUAD_SIZE = 18;
        public static int STARTING_SIZE = 11;
       
        /// <summary>
        /// These are minute marks: 0, 45, 90, 105 and 120. MatchEngineData.maxTimeRun defaults to
        /// EXTRA_TIME, so a default run may reach minute 120.
        /// </summary>
        public static int MATCH_START = 0;
        public static int FIRST_HALF = 45;
        public static  int SECOND_HALF = 90;
        public static  int HALF_TIME_EXTRA_TIME = 105;
        public static  int EXTRA_TIME = 120;
        public static int NUM_POSITIONS = 16;

        public static int MAX_SUBS = 3;

        public static int SHORT_RANGE = 3;
        public static int LONG_RANGE = 5;
        
        /// <summary>
        /// These -1 sentinels sit outside the valid range of a zero-based index or ID, so a lookup
        /// that fails can return them without clashing with a real entry.
        /// </summary>
        public static int NO_PLAYER_FOUND = -1;
        public static int NO_TEAM = -1;
        public static int NO_LEAGUE = -1;


        public static bool DEBUG = true;

        /// <summary>
        /// COMMENTARY_NORMAL and COMMENTARY_LONG both hold 1.5f, so switching between the two has
        /// no effect unless one is reassigned.
        /// </summary>
        public  static float COMMENTARY_NORMAL = 1.5f;
        public  static float COMMENTARY_QUICK = 1.0f;
        public  static float COMMENTARY_LONG = 1.5f;
        public  static float COMMENTARY_HALFTIME = 15f;
        public  static float COMMENTARY_RESPOND = 10f;
        public  static float COMMENTARY_VERY_LONG = 3.0f;




        /// <summary>
        /// These index the home and away slots of per-team arrays. They match MatchEngineData's
        /// constructor, which fills teams[0] and teams[1].
        /// </summary>
        public  static int HOME_TEAM = 0;
        public  static int AWAY_TEAM = 1;

        public  static int FITNESS_UPDATE_PERIOD = 5;
        /// <summary>
        /// Unlike the int sentinels above, this one is kept as the text "-1".
        /// </summary>
        public  static string RANDOM_COMMENTARY = "-1";

        /// <summary>
        /// Shares the -1 sentinel value with NO_PLAYER_FOUND.
        /// </summary>
        public  static int UNSELECTED_PLAYER_INDEX = -1;

        public static int RECENT_FORM_LENGTH = 10;

        public static int RATING_RANGE = 100;
        /// <summary>
        /// Equals Attributes.MAX_ATTRIBUTE_VALUE, but the two are separate fields, so changing one
        /// does not change the other.
        /// </summary>
        public static int ATTRIBUTE_CAP = 20;

        public static int CIRCLE_RATING_GRADES = 10;
        public static int CIRCLE_RATING_START = 40;
        public static int ATTRIBUTE_UPPER_LIMIT = 75;

        public static int STAR_RATING_START = 30;
        public static int STAR_RATING_UPPER_CAP = 84;
        public static int STAR_RATING_GRADES = 10;
        public static int STAR_LEVELS = 5;

        /// <summary>
        /// These signed values run from +2 (home) to -2 (away). EventList.PitchControl lists the
        /// same five states in the same order, but its ordinals run 0 to 4, so a direct cast does
        /// not match. Two minus the value gives the ordinal: +2 gives 0 (HomeTotal), 0 gives 2
        /// (Neutral) and -2 gives 4 (AwayTotal).
        /// </summary>
        public  static int PITCH_CONTROL_HOME_TOTAL = 2;
        public  static int PITCH_CONTROL_HOME_SLIGHT = 1;
        public  static int PITCH_CONTROL_NEUTRAL = 0;
        public  static int PITCH_CONTROL_AWAY_SLIGHT = -1;
        public  static int PITCH_CONTROL_AWAY_TOTAL = -2;

        /// <summary>
        /// These thresholds fall from 100 to 0 in steps of ten between 85 and 55, marking the bands
        /// from platinum down to bronze.
        /// </summary>
        public static int STAR_UPPER = 100;
        public static  int STAR_PLATINUM = 85;
        public static  int STAR_GOLD = 75;
        public static  int STAR_SILVER = 65;
        public static  int STAR_BRONZE = 55;
        public static  int STAR_LOWER = 0;

        public static int TRAINING_TACKLE_LEVEL = 10;

        /// <summary>
        /// These thresholds are compared with match counts such as goals, cards and shots.
        /// </summary>
        public static int ONE_SIDED_GOALS = 4;
        public static int HIGH_SCORING_PLAYER = 4;
        public static int HIGH_SCORING_GAME = 5;
        public static int MIN_TIME_LAST_MIN_WINNER = 85;
        public static int SHOTS_TO_SAVE_FOR_DEFENSIVE_WIN = 10;
        public static int HIGH_AMMOUNT_OF_RED_CARDS = 3;
        public static int HIGH_AMMOUNT_OF_YELLOW_CARDS = 3;
        public static int NUM_GOALS_TO_COMEBACK = 2;
        /// <summary>
        /// Every member has an explicit number, so reordering or inserting members does not change
        /// any existing value. The values are grouped: 0 to 3 and 16 to 18 are errors, 4 to 6 mean
        /// the match is unfinished, 7 to 15 are results, 19 to 21 relate to starting or resuming,
        /// and 22 to 24 cover walkovers and abandonment.
        /// </summary>
        public enum MatchStatus
        {
            errorInvalidHomeTeam = 0,
            errorInvalidAwayTeam = 1,
            errorInvalidHomeTactics = 2,
            errorInvalidAwayTactics = 3,
            extraTimeRequired = 4,
            penaltiesRequired = 5,
            matchIncomplete = 6,
            homeWin = 7,
            awayWin = 8,
            homeWinET = 9,
            awayWinET = 10,
            homeWinPen = 11,
            awayWinPen = 12,
            homeWinAwayGoals = 13,
            awayWinAwayGoals = 14,
            draw = 15,
            errorNullMatchData = 16,
            errorNullConfigData = 17,
            errorCannotReadMatchData = 18,
            NO_START_SCORE = 19,
            RESUMED_MATCH = 20,
            RESUMED_EXTRA_TIME = 21,
            HOME_WON_ON_WALK_OV = 22,
            AWAY_WON_ON_WALK_OV = 23,
            BOTH_ABANDONED = 24
        };




    }

namespace privivan.MatchSupport
{
    /// <summary>
    /// versionNumberMajor has no initializer, so it is 0 unless set.
    /// </summary>
    [Serializable]
    public class MatchSupport
    {
        public int versionNumberMajor;
        public int versionNumberMinor = 1;
        public int versionNumberBuild = 31;

    }
    [Serializable]
    public class ConfigData
    {
        /// <summary>
        /// Its five members match the first five of ConfigWeather.WeatherEffects in the same order.
        /// ConfigWeather's version adds DirectPlay, Possession and ShortPassing after them.
        /// </summary>
        public enum WeatherEffects
        {
            Passing,
            Tackling,
            Fitness,
            LongPassing,
            Goalkeeper
        };
        /// <summary>
        /// Each issue except Bookings and TeamFouls lines up by name with a
        /// ConfigMatchTriggerLevels field in ConfigMatchTriggers. For Bookings the field is
        /// yellowCards, and teamFouls appears there after teamShots rather than before it.
        /// </summary>
        public enum TriggerIssues
        {
            Fitness,
            Rating,
            TackleWin,
            PassComplete,
            Bookings,
            ShotOnTarget,
            Offside,
            TeamPossession,
            TeamFouls,
            TeamShots
        };

        /// <summary>
        /// Ordered from least to most severe. Notice, Warning and Critical match the notice,
        /// warning and critical thresholds of ConfigMatchTriggerLevels.
        /// </summary>
        public enum TriggerLevels
        {
            None,
            Notice,
            Warning,
            Critical
        };

        public enum CommentaryLevel
        {
            KeyEvents,
            Highlights,
            ExtendedHighlights,
            FullMatch
        };

        public enum FoulEffect
        {
            Aggression
        };
        public int[][] positioning;


        public int[][] formation;
        public int[][] formationArea;

        public ConfigStyle style;

        public int[] fitnessEffect;
        public float[] fitnessDrop;
        public float[] offsideRisk;
        public float[] fitnessAggressionImpact;
        public int[] captain;


        public int[] morale;

        public int events;
        public ConfigDecisions decision;
        public float[][] actionChallenges;
        public float[][] receiveChallenges;
        public int[][] fouls;


        //weather effects
        public ConfigWeather configWeather;
        public ConfigPressureBar configPressureBar;
        public ConfigMatchTriggers configMatchTriggers;
        public ConfigControl configController;
        public ConfigRatings configRatings;
        public ConfigGuideStats configGuideStats;
        public CommentaryLevel commentaryLevel;
        public ConfigCommentary configCommentary;
        public ConfigMatchFlow configMatchFlow;
        /// <summary>
        /// Each entry has its own probability, games out and fitness drop, so the list can mix
        /// minor and serious injuries.
        /// </summary>
        public List<ConfigInjury> configInjuries;
        public ConfigData()
        {

        }
    }

    [Serializable]
    public class ConfigGuideStats
    {
        /// <summary>
        /// A plain holder of three floats. Every field of ConfigGuideStats is null until assigned.
        /// </summary>
        public class ConfigGuideStatValue
        {
            public float average;
            public float min;
            public float max;
        }
        public ConfigGuideStatValue shotsOnTarget;
        public ConfigGuideStatValue shotsOffTarget;
        public ConfigGuideStatValue percentShotsOnTarget;
        public ConfigGuideStatValue fouls;
        public ConfigGuideStatValue corners;
        public ConfigGuideStatValue redCards;
        public ConfigGuideStatValue yellowCards;
        public ConfigGuideStatValue averageGoals;
        public ConfigGuideStatValue average1Goals;
        public ConfigGuideStatValue average2Goals;
        public ConfigGuideStatValue average3Goals;
        public ConfigGuideStatValue average4Goals;
        public ConfigGuideStatValue average5Goals;
        public ConfigGuideStatValue average6PlusGoals;
        public ConfigGuideStatValue draws;
        public ConfigGuideStatValue penaltiesScored;
        public ConfigGuideStatValue penaltiesSaved;
        public ConfigGuideStatValue penaltiesMissed;
        public ConfigGuideStatValue penaltiesPerGame;
        public ConfigGuideStatValue percentFoulsArePenalties;
        public ConfigGuideStatValue percentShotsSaved;

    }

    [Serializable]
    public class ConfigRatings
    {
        public float ratingGoal;
        public float ratingChallengeWon;
        public float ratingChallengeLost;
        public float ratingAssist;
        public float ratingConcedeGK;
        public float ratingConcedeDef;
        public float ratingConcedeMid;
        public float ratingYellowCard;
        public float ratingRedCard;

    }

    [Serializable]
    public class ConfigInjury
    {
        public int injuryID;
        public float probability;
        public int gamesOut;
        public bool seriousInjury;
        public string injuryName;
        public int fitnessDrop;
    }

    [Serializable]
    public class ConfigStyle
    {
        /// <summary>
        /// Two named members, tackleBoost and foulChanceBoost, with ordinals 0 and 1.
        /// </summary>
        public enum ConfigAggression
        {
            tackleBoost,
            foulChanceBoost
        };
        public enum ConfigGamemanship
        {
            diveChance,
            foulChance,
            tackleBoost
        };
        public int[][] aggression;
        public int[][] gamesmanship;
        public int[][] mentality;
        public int[][] offside;
        public int counterAttack;

    }

    [Serializable]
    public class ConfigDecisions
    {
        public int[][] playStyle;
        public int[][] playFocus;
        public int[][] personality;
        public int[] runPosition;
        public int runDecreaseChance;
        public int[] runMentality;
    }

    [Serializable]
    public class ConfigWeather
    {
        /// <summary>
        /// Extends ConfigData.WeatherEffects with three members added after the five shared ones.
        /// </summary>
        public enum WeatherEffects
        {
            Passing,
            Tackling,
            Fitness,
            LongPassing,
            Goalkeeper,
            DirectPlay,
            Possession,
            ShortPassing
        }
        /// <summary>
        /// The outer index is not tied to either enum by code shown here.
        /// </summary>
        public float[][] weather;
        public int[] staminaLossForWinterOffensiveMentality;

    }
    [Serializable]
    public class PRIVIVANAchievement
    {
        public enum AchievementCategory
        {
            User,
            Match,
            Player
        };
        /// <summary>
        /// Grouped by comments into user, match and player types. The enum carries no category
        /// itself; PRIVIVANAchievement stores its category in a separate field.
        /// </summary>
        public enum AchievementType
        {
            //User Achievements
            MatchesPlayed,
            MatchesWon,
            GoalsScored,

            //Match Achievements
            CleanSheets,

            //Player Achievements
            PlayerDouble,
            PlayerHattrick,
            FourGoals,
            PlayerSaves,
            TacklesWon
        }
        /// <summary>
        /// If unset, the name is "Test", triggerAmount is 1 and both rewards are 1.
        /// </summary>
        public int achievementID;
        public bool repeatable;
        public string achievementName = "Test";
        public AchievementCategory achievementCategory;
        public AchievementType achievementType;
        public int triggerAmount = 1;
        public int coinsEarned = 1;
        public int fundsEarned = 1;

    }
    [Serializable]
    public class BanReport
    {
        public int teamPlayerID;
        public int userTeamID;
        public int banLength;
    }
    [Serializable]
    public class InjuryReport
    {
        public int teamPlayerID;
        public int userTeamID;
        public int injuryLength;
    }
    [Serializable]
    public class LevelAchievement
    {
        public int userID;
        public int rankReached;
        public int coinsEarned;
        public int fundsEarned;

    }
    [Serializable]
    public class MatchAchievement
    {
        public PRIVIVANAchievement earnedAcheivement;
        public int userTeamID;
    }



    /// <summary>
    /// Holds only the Direction enum and no data.
    /// </summary>
    [Serializable]
    public class MatchEngine
    {
        public enum Direction
        {
            forward,
            back,
            left,
            right
        };
    };

    /// <summary>
    /// Describes one match to run: the two teams, rules, config, timing, weather and venue names,
    /// plus lists for tactical changes and pressure-bar samples.
    /// </summary>
    [Serializable]
    public class MatchEngineData
    {
        public enum Weather
        { 
            Snowy,
            Rain,
            Drizzle,
            Cloudy,
            Calm, 
            Sunny,
            Hot,
            Stormy,
            Windy
        }

        public MatchTeam[] teams;
        public MatchRules matchRules;
        public ConfigData configData;

        /// <summary>
        /// Defaults to one cycle. getMatchData writes it as a quoted string, unlike the numeric
        /// fields beside it.
        /// </summary>
        public int matchCycles = 1;
        public int maxTimeRun = MatchSettings.EXTRA_TIME;
        public int timeStart;
        public Weather matchWeather;

        public string refereeName;
        public string stadiumName;

        /// <summary>
        /// The four lists below are not created by the constructor, so they stay null until
        /// assigned.
        /// </summary>
        public int accumlatedInjuryTime;
        public List<TacticalChange> tacticalChanges;
        public List<float> homePressureBarValues;
        public List<float> homeTeamPossesionPressureBarValues;
        public List<float> homeTeamBallPositionPressureBarValues;
        /// <summary>
        /// Fills only the objects the get methods read, so none of those objects is null after
        /// construction. Every field of the new ConfigData is still null, and each MatchTeam is in
        /// its default state.
        /// </summary>
        public MatchEngineData()
        {
            matchWeather = Weather.Calm;
            matchRules = new MatchRules();
            configData = new ConfigData();
            teams = new MatchTeam[2];
            teams[0] = new MatchTeam();
            teams[1] = new MatchTeam();
            refereeName = "The Referee";
            stadiumName = "Tannadice";
        }
        /// <summary>
        /// Returns a JSON fragment that starts with a comma and has no braces, so it must be
        /// appended after at least one member inside an existing object. The weather enum is
        /// written by name. With the defaults the result is ,"maxTimeRun" : 120,"timeStart" : 0,
        /// "matchWeather" : "Calm", "matchCycles" : "1".
        /// </summary>
        public string getMatchData()
        {
            return ",\"maxTimeRun\" : " + maxTimeRun + ",\"timeStart\" : " + timeStart + ", \"matchWeather\" : \"" + matchWeather + "\", \"matchCycles\" : \"" + matchCycles + "\"";
        }
        public string getMatchRules()
        {
            // Writes the whole MatchRules object through the JsonFx JsonWriter, including its enum
            // and any null firstLegScore.
            return Pathfinding.Serialization.JsonFx.JsonWriter.Serialize(matchRules);
        }
        public string getConfigData()
        {
            // A ConfigData that has never been filled has every field null, and all of them are
            // written out that way.
            return Pathfinding.Serialization.JsonFx.JsonWriter.Serialize(configData);
        }
        /// <summary>
        /// Joins each serialized team with commas but adds no enclosing brackets, so the caller
        /// supplies the JSON array brackets. With the default two teams the result has the shape
        /// {...},{...}. An empty array returns "", and a null teams array throws.
        /// </summary>
        public string getTeamData()
        {
            string str = "";
            for (int i = 0; i < teams.Length; i++)
            {
                str+= Pathfinding.Serialization.JsonFx.JsonWriter.Serialize(teams[i]);
                // Stops the comma after the last team, so no trailing comma ends up before the
                // caller's closing bracket.
                if (i < teams.Length - 1)
                {
                    str += ",";
                }
            }

            return str;
        }

    }

    [Serializable]
    public class MatchFilterStatTracker
    {
        public MatchFilterValue rating;
        public MatchFilterValue goals;
        public MatchFilterValue shotsOnTarget;
        public MatchFilterValue shotsOffTarget;
        public MatchFilterValue assists;
        public MatchFilterValue passCompletePercent;
        public MatchFilterValue tackleCompletePercent;
        public MatchFilterValue possession;
        public MatchFilterValue teamQuality;
        public MatchFilterValue teamPositioning;
        public MatchFilterValue fouls;
        public MatchFilterValue offsides;
    }



    [Serializable]
    public class MatchFilterValue
    {
        /// <summary>
        /// Ordered from best to worst, so Great has ordinal 0 and Poor has ordinal 4.
        /// </summary>
        public enum FilterGrade
        {
            Great,
            AboveAverage,
            Avearge,
            BelowAverage,
            Poor
        }
        /// <summary>
        /// Its twelve members follow the field order of MatchFilterStatTracker one for one.
        /// </summary>
        public enum FilterType
        {
            Rating,
            Goals,
            ShotsOnTarget,
            ShotsOffTarget,
            Assists,
            PassComplete,
            TackleComplete,
            Possession,
            TeamQuality,
            TeamPositioning,
            Fouls,
            Offsides
        }
        public float filterValue;
        public FilterGrade filterGrade;
    }
    [Serializable]
    public class MatchOutcome
    {
        //outcome
        public MatchSettings.MatchStatus matchStatus;

        /// <summary>
        /// Every list is created here, so none is null on a new instance.
        /// </summary>
        public List<BanReport> banReports = new List<BanReport>();
        public List<InjuryReport> injuryReports = new List<InjuryReport    >();
        public List<MatchAchievement> matchAchievements = new List<MatchAchievement>();
        public List<UserAchievement> userAchievements = new List<UserAchievement>();
        public List<PlayerAchievement> playerAchievements = new List<PlayerAchievement>();
        public List<LevelAchievement> levelAchievements = new List<LevelAchievement>();
        public List<WagerOutcome> wagerOutcomes = new List<WagerOutcome>();
    

        /// <summary>
        /// Seeds one default entry into five of the seven lists, leaving levelAchievements and
        /// wagerOutcomes empty. As a result those five lists hold one item even when nothing
        /// happened. The BanReport and InjuryReport entries have all their ints at 0, and the
        /// MatchAchievement entry has a null earnedAcheivement and userTeamID 0. Code that counts
        /// or iterates these lists sees that first entry.
        /// </summary>
        public MatchOutcome()
        {
            banReports.Add(new BanReport());
            injuryReports.Add(new InjuryReport());
            matchAchievements.Add(new MatchAchievement());
            userAchievements.Add(new UserAchievement());
            playerAchievements.Add(new PlayerAchievement());
        }
    }
    [Serializable]
    public class MatchReport
    {
        public List<BanReport> playerBans;
        public List<InjuryReport> playerInjuries;
        public List<RespondEvent> respondEvents;


     
    }
    [Serializable]
    public class MatchRules
    {
        public enum MatchType
        {
            BattleMode,
            UnrankedMode,
            FriendMode,
            TournamentMode,
            SoloLadderMode,
            SoloMonthlyChallengeMode,
            PracticeMode,
            Training,
            Seasonal,
            Seasonal_Division,
            Seasonal_Final,
            Unknown,
            SINGLE_PLAYER_DRIVE,
            SINGLE_PLAYER_STARTUP_SCENARIO

        };
        public MatchType matchType;
        public bool extraTime;
        public bool penalties;
        public bool awayGoals;
        public bool drawAllowed;
        public bool twoLegs;
        public int[] firstLegScore;
    }
    [Serializable]
    public class privivanDataReport
    {
        public enum DataCategory
        {
            age,
            weight,
            height,
            nationality
        }
        public enum ReportResult
        {
            adjustedHigh,
            adjustedLow,
            rejectedHigh,
            rejectedLow,
            rejectedInvalid
        }

        public int teamID;
        public int realPlayerID;
        public int playerID;
        public DataCategory dataCategory;
        public ReportResult reportResult;
        public float dataDifference;
        public string invalidData;

 }
    [Serializable]
    public class privivanDataSummary
    {
        public List<privivanDataReport> privivanDataReports  = new List<privivanDataReport>();
    }


    [Serializable]
    public class ActionEvent
    {

        public enum ShotType
        {
            Standard,
            Low,
            High,
            Powerful,
            Swerving,
            Placed

        }

        public int playerInPossession;
        public int playerRecieving;
        public int playerOppossing;
        public int playerOppossingReciever;
        public int teamInPossession;
        public int teamInOppossion;
        public int playerAssisting;

        public int playerOne;
        public int playerTwo;
        public int teamOne;
        public int teamTwo;


        public int number;

        public PlayerPosition ballPosition;
        public PlayerPosition receivingPosition;

        public MatchPlayer.PlayerAction attemptedAction;
        public MatchPlayer.ChallengeResult actionResult;
        public MatchPlayer.ChallengeResult receiveResult;

        public List<CommentaryText> commentaryText;

        public float totalActionDisplayTime;

        public ShotType shotType;

    }

    [Serializable]
    public class ActionEventShootout
    {
        public List<bool> homeRecord = new List<bool>();
        public List<bool> awayRecord = new List<bool>();

        public List<PenaltyShootoutAction> penaltyActions = new List<PenaltyShootoutAction>();

        public List<int> homeTakers = new List<int>();
        public List<int> awayTakers = new List<int>();

    }

    [Serializable]
    public class CommentaryText
    {

        /// <summary>
        /// The final member carries a trailing comma, which C# accepts.
        /// </summary>
        public enum TutorialTrigger
        {
            None,
            AggressionChange,
            MentalityChange,
            SubstitutionChange,

        };

        /// <summary>
        /// None is ordinal 0, so a CommentaryText whose trigger is never set has no animation.
        /// </summary>
        public enum AnimationTrigger
        {
            None,
            Goal,
            KickOff,
            HalfTime,
            SecondHalfBegin,
            FullTime,
            ExtraTimeBegin,
            HalfTimeExtraTime,
            SecondHalfExtraTimeBegin,
            FullTimeExtraTime,
            Penalties,
            Injury,
            RedCard,
            Penalty,
            PenaltySave,
            PenaltyMiss,
            Substitution,
            TacticalChange,
            FormationChange,
            ScoreBannerOn,
            ScoreBannerOff,
            SendOffNotification,
            SendOffSetSize,
            SendOffBannerOn,
            Booking,
            OwnGoal,
            YellowCard,
            Saved
           
        }
        public string category;
        public string subcategory;
        public string outcome;
        public string id;

        public float displayTime;
        /// <summary>
        /// Holds the team colour for display as an int.
        /// </summary>
        public int displayTeamColour;

        public AnimationTrigger animationTrigger;

        public MatchPlayer.PlayerAction actionIcon;
        public MatchPlayer.ChallengeResult outcomeIcon;

        public bool displayActionIcon;
        public bool displayOutcomeIcon;
    }

    [Serializable]
    public class ConfigMatchTriggers
    {
        public ConfigMatchTriggerLevels fitness;
        public ConfigMatchTriggerLevels playerRating;
        public ConfigMatchTriggerLevels tackleWin;
        public ConfigMatchTriggerLevels passComplete;
        public ConfigMatchTriggerLevels yellowCards;
        public ConfigMatchTriggerLevels shotsOnTarget;
        public ConfigMatchTriggerLevels offside;
        public ConfigMatchTriggerLevels teamPossession;
        public ConfigMatchTriggerLevels teamShots;
        public ConfigMatchTriggerLevels teamFouls;
    }

    [Serializable]
    public class ConfigMatchTriggerLevels
    {
        public float notice;
        public float warning;
        public float critical;
        public int minCount;
    }

    [Serializable]
    public class EventList
    {
        public MatchSettings.MatchStatus matchStatus;

        public int eventID;
        public List<ActionEvent> matchEvents;
        public int matchMinute;
        public int matchSecond;
        public int injuryTime;

        public MatchTeamStatTracker[] teamStats;
        public EventStats playerStats;

        public List<ActionEvent> preCommentaryText;
        public List<ActionEvent> postCommentaryText;

        /// <summary>
        /// The same five states as the MatchSettings.PITCH_CONTROL_* ints, but numbered 0 to 4
        /// rather than +2 to -2.
        /// </summary>
        public enum PitchControl
        {
            HomeTotal,
            HomeSlight,
            Neutral,
            AwaySlight,
            AwayTotal
        }
        public PitchControl[][] pitchControl;

        public CommentaryText.AnimationTrigger preCommentaryAnimationTrigger;
        public CommentaryText.AnimationTrigger postCommentaryAnimationTrigger;
        public MatchFilterStatTracker[] filterStats;

        public bool penaltyShootout;

        public ActionEventShootout actionEventShootout;

        public CommentaryText.TutorialTrigger postCommentaryTutorialTrigger;
    }

    /// <summary>
    /// Unlike its neighbours, this class has no [Serializable] attribute.
    /// </summary>
    public class FlavorTextActionEvent {
        public enum TextPriority {
            High,
            Medium,
            low
        }
        public TextPriority textPriority;

        public int playerOne;
        public int playerTwo;
        public int teamOne;
        public int teamTwo;
        public int number;
        public List<CommentaryText> commentaryText;
        public float totalActionDisplayTime;

        public float minuteEventOccured;

        /// <summary>
        /// Uses -1 for the minute, both players and both teams, so an unset event stands apart from
        /// index 0. The commentary list is created empty. number and totalActionDisplayTime are
        /// left at 0. High is ordinal 0, so setting textPriority only restates its default.
        /// </summary>
        public FlavorTextActionEvent(){
            minuteEventOccured = -1;
            playerOne = -1;
            playerTwo = -1;
            teamOne = -1;
            teamTwo = -1;
            textPriority = TextPriority.High;
            commentaryText = new List<CommentaryText>();
        }
    };


    [Serializable]
    public class EventStats
    {
        public MatchPlayerStatTracker[] homePlayerStats;
        public MatchPlayerStatTracker[] awayPlayerStats;
    }
    [Serializable]
    public class ConfigMatchFlow
    {
        //base chance for home player to gain possession
        public float homeTeamPossessionChance = 0.5f;

        public float actionShotAttWeighting = 1f;
        /// <summary>
        /// The defending weight for shots (4.5) and free kicks (8) is set well above the attacking
        /// weight of 1.
        /// </summary>
        public float actionShotDefWeighting = 4.5f;
        public float actionFreeKickAttWeighting = 1f;
        public float actionFreeKickDefWeighting = 8f;
        public float saveCornerChance = 0.33f;
        public float saveParryChance = 0.33f;
        public int maxFormationCount = 5;

        /// <summary>
        /// playerFitnessIncrement shares its default of 5 with MatchSettings.FITNESS_UPDATE_PERIOD,
        /// but the two are separate fields.
        /// </summary>
        public int playerFitnessIncrement = 5;

        public float attributePrimaryInfluence = 0.5f;
        public float attributeSecondaryInfluence = 0.5f;
        public float attributModifierInfluence = 0.5f;

        public float  seriousInjuryChance = 0.0065f;
        public float minorInjuryChance = 0.011f;

        public float foulChance = 0.2f;
        public float penChance = 0.1925f;
        public float cornerStatBoost = 0.0425f;
        public float shotOffTargetStatBoost = 0.058f;
        public float foulStatBoost = 0.05f;
        public float yellowChance = 0.435f;

        public float lastChanceChance = 0.8f;

        public float shotOnTargetChance = 3.3f;
        public float baseSwitchPossessionChance = 0.5f;

        public float baseSkillPossessionChance = 0.5f;
        public float baseInjChance = 0.05f;
        public float maxFitnessInjChance = 0.05f;
        public float baseOffsideChance = 0.2f;
        public float playOffsideChance = 0.4f;

        /// <summary>
        /// All seven personality effects share the default 0.05, so no personality outweighs
        /// another until they are configured.
        /// </summary>
        public float personalityTeamPlayerEffect = 0.05f;
        public float personalityShowmanEffect = 0.05f;
        public float personalityAlertEffect = 0.05f;
        public float personalityResilientEffect = 0.05f;
        public float personalityDiscipinedEffect = 0.05f;
        public float personalityHardWorkingEffect = 0.05f;
        public float personalityCalmEffect = 0.05f;

        public float passMulitplierBoost = 0.02f;

        /// <summary>
        /// All four shootout weights default to 1.0, which gives attack and defence equal footing.
        /// </summary>
        public float penaltyShootoutDefenceWeight = 1.0f;
        public float penaltyShootoutAttackWeight = 1.0f;
        public float penaltyShootoutAttackTargetWeight = 1.0f;
        public float penaltyShootoutDefenceTargetWeight = 1.0f;

     
    }
    [Serializable]
    public class ConfigCommentary
    {
        /// <summary>
        /// One chance is per minute and one is per call. They are separate values, with defaults of
        /// 0.05 and 0.2.
        /// </summary>
        public float chanceOfInterestCommentaryPerMinute = 0.05f;
        public float chanceOfInterestCommentaryPerCall = .2f;
        public int latePeriodLength = 5;
        public int highScoreLevel = 3;
        public int skillLevelBuffer=5;
        public int playerInterestCommentaryStartTime = 20;
    }

    [Serializable]
    public class ConfigPressureBar
    {
        public int recordTimeDelay;
        public float updateTime;
        public float playerPosWeight;
        public float weightingForGK;
        public float weightingForDefence;
        public float weightingForDMid;
        public float weightingForMid;
        public float weightingForAMid;
        public float weightingForFoward;
    }

    [Serializable]
    public class ConfigReport
    {
        public string[] controlDataPaths;
        public int numCycles;
        public bool runDataTest;
        public bool runTeamPositionReport;
        public bool runMissingDataChecks;
        public bool runCombinedFullTeamReport;
        public bool runPlayerSpreadReport;
        public bool runTeamSummaryReport;
    }

    [Serializable]
    public class Attributes
    {
	
	/// <summary>
	/// Is the value every covered attribute takes in a new instance, because the constructor passes
	/// it to setAllAttributes.
	/// </summary>
	public static int MAX_ATTRIBUTE_VALUE = 20;
        public int pace;
	public int acceleration;
	public int stamina;
	public int strength;
	public int heading;
	public int ballControl;
	public int jumping;	
	public int agility;
	public int anticipation;
	public int balance;
	public int reflexes;
	public int resistance;	
	public int leadership;
	public int teamwork;
	public int behaviour;	
	public int compliance;
	public int composure;
	public int passing;
	public int finishing;
	public int dribbling;
    public int creativity;
	public int offTheBall;
    public int technique;
    public int crossing;
	public int freeKicks;
    public int gameVision;
	public int shotPower;
    public int longShots;
    public int flair;
	public int tackling;
	public int marking;
    public int workRate;
	public int positioning;
	public int aggression;
	public int fightingSpirit;
	public int gkTechnique;
	public int gkRushingOut;
	public int gkAgility;
	public int gkAerialAbilitys;
	public int gkKicking;
	public int gkHandling;
	public int gkPenalties;
	public int gkThrowing;
	public int gkSkillLevel;
	public int physicalSkillLevel;
	public int defendingSkillLevel;
	public int creativeSkillLevel;
	public int finishingSkillLevel;


        /// <summary>
        /// After construction, the 40 fields set by setAllAttributes are 20. The remaining eight
        /// (gameVision, shotPower, longShots and the five SkillLevel fields) stay 0.
        /// </summary>
        public Attributes()
        {
            setAllAttributes(MAX_ATTRIBUTE_VALUE);
        }
        /// <summary>
        /// Assigns newValue to 40 of the 48 int fields without any range check. gameVision,
        /// shotPower, longShots and the five SkillLevel fields keep their current values.
        /// </summary>
        public void setAllAttributes(int newValue)
        {
            pace = newValue;
            acceleration = newValue;
            stamina = newValue;
            strength = newValue;
            heading = newValue;
            leadership = newValue;
            passing = newValue;
            finishing = newValue;
            dribbling = newValue;
            creativity = newValue;
            offTheBall = newValue;
            technique = newValue;
            crossing = newValue;
            freeKicks = newValue;
            tackling = newValue;
            marking = newValue;
            workRate = newValue;
            positioning = newValue;
            aggression = newValue;
            jumping = newValue;
            ballControl = newValue;
            fightingSpirit = newValue;
            gkTechnique = newValue;
            gkRushingOut = newValue;
            gkAgility = newValue;
            gkAerialAbilitys = newValue;
            gkKicking = newValue;
            gkHandling = newValue;
            gkPenalties = newValue;
            gkThrowing = newValue;
            flair = newValue;
            teamwork = newValue;
            behaviour = newValue;
            compliance = newValue;
            composure = newValue;
            agility = newValue;
            anticipation = newValue;
            balance = newValue;
            reflexes = newValue;
            resistance = newValue;
        }

        /**
         * Get the average rating for all skills
         **/
        public float calcAverageRating()
        {
            // Sums 34 fields, leaving out acceleration and every gk field. The sum is done in int
            // and then converted to float. On a new instance, 31 of these fields are 20 and
            // gameVision, shotPower and longShots are 0, so the result is 620 / 34, about 18.24.
            float total = tackling + marking + positioning + aggression + fightingSpirit + workRate +
            passing + finishing + dribbling + offTheBall + technique + crossing + freeKicks + gameVision + shotPower + longShots + flair + creativity +
            pace + stamina + strength + heading + ballControl + jumping + 
            agility + anticipation + balance +
            reflexes +  resistance + leadership + teamwork + behaviour + compliance + composure   ;

            return (float)total / (float)34;
        }
        /**
        * Get the average rating for goalkeepers attributes
        **/
        public float calcAverageGK()
        {
            // Uses six of the eight gk fields, leaving out gkTechnique and gkPenalties. A new
            // instance gives 120 / 6 = 20.
            float total = gkAgility + gkRushingOut + gkAerialAbilitys + gkHandling + gkKicking + gkThrowing;
            float number = 6.0f;
            return (total / number);
        }

        /**
        * Get the average rating for defending attributes
        **/
        public float calcAverageDefending()
        {
            // These are the same five fields that calcAverageMidfield uses as its team score. A
            // new instance gives 20.
            float total =  tackling + marking + positioning + aggression + fightingSpirit;
            float number = 5.0f;
            return (total / number);
        }

        /**
        * Get the average rating for attacking attributes
        **/
        public float calcAverageAttacking()
        {
            // Includes gameVision, longShots and shotPower, which a new instance leaves at 0. So a
            // fresh Attributes gives 120 / 9, about 13.33, rather than 20.
            float total =  passing + finishing + dribbling + offTheBall + crossing + gameVision + creativity + longShots + shotPower;
            float number = 9.0f;
            return (total / number);
        }

        /**
        * Get the average rating for physical attributes
        **/
        public float calcAveragePhysical()
        {
            // Leaves out acceleration, which setAllAttributes still sets.
            float total =  heading + jumping + pace + stamina + strength;
            float number = 5.0f;
            return (total / number);
        }

        /**
        * Get the average rating for leadership attributes
        **/
        public float calcAverageMental()
        {
            // The result equals leadership, since the divisor is 1.
            float total =  leadership;
            float number = 1.0f;
            return (total / number);
        }

        /**
        * Get the average rating for skill attributes
        **/
        public float calcAverageSkill()
        {
            // shotPower counts here and in calcAverageAttacking. On a new instance it is 0, so the
            // result is 100 / 6, about 16.67.
            float total =  anticipation + flair + shotPower + technique + ballControl + freeKicks;
            float number = 6.0f;
            return (total / number);
        }

        /**
        * Get the average rating a player is for a certain midfield depth
        **/
        public float calcAverageMidfield(PlayerDepth depth)
        {
            // All three weights start at 0, so a depth other than DM, MID or AM returns 0.
            float skillWeight = 0.0f;
            float teamWeight = 0.0f;
            float attackWeight = 0.0f;

            float skill= calcAverageSkill();
            float team = calcAverageDefending();
            float attack = calcAverageAttacking();

            // Each depth's weights sum to 1.0, which keeps the result on the same scale as the
            // three averages. On a new instance DM gives 16.67 × 0.3 + 20 × 0.6 + 13.33 × 0.1,
            // about 18.33. MID gives 5.0 + 7.0 + 4.67, about 16.67.
            if (depth == PlayerDepth.DM)
            {
                skillWeight = 0.3f;
                teamWeight = 0.6f;
                attackWeight = 0.1f;
            }
            else if (depth == PlayerDepth.MID)
            {
                skillWeight = 0.3f;
                teamWeight = 0.35f;
                attackWeight = 0.35f;
            }
            else if (depth == PlayerDepth.AM)
            {
                skillWeight = 0.5f;
                teamWeight = 0.1f;
                attackWeight = 0.4f;

            }
            return (skill * skillWeight) + (team * teamWeight) + (attack * attackWeight);
        }


    }

    [Serializable]
    public class ConfigControl
    {
        public bool positionAdjustment;
        public bool formationAdjustment;
        public bool aggressionAdjustment;
        public bool gamesmanshipAdjustment;
        public bool mentalityAdjustment;
        public bool offsideAdjustment;
        public bool counterAttackAdjustment;
        public bool fitnessAdjustment;
        public bool captainAdjustment;
        public bool moraleAdjustment;
        public bool weatherAdjustment;
        public bool personalityAdjustment;
        public bool playFocusAdjustment;
        public bool playStyleAdjustment;
        public bool challengeAdjustment;
        public bool possessionAdjustment;
    }
}
