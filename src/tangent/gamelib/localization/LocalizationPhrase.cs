namespace tangent.gamelib.localization
{
	/// <summary>
	/// One text of one language, found by its category and key.
	/// </summary>
	public class LocalizationPhrase
	{
		public LocalizationPhrase(string _text)
		{
			Text = _text;
		}

		public string Text { get; private set; }
	}
}
