/*
 * Builds one AchievementItem row per achievement the first time the list is enabled, and on later
 * enables only refreshes those rows. After either path it pushes every fully completed row to the
 * bottom of the holder.
 */
using UnityEngine;
using tangent.tomrun.data;
using tangent.tomrun.item;

namespace tangent.tomrun.ui.lobby.character_setting
{
	using gamelib;
	using ui.popup;

	public class AchievementList : MonoBehaviour 
{
		public Transform i_tfmItemHolder;

		public GameObject i_objItem;

		private bool m_bInit;

		private AchievementItem[] m_aItemUI;

		void OnEnable()
		{
			// Init runs once, so the row set is fixed on the first enable; later enables only
			// redraw the existing rows through UpdateData.
			if (m_bInit == false)
			{
				Init();
				m_bInit = true;
			}
			else
			{
				UpdateUI();
			}

			// 완료된 업적 최하단 이동
			MoveCompleteItemToLast(); 
		}

		void Init()
		{
			// Existing children are removed first, so the holder contains only the rows created
			// below.
			GameObjectTool.RemoveAllChild(i_tfmItemHolder);

			Achievement[] aAchievementArray = AchievementManager.Instance.AllAchievementList;

			m_aItemUI = new AchievementItem[aAchievementArray.Length];

			int nSlot = 0;
			foreach (Achievement achievementData in aAchievementArray)
			{
				GameObject item = GameObjectTool.CreateAndAttach(i_objItem,
				                                                 i_tfmItemHolder,
				                                                 true);

				AchievementItem componentItem = item.GetComponent<AchievementItem>();
				// 데이터 설정
				componentItem.SetData(achievementData);

				// ui 데이터 갱신을 위해 컴포넌트 보관
				m_aItemUI[nSlot] = componentItem;
				nSlot++;
			}
		}

		void UpdateUI()
		{
			foreach (AchievementItem ui in m_aItemUI)
			{
				ui.UpdateData();
			}
		}

		/// <summary>
		/// Runs after each row's UpdateData, which may move collectable rows to the top. Iterating
		/// in array order leaves completed rows at the bottom in achievement order.
		/// </summary>
		void MoveCompleteItemToLast()
		{
			foreach (AchievementItem ui in m_aItemUI)
			{
				if (ui.IsAllComplete() == true)
				{
					ui.transform.SetAsLastSibling();
				}
			}
		}
	}
}
