/*
 * Quality levels rising from SD at 0 to FullHD at 3; Unknown is -1.
 */
namespace GooglePlayGames.BasicApi {

    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD = 0,
        HD = 1,
        XHD = 2,
        FullHD = 3
    }
}
