/*
 * Holds character names by language. CharacterNameDataCSV is a table row filled by CSV2ClassBase,
 * so its header cells must match these property names. CharacterNameData pairs a character ID with
 * a single chosen name.
 */
namespace tangent.tomrun.data
{
	/// <summary>
	/// 캐릭터 이름 데이터
	/// </summary>
	public class CharacterNameDataCSV : CSV2ClassBase
	{
		/// <summary>
		/// An empty ID cell becomes 0, and non-numeric text throws during loading.
		/// </summary>
		public int CharacterID{ get; private set; }
		/// <summary>
		/// Name columns left empty read as empty strings, not null.
		/// </summary>
		public string Korean { get; private set; }
		public string English { get; private set; }
		public string Japanese { get; private set; }
		public string ChineseSimplified { get; private set; }
		public string ChineseTraditional { get; private set; }
		public string German { get; private set; }
		public string Italian { get; private set; }
		public string Spanish { get; private set; }
		public string French { get; private set; }
		public string Indonesian { get; private set; }
		public string Portuguese { get; private set; }
		public string Vietnamese { get; private set; }
		public string Turkish { get; private set; }
		public string Thai { get; private set; }
		public string Russian { get; private set; }
		public string Hindi { get; private set; }
	}

	/// <summary>
	/// 캐릭터 이름 데이터 클래스
	/// </summary>
	public class CharacterNameData
	{
		public int CharacterID;
		public string Name;
		public CharacterNameData(int nId, string strName)
		{
			CharacterID = nId;
			Name = strName;
		}
	}


}
