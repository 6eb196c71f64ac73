/*
 * A lazily created singleton loads toy rows from CSV text into a dictionary keyed by item ID and
 * answers prefab-name lookups from it. SetData adds to whatever is already loaded, and DataClear
 * empties the dictionary while keeping the singleton.
 */
using System;
using System.Collections.Generic;
using tangent.tomrun.item;

namespace tangent.tomrun.data
{
    public class ToyDataManager : DataLoader
    {
        static ToyDataManager s_objSingleton = null;

        Dictionary<ITEM_PREDEFINED_ID, ToyData> m_dicToyDataList;

        private ToyDataManager( )
        {
            this.m_dicToyDataList = new Dictionary<ITEM_PREDEFINED_ID, ToyData>() ;
        }

        /// <summary>
        /// 싱글톤
        /// </summary>
        public static ToyDataManager Instance
        {
            get
            {
                if(null == s_objSingleton)
                {
                    s_objSingleton = new ToyDataManager() ;
                }

                return s_objSingleton ;
            }
        }

        /// <summary>
        /// (@see DataLoader)데이터를 모두 지울때 
        /// </summary>
        public void DataClear()
        {
            if (null != this.m_dicToyDataList)
            {
                this.m_dicToyDataList.Clear();
            }
        }

        /// <summary>
        /// (@see DataLoader)SetData
        /// </summary>
        /// <param name="strCSV"></param>
        public void SetData(string strCSV)
        {
            CSV2Class<ToyDataFormCSV> csv = new CSV2Class<ToyDataFormCSV>() ;
            csv.Load( strCSV ) ;

            foreach (ToyDataFormCSV row in csv.All)
            {
                // An ID that is not an ITEM_PREDEFINED_ID name throws here and stops the load,
                // leaving the earlier rows in the dictionary.
                ITEM_PREDEFINED_ID ID = (ITEM_PREDEFINED_ID)Enum.Parse( typeof(ITEM_PREDEFINED_ID), row.ToyID);

                // When an ID repeats, the first row is kept and later ones are ignored, also
                // across repeated SetData calls.
                if (!this.m_dicToyDataList.ContainsKey(ID))
                {
                    this.m_dicToyDataList.Add(ID, new ToyData(row));
                }
            }
        }

        /// <summary>
        /// (getter)툴데이터.
        /// </summary>
        /// <returns></returns>
        public Dictionary<ITEM_PREDEFINED_ID, ToyData> GetToyDataList()
        {
            return this.m_dicToyDataList;
        }

        /// <summary>
        /// 툴에 대한 프리팹 이름 리스트를 갖고 옵니다. E_001 리스트 리턴.
        /// </summary>
        /// <returns></returns>
        public List<string> GetToyPrefabNameList()
        {
            List<string> ret = new List<string>();
            // Order follows the dictionary's enumeration, which is not guaranteed to match CSV row
            // order.
            foreach(KeyValuePair<ITEM_PREDEFINED_ID, ToyData> each in this.m_dicToyDataList)
            {
                ret.Add( each.Value.PrefabName ) ;
            }
            return ret;
        }

        /// <summary>
        /// 아이디에(주석: 툴 아이디 임) 해당되는 프리팹 이름을 리턴합니다.
        /// </summary>
        /// <param name="toyId"></param>
        /// <returns></returns>
        public string GetToyPrefabName(ITEM_PREDEFINED_ID toyId)
        {
            if (this.m_dicToyDataList.ContainsKey(toyId))
            {
                return this.m_dicToyDataList[toyId].PrefabName;
            }
            // An unknown ID gives an empty string rather than null, so callers should check for
            // emptiness.
            return string.Empty;
        }
    }
}
