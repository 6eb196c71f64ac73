using System;

namespace tangent.tomrun.data
{
	public class DateTimeManager
	{
		/// <summary>
		/// Monday 00:00, local time, of the current week.
		/// </summary>
		public static DateTime ThisWeek_Base
		{
			get
			{
				DateTime today = DateTime.Today;
				return today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
			}
		}
	}
}
