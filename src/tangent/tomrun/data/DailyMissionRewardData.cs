namespace tangent.tomrun.data
{
	/// <summary>
	/// The reward of one day of the daily mission; rows are in day order. RewardItemID is an
	/// ITEM_PREDEFINED_ID name.
	/// </summary>
	public class DailyMissionRewardData : CSV2ClassBase
	{
		public string RewardItemID { get; private set; }
		public int RewardItemCount { get; private set; }
	}
}
