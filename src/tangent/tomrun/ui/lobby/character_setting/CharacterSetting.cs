/*
 * Subclasses TabManager, adding only an empty Awake method.
 */
using UnityEngine;

namespace tangent.tomrun.ui.lobby.character_setting
{
	public class CharacterSetting : TabManager
	{
		void Awake()
		{
		}
	}
}
