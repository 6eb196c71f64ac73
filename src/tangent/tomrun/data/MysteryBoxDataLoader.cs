using tangent.tomrun.item;

namespace tangent.tomrun.data {
/// <summary>
/// Property names must match the CSV column headers. The two weights are the chances for a normal open
/// and an ad open.
/// </summary>
public class MysteryBoxItemData : CSV2ClassBase
{
    public string ItemID { get; private set; }
    public int CountMax { get; private set; }
    public int CountMin { get; private set; }
    public int Weight_COMMON { get; private set; }
    public int Weight_AD { get; private set; }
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
