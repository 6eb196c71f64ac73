/*
 * A TabManager subclass that adds no members and inherits all its behaviour.
 */
using UnityEngine;
using tangent.tomrun.ui.lobby;

namespace tangent.tomrun.ui.lobby.ranking
{
	public class Ranking : TabManager
	{
	}
}
