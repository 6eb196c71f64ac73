/*
 * Fills DailyMissionDataManager's reward list from CSV text through CSV2Class, or replaces it with
 * a new empty list; either way the previous list is dropped.
 */
using System.Collections.Generic;

namespace tangent.tomrun.data
{
	public class DailyMissionRewardLoader : DataLoader
	{
		public void SetData(string strCSV)
		{
			CSV2Class<DailyMissionRewardData> csv = new CSV2Class<DailyMissionRewardData>();
			csv.Load(strCSV);
			DailyMissionDataManager.Instance.DailyRewardArray = csv.All;
		}

		public void DataClear()
		{
			DailyMissionDataManager.Instance.DailyRewardArray = new List<DailyMissionRewardData>();
		}
	}
}
