using System.Collections.Generic;
using UnityEngine;

namespace tangent.tomrun.data
{
	/// <summary>
	/// The obstacle and item patterns that PlatformBuilder lays on the track. A row covers
	/// TomInGameConfig.config.patternUnitSize of track and names what stands on the left, centre and
	/// right lane. Consecutive rows with one ID make a pattern of the kind that Pattern names; a kind
	/// may have several patterns, and each request takes one of them at random. The last row of a
	/// pattern is laid first.
	/// </summary>
	public class PlatformDataLoader : DataLoader
	{
		public class Row : CSV2ClassBase
		{
			public int ID { get; private set; }
			public string Pattern { get; private set; }
			public string path0 { get; set; }
			public string path1 { get; set; }
			public string path2 { get; set; }

			internal Row Copy()
			{
				return (Row)MemberwiseClone();
			}
		}

		private const string NORMAL_PATTERN = "Normal";

		private static PlatformDataLoader s_objSingleton;

		public static PlatformDataLoader Instance
		{
			get
			{
				if (null == s_objSingleton)
				{
					s_objSingleton = new PlatformDataLoader();
				}
				return s_objSingleton;
			}
		}

		private readonly Dictionary<string, List<Row[]>> m_patternList = new Dictionary<string, List<Row[]>>();

		public void SetData(string strCSV)
		{
			CSV2Class<Row> csv = new CSV2Class<Row>();
			csv.Load(strCSV);

			m_patternList.Clear();
			List<Row> rows = csv.All;
			int nStart = 0;
			for (int i = 1; i <= rows.Count; ++i)
			{
				if (i == rows.Count || rows[i].ID != rows[nStart].ID)
				{
					string strName = rows[nStart].Pattern;
					if (!m_patternList.ContainsKey(strName))
					{
						m_patternList.Add(strName, new List<Row[]>());
					}
					m_patternList[strName].Add(rows.GetRange(nStart, i - nStart).ToArray());
					nStart = i;
				}
			}
		}

		public void DataClear()
		{
			m_patternList.Clear();
		}

		/// <summary>
		/// A copy of one pattern of the name, so the caller may change its rows; null for an
		/// unknown name.
		/// </summary>
		public Row[] GetPattern(string _strName)
		{
			List<Row[]> patterns;
			if (!m_patternList.TryGetValue(_strName, out patterns))
			{
				return null;
			}
			Row[] pattern = patterns[Random.Range(0, patterns.Count)];
			return System.Array.ConvertAll(pattern, row => row.Copy());
		}

		public Row[] GetRandomNormalPattern()
		{
			return GetPattern(NORMAL_PATTERN);
		}
	}
}
