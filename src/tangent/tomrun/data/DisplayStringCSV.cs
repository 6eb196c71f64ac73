namespace tangent.tomrun.data
{
	/// <summary>
	/// One row of a string table: the key and one text column per language. Header names must
	/// match these property names; a language column left out of a table reads as empty.
	/// </summary>
	public class DisplayStringCSV : CSV2ClassBase
	{
		public string ID { get; private set; }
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

		/// <summary>
		/// The column named after the language.
		/// </summary>
		public string GetStringByLanguage(SUPPORTED_LANGUAGE_TYPE _language)
		{
			return (string)GetType().GetProperty(_language.ToString()).GetValue(this, null) ?? string.Empty;
		}
	}
}
