/*
 * Runs one starting-point item button. It slides from m_fLeft_X to m_fRight_X, waits, then slides
 * back, and while it is shown the player can tap it to consume the item from the inventory. Show
 * starts the chain Play_MoveRight, then Play_StopAndWait, then Play_MoveLeft. Each step goes on
 * only while i_btnUse is enabled, and Play_MoveLeft disables it, so the chain ends once the
 * slide-out begins. The object passes itself as the INeedPauseState to the tween and wait helpers.
 * Init must run before Show.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using tangent.gamelib;

using tangent.tomrun.item;

namespace tangent.tomrun.ui.game.running
{
    public class StartingPointItem : MonoBehaviour, INeedPauseState
    {
        public Button i_btnUse;
        public Image i_imgIcon;
        public Text i_txtCount;

        private float m_fLeft_X;
        private float m_fRight_X;
        private float m_fMoveTime;
        private float m_fWaitTime;

        private bool m_bPause;

        private Item m_objGameItem;

        /// <summary>
        /// Counts taps since Init and is compared with the item's StartingPointConsumeLimit.
        /// </summary>
        private int m_nUseCount;

        public void Init(Item objGameItem, float fLeft_X, float fRight_X, float fMovetime, float fWiatTime)
        {
            m_objGameItem = objGameItem;
            i_imgIcon.sprite = objGameItem.IconSprite;
            m_nUseCount = 0;

            m_fLeft_X = fLeft_X;
            m_fRight_X = fRight_X;
            m_fMoveTime = fMovetime;
            m_fWaitTime = fWiatTime;

            UpdateUI_RemainCount();
        }

        private void UpdateUI_RemainCount()
        {
            i_txtCount.text = m_objGameItem.Count.ToString();
        }

        public void OnClick_Use()
        {
            // Each tap consumes one item, then the shown count is refreshed from the item.
            Inventory.Instance.ConsumeItem(m_objGameItem, 1);
            UpdateUI_RemainCount();

            m_nUseCount++;

            // With a limit of 2, the second tap starts the slide-out. An empty inventory count
            // also starts it, even below the limit.
            if(m_nUseCount >= m_objGameItem.StartingPointConsumeLimit || m_objGameItem.Count == 0)
            {
                StartCoroutine( Play_MoveLeft() );
            }
            
        }

        public void Show()
        {
            m_bPause = false;
            // Clears any pause left from before, so the slide-in is not held.
            StartCoroutine( Play_MoveRight() );
        }

        public void Pause()
        {
            m_bPause = true;
        }

        public void Resume()
        {
            m_bPause = false;
        }

        public bool IsPause()
        {
            return m_bPause;
        }

        private IEnumerator Play_MoveRight()
        {
            RectTransform rtfm = GetComponent<RectTransform>();
            // Snaps to the left position first, so the item always enters from m_fLeft_X wherever
            // the layout had placed it.
            rtfm.anchoredPosition = new Vector2(m_fLeft_X, rtfm.anchoredPosition.y);

            Vector2 vecTargetPos = new Vector2(m_fRight_X, rtfm.anchoredPosition.y);

            yield return StartCoroutine( TweenTool.UIPositionTween(rtfm, vecTargetPos, m_fMoveTime, false, this) );

            // If a tap already started the slide-out during the slide-in, the wait step is
            // skipped.
            if( i_btnUse.enabled )
            {
                StartCoroutine( Play_StopAndWait() );
            }
        }

        private IEnumerator Play_StopAndWait()
        {
            yield return StartCoroutine( YieldTool.WaitForSecond(m_fWaitTime, false, this) );

            // This check is repeated after the wait, because a tap during the wait may have
            // started the slide-out already.
            if( i_btnUse.enabled )
            {
                StartCoroutine( Play_MoveLeft() );
            }
                
        }

        private IEnumerator Play_MoveLeft()
        {
            // Disabling the button first stops further taps and tells the other steps not to chain
            // any more moves.
            i_btnUse.enabled = false;

            RectTransform rtfm = GetComponent<RectTransform>();
            Vector2 vecTargetPos = new Vector2(m_fLeft_X, rtfm.anchoredPosition.y);

            yield return StartCoroutine( TweenTool.UIPositionTween(rtfm, vecTargetPos, m_fMoveTime, false, this) );

            
        }
    }
}
