/// <summary>
/// String constants holding a leaderboard ID and an achievement ID.
/// </summary>
public static class GPGS {
    public const string leaderboard_ranking = "YOUR_LEADERBOARD_ID";
    public const string achievement_get_points_ = "YOUR_ACHIEVEMENT_ID";
}
