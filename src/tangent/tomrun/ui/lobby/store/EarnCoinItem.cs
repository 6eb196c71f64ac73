/*
 * Displays one earn-coin offer and claims it on click. SetData stores the data and fills the icon,
 * texts and reward from it; OnClick passes the same data to EarnCoinManager, removes the row and
 * opens the offer's URI.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.item;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.lobby.store
{
	public class EarnCoinItem : MonoBehaviour
	{
		public Image			i_imgItemIcon;
		public Text				i_txtTitle;
		public Text				i_txtDescription;
		public Image			i_imgRewardIcon;
		public Text				i_txtRewardCount;
		
		private EarnCoinData	m_objData;
		
		public void SetData (EarnCoinData objData)
		{
			m_objData = objData;
			// Enum.Parse throws if RewardItemID is not an ITEM_PREDEFINED_ID name, before any
			// field is filled.
			ITEM_PREDEFINED_ID eItemID = (ITEM_PREDEFINED_ID)System.Enum.Parse(typeof(ITEM_PREDEFINED_ID), objData.RewardItemID);
			
			// Resources.Load returns null when no sprite exists at that path, leaving the image
			// without a sprite.
			i_imgItemIcon.sprite = Resources.Load<Sprite>("Sprite/StoreProductIcon/"+objData.ItemIconID);
			i_txtTitle.text = objData.Title;
			i_txtDescription.text = objData.Description;
			
			i_imgRewardIcon.sprite = ItemDataManager.Instance.GetById(eItemID).IconSprite;
			i_txtRewardCount.text = objData.RewardItemCount.ToString();
		}
		
		public void OnClick ()
		{
			EarnCoinManager.Instance.Get(m_objData);
			
			// Unity defers Destroy until the end of the frame, so m_objData is still readable on
			// the next line.
			Destroy(gameObject);
			Application.OpenURL(m_objData.URI);
		}
	}
}
