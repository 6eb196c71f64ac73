/*
 * Shows the current mission set's missions in child rows. SubMissionList fills each child
 * SubMissionItem with the mission at the same index, and it does this every time it is enabled. An
 * item shows the description, progress and clear marker, and a skip button paid by ad or by coin.
 * A skip request goes through MissionManager. After success, or after the not-enough-asset popup
 * returns, the item asks its parent list to refresh every row.
 */
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.data;
using tangent.tomrun.ui.popup;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.common
{
    public class SubMissionItem : MonoBehaviour
    {
        /// <summary>
        /// Back-reference used to refresh every row after a skip attempt.
        /// </summary>
        public SubMissionList m_SubMissionList;
        public Text i_txtDescription;
        public GameObject i_btnSkipCoin;
        public Text i_txtSkipPrice;
        public GameObject i_btnSkipAD;
        public GameObject i_objClear;
        public Image i_imgProgressBar;
        public Text i_txtProgress;
        public Text i_txtSkipCoin;
        public Text i_txtSkipAD;

        private Mission m_SubMission;

        /// <summary>
        /// Optional fields are null-checked, so a row prefab may leave them out. The skip buttons
        /// are set only when the price text exists.
        /// </summary>
        public void SetData(Mission objMission)
        {
            m_SubMission = objMission;

            if (m_SubMission == null)
            {
                TLog.Log("SubMission is null");
            }

            string strDescription = objMission.DisplayString;
            i_txtDescription.text = strDescription;

            bool isComplete = objMission.IsComplete;

            if (i_txtSkipPrice != null)
            {
                i_txtSkipPrice.text = objMission.SkipPrice.ToString();

                // At most one skip button is shown: the ad one or the coin one, and neither once
                // the mission is complete.
                bool isSkipByAD = (objMission.eSkipType == Mission.SkipType.ADS);

                i_btnSkipAD.SetActive(!isComplete && isSkipByAD);
                i_btnSkipCoin.SetActive(!isComplete && !isSkipByAD);
            }

            i_objClear.SetActive(isComplete);

            // Progress as a fraction of the target. The percent is truncated, so 2 of 3 shows
            // "66%".
            if (i_imgProgressBar != null)
            {
                float fProgress = (float)objMission.ProgressCount / (float)objMission.CompleteCount;
                i_imgProgressBar.fillAmount = fProgress;
                i_txtProgress.text = string.Format("{0}%", (int)(fProgress * 100));
            }

            if (i_txtSkipCoin != null)
            {
                i_txtSkipCoin.text = LocalizationManager.Instance.GetPhrase("UI", "QUEST_MISSIONS_SKIP").Text;
            }

            if (i_txtSkipAD != null)
            {
                i_txtSkipAD.text = LocalizationManager.Instance.GetPhrase("UI", "QUEST_MISSIONS_SKIP").Text;
            }
        }

        public void OnClick_Purchase()
        {
            SkipMission();
        }

        private void SkipMission()
        {
            // SetDataList is also handed to the manager as a callback, so it can refresh the list
            // itself.
            BUY_RESULT_TYPE eResult = MissionManager.Instance.SkipMission(m_SubMission, SetDataList);

            switch (eResult)
            {
                case BUY_RESULT_TYPE.SUCCESS:
                    Debug.LogWarning("Success to purchase skip");
                    SetDataList();
                    break;
                // The coin and key failures both open the same popup with the skip type, cast to
                // an item id, and the price. Their callbacks refresh the list whatever the result.
                // Any other result does nothing.
                case BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_COIN:
                    Debug.LogWarning("Not enough coin");
                    PopupManager.Instance.i_objNotEnoughAsset.Open(
                        (item.ITEM_PREDEFINED_ID)m_SubMission.eSkipType,
                        m_SubMission.SkipPrice,
                        ResultNotEnoughCoin);
                    break;
                case BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_KEY:
                    Debug.LogWarning("Not enough key");
                    PopupManager.Instance.i_objNotEnoughAsset.Open(
                        (item.ITEM_PREDEFINED_ID)m_SubMission.eSkipType,
                        m_SubMission.SkipPrice,
                        ResultNotEnoughKey);
                    break;
                default:
                    break;
            }
        }

        private void SetDataList()
        {
            m_SubMissionList.SetData();
        }

        private void ResultNotEnoughCoin(NotEnoughAsset.RESULT result)
        {
            SetDataList();
        }
       
        private void ResultNotEnoughKey(NotEnoughAsset.RESULT result)
        {
            SetDataList();
        }
    }

    public class SubMissionList : MonoBehaviour
    {
        public Text i_txtScoreMultiplier;
        public Text i_txtMission;

        private void OnEnable()
        {
            SetData();
        }

        /// <summary>
        /// Child i is paired with missions[i], so the set must hold at least as many missions as
        /// this object has children.
        /// </summary>
        public void SetData()
        {
            MissionSet objMissionSet = MissionManager.Instance.CurrentMissionSet;
            Mission[] missions = objMissionSet.MissionList;
            int nItemCount = this.transform.childCount;
            for (int i=0; i< nItemCount; i++)
            {
                Mission objMission = missions[i];
                SubMissionItem item = this.transform.GetChild(i).GetComponent<SubMissionItem>();
                item.SetData(objMission);
            }

            if (i_txtScoreMultiplier != null)
            {
                // A char plus a string joins into a string, so a RewardResultCount of 3 shows
                // "x2".
                i_txtScoreMultiplier.text = 'x' + (objMissionSet.RewardResultCount - 1).ToString();
            }

            if (i_txtMission != null)
            {
                i_txtMission.text = LocalizationManager.Instance.GetPhrase("UI", "QUEST_MISSIONS").Text;
            }
        }        
    }
}
