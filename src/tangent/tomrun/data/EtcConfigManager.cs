/*
 * Holds configuration rows from EtcConfigDataLoader and answers typed lookups by key. Each getter
 * shares one linear search.
 */
using UnityEngine;
using System.Collections.Generic;

using tangent.tomrun.data;

namespace tangent.tomrun.data
{
	public class EtcConfigManager
	{
		private static EtcConfigManager s_objSingleton = null;
		public static EtcConfigManager Instance
		{
			get
			{
				if(null == s_objSingleton)
				{
					s_objSingleton = new EtcConfigManager();
				}
				return s_objSingleton;
			}
		}//(get)

		private List<EtcConfigData> m_aConfigData = null;

		private EtcConfigManager() 
		{
		}//

		public void SetData(List<EtcConfigData> aConfigData)
		{
			// Stores the list reference as given, and null is accepted.
			m_aConfigData = aConfigData;
		}//

		public int GetInteger(string strKey)
		{
			// A missing key gives an empty string, which int.Parse rejects with an exception.
			return int.Parse(GetValue(strKey));
		}//

		public float GetFloat(string strKey)
		{
			// The invariant culture makes "1.5" parse the same on every device locale.
			return float.Parse(GetValue(strKey), System.Globalization.CultureInfo.InvariantCulture);
		}//

		public string GetString(string strKey)
		{
			return GetValue(strKey);
		}//

		private string GetValue(string strKey)
		{
			// Throws while the list is null, so SetData must run first with rows. On duplicate
			// keys, the first row wins.
			foreach(EtcConfigData objEach in m_aConfigData)
			{
				if(objEach.Key == strKey)
				{
					return objEach.Value;
				}//if
			}//for

			return string.Empty;
		}//
	}//class
}//namespace
