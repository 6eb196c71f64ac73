namespace tangent.tomrun.data
{
	/// <summary>
	/// 캐릭터 데이터
	/// </summary>
	public class CharacterData : CSV2ClassBase
	{
		/// <summary>
		/// 캐릭터 ID
		/// </summary>
		public int CharacterID{get; private set;}

		/// <summary>
		/// 음성 Pitch
		/// </summary>
		public float VoicePitch{get; private set;}
	}

}
