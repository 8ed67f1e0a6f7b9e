/// <summary>
/// Leaderboard kinds: AllTime, Daily, Weekly, Monthly and Survival.
/// </summary>
public enum LeaderboardType
{
    AllTime,
    Daily,
    Weekly,
    Monthly,
    Survival
}
