/*
 * Event visibility states, numbered from one: Hidden is 1, Revealed is 2.
 */
namespace GooglePlayGames.BasicApi.Events {

    public enum EventVisibility
    {
        Hidden = 1,
        Revealed = 2
    }
}
