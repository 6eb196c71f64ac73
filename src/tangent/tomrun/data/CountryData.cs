namespace tangent.tomrun.data
{
	/// <summary>
	/// A country: its code (the name of its flag sprite) and its name.
	/// </summary>
	public class CountryData
	{
		public CountryData(string _code, string _name)
		{
			Code = _code;
			Name = _name;
		}

		public string Code { get; private set; }
		public string Name { get; private set; }
	}
}
