/*
 * Default values and flag encodings paired with PlayerPrefsKey entries. TRUE and FALSE store
 * booleans as 1 and 0 because PlayerPrefs has no bool type. Counts, IDs and upgrade levels default
 * to 0, while -1 marks an empty country or an unset weekly event week.
 */
namespace tangent.tomrun.constant
{
	public class PlayerPrefsValue
    {
        public const string SECURE_PLAYERPREFS_KEY = "<SECURE_PLAYERPREFS_KEY>";

        public const int TRUE = 1;

		public const int FALSE = 0;

		public const int DEFAULT_CHARACTER_ID = 0;

		public const int DEFAULT_COSTUME_ID = 0;

		public const int DEFAULT_VEHICLE_ID = 0;

		public const string DEFAULT_NOTPREDEFINEDITEMLIST = "";

		public const int EMPTY_COUNTRY_ID = -1;

		public const string DEFAULT_LANGUAGE = "English";

		public const int DEFAULT_SCORE_MULTIPLIER = 1;

		public const int DEFAULT_MY_TOP_SCORE = 0;

		public const int DEFAULT_COIN = 0;

		public const int DEFAULT_KEY = 0;
		public const int DEFAULT_RIDE = 0;
		public const int DEFAULT_RANDOMBOX = 0;
		public const int DEFAULT_MEGAHEAD_START = 0;
		public const int DEFAULT_OBTAIN_2X_START = 0;
		public const int DEFAULT_RIDE_TIME_BOOSTER = 0;
		public const int DEFAULT_RIDE_COOLTIME_REDUCER = 0;
		public const int DEFAULT_SKIP_MISSION1 = 0;
		public const int DEFAULT_SKIP_MISSION2 = 0;
		public const int DEFAULT_SKIP_MISSION3 = 0;


		public const int DEFAULT_UPGRADE_BOOSTER = 0;
		public const int DEFAULT_UPGRADE_SHOES = 0;
		public const int DEFAULT_UPGRADE_VACUUM_CLEANER = 0;
		public const int DEFAULT_UPGRADE_OBTAIN_2X = 0;

		public const int DEFAULT_COIN_2X_OBTAIN = 0;
		/// <summary>
		/// The only count here that starts at 1 rather than 0.
		/// </summary>
		public const int DEFAULT_DAILY_MISSION_DAY_COUNT = 1;

		public const int DEFAULT_WEEKLY_EVENT_CURRENT_WEEK_NUMBER = -1;
		public const int DEFAULT_WEEKLY_EVENT_OBTAIN_ITEM_COUNT = 0;
		public const int DEFAULT_WEEKLY_EVENT_RAISE_COUNT = 0;

		/// <summary>
		/// Declared as long, unlike the int defaults above it.
		/// </summary>
		public const long DEFAULT_DEVICE_ID = 0;
		public const string DEFAULT_DEVICE_KEY = "00000000000000000000000000000000";
		public const long DEFAULT_WEEKLY_RANKING_SCORE = 0;
		/// <summary>
		/// Default owner name for a locally stored high score.
		/// </summary>
		public const string DEFAULT_LOCAL_HIGH_SCORE_OWNER = "Local";

    }
}
