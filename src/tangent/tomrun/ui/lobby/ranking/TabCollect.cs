/*
 * A TabWindow that sets its title to the fixed, unlocalized text "Collect" each time it opens.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.lobby.ranking
{
	public class TabCollect : TabWindow
	{
	    public Text i_txtTitle;
	    
		protected override void OnOpen ()
	    {
	        i_txtTitle.text = "Collect";
	    }
	}
}
