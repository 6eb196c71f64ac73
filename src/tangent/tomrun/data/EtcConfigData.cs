/*
 * Row type for one key/value configuration entry parsed from CSV.
 */
using UnityEngine;


namespace tangent.tomrun.data
{
	public class EtcConfigData : CSV2ClassBase
	{
		public EtcConfigData()
		{
		}//
		
		public string Key
		{
			get;
			private set;
		}
		public string Value
		{
			get;
			private set;
		}
	}//class
}//namespace
