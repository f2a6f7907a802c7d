/// <summary>
/// A queued in-game banner: the controller that shows it, its kind and its value (a boxed int for
/// kill count, rank and leaderboard banners).
/// </summary>
public struct Announcment
{
    public AnnouncmentController announcmentController;
    public AnnouncmentType announcmentType;
    public object announcmentValue;
}
