/// <summary>
/// Holds the best-score leaderboard identifier as one compile-time string constant.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_best_score = "YOUR_LEADERBOARD_ID";
}
