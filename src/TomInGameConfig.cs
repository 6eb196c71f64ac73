using tangent.tomrun.data;

/// <summary>
/// The in-game tuning table: a header of these property names and one row of values. Times are
/// seconds of run time, heights and sizes track units.
/// </summary>
public class TomInGameConfig : CSV2ClassBase, DataLoader
{
	public static TomInGameConfig config { get; private set; }

	public float continueTime { get; private set; }
	public float easyPatternTime { get; private set; }
	public float normalPatternTime { get; private set; }
	public float hardPatternTime { get; private set; }
	public int goldPocketCoin { get; private set; }
	public float goldPocketPercent { get; private set; }
	public float jetpackJumpHeight { get; private set; }
	public float patternUnitSize { get; private set; }
	public float jumpHeight { get; private set; }
	public float shoesJumpHeight { get; private set; }

	public void SetData(string strCSV)
	{
		CSV2Class<TomInGameConfig> csv = new CSV2Class<TomInGameConfig>();
		csv.Load(strCSV);
		config = csv.All[0];
	}

	public void DataClear()
	{
		config = null;
	}
}
