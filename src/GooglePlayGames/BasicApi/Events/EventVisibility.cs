/*
 * Event visibility, hidden or revealed, numbered from 1 with no zero.
 */
namespace GooglePlayGames.BasicApi.Events
{
    public enum EventVisibility
    {
        Hidden = 1,

        Revealed = 2,
    }
}
