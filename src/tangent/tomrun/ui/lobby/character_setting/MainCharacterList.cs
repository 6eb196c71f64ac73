/*
 * Instantiates one MainCharacterItem per entry in CharacterDataManager under this object's
 * transform. It lets callers switch on the item whose character ID matches.
 */
using UnityEngine;
using System.Collections.Generic;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.lobby.character_setting
{
	public class MainCharacterList : MonoBehaviour 
{
		public GameObject i_objMainCharacterItem;

		private int m_nSelectedCharacterID;
		private MainCharacterItem m_currentCharacterItem = null;

		private List<MainCharacterItem> m_listItem = new List<MainCharacterItem>();
		/// <summary>
		/// Rebuilds the items; m_listItem is cleared with the old children, so calling Init again
		/// keeps no destroyed entries.
		/// </summary>
		public void Init()
		{
			Transform tfmContentParent = transform;

			gamelib.GameObjectTool.RemoveAllChild(tfmContentParent);
			m_listItem.Clear();

			foreach (CharacterData characterData in CharacterDataManager.Instance.CharacterDataArray)
			{
				GameObject characterSettingItem = Instantiate(i_objMainCharacterItem);
				MainCharacterItem characterItem = characterSettingItem.GetComponent<MainCharacterItem>();
				characterItem.SetData(characterData);
				characterSettingItem.SetActive(true);
				// SetParent keeps the world position by default, so local scale and position are
				// reset afterwards to sit at the parent's origin at unit scale.
				characterSettingItem.transform.SetParent(tfmContentParent);
				characterSettingItem.transform.localScale = Vector3.one;
				characterSettingItem.transform.localPosition = Vector3.zero;

				m_listItem.Add(characterItem);
			}
		}

		public void SelectCharacterForce(int nCharacterID)
		{
			// Find returns null when no item matches, for example before Init has run or for an
			// unknown ID. In that case the method logs a warning and returns.
			MainCharacterItem characterItem = m_listItem.Find(
				(item) =>
				{
					return item.Data.CharacterID == nCharacterID;
				});
				
			if (characterItem == null)
			{
				TLog.LogWarning("SelectCharacterForce failed");
				return;
			}

			characterItem.Select(true);
		}
	}
}
