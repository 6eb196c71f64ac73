using System;
using UnityEngine;

namespace tangent.tomrun.data
{
	public class CountryDataManager
	{
		private static CountryDataManager s_objSingleton;

		public static CountryDataManager Instance
		{
			get
			{
				if (null == s_objSingleton)
				{
					s_objSingleton = new CountryDataManager();
				}
				return s_objSingleton;
			}
		}

		private CountryData[] m_arrCountryData = new CountryData[0];

		public CountryData[] CountryDataArray
		{
			get { return m_arrCountryData; }
			internal set { m_arrCountryData = value; }
		}

		/// <summary>
		/// Asks the device for the country of its mobile network (an ISO code such as "de") and
		/// keeps it in SharedData.currentMCC. Without an answer the value stays unset.
		/// </summary>
		public void GetMCC()
		{
			try
			{
				AndroidJavaObject objTelephony = AndroidUtil.Activity.Call<AndroidJavaObject>("getSystemService", new object[] { "phone" });
				SharedData.Instance.currentMCC = objTelephony.Call<string>("getNetworkCountryIso", new object[0]);
				SharedData.Instance.isCurrentMCC = true;
			}
			catch (Exception ex)
			{
				Debug.Log("GetMCC : " + ex.Message);
			}
		}
	}
}
