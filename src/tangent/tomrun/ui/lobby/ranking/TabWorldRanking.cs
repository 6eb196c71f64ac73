/*
 * A TabWindow whose OnOpen override is empty, so no work runs when it opens.
 */
using UnityEngine;

namespace tangent.tomrun.ui.lobby.ranking
{
	public class TabWorldRanking : TabWindow
	{
	    protected override void OnOpen ()
	    {
        }
    }
}
