/// <summary>
/// Holds compile-time string identifiers for five achievements and one leaderboard; as const
/// fields, their values are compiled into each caller.
/// </summary>
public static class GPGSIds
{
	public const string achievement_4 = "ACHIEVEMENT_4_ID_PLACEHOLDER";

	public const string achievement_5 = "ACHIEVEMENT_5_ID_PLACEHOLDER";

	public const string leaderboard = "LEADERBOARD_ID_PLACEHOLDER";

	public const string achievement_2 = "ACHIEVEMENT_2_ID_PLACEHOLDER";

	public const string achievement_3 = "ACHIEVEMENT_3_ID_PLACEHOLDER";

	public const string achievement = "ACHIEVEMENT_ID_PLACEHOLDER";
}
