using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.lobby.reward
{
	public class TabQuest : TabWindow
	{
	    public Text i_txtTitle;
	    public Text i_txtDailyQuest;
	    
		void Awake ()
		{
			// m_bInit comes from the base class; it keeps localized titles loaded once.
			if(!m_bInit)
			{
				i_txtTitle.text = LocalizationManager.Instance.GetPhrase("UI", "QUEST_TITLE").Text;
				i_txtDailyQuest.text = LocalizationManager.Instance.GetPhrase("UI", "QUEST_DAILY_QUEST").Text;
				
				m_bInit = true;
			}
		}
	}
}
