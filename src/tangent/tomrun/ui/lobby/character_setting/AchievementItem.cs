using UnityEngine;
using tangent.tomrun.data;

namespace tangent.tomrun.ui.lobby.character_setting
{
	using UnityEngine.UI;

	/// <summary>
	/// One row in the achievement list, showing a single achievement with its current
	/// sub-achievement, stars and collect button.
	/// </summary>
	public class AchievementItem : MonoBehaviour 
{
		public Image i_imgCurrentIcon;

		public Image[] i_imgStarOnIcon;

		public Text i_txtName;

		public Text i_txtDescription;

		public Image i_imgProgressBar;

		public Text i_txtProgress;

		public Text i_txtKeyCount;

		public GameObject i_objStarList;

		public GameObject i_objProgress;

		public Button i_btnCollect;

		public GameObject i_objReward;

		private Achievement m_objData;

		private int m_nCurrentSubDataIndex;

		/// <summary>
		/// Must be called before UpdateData or IsAllComplete, since both read m_objData without a
		/// null check.
		/// </summary>
		public void SetData(Achievement objData)
		{
			m_objData = objData;

			UpdateData();
		}

		public bool IsAllComplete()
		{
			return m_objData.IsAllSubAchievementRewardProvided;
		}

		public void UpdateData()
		{
			// 업적의 이름 설정
			i_txtName.text = m_objData.DisplayString;

			// 업적 진행도에 대해 ui를 변경한다.
			if (IsAllComplete())						// 모든 업적이 완료.
			{
				// 마지막 업적 선택
				m_nCurrentSubDataIndex = m_objData.SubAchievementCount - 1;
				// 자신을 리스트의 마지막으로 이동시킨다.
				transform.SetAsLastSibling();

				// 글씨 색변경
				ChangeItemText(new Color(83f/255f, 103f/255f, 112f/255f));

				// 진행 뷰 비활성화
				SetLayout(true);
			}
			else
			{
				// 현재 처리되지 않은 업적
				m_nCurrentSubDataIndex = m_objData.SubAchievementRewardProvidedCount;

				// 요구한 업적 정보
				SubAchievement subAchievement = m_objData.GetSubAchievement(m_nCurrentSubDataIndex);

				// 열쇠 표시 설정
				i_txtKeyCount.text = string.Format("x{0}", subAchievement.RewardCount);

				// 진행 상황을 표시하는 bar ui 처리
				float fProgress = ((float)subAchievement.ProgressCount / subAchievement.CompleteCount);
				// Progress over CompleteCount, e.g. 3 of 4 gives 0.75 and "75%". A CompleteCount
				// of zero gives NaN or infinity here.
				i_imgProgressBar.fillAmount = fProgress;
				i_txtProgress.text = string.Format("{0}%", (int)(fProgress*100f));

				// 보상 획득 가능
				bool bCollect = subAchievement.IsComplete && !m_objData.isRewardProvided(subAchievement.Index);
				// A collectable row jumps to the top of the list, and a fully rewarded row jumps
				// to the bottom.
				if (bCollect == true)
				{
					// 상단으로 이동
					transform.SetAsFirstSibling();
				}

				// 글씨 색변경
				ChangeItemText(new Color(24f/255f, 122f/255f, 164f/255f));
				SetLayout(false, bCollect);
			}

			// 현재 업적 설정
			i_imgCurrentIcon.sprite = m_objData.GetSubAchievementIconSprite(m_nCurrentSubDataIndex);

			// 별 표시 설정
			for (int i = 0; i < m_objData.SubAchievementCount; ++i)
			{
				// The loop runs to SubAchievementCount, so i_imgStarOnIcon needs at least that
				// many entries. Stars light only for rewards already provided, not for completion
				// alone.
				i_imgStarOnIcon[i].enabled = i < m_objData.SubAchievementRewardProvidedCount;
			}

			// 현재 업적 설명 문구 설정
			i_txtDescription.text = m_objData.GetSubAchievementDisplayString(m_nCurrentSubDataIndex);
		}

		void ChangeItemText(Color color)
		{
			i_txtName.color = color;
			i_txtDescription.color = color;
		}

		/// <summary>
		/// The collect button is interactable only while rewards remain and the current step is
		/// complete but unrewarded.
		/// </summary>
		void SetLayout(bool bCompleteAll, bool bCollect = false)
		{
			i_objProgress.SetActive(!bCompleteAll);
			i_btnCollect.interactable = !bCompleteAll && bCollect == true;
			i_objReward.SetActive(!bCompleteAll);
		}

		/// <summary>
		/// The name, count and reward are read before ProvideReward so the popup shows the values
		/// from before the reward. After it, UpdateData moves the index on.
		/// </summary>
		public void OnClick_Reward()
		{
			// 보상 받기전 데이터. 업적 이름, 현재 획득 업적 갯수, 보상 id, 보상 갯수
			string strAchievementName = m_objData.DisplayString;
			int nRewardProviededCount = m_objData.SubAchievementRewardProvidedCount;
			int nRewardItemId = m_objData.RewardItemID;
			int nRewardItemCount = m_objData.GetSubAchievement(m_nCurrentSubDataIndex).RewardCount;

			// 보상을 지급한다.
			m_objData.ProvideReward(m_nCurrentSubDataIndex);

			// 보상 후 UI 갱신
			UpdateData();
			// 보상 지급 UI 팝업 생성.
			ui.popup.PopupManager.Instance.i_objAwardReward.Open(
				strAchievementName, nRewardProviededCount, nRewardItemId, nRewardItemCount, null);
		}
	}
}
