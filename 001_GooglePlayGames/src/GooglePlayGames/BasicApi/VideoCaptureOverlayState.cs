/*
 * Overlay states numbered 1 to 4 in declared order, with -1 for Unknown.
 */
namespace GooglePlayGames.BasicApi {

    public enum VideoCaptureOverlayState
    {
        Unknown = -1,
        Shown = 1,
        Started = 2,
        Stopped = 3,
        Dismissed = 4
    }
}
