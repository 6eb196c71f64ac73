/*
 * Holds scene references to the game's popups and exposes the component as a static Instance once
 * Awake has run. Before publishing itself, Awake adjusts the not-enough-asset popup: any child
 * Text reading "CANCEL" gets a fixed replacement label, the Button_Buy button is hidden and
 * Button_Cancel is moved sideways. It then registers the curtain-call popup's events, so other
 * code can reach popups only after this Awake. DataClear drops the static reference.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.ui.lobby.store;

namespace tangent.tomrun.ui.popup
{
	public class PopupManager : MonoBehaviour
	{
		public OpenMysteryBox	i_objOpenMysteryBox;
		public AwardReward   i_objAwardReward;
		public WeeklyEventReward	i_objWeeklyEventReward;
		public Highscore     i_objHighscore;
		public Store	     i_objStore;
		public NotEnoughAsset     i_objNotEnoughAsset;
		public ConnectBilling	  i_objConnectBilling;
		public CurtainCall        i_objCurtainCall;
		public RankingRewardAni   i_objWeeklyRankingReward;
		public LoadingIndicator   i_objLoadingIndicator;
		public StorePopup		  i_objStorePopup;
		public ADRewardPopup	  i_objADRewardPopup;

		public static PopupManager  Instance	= null;

		private void		Awake()
		{
			// Passing true includes inactive children, so the labels are found even while the
			// popup is hidden.
			Text[]	texts           = i_objNotEnoughAsset.GetComponentsInChildren<Text>(true);
			
			for (int i=0;i<texts.Length;++i)
			{
				UnityEngine.Debug.Log(texts[i].text+"==========="+ texts[i].gameObject.name);
				if ("CANCEL" == texts[i].text)
				{
					texts[i].text = "确定";
				}
			}
			
			
			UnityEngine.UI.Button[]	buttons = i_objNotEnoughAsset.GetComponentsInChildren<UnityEngine.UI.Button>(true);
			
			for (int i=0;i<buttons.Length;++i)
			{
				UnityEngine.Debug.Log(buttons[i].name+"===========");
				if ("Button_Buy" == buttons[i].name)
				{
					buttons[i].gameObject.SetActive(false);
				}
				
				if ("Button_Cancel" == buttons[i].name)
				{
					
					// Only x changes: the cancel button moves 170 local units right, keeping its y
					// and z.
					buttons[i].transform.localPosition = new Vector3(buttons[i].transform.localPosition.x+170, buttons[i].transform.localPosition.y, buttons[i].transform.localPosition.z);
				}
			}
			
			
			// Instance is assigned only after the popup edits above, so any code reading it sees
			// the adjusted popup.
			Instance = this;
			
			i_objCurtainCall.RegisterEvent();
		}

		public void		DataClear()
		{
			Instance				= null;
		}
	}
}
