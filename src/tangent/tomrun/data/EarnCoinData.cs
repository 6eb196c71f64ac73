namespace tangent.tomrun.data
{
	/// <summary>
	/// One row of the bonus-coin offer table. The column list below is the sheet header; its Item
	/// ID column is read into ItemIconID.
	/// </summary>
	public class EarnCoinData : CSV2ClassBase
	{
		//ID	Available	Item ID	Title	Description	Reward ItemID	Reward Item Count	URI
		public EarnCoinData()
		{
		}//

		/// <summary>
		/// Only rows with Available equal to 1 are offered; see EarnCoinManager.SetData.
		/// </summary>
		public int Available
		{
			get;
			private set;
		}
		public string ID
		{
			get;
			private set;
		}
		public string ItemIconID
		{
			get;
			private set;
		}
		public string Title
		{
			get;
			private set;
		}
		public string Description
		{
			get;
			private set;
		}
		public string RewardItemID
		{
			get;
			private set;
		}
		public int RewardItemCount
		{
			get;
			private set;
		}
		public string URI
		{
			get;
			private set;
		}
	}//class
}//namespace
