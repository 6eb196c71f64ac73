namespace tangent.tomrun.data
{
	/// <summary>
	/// One costume of one character: its price and the models that show it.
	/// </summary>
	public class CostumeData
	{
		internal CostumeData(CostumeDataCSV _row)
		{
			CharacterID = _row.CharacterID;
			CostumeID = _row.CostumeID;
			PaymentType = ItemDataCSV.ConvertItemId(_row.PaymentType);
			Price = _row.Price;
			NeedBaseCostume = _row.NeedBaseCostume != 0;
			PrefabUIModelFile = _row.PrefabUIModelFile;
			PrefabGameModelFile = _row.PrefabGameModelFile;
		}

		public int CharacterID { get; private set; }
		public int CostumeID { get; private set; }
		/// <summary>
		/// The item paid: PEANUT or COIN; T_LOGIN_FACEBOOK marks a costume given, not sold.
		/// </summary>
		public int PaymentType { get; private set; }
		public long Price { get; private set; }
		/// <summary>
		/// The character's costume 0 must be owned first.
		/// </summary>
		public bool NeedBaseCostume { get; private set; }
		public string PrefabUIModelFile { get; private set; }
		public string PrefabGameModelFile { get; private set; }
	}

	/// <summary>
	/// A row of the costume table. PaymentType is an ITEM_PREDEFINED_ID name or number;
	/// NeedBaseCostume is 0 or 1.
	/// </summary>
	internal class CostumeDataCSV : CSV2ClassBase
	{
		public int CharacterID { get; private set; }
		public int CostumeID { get; private set; }
		public string PaymentType { get; private set; }
		public long Price { get; private set; }
		public int NeedBaseCostume { get; private set; }
		public string PrefabUIModelFile { get; private set; }
		public string PrefabGameModelFile { get; private set; }
	}
}
