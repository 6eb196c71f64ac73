/*
 * Holds every PlayerPrefs key string in one place, covering settings, selected character and
 * vehicle, currencies, consumable items, upgrades, missions, weekly events, ranking scores,
 * consent flags, review and ad timing, and in-app purchase state. Because every reader and writer
 * goes through these constants, a stored value is always looked up under the same spelling.
 * Changing a string leaves data saved under the old key unread on existing installs. Defaults for
 * many of these keys live in PlayerPrefsValue.
 */
namespace tangent.tomrun.constant
{
	public class PlayerPrefsKey
	{
		public const string FIRST_RUN = "FirstRun";

		public const string USER_ID = "UserID";

		public const string FACEBOOK_LOGIN_HISTORY = "FacebookLoginHistory";

		public const string BGM_SOUND_ON = "BGMSoundOn";
		public const string EFFECT_SOUND_ON = "EffectSoundOn";
		public const string VOICE_REPEAT_ON = "VoiceRepeatOn";

		public const string NOTIFICATION_ON = "NotificationOn";

		/// <summary>
		/// The defaults for these selected IDs are all 0 in PlayerPrefsValue.
		/// </summary>
		public const string CHARACTER_ID = "CharacterID";
		public const string COSTUME_ID = "CostumeID";
		public const string VEHICLE_ID = "VehicleID";

		/// <summary>
		/// Current and next country are stored separately; PlayerPrefsValue.EMPTY_COUNTRY_ID (-1)
		/// marks an unset country.
		/// </summary>
		public const string COUNTRY_ID_CURRENT = "CountryID_Current";
		public const string COUNTRY_ID_NEXT = "CountryID_Next";

		public const string SCORE_MULTIPLIER = "ScoreMultiplier";

		public const string MY_TOP_SCORE = "MyTopScore";
		public const string COIN = "Coin";

		/// <summary>
		/// Counts for consumable items, each with a matching DEFAULT_ value of 0 in
		/// PlayerPrefsValue.
		/// </summary>
		public const string KEY = "Key";
		public const string RIDE = "Ride";
		public const string RANDOMBOX = "RandomBox";
		public const string MEGAHEAD_START = "MegaHeadStart";
		public const string OBTAIN2X_START = "Obtain2XStart";
		public const string RIDE_TIME_BOOSTER = "RideTimeBooster";
		public const string RIDE_COOLTIME_REDUCER = "RideCooltimeReducer";
		public const string SKIP_MISSION1 = "SkipMission1";
		public const string SKIP_MISSION2 = "SkipMission2";
		public const string SKIP_MISSION3 = "SkipMission3";

		/// <summary>
		/// Upgrade levels, each defaulting to 0 in PlayerPrefsValue.
		/// </summary>
		public const string UPGRADE_BOOSTER = "UpgradeBooster";
		public const string UPGRADE_SHOES = "UpgradeShoes";
		public const string UPGRADE_VACUUM_CLEANER = "UpgradeVacuumCleaner";
		public const string UPGRADE_OBTAIN_2X = "UpgradeObtain2X";

		public const string ITEM_LIST = "ItemList";
		public const string COIN_2X_OBTAIN = "Coin2XObtain";

		public const string CHARACTER_LIST = "CharacterList";

		public const string VEHICLE_LIST = "VehicleList";

		public const string EVENT_PRODUCT = "EventProduct";
		public const string EVENT_PRODUCT_REGISTER_DATETIME = "EventProductRegisterDatetime";

		// Equip
		public const string EQUIP_BONE_ID = "EquipBoneID";

		public const string SELECT_LANGUAGE = "SelectLanguage";

		// MissionScene
		public const string CURRENT_DAILY_MISSION_EXPIRE_DATETIME = "CurrentDailyMissionExpireDateTime";

		/// <summary>
		/// Starts at PlayerPrefsValue.DEFAULT_DAILY_MISSION_DAY_COUNT, which is 1, not 0.
		/// </summary>
		public const string DAILY_MISSION_DAY_COUNT = "DailyMissionDayCount";

		public const string CURRENT_DAILY_MISSION_SUCCESS = "CurrentDailyMissionSuccess";

		public const string DAILY_MISSION_ID = "DailyMissionID";

		public const string OBTAIN_LETTER_COUNT = "ObtainLetterCount";

		// Ranking Scene
		public const string WEEKLY_EVENT_START_TIME = "WeeklyEventStartTime";
		/// <summary>
		/// Defaults to -1 in PlayerPrefsValue, so an unset week number can be told apart from any
		/// real week number.
		/// </summary>
		public const string WEEKLY_EVENT_CURRENT_WEEK_NUMBER = "WeeklyEventCurrentWeekNumber";
		public const string WEEKLY_EVENT_OBTAIN_ITEM_COUNT = "WeeklyEventObtainItemCount";
		public const string WEEKLY_EVENT_RAISE_COUNT = "WeeklyEventRaiseCount";

		// Mission
		public const string MISSION_PROGRESS = "MissionProgress";

		// Achievement
		public const string ACHIEVEMENT_PROGRESS = "AchievementProgress";

		public const string DEVICE_ID = "DeviceID";

		/// <summary>
		/// The default is PlayerPrefsValue.DEFAULT_DEVICE_KEY.
		/// </summary>
		public const string DEVICE_KEY = "DeviceKey";

		// Score
		public const string WEEKLY_RANKING_SCORE = "WeeklyRankingScore";
		public const string WEEKLY_RANKING_SCORE_FAIL_REGISTER = "WeeklyRankingScore_FailRegister";

		public const string NEED_REGISTER_HIGH_SCORE = "NeedRegisterHighScore";
		public const string LOCAL_HIGH_SCORE = "LocalHighScore";
		/// <summary>
		/// Defaults to "Local" in PlayerPrefsValue.
		/// </summary>
		public const string LOCAL_HIGH_SCORE_OWNER = "LocalHighScoreOwner";
		public const string HIGH_SCORE_KEY = "HighScoreKey";

		public const string LAST_AD_REWARD_TIME = "LastAdRewardTime";

		// Earn Coin
		public const string EARNCOIN_ALREADY_GET_ID_LIST = "EarnCoinAlreadyGetIDList";

		// Popups...
        public const string GDPG_AGREED = "GDPRAgreed";

		// 인터넷 App
		public const string TOUAgreed = "TermsOfUseAgreed";

		//IAP_Purchase
		public const string IAP_PURCHASE = "Iap_Purchase";

		// Review
		public const string REVIEW_PLAY_COUNT = "Review_GamePlayCount";
		public const string REVIEW_OPEN = "Review_Open";

		// InApp
		public const string INAPP_PURCHASE_STATE = "InApp_Purchase_State";

		// Interstitial
		public const string INTERSTITIAL_FIRSTOPEN = "Interstitial_FirstOpen";
	}
}
