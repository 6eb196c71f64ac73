/*
 * Loads vehicle definitions and their localized names from two separate CSV texts into a lazily
 * created VehicleDataManager singleton. Each vehicle row becomes a VehicleOptionData, whose
 * constructor turns the text payment and skill columns into enums. That option is attached to a
 * VehicleData grouped by vehicle ID. Display strings come through VehicleDataStringLoader, either
 * before or after the vehicle rows: ApplyDisplayString uses them at once if vehicles exist, and
 * otherwise holds the list until SetData runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using tangent.gamelib.localization;
using tangent.tomrun.item;

namespace tangent.tomrun.data
{
    public class VehicleOptionData
    {
        public static char[] multipleSkillDelimiterCharList = new char[] { ';' };

        int m_vehicleID;
        string m_prefabUIModelFile;
        string m_prefabGameModelFile;
        int m_price;
        ITEM_PREDEFINED_ID m_paymentType;
        VehicleSkillType m_skillType;
        
        public VehicleOptionData( VehicleDataFromCSV _objCsv )
        {
            m_vehicleID = _objCsv.VehicleID;
            m_prefabUIModelFile = _objCsv.PrefabUIModelFile;
            m_prefabGameModelFile = _objCsv.PrefabGameModelFile;
            // The payment name is matched case-sensitively, and an unknown name throws, which
            // aborts the manager's SetData loop.
            m_paymentType = (ITEM_PREDEFINED_ID)Enum.Parse(typeof(ITEM_PREDEFINED_ID), _objCsv.PaymentType, false);
            m_price = _objCsv.Price;

            // An empty or missing Skills column leaves m_skillType at the enum default value 0.
            if( null != _objCsv.Skills && 0 < _objCsv.Skills.Length )
            {
                // The whole column is parsed as one enum name, case-sensitively.
                m_skillType = (VehicleSkillType)Enum.Parse(typeof(VehicleSkillType), _objCsv.Skills, false);
            }
        }

        public int VehicleID
        {
            get { return m_vehicleID; }
        }

        public string PrefabUIModelFile
        {
            get { return m_prefabUIModelFile; }
        }

        public string PrefabGameModelFile
        {
            get { return m_prefabGameModelFile; }
        }

        public int Price
        {
            get { return m_price; }
        }

        public ITEM_PREDEFINED_ID PaymentType
        {
            get { return m_paymentType; }
        }

        public VehicleSkillType SkillType
        {
            get { return m_skillType; }
        }
    }

    public class VehicleData
    {
        int m_ID;
        string m_displayString;

        VehicleOptionData m_option;

        public VehicleData( int _ID )
        {
            m_ID = _ID;
        }

        public int ID
        {
            get { return m_ID; }
        }
        public string DisplayString
        {
            get { return m_displayString; }
            // Only code in the same assembly can set it. It stays null until ApplyDisplayString
            // finds a row for this ID.
            internal set { m_displayString = value; }
        }

        public void AddOption(VehicleOptionData _optionData)
        {
            // Replaces any earlier option, so when several rows share a VehicleID, the last one
            // loaded wins.
            m_option = _optionData;
        }

        public VehicleOptionData GetOption()
        {
            return m_option;
        }
    }

    /// <summary>
    /// One vehicle CSV row. PaymentType and Skills stay as text here and are converted by
    /// VehicleOptionData.
    /// </summary>
    public class VehicleDataFromCSV : CSV2ClassBase
    {
        /// <summary>
        /// [index]
        /// </summary>
        public int VehicleID
        {
            get;
            private set;
        }

        /// <summary>
        /// [option]
        /// </summary>
        public int Index
        {
            get;
            private set;
        }
                
        public string PrefabUIModelFile
        {
            get;
            private set;
        }

        public string PrefabGameModelFile
        {
            get;
            private set;
        }

        public string PaymentType
        {
            get;
            private set;
        }

        public int Price
        {
            get;
            private set;
        }

        public string Skills
        {
            get;
            private set;
        }
    }

    public class VehicleDataStringLoader : DataLoader
    {
        public VehicleDataStringLoader()
        {

        }

        public void DataClear()
        {
        }

        public void SetData(string strCSV)
        {
            CSV2Class<DisplayStringCSV> tCSV = new CSV2Class<DisplayStringCSV>();
            tCSV.Load(strCSV);

            // Hands the parsed rows to the manager, which applies them now or holds them until
            // vehicle data is loaded.
            VehicleDataManager.Instance.ApplyDisplayString( tCSV.All );
        }
    }

    public class VehicleDataManager : DataLoader
    {
        static VehicleDataManager s_objSingleton = null;
        
        Dictionary<int, VehicleData> m_dicVehicleData;
        /// <summary>
        /// Display-string rows waiting for vehicle data. It is non-null only while
        /// ApplyDisplayString has found no vehicles, and it is set back to null once applied.
        /// </summary>
        List< DisplayStringCSV > m_displayStringCSVList;

        private VehicleDataManager()
        {
            this.m_dicVehicleData = new Dictionary<int, VehicleData>();
        }

        /// <summary>
        /// 싱글톤
        /// </summary>
        public static VehicleDataManager Instance
        {
            get
            {
                if ( null == s_objSingleton )
                {
                    s_objSingleton = new VehicleDataManager();
                }

                return s_objSingleton;
            }
        }

        public static string VehicleIDString( int nVehicleID )
        {
            return nVehicleID.ToString();
        }

        /// <summary>
        /// (@see DataLoader)데이터를 모두 지울때 
        /// </summary>
        public void DataClear()
        {
            if ( null != this.m_dicVehicleData )
            {
                this.m_dicVehicleData.Clear();
            }

            // After DataClear, reloaded vehicles have no display strings until the string CSV is
            // applied again.
            if( null != m_displayStringCSVList )
            {
                this.m_displayStringCSVList.Clear();
            }
        }

        /// <summary>
        /// (@see DataLoader)SetData
        /// </summary>
        /// <param name="strCSV"></param>
        public void SetData(string strCSV)
        {
            Debug.Log( "Vehicle Data Loaded : " + strCSV );

            CSV2Class<VehicleDataFromCSV> tCSV = new CSV2Class<VehicleDataFromCSV>();
            tCSV.Load( strCSV );

            foreach (VehicleDataFromCSV csv in tCSV.All)
            {
                VehicleOptionData option = new VehicleOptionData(csv);

                // Rows are grouped by VehicleID: the first row creates the VehicleData, and later
                // rows with the same ID reuse it.
                VehicleData v = GetVehicleData(option.VehicleID);
                if (v == null)
                {
                    v = new VehicleData(option.VehicleID);
                    this.m_dicVehicleData[v.ID] = v;
                }

                v.AddOption(option);
            }
            
            // Applies display strings that arrived before any vehicle existed. For example,
            // strings loaded first are stored by ApplyDisplayString and only take effect here.
            if( null != m_displayStringCSVList )
            {
                this.ApplyDisplayString(this.m_displayStringCSVList);
            }
        }

        public void ApplyDisplayString( List<DisplayStringCSV> _displayStringCSVList )
        {
            if (null == _displayStringCSVList)
            {
                return;
            }

            // With no vehicles loaded yet, the rows are stored for SetData instead of being
            // matched now.
            if (null != this.m_dicVehicleData && 0 < this.m_dicVehicleData.Count)
            {
                // The current language name must match a SUPPORTED_LANGUAGE_TYPE member exactly;
                // otherwise Enum.Parse throws outside the try below.
                SUPPORTED_LANGUAGE_TYPE eSystemLanguage = (SUPPORTED_LANGUAGE_TYPE)Enum.Parse(typeof(SUPPORTED_LANGUAGE_TYPE), LocalizationManager.Instance.Language, false);
                foreach (DisplayStringCSV eachLine in _displayStringCSVList)
                {
                    try
                    {
                        // Rows whose ID is not a number are skipped by the empty catch, and IDs
                        // with no loaded vehicle are ignored. For example, row "12" only sets
                        // vehicle 12's name.
                        int nVehicleID = Convert.ToInt32(eachLine.ID);

                        VehicleData tVehicleData = null;
                        if (this.m_dicVehicleData.TryGetValue(nVehicleID, out tVehicleData))
                        {
                            tVehicleData.DisplayString = eachLine.GetStringByLanguage(eSystemLanguage);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // Drops the held list once it is applied, so a later SetData does not apply it
                // again.
                this.m_displayStringCSVList = null;
            }
            else
            {
                this.m_displayStringCSVList = _displayStringCSVList;
            }
        }

        /// <summary>
        /// ID 해당되는 VehicleData
        /// </summary>
        /// <param name="_ID"></param>
        /// <returns></returns>
        public VehicleData GetVehicleData( int _ID )
        {
            VehicleData tData = null;
            // Returns null for an unknown ID, which SetData relies on to decide when to create a
            // vehicle.
            this.m_dicVehicleData.TryGetValue(_ID, out tData);

            return tData;
        }

        public VehicleData[] GetVehicleDataList()
        {
            // Builds a new array on each call, in dictionary enumeration order. The VehicleData
            // objects in it are the manager's own, so changes to them show up everywhere.
            VehicleData[] dataList = new VehicleData[this.m_dicVehicleData.Keys.Count];
            this.m_dicVehicleData.Values.CopyTo(dataList, 0);

            return dataList;
        }
    }
}
