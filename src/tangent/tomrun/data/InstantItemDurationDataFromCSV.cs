/*
 * CSV row with the raw item ID text, upgrade level and duration.
 */
namespace tangent.tomrun.data
{
	public class InstantItemDurationDataFromCSV : CSV2ClassBase
	{
		public InstantItemDurationDataFromCSV()
		{
		}//
		
		public string ID
		{
			get;
			private set;
		}

		public long Upgrade
		{
			get;
			private set;
		}

		public float Duration
		{
			get;
			private set;
		}
	}//class
}//namespace
