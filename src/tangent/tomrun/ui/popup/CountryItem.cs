/*
 * One row of the country list, showing the flag looked up by country code and the country name.
 * The background alternates between white and a light cyan tint (186, 244, 244). A click only logs
 * the stored country's name.
 */
using UnityEngine;
using tangent.tomrun.data;
using UnityEngine.UI;
using tangent.tomrun.ui.lobby;
using tangent.tomrun.ui.sprite;

namespace tangent.tomrun.ui.popup
{
	public class CountryItem : MonoBehaviour {
		public Image i_imgFlag;
		public Text i_txtCountryName;

		public Image i_imgBackground;
		
		private CountryData m_objCountryData;
		
		public void SetData( CountryData objCountryData, bool bWhite ) {
			m_objCountryData = objCountryData;
			
			string strCountryName = objCountryData.Name;
			string strCountryCode = objCountryData.Code;
			
			Sprite spriteFlag = FlagSprite.Instance.GetFlag( strCountryCode );
			
			i_imgFlag.sprite = spriteFlag;
			i_txtCountryName.text = strCountryName;

			Color32 color = bWhite ? new Color32( 255, 255, 255, 255 ) : new Color32( 186, 244, 244, 255 );
			i_imgBackground.color = color;
		}
		
		/// <summary>
		/// Needs SetData to have run first, or m_objCountryData is null.
		/// </summary>
		public void OnClick() {
			Debug.Log( m_objCountryData.Name );
		}
	}
}
