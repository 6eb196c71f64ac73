/*
 * Shows one character's portrait inside a toggle. The toggle is tinted gray when off and white
 * when highlighted or pressed. It starts on when the character matches the player's current
 * character.
 */
using UnityEngine;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.lobby.character_setting
{
	using UnityEngine.UI;

	public class MainCharacterItem : MonoBehaviour
	{
		#region INSPECTOR_FIELD

		[SerializeField]
		private Toggle i_objToggle;

		/// <summary>
		/// 캐릭터 포트레이트
		/// </summary>
		[SerializeField]
		private Image i_imgPortrait;

		#endregion

		private static Color32 COLOR_NORMAL = new Color32(150, 150, 150, 255);
		private static Color32 COLOR_SELECT = new Color32(255, 255, 255, 255);
		private CharacterData m_objCharacterData;
		#region PROPERTY
		public CharacterData Data { get { return m_objCharacterData; } }
		#endregion

		public void SetData(CharacterData objCharacterData)
		{
			m_objCharacterData = objCharacterData;
			// A null character still clears Data, but it leaves the old portrait, colors and
			// toggle state as they were.
			if (objCharacterData == null)
			{
				return;
			}

			// The resource path is built from the ID; for example, ID 3 loads
			// Sprite/CharacterPortrait/3.
			i_imgPortrait.sprite =
				Resources.Load<Sprite>("Sprite/CharacterPortrait/" + objCharacterData.CharacterID);

			ColorBlock colorBlock = i_objToggle.colors;
			colorBlock.normalColor = COLOR_NORMAL;
			colorBlock.highlightedColor = COLOR_SELECT;
			colorBlock.pressedColor = COLOR_SELECT;
			i_objToggle.colors = colorBlock;

			i_objToggle.isOn = (Data.CharacterID == MyInfo.Instance.CurrentCharacterID);
		}

		/// <summary>
		/// 현재 선택된 독립 캐릭터 아이템 표시 상태 설정.
		/// </summary>
		public void SetStateItem()
		{
			ColorBlock colorBlock = i_objToggle.colors;
			// SetData always leaves the normal color gray, so the normal tint only follows isOn
			// after this method is called.
			colorBlock.normalColor = (i_objToggle.isOn == false) ? COLOR_NORMAL : COLOR_SELECT;
			i_objToggle.colors = colorBlock;
		}

		public void Select(bool bSelect)
		{
			// This only sets isOn and does not call SetStateItem, so the normal tint is not
			// updated here.
			i_objToggle.isOn = bSelect;
		}
	}
}
