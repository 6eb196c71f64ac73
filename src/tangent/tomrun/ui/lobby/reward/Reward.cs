/*
 * A TabManager subclass whose only member is an empty Awake method.
 */
using UnityEngine;
using tangent.tomrun.ui.lobby;

namespace tangent.tomrun.ui.lobby.reward
{
	public class Reward : TabManager
	{
		void Awake ()
		{
		}
	}
}
