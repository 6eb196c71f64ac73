/*
 * Contract for loaders filled from a string through SetData and emptied through DataClear.
 */
namespace tangent.tomrun.data
{
	internal interface DataLoader
	{
		void SetData(string strCSV);

		void DataClear();
	}
}
