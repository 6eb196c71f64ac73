/*
 * Drives a game-services menu. One button shows or hides a group of achievement and leaderboard
 * buttons, and each of those buttons opens the matching UI through GameCenterManager. Init wires
 * the buttons and starts with the group hidden. Afterwards each call to OnClick_GameCenterMenu
 * flips its visibility.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.data;
using tangent.gamelib.localization;

namespace tangent.tomrun.data
{
	public class GaneCenterMenu : MonoBehaviour {
		public GameObject i_buttonPackage;
		public Button i_btnAchievement; 
		public Button i_btnLeaderboard; 
		public GameObject i_objGoogle;
		public GameObject i_objiOS; 

		bool m_bDisplayButtons;
		bool m_bInit = false;

		// Use this for initialization
		void Awake () 
		{
			Debug.Log ("GameCenterMenu_Awake============");
			if (!m_bInit) {
				Init ();
			}
		}

		void Init ()
		{
			Debug.Log ("GameCenterMenu_Init============");

			// The Google object is shown and the iOS one is hidden, with no platform check.
			i_objGoogle.SetActive (true);
			i_objiOS.SetActive (false);
			m_bDisplayButtons = false;

			i_btnAchievement.onClick.AddListener (
				delegate {
					GameCenterManager.Instance.ShowAchievementUI ();
				});

			i_btnLeaderboard.onClick.AddListener (
				delegate {
					GameCenterManager.Instance.ShowLeaderboardUI ();
				});
	 
			// Matches the hidden state set just above, so the first click shows the group.
			i_buttonPackage.SetActive (m_bDisplayButtons);
		}

		public void OnClick_GameCenterMenu ()
		{
			Debug.Log ("GameCenterMenu_OnClick_GameCenterMenu============");
			// The flag is the only record of visibility, so each click switches between shown and
			// hidden.
			m_bDisplayButtons = !m_bDisplayButtons;
			i_buttonPackage.SetActive (m_bDisplayButtons);
	 	}
	}
}
