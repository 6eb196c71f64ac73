/*
 * Game tuning constants shared as compile-time values: scoring factors, coin counts, the daily
 * mission day count, the upgrade count, ride timings and the default weekly event target.
 */
namespace tangent.tomrun.constant
{
	public class GameConstant
	{
		public const int SCORE_AMPLIFICATION_FACTOR = 100;
		public const int SCORE_PER_COIN = 2;
		public const int COIN_COUNT_PER_SPECIAL_COIN = 5;

		public const int MAX_DAILY_MISSION_DAY_COUNT = 5;

		public const int SCORE_MULTIPLIER_ITEM_VALUE = 2;

		public const int SCORE_BOOSTER_VALUE = 2;

		public const int MAX_UPGRADE_COUNT = 6;

		public const float RIDE_DURATION = 30f;
		public const float RIDE_TIME_BOOSTER_FIRST_DELTA = 5f;
		public const float RIDE_TIME_BOOSTER_ADDITIONAL_DELTA = 1f;
		public const float RIDE_INHIBIT_TIME = 5f;
		public const float RIDE_INHIBIT_TIME_WITH_REDUCER = 1.5f;
		
		public const int DEFAULT_WEEKLY_EVENT_TARGET_ITEM_COUNT = 10;
	}
}
