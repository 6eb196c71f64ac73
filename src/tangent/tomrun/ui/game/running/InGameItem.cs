/*
 * Runs one running-item slot in the in-game UI. SetData configures the slot, and StartPlay
 * launches a coroutine that drains a fill gauge over the item's duration. When the time runs out,
 * the slot either hides at once or first blinks its icon through an inhibit period. Pause, block,
 * restart and cancel are flags that the coroutines poll each frame. Callbacks report cancel,
 * expiry and the end of inhibit by item ID, while DisablePlay blinks a disable overlay and then
 * reports a cancel.
 */
using UnityEngine;
using System.Collections;
using tangent.tomrun.data;
using tangent.tomrun.resource;
using UnityEngine.UI;

namespace tangent.tomrun.ui.game.running
{
	public class InGameItem : MonoBehaviour
	{
		public delegate void ON_CANCEL_RUNNING_ITEM(int nID, bool bRemoveImmediate);
		public delegate void ON_EXPIRE_RUNNING_ITEM(int nID, bool bRemoveImmediate);
		public delegate void ON_FINISH_RUNNGIN_ITEM_INHIBIT(int nID);

		public Image i_imgIcon;
		public Image i_imgDisable;
		public Image i_imgGauge;
		public Text i_txtRemainCount;

		private ON_CANCEL_RUNNING_ITEM  m_fnOnCancelRunningItem;
		private ON_EXPIRE_RUNNING_ITEM  m_fnOnExpireRunningItem;
		private ON_FINISH_RUNNGIN_ITEM_INHIBIT   m_fnOnFinishInhibitTime;

		private float   m_fDuration;
		private float   m_fInhibitTime;
		private long    m_lRemainCount;
		private bool    m_bPause;
		private bool    m_bRestart;
		private bool    m_bCancel;
		private bool    m_bBlock;

		private int         m_nID;
		private bool        m_bDisable;

		public int ID { get { return m_nID; } }
		public bool IsDisable { get { return m_bDisable; } }

		public void SetData(
			int nID, 
			float fDuration,
			bool bBlock,
			float fInhibitTime,
			long lRemainCount,
			ON_CANCEL_RUNNING_ITEM  fnOnCancelRunningItem,
			ON_EXPIRE_RUNNING_ITEM  fnOnExpireRunningItem,
			ON_FINISH_RUNNGIN_ITEM_INHIBIT fnOnFinishInhibitTime = null)
		{
			m_nID = nID;
			m_fDuration = fDuration;
			m_bBlock = bBlock;
			m_fInhibitTime = fInhibitTime;
			m_lRemainCount = lRemainCount;
			m_fnOnCancelRunningItem = fnOnCancelRunningItem;
			m_fnOnExpireRunningItem = fnOnExpireRunningItem;
			m_fnOnFinishInhibitTime = fnOnFinishInhibitTime;            

			i_txtRemainCount.text = lRemainCount.ToString();
			// A negative count hides the count text, so -1 marks an item that shows no count.
			i_txtRemainCount.gameObject.SetActive(lRemainCount >= 0);
			i_imgIcon.sprite    = ResourceManager.Instance.GetIcon(nID);
		}

		public void StartPlay()
		{
			m_bPause    = false;
			m_bRestart  = false;
			m_bCancel   = false;
			i_imgDisable.gameObject.SetActive(false);
			i_imgGauge.transform.parent.gameObject.SetActive(true);
			StartCoroutine(PlayTimeGauge());
		}

		public void DisablePlay()
		{
			StartCoroutine(DisableItem());
		}

		public void Restart()
		{
			m_bRestart  = true;
		}

		public void Cancel()
		{
			m_bCancel   = true;
		}

        /// <summary>
        /// Flips the overlay eight times, 0.3 seconds apart, for about 2.4 seconds in all. The flag
        /// starts true, so the first flip hides the overlay and the eighth leaves it shown. The
        /// slot then hides and reports a cancel with immediate removal.
        /// </summary>
        private IEnumerator DisableItem()
        {
            float fInterval = 0.3f;

            m_bDisable              = true;

            int nRepeatCount        = 0;
            int nMaxRepeatCount     = 8;
            bool bSetDisable        = true;

            i_imgIcon.gameObject.SetActive(true);
            i_imgGauge.transform.parent.gameObject.SetActive(false);

            while(nRepeatCount < nMaxRepeatCount)
            {                
                ++nRepeatCount; 

                i_imgDisable.gameObject.SetActive(bSetDisable = !bSetDisable);      
                yield return new WaitForSeconds(fInterval);
            }

            Hide();

            m_bDisable              = false;
            m_fnOnCancelRunningItem(m_nID, true);
        }

		private IEnumerator PlayTimeGauge()
		{
			// Waits one frame before it starts counting down.
			yield return null;

			float fRemainTime = m_fDuration;

			// A duration of zero or less skips the loop and times out on the next frame.
			while(fRemainTime > 0f && !m_bCancel)
			{
                // While the gold-pocket state is on, the timer is frozen and the gauge is not
                // redrawn.
                if (GameDataManager.Instance.RunningData.isGoldPocket)
				{
                    yield return null;
                    continue;
				}

                if(m_bRestart)
				{
					m_bRestart  = false;
					fRemainTime = this.m_fDuration;
				}

                if (m_bPause == false && m_bBlock == false)
                {
                    fRemainTime -= Time.deltaTime;
                    if (fRemainTime < 0f)
                        fRemainTime = 0f;

                    // Converts the frame time to whole milliseconds by truncation, so 0.0166
                    // seconds reports 16.
                    int nUseTime    = (int)(Time.deltaTime * 1000);
                    UserTaskManager.Instance.OnUsingRunningItemDeltaTime(m_nID, nUseTime);
                }
				// With 3 seconds left of 10, the gauge fills to 0.3.
				i_imgGauge.fillAmount = fRemainTime / this.m_fDuration;
				yield return null;
			}

			// Reached both when the time runs out and when the item is cancelled.
			Timeout();
		}

		public void Pause()
		{
			m_bPause    = true;
		}

		public void Resume()
		{
			m_bPause    = false;
		}

        public void SetBlock(bool bBlock)
        {
            m_bBlock = bBlock;
        }

		private void Timeout()
		{
            // Remove-immediately is passed as true only when no inhibit phase follows.
            bool bInhibit = false;
			if(m_fInhibitTime > 0)
			{
				StartCoroutine(PlayInhibit());
                bInhibit = true;
			}
			else
			{
				Hide();
			}

			// Both the cancel and the expire report depend on the expire callback having been set.
			if(m_fnOnExpireRunningItem != null)
            {
                if (m_bCancel)
                    m_fnOnCancelRunningItem(m_nID, bInhibit == false);
                else
    				m_fnOnExpireRunningItem(m_nID, bInhibit == false);
            }

        }

		private IEnumerator PlayInhibit()
		{
			yield return null;

			float fBlinkTime  = 0.5f;
			float fCurInhibitTime   = 0f;
			i_imgGauge.fillAmount = 0f;
			// Pause and block freeze the inhibit timer just as they freeze the gauge.
			while(fCurInhibitTime < m_fInhibitTime)
			{
                if (m_bPause == false && m_bBlock == false)
                {
                    fCurInhibitTime += Time.deltaTime;
                    // Each one-second cycle hides the icon for the first half and shows it for the
                    // second. At 1.2 seconds the remainder is 0.2, so the icon is hidden; at 1.7
                    // seconds it is shown.
                    bool bShow = fCurInhibitTime % (fBlinkTime * 2f) > fBlinkTime;
                    i_imgIcon.gameObject.SetActive(bShow);
                }
				yield return null;
			}
			FinishInhibit();
			// Restores the icon, which the blinking may have left hidden.
			i_imgIcon.gameObject.SetActive(true);
		}

		private void FinishInhibit()
		{
			Hide();
			m_fnOnFinishInhibitTime(m_nID);
		}

		private void Hide()
		{
			this.gameObject.SetActive(false);
		}
	}
}
