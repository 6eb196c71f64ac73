namespace tangent.tomrun.data
{
	/// <summary>
	/// Sheet ids of the data tables. A table is the Resources text asset of its folder plus its
	/// id, e.g. "GameData/1786411910".
	/// </summary>
	public static class DataGID
	{
		/// <summary>
		/// The GameData tables, in LoadData's order.
		/// </summary>
		public enum GameDataGID
		{
			ETC_CONFIG = 1683585220,
			CHARACTER = 0,
			ITEM = 2002607933,
			COSTUME = 1786411910,
			DAILY_MISSION = 502841161,
			DAILY_MISSION_REWARD = 1873096908,
			MISSION_SET = 1891393097,
			MISSION = 282804844,
			ACHIEVEMENT = 1930809870,
			WEEKLY_EVENT = 1662693836,
			PRODUCT = 2058892670,
			INSTANT_ITEM_DURATION = 1425593076,
			VEHICLE = 1107150586,
			RANDOM_BOX = 1070308443,
			SUPER_RANDOM_BOX = 962682540,
			EARN_COIN = 596576910,
			TOY = 1525214013,
			MAX = -1
		}

		/// <summary>
		/// String tables that DisplayStringManager loads before LoadData; the names are the
		/// localization categories.
		/// </summary>
		public enum StringDataGID
		{
			TIP = 1,
			EARLY_UI = 2,
			UI = 1787357625
		}
	}
}
