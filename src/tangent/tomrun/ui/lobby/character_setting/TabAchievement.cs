using UnityEngine;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.lobby.character_setting
{
	using UnityEngine.UI;

	public class TabAchievement : TabWindow 
{
		public Text i_txtTitle;

		void Awake()
		{
			if (m_bInit == false)
			{
				// The title is set from the localized "UI"/"AWARDS_TITLE" phrase only once,
				// guarded by the inherited m_bInit flag.
				i_txtTitle.text = LocalizationManager.Instance.GetPhrase("UI", "AWARDS_TITLE").Text;

				m_bInit = true;
			}
		}
	}
}
