/*
 * A TabWindow subclass that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib.localization;
using tangent.tomrun.ui.lobby.ranking;

namespace tangent.tomrun.ui.lobby.reward
{
	public class TabAchievement : TabWindow
	{
	}
}
