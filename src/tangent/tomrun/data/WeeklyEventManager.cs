/*
 * Tracks a weekly item-collection goal whose progress is stored in PlayerPrefs and reset each
 * week. Week indexes count whole seven-day spans since a stored start time. Whenever the stored
 * index differs from the elapsed one, CheckExpire clears the item and raise counts and records the
 * new week. ObtainItem and Raise bump their counters and fire static events, and ObtainItem also
 * fires OnWeeklyEventComplete when the count reaches a target that grows with each raise.
 */
using System;

namespace tangent.tomrun.data
{
    public class WeeklyEventManager : DataLoader
	{
		//============================================================
		//	static
		//============================================================
		private static WeeklyEventManager s_objSingleton;
		/// <summary>
		/// Created on first access. The constructor also runs CheckExpire, so the first reader sees
		/// counters for the current week.
		/// </summary>
		public static WeeklyEventManager Instance
		{
			get
			{
				if(s_objSingleton == null)
					s_objSingleton = new WeeklyEventManager();
				return s_objSingleton;
			}
		}
		
		//============================================================
		//	event delegates
		//============================================================
		public delegate void OnWeeklyEventCompleteDelegate();
        public event OnWeeklyEventCompleteDelegate OnWeeklyEventComplete;

        public delegate void ON_CHANGE_WEEKLY_EVENT_WEEK_NUMBER();
        public static event ON_CHANGE_WEEKLY_EVENT_WEEK_NUMBER Event_OnChangeWeeklyEventWeekNumber;

        public delegate void ON_OBTAIN_WEEKLY_EVENT_ITEM();
        public static event ON_OBTAIN_WEEKLY_EVENT_ITEM Event_OnObtainWeeklyEventItem;

        public delegate void ON_RAISE_WEEKLY_EVENT();
        public static event ON_RAISE_WEEKLY_EVENT Event_OnRaiseWeeklyEvent;

        private PlayerPrefsDateTime m_ppdtWeeklyEventStartTime;
        private PlayerPrefsInteger m_ppnCurrentWeekNumber;
        private PlayerPrefsInteger m_ppnObtainItemCount;
        private PlayerPrefsInteger m_ppnRaiseCount;

        //============================================================
        //	constructor
        //============================================================
        private WeeklyEventManager()
		{
            m_ppdtWeeklyEventStartTime  = PlayerPrefsDateTime.Create("WeeklyEventStartTime", DateTimeManager.ThisWeek_Base);
            // The default of -1 differs from any non-negative week index, so a first run resets
            // the counters and stores the current week.
            m_ppnCurrentWeekNumber      = PlayerPrefsInteger.Create("WeeklyEventCurrentWeekNumber", -1);
            m_ppnObtainItemCount        = PlayerPrefsInteger.Create("WeeklyEventObtainItemCount", 0);
            m_ppnRaiseCount             = PlayerPrefsInteger.Create("WeeklyEventRaiseCount", 0);
            CheckExpire();
		}

        public void CheckExpire()
        {
            if (CurrentWeekNumber != CurrentWeekNumber_Realtime)
                StartNewWeeklyEvent();
        }

        //============================================================
        //  next week
        //============================================================
        private void StartNewWeeklyEvent()
        {
            m_ppnRaiseCount.SetValue(0);
            m_ppnObtainItemCount.SetValue(0);
            m_ppnCurrentWeekNumber.SetValue(CurrentWeekNumber_Realtime);

            if (Event_OnChangeWeeklyEventWeekNumber != null)
                Event_OnChangeWeeklyEventWeekNumber();
        }

        public void ObtainItem()
        {
            m_ppnObtainItemCount.SetValue(ObtainItemCount + 1);
            if (Event_OnObtainWeeklyEventItem != null)
                Event_OnObtainWeeklyEventItem();
            CheckComplete();
        }

        private void CheckComplete()
        {
            if (IsDone)
                if (OnWeeklyEventComplete != null)
                    OnWeeklyEventComplete();
        }        

        public void Raise()
        {
            // Raise leaves the item count alone, so the target moves above progress already made,
            // and IsDone is not rechecked here.
            m_ppnRaiseCount.SetValue(RaiseCount + 1);
            if (Event_OnRaiseWeeklyEvent != null)
                Event_OnRaiseWeeklyEvent();
        }

        public int CurrentWeekNumber_Realtime
        {
            get
            {
                System.TimeSpan oTime = DateTime.Now - m_ppdtWeeklyEventStartTime.Value;
                // The cast truncates the week count: 15.5 days since the start gives week 2.
                int nWeekNumber = (int)(oTime.TotalDays / 7);
                return nWeekNumber;
            }
        }

        public int CurrentWeekNumber_WithExpireCheck
        {
            get
            {
                CheckExpire();
                return CurrentWeekNumber;
            }
        }

        public int CurrentWeekNumber
        {
            get { return m_ppnCurrentWeekNumber.Value; }
        }

        public int ObtainItemCount
        {
            get { return m_ppnObtainItemCount.Value; }
        }

        public int RaiseCount
        {
            get { return m_ppnRaiseCount.Value; }
        }

        public TimeSpan RemainTime
        {
            get
            {
                System.TimeSpan oTime       = DateTime.Now - m_ppdtWeeklyEventStartTime.Value;
                int              nWeekNumber = (int)oTime.TotalDays / 7;
                // The week ends seven days after it starts: 15.5 days in gives week 2, an end at
                // day 21 and 5.5 days remaining. This uses elapsed time, not the stored week
                // number.
                DateTime         oEndDate    = m_ppdtWeeklyEventStartTime.Value.AddDays((nWeekNumber + 1) * 7);
                return oEndDate - DateTime.Now;
            }
        }

        public bool IsDone
        {
            // Because of the equality, IsDone holds only while the count sits exactly on the
            // target, so CheckComplete fires just for the item that lands there.
            get { return ObtainItemCount == TargetItemCount; }
        }

        public int TargetItemCount
        {
            get { return GetTargetItemCount(RaiseCount); }
        }

        private int GetTargetItemCount(int nRaiseCount)
        {
            // The raise count picks a triangular number times ten: 0 raises need 10 items, 1 raise
            // needs 30 and 2 raises need 60.
            int nNum = (nRaiseCount + 1) * (nRaiseCount + 2) / 2;
            int nTargetItemCount = nNum * 10;
            return nTargetItemCount;
        }

        public int GetTargetItemCount_AddedByRaise(int nRaiseCount)
        {
            // The difference of consecutive targets is (n + 1) * 10, for example 30 for n = 2. For
            // n = 0 the lower target uses -1 and evaluates to 0, giving 10.
            return GetTargetItemCount(nRaiseCount) - GetTargetItemCount(nRaiseCount - 1);
        }
        public int GetRewardBoxCount(int nRaiseCount)
        {
            // Uses the same triangular number without the factor of ten: 2 raises give 6 boxes.
            int nRewardBoxCount = (nRaiseCount + 1) * (nRaiseCount + 2) / 2;
            return nRewardBoxCount;
        }

        public void DataClear()
        {

        }

        public void SetData(string strCSV)
        {

        }
    }
}
