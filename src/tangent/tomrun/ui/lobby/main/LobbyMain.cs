/*
 * Starts a run when the start panel is pressed, by adding a PointerDown entry to the panel's
 * EventTrigger that calls LobbyUIManager.Instance.OnClick_StartGame. Update also opens the
 * highscore popup with a fixed score when the 1 key is pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using tangent.tomrun.ui.popup;
using tangent.tomrun.ui.lobby;

namespace tangent.tomrun.ui.lobby.main
{
	public class LobbyMain : MonoBehaviour
	{
		public UITestLayer				i_objUITestLayer;
		public RectTransform 			i_rtfmPanelStart;
		
		private EventTrigger 			eventTrigger;
		
		void Start ()
		{
			// An existing EventTrigger is reused so entries set up on it elsewhere are kept; one
			// is added only if the panel has none.
			eventTrigger = i_rtfmPanelStart.gameObject.GetComponent<EventTrigger> ();
			if(eventTrigger == null) 
			{
				eventTrigger = i_rtfmPanelStart.gameObject.AddComponent<EventTrigger> ();
			} 
			
			EventTrigger.Entry entry = new EventTrigger.Entry(); 
			entry.eventID = EventTriggerType.PointerDown;
			// The trigger passes BaseEventData; for PointerDown it is a PointerEventData, which
			// the cast relies on.
			entry.callback.AddListener((data) => 
			{ 
				OnPointerDown ((PointerEventData)data); 
			});
			
			eventTrigger.triggers.Add (entry);
		}
		
		public void OnPointerDown (PointerEventData eventData)
		{
			LobbyUIManager.Instance.OnClick_StartGame();
		}
		
		void Update ()
		{
			if(Input.GetKeyDown(KeyCode.Alpha1))
			{
				PopupManager.Instance.i_objHighscore.Open(1234567890L, null);
			}
		}
	}
}
