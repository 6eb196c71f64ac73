/*
 * Shows the current mission set's progress as a percentage text, a filled gauge and a reward
 * count, and recomputes them each time the object is enabled.
 */
using tangent.gamelib.localization;
using tangent.gamelib;
using tangent.tomrun.data;
using UnityEngine;
using UnityEngine.UI;

namespace tangent.tomrun.ui.game.pause
{
    public class MissionGauge : MonoBehaviour
    {
        public Text i_txtRatio;
        public Image i_imgGauge;
        public Text i_txtReward;

        #region Unity Life Cycle Func
        private void OnEnable()
        {
            SetData();
        }
        #endregion

        /// <summary>
        /// With no mission set, every value stays zero and the gauge shows 0% and x0. A set of 4
        /// with 3 complete gives a ratio of 0.75, a fill of 0.75 and 75 passed into the localized
        /// format. A count of 0 leaves the ratio at 0 instead of dividing.
        /// </summary>
        private void SetData()
        {
            int count = 0;
            int completeCount = 0;
            float ratio = 0;
            long rewardResult = 0;

            MissionSet missionSet = MissionManager.Instance.CurrentMissionSet;
            if (missionSet != null)
            {
                count = missionSet.Count;
                completeCount = missionSet.CompleteCount;
                if (0 != count)
                {
                    ratio = ((float)completeCount) / ((float)count);
                }                
                rewardResult = missionSet.RewardResultCount;
            }

            // text
            string stringRatio = LocalizationManager.Instance.GetPhrase("UI", "MISSION_COMPLETE_RATIO").Text;
            stringRatio = string.Format(stringRatio, Mathf.RoundToInt(ratio * 100.0f));
            i_txtRatio.text = stringRatio;

            // img
            i_imgGauge.fillAmount = ratio;

            // reward
            i_txtReward.text = string.Format("x{0}", rewardResult);
        }
    }
}
