using System.Collections.Generic;
using UnityEngine;

namespace tangent.tomrun.data
{
	/// <summary>
	/// 캐릭터 데이터 매니저
	/// </summary>
	public class CharacterDataManager : DataLoader
	{
		/// <summary>
		/// The s_obj singleton.
		/// </summary>
		private static CharacterDataManager s_objSingleton;

		/// <summary>
		/// Instance Property
		/// </summary>
		public static CharacterDataManager Instance
		{
			get
			{
				if( s_objSingleton == null )
					s_objSingleton = new CharacterDataManager();
				
				return s_objSingleton;
			}
		}

		/// <summary>
		/// Contains Data for Character
		/// </summary>
		private List<CharacterData> m_aCharacterData = new List<CharacterData>();

		/// <summary>
		/// Constructor - Just Inhibit outer generate
		/// </summary>
		private CharacterDataManager()
		{
		}

		/// <summary>
		/// Character Data Contains Property
		/// </summary>
		/// <value>
		/// The character data array.
		/// </value>
		public List<CharacterData> CharacterDataArray
		{
			get
			{
				return this.m_aCharacterData;
			}			
		}

		/// <summary>
		/// 캐릭터 데이터 로드
		/// </summary>
		/// <param name='strCSV'>
		/// CSV Data
		/// </param>
		public void SetData( string strCSV )
		{
			Debug.Log( "Character Data Loaded : " + strCSV );

			CSV2Class<CharacterData> loadedCharacterCSVData = new CSV2Class<CharacterData>();
			loadedCharacterCSVData.Load( strCSV );
			// Replaces the list with a new one. Lists obtained earlier from CharacterDataArray
			// keep the old rows.
			m_aCharacterData = loadedCharacterCSVData.All;
		}

		/// <summary>
		/// Clear Current Data
		/// </summary>
		public void DataClear()
		{
			// Clears in place, so any list already obtained from CharacterDataArray becomes empty
			// too.
			if( m_aCharacterData != null)
				m_aCharacterData.Clear();
		}
	}
}
