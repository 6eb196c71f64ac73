using System;
using System.Collections.Generic;
using tangent.tomrun.constant;
using tangent.tomrun.item;

namespace tangent.tomrun.data
{
	/// <summary>
	/// The daily mission: collect the letters of the day's word in runs, one DailyItem a letter.
	/// The whole word gives the reward of the current day (1 to MAX_DAILY_MISSION_DAY_COUNT). At
	/// local midnight the next word of the table starts; after a success the day count moves on,
	/// after the last day back to the first. The state is kept in player prefs.
	/// </summary>
	public class DailyMissionDataManager : DataLoader
	{
		/// <summary>
		/// A row of the word table; words are capital letters A to Z.
		/// </summary>
		private class DailyMissionData : CSV2ClassBase
		{
			public int ID { get; private set; }
			public string Word { get; private set; }
		}

		private static DailyMissionDataManager s_objSingleton;

		public static DailyMissionDataManager Instance
		{
			get
			{
				if (null == s_objSingleton)
				{
					s_objSingleton = new DailyMissionDataManager();
				}
				return s_objSingleton;
			}
		}

		/// <summary>
		/// A new word has started.
		/// </summary>
		public static event Action OnChangeDailyMission;
		public static event Action OnObtainOneLetter;
		public static event Action<DailyMissionRewardData> OnCompleteDailyMission;

		private List<DailyMissionData> m_missionList = new List<DailyMissionData>();

		private PlayerPrefsInteger m_ppnMissionID;
		private PlayerPrefsInteger m_ppnDayCount;
		private PlayerPrefsDateTime m_ppdtExpireDateTime;
		private PlayerPrefsInteger m_ppnSuccess;
		private PlayerPrefsInteger m_ppnObtainLetterCount;

		public List<DailyMissionRewardData> DailyRewardArray { get; internal set; }

		public string CurrentMissionWord
		{
			get
			{
				DailyMissionData data = m_missionList.Find(row => row.ID == m_ppnMissionID.Value);
				return (data ?? m_missionList[0]).Word;
			}
		}

		public int ObtainLetterCount { get { return m_ppnObtainLetterCount.Value; } }
		public bool CurrentMissionSuccess { get { return m_ppnSuccess.Value == PlayerPrefsValue.TRUE; } }
		public int DayCount { get { return m_ppnDayCount.Value; } }
		public DailyMissionRewardData CurrentRewardData { get { return DailyRewardArray[DayCount - 1]; } }

		/// <summary>
		/// The state is read again at each load, so a restart after a cloud load takes its values.
		/// </summary>
		public void SetData(string strCSV)
		{
			CSV2Class<DailyMissionData> csv = new CSV2Class<DailyMissionData>();
			csv.Load(strCSV);
			m_missionList = csv.All;

			m_ppnMissionID = PlayerPrefsInteger.Create(PlayerPrefsKey.DAILY_MISSION_ID, -1);
			m_ppnDayCount = PlayerPrefsInteger.Create(PlayerPrefsKey.DAILY_MISSION_DAY_COUNT, PlayerPrefsValue.DEFAULT_DAILY_MISSION_DAY_COUNT);
			m_ppdtExpireDateTime = PlayerPrefsDateTime.Create(PlayerPrefsKey.CURRENT_DAILY_MISSION_EXPIRE_DATETIME, DateTime.MinValue);
			m_ppnSuccess = PlayerPrefsInteger.Create(PlayerPrefsKey.CURRENT_DAILY_MISSION_SUCCESS, PlayerPrefsValue.FALSE);
			m_ppnObtainLetterCount = PlayerPrefsInteger.Create(PlayerPrefsKey.OBTAIN_LETTER_COUNT, 0);
			CheckExpire();
		}

		public void DataClear()
		{
			m_missionList = new List<DailyMissionData>();
		}

		/// <summary>
		/// Time left of the current word; a word that has run out is replaced first.
		/// </summary>
		public TimeSpan TimeSpanToExpire()
		{
			CheckExpire();
			return m_ppdtExpireDateTime.Value - DateTime.Now;
		}

		/// <summary>
		/// The letter that the next DailyItem carries: the first one not yet collected.
		/// </summary>
		public string NextDailyMissionLetter()
		{
			string strWord = CurrentMissionWord;
			return ObtainLetterCount < strWord.Length ? strWord.Substring(ObtainLetterCount, 1) : string.Empty;
		}

		/// <summary>
		/// Counts a collected letter; the last letter completes the mission and gives the day's
		/// reward. Letters after a success are not counted.
		/// </summary>
		public void ObtainOneLetter()
		{
			if (CurrentMissionSuccess)
			{
				return;
			}

			m_ppnObtainLetterCount.SetValue(ObtainLetterCount + 1);
			if (OnObtainOneLetter != null)
			{
				OnObtainOneLetter();
			}

			if (ObtainLetterCount < CurrentMissionWord.Length)
			{
				return;
			}

			m_ppnSuccess.SetValue(PlayerPrefsValue.TRUE);
			DailyMissionRewardData reward = CurrentRewardData;
			Inventory.Instance.AddItem(reward.RewardItemID, reward.RewardItemCount);
			if (OnCompleteDailyMission != null)
			{
				OnCompleteDailyMission(reward);
			}
			UserTaskManager.Instance.OnCompleteDailyMission();
		}

		private void CheckExpire()
		{
			if (DateTime.Now < m_ppdtExpireDateTime.Value)
			{
				return;
			}

			if (CurrentMissionSuccess)
			{
				m_ppnDayCount.SetValue(DayCount % GameConstant.MAX_DAILY_MISSION_DAY_COUNT + 1);
			}
			int nIndex = m_missionList.FindIndex(row => row.ID == m_ppnMissionID.Value);
			m_ppnMissionID.SetValue(m_missionList[(nIndex + 1) % m_missionList.Count].ID);
			m_ppnObtainLetterCount.SetValue(0);
			m_ppnSuccess.SetValue(PlayerPrefsValue.FALSE);
			m_ppdtExpireDateTime.SetValue(DateTime.Today.AddDays(1));

			if (OnChangeDailyMission != null)
			{
				OnChangeDailyMission();
			}
		}
	}
}
