/*
 * Fills one day cell of the daily reward strip. It shows the localized day label, the reward
 * item's icon and count, and a check mark for completed days. The current day gets a green
 * background and a fully opaque label; other days get a blue background and a dimmed label (alpha
 * 100 of 255).
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.item;
using tangent.tomrun.data;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.lobby.mission
{
	public class DailyRewardItem : MonoBehaviour {
		public Image i_imgBackground;
		public Text i_txtDay;
		public Image i_imgPaymentType;
		public Text i_txtCoinCount;
		public GameObject i_objCheckMark;
		
		private static Color32 COLOR_BACKGROUND_OTHER = new Color32( 45, 170, 206, 255 );
		private static Color32 COLOR_BACKGROUND_TODAY = new Color32( 162, 210, 77, 255 );
		private static Color32 COLOR_DAY_OTHER = new Color32( 255, 255, 255, 100 );
		private static Color32 COLOR_DAY_TODAY = Color.white;
		
		public void SetData( int nDay, DailyMissionRewardData objReward, int nCurrentDayCount, bool bSuccess ) {
			// Only days 1 to 5 are filled in. For a higher day the cell keeps whatever it showed
			// before.
			if( nDay > 5 )
				return;
			
			// For example, with nDay 3 and nCurrentDayCount 3, the cell uses the today colours.
			bool bToday = ( nDay == nCurrentDayCount );
			
			string strDayFormat = LocalizationManager.Instance.GetPhrase( "UI", "QUEST_DAY" ).Text;
			i_txtDay.text = string.Format( strDayFormat, nDay.ToString() );
			
			// The reward ID string must match an ITEM_PREDEFINED_ID member name; otherwise
			// Enum.Parse throws and the cell is left partly filled.
			ITEM_PREDEFINED_ID nRewardItemID = ( ITEM_PREDEFINED_ID )System.Enum.Parse( typeof( ITEM_PREDEFINED_ID ), objReward.RewardItemID );
			i_imgPaymentType.sprite = ItemDataManager.Instance.GetById( nRewardItemID ).IconSprite;
			i_txtCoinCount.text = "x" + objReward.RewardItemCount.ToString();
			
			i_imgBackground.color = bToday ? COLOR_BACKGROUND_TODAY : COLOR_BACKGROUND_OTHER;
			i_txtDay.color = bToday ? COLOR_DAY_TODAY : COLOR_DAY_OTHER;
			
			i_objCheckMark.SetActive( bSuccess );
		}
	}
	
	
}
