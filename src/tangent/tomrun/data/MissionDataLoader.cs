/*
 * Three DataLoader implementations that parse a CSV into typed rows with CSV2Class and pass the
 * full row list to MissoinDataManager. One handles missions, one handles mission sets, and one
 * handles mission display strings. DataClear passes null to the same setter, and LoadData calls it
 * before SetData when restarting.
 */
using UnityEngine;

namespace tangent.tomrun.data
{
	public class MissionDataLoader : DataLoader
	{
		/// <summary>
		/// Clearing passes null rather than an empty list, so the manager's mission data becomes
		/// null until SetData runs again.
		/// </summary>
		public void DataClear()
		{
            MissoinDataManager.Instance.SetMissionData( null );

        }

		public void SetData( string strCSV )
		{
			// A new parser is made for each call, so rows from an earlier load are never mixed
			// into this one.
			CSV2Class< MissionData > aData = new CSV2Class< MissionData >();
			aData.Load( strCSV );

            MissoinDataManager.Instance.SetMissionData( aData.All );
        }

    }

	public class MissionSetDataLoader : DataLoader
	{
		public void DataClear()
		{
            // Resets the manager's mission set data to null; used on restart before the fresh CSV
            // is set.
            MissoinDataManager.Instance.SetMissionSetData( null );

        }

		public void SetData( string strCSV )
		{
			CSV2Class< MissionSetData > aData = new CSV2Class< MissionSetData >();
			aData.Load( strCSV );

            MissoinDataManager.Instance.SetMissionSetData( aData.All );
        }

    }

    public class MissionStringLoader : DataLoader
    {
        public void DataClear()
		{
            MissoinDataManager.Instance.SetMissionStringData( null );

        }

		public void SetData( string strCSV )
		{
			// Mission strings use the shared DisplayStringCSV row type rather than a
			// mission-specific one.
			CSV2Class< DisplayStringCSV > aData = new CSV2Class< DisplayStringCSV >();
			aData.Load( strCSV );

            MissoinDataManager.Instance.SetMissionStringData( aData.All );
        }

    }
}
