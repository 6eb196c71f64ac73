/*
 * Loads pattern item rows from CSV text into a dictionary keyed by pattern name and serves lookups
 * by that name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace tangent.tomrun.data
{
    public class PatternItemDataManager : DataLoader
    {
        #region singleton
        private static PatternItemDataManager s_objSingleton;
        #endregion

        private Dictionary<string, PatternItemData> m_PatternItemDatas;

        public PatternItemDataManager() { }

        public static PatternItemDataManager Instance
        {
            get
            {
                if (s_objSingleton == null) s_objSingleton = new PatternItemDataManager();

                return s_objSingleton;
            }
        }

        #region public

        public void DataClear()
        {
            if (m_PatternItemDatas != null) m_PatternItemDatas.Clear();
        }

        public void SetData(string strCSV)
        {
            Debug.Log("PaternItem Data Loaded : " + strCSV);

            CSV2Class<PatternItemDataCSV> c2cPatternItemDataCSV = new CSV2Class<PatternItemDataCSV>();
            c2cPatternItemDataCSV.Load(strCSV);


            // An empty CSV leaves the previous dictionary, or null if none was built, in place.
            if (c2cPatternItemDataCSV.All.Count > 0)
            {
                m_PatternItemDatas = new Dictionary<string, PatternItemData>();

                foreach (PatternItemDataCSV piCSV in c2cPatternItemDataCSV.All)
                {
                    // A repeated pattern name keeps the last row.
                    m_PatternItemDatas[piCSV.PatternName] = new PatternItemData(piCSV);
                }//foreach
            }//if

        }

        public PatternItemData GetPatternItemData(string name)
        {
            // Null, empty and unknown names return null; any other name needs SetData to have
            // loaded at least one row, since the dictionary is only created there.
            if (string.IsNullOrEmpty(name)) return null;

            if (m_PatternItemDatas.ContainsKey(name)) return m_PatternItemDatas[name];

            return null;
        }
        #endregion
    }

}
