using tangent.tomrun.item;

namespace tangent.tomrun.data {
/// <summary>
/// Field names must match the CSV column headers. The two weights are the chances for a normal open
/// and an ad open.
/// </summary>
public class MysteryBoxItemData : CSV2ClassBase
{
    public readonly string ItemID;
    public readonly int CountMax;
    public readonly int CountMin;
    public readonly int Weight_COMMON;
    public readonly int Weight_AD;
}

/// <summary>
/// Loads one box's item table, keyed by the box item ID given to the constructor.
/// </summary>
public class MysteryBoxDataLoader : DataLoader
{
    private ITEM_PREDEFINED_ID m_boxItemID;
    public MysteryBoxDataLoader( ITEM_PREDEFINED_ID _boxItemID ) : base() 
    {
        m_boxItemID = _boxItemID;
    }

    public void DataClear( )
    {
        MysteryBoxDataManager.Instance.DataClear();
    }

    public void SetData(string strCSV)
    {
        CSV2Class<MysteryBoxItemData> tempCSV = new CSV2Class<MysteryBoxItemData>();
        tempCSV.Load( strCSV );
        
        // Hands all parsed rows for this box to the shared MysteryBoxDataManager.
        MysteryBoxDataManager.Instance.SetData( m_boxItemID, tempCSV.All);    
    }
};
}
