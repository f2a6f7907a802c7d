/*
 * Three announcement kinds about ownership, valued 0 to 2.
 */
namespace EatMe.UI.Announcements
{
    public enum AnnouncementType
    {
        FISH_NOT_OWNED,
        SKIN_ALREADY_OWNED,
        EVOLUTION_NOT_OWNED
    }
}
