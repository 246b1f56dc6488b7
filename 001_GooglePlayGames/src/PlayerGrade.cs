/*
 * Colours player stat cells by how good a value is for its filter type. For each match filter
 * type, the GradeCollections lookup gives four threshold values, and GradeCollection.GetGrade
 * turns a value into a grade by counting the thresholds it passes. The GetBackgroundColor
 * overloads pick the lobby or match value source and hand it to the generic overload. That
 * overload falls back to the filter's own value colour when a type has no thresholds; otherwise it
 * maps the grade to a colour through SelectedGlobals.
 */
using System;
using UnityEngine;
using privivan.MatchSupport;

public class PlayerGrade {

    /// <summary>
    /// Thresholds for one filter type, with the stored val and mult figures kept beside them.
    /// </summary>
    public class GradeCollection {
        public float val;
        public float mult;
        /// <summary>
        /// Four thresholds, ordered either ascending (higher is better) or descending (lower is
        /// better); GetGrade uses the first and last entries to tell which.
        /// </summary>
        float[] grades;

        public GradeCollection(float val, float mult, MatchFilterValue.FilterGrade grade, float[] grades) {
            this.val = val;
            this.mult = mult;
            this.grades = grades;
        }

        /// <summary>
        /// Starts at Poor and steps the grade down one enum value for each threshold passed,
        /// stopping at the first one not passed or once grade drops below zero. Ascending example,
        /// Rating {4,5,6,8} with v = 5.5: it passes 4 and 5 but not 6, so the result is Poor minus
        /// 2. A value equal to a threshold does not pass it.
        /// </summary>
        public MatchFilterValue.FilterGrade GetGrade(float v) {
            MatchFilterValue.FilterGrade grade = MatchFilterValue.FilterGrade.Poor;

            // Equal first and last entries, as in SuitabilityForPosition, take this ascending
            // branch.
            if (grades[grades.Length - 1] >= grades[0]) {
                for (int i = 0; i < grades.Length && grade >= 0; grade--, ++i) {
                    if (v <= grades[i])
                        break;
                }
            } else {
                // Descending thresholds, where a value passes by being at or below the threshold.
                // Fouls {3,2,1,0} with v = 1: 1 is not above 3, 2 or 1, but is above 0, so the
                // result is Poor minus 3.
                for (int i = 0; i < grades.Length && grade >= 0; grade--, ++i) {
                    if (v > grades[i])
                        break;
                }
            }

            return grade;
        }
    }

    /// <summary>
    /// The factory builds a collection for each listed filter type and returns null for any other
    /// type, which makes the generic GetBackgroundColor fall back to the value colour.
    /// </summary>
    static Lookup<MatchFilter.FilterTypes, GradeCollection> GradeCollections = new Lookup<MatchFilter.FilterTypes, GradeCollection>(key => {
        switch (key) {
            case MatchFilter.FilterTypes.Rating:
                return new GradeCollection(6f, 1f, MatchFilterValue.FilterGrade.Avearge, new float[] {
                    4f, 5f, 6f, 8f
                });
            case MatchFilter.FilterTypes.Goals:
                return new GradeCollection(0f, 1f, MatchFilterValue.FilterGrade.Poor, new float[] {
                    0f, 0f, 0f, 2f
                });
            case MatchFilter.FilterTypes.ShotsOnTarget:
            case MatchFilter.FilterTypes.ShotsOfftarget:
            case MatchFilter.FilterTypes.Shots:
                return new GradeCollection(0f, 1f, MatchFilterValue.FilterGrade.Poor, new float[] {
                    0f, 1f, 2f, 3f
                });
            case MatchFilter.FilterTypes.Assists:
                return new GradeCollection(0f, 1f, MatchFilterValue.FilterGrade.Poor, new float[] {
                    0f, 0f, 0f, 2f
                });
            case MatchFilter.FilterTypes.Fouls:
            case MatchFilter.FilterTypes.Offside:
                return new GradeCollection(0f, 1f, MatchFilterValue.FilterGrade.Poor, new float[] {
                    3f, 2f, 1f, 0f
                });
            case MatchFilter.FilterTypes.PassComplete:
                return new GradeCollection(.5f, 100f, MatchFilterValue.FilterGrade.Avearge, new float[] {
                    .2499f, .399f, .6f, .75f
                });
            case MatchFilter.FilterTypes.TackleComplete:
                return new GradeCollection(.5f, 100f, MatchFilterValue.FilterGrade.Avearge, new float[] {
                    .2499f, .399f, .6f, .75f
                });
            case MatchFilter.FilterTypes.SuitabilityForPosition:
                return new GradeCollection(-1f, 0f, MatchFilterValue.FilterGrade.Great, new float[] {
                    -2f, -2f, -2f, -2f
                });
            case MatchFilter.FilterTypes.TeamQuality:
                return new GradeCollection(.5f, 1f, MatchFilterValue.FilterGrade.Great, new float[] {
                    .2499f, .399f, .6f, .75f
                });
            case MatchFilter.FilterTypes.Possession:
                return new GradeCollection(.5f, 100f, MatchFilterValue.FilterGrade.Great, new float[] {
                    .2499f, .399f, .6f, .75f
                });
        }

        return null;
    });

    /// <summary>
    /// Lobby filter types never have thresholds, so lobby cells always end up using LobbyFilter's
    /// own value colour.
    /// </summary>
    public static GradeCollection GetGradeCollection(LobbyFilter.FilterTypes type) {
        return null;
    }

    public static GradeCollection GetGradeCollection(MatchFilter.FilterTypes type) {
        return GradeCollections[type];
    }

    /// <summary>
    /// Position columns return their value colour directly instead of being graded.
    /// </summary>
    public static Color GetBackgroundColor(LobbyFilter.FilterTypes type, Player player) {
        if (type == LobbyFilter.FilterTypes.BestPosition || type == LobbyFilter.FilterTypes.CurrentPosition)
            return LobbyFilter.GetValueColor(type, player);
        return GetBackgroundColor(type, player, GetGradeCollection, () => LobbyFilter.GetValueColor(type, player), () => LobbyFilter.GetValueFloat(type, player));
    }

    public static Color GetBackgroundColor(MatchFilter.FilterTypes type, Player player) {
        // SuitabilityForPosition skips grading and uses its value colour directly, so its table
        // entry is never used on this path.
        if (type == MatchFilter.FilterTypes.SuitabilityForPosition)
            return MatchFilter.GetValueColor(type, player);
        return GetBackgroundColor(type, player, GetGradeCollection, () => MatchFilter.GetValueColor(type, player), () => MatchFilter.GetValueFloat(type, player));
    }

    /// <summary>
    /// The three delegates let lobby and match filters share one grading path without a common
    /// filter type.
    /// </summary>
    static Color GetBackgroundColor<T>(T type, Player player, Func<T, GradeCollection> GetGrade, Func<Color> GetValueColor, Func<float> GetValueFloat) {
        GradeCollection collection = GetGrade(type);

        if (collection == null)
            return GetValueColor();

        // A NaN value keeps this default, so cells with no number are coloured as Great.
        var grade = MatchFilterValue.FilterGrade.Great;

        var f = GetValueFloat();

        if (!float.IsNaN(f)) {
            grade = collection.GetGrade(f);
        }

        return ManualSingleton<SelectedGlobals>.Instance.GetColorFromGrade(grade);
    }
}
