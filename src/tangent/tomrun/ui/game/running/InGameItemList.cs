/*
 * Shows the timed running items as slots in a grid, reusing the grid's inactive child objects as
 * slots instead of creating new ones. Items arrive through AddItem or AddDisableItem. Each slot is
 * given callbacks into this list, and an item leaves the tracked list when it reports a cancel or
 * expiry with immediate removal, or the end of its inhibit time. Pause, resume and block-state
 * events from GameUIManager and RunningData are passed on to every tracked item. Reset must run
 * before any add, find or pause, because it creates the list those methods walk.
 */
using UnityEngine;
using System.Collections.Generic;

using tangent.tomrun.data;
using tangent.tomrun.item;

using tangent.gamelib;

namespace tangent.tomrun.ui.game.running
{
    public class InGameItemList : MonoBehaviour
    {
        public Transform i_tfmGrid;

        /// <summary>
        /// Holds at most one entry per ID, because both add paths check FindItem first. An entry
        /// can stay here after its slot is cancelled or expired, until a callback removes it.
        /// </summary>
        private List<InGameItem> m_listItem;

        /// <summary>
        /// These handlers read m_listItem, so they rely on Reset having run before the first event
        /// fires.
        /// </summary>
        void Awake()
        {
            GameUIManager.OnPauseRunning += OnPause_Running;
            GameUIManager.OnResumeRunning += OnResume_Running;

            RunningData.Event_OnRunningItemBlock += OnChange_BlockState;

        }

        public void OnPause_Running()
        {
            foreach(InGameItem item in m_listItem)
            {
                item.Pause();
            }
        }

        public void OnResume_Running()
        {
            foreach(InGameItem item in m_listItem)
            {
                item.Resume();
            }
        }

        public void Reset()
        {
            // Hiding every slot lets FindFirstSelfInactiveChild treat all of them as free again.
            // The list is replaced rather than cleared.
            GameObjectTool.DisableAllChild( i_tfmGrid );
            m_listItem = new List<InGameItem>();
        }

        public void AddItem(ITEM_PREDEFINED_ID eID, float fDuration, float fInhibitTime = 0f, long lRemainCount = -1)
        {
            AddItem( (int)eID, fDuration, fInhibitTime, lRemainCount);
        }

        /// <summary>
        /// If this ID is already shown, the item is only restarted, and the new duration, inhibit
        /// time and remaining count are ignored. For example, a second pickup of the same item
        /// calls Restart instead of taking a new slot. A new slot starts in the block state stored
        /// in the running data.
        /// </summary>
        public void AddItem(int nID, float fDuration, float fInhibitTime = 0f, long lRemainCount = -1)
        {
            RunningData.RunningItemState objState = GameDataManager.Instance.GetRunningItemState(nID);
            bool bBlocked = (objState != null && objState.IsBlocked );

            InGameItem objItem = FindItem( nID );
            if(objItem != null)
            {
                objItem.Restart();
            
            }
            else
            {
                AddNewItem(nID, fDuration, bBlocked, fInhibitTime, lRemainCount);
            }
        }

        public void AddDisableItem(ITEM_PREDEFINED_ID eID, float fDuration, float fInhibitTime = 0f, long lRemainCount = -1)
        {
            // Returns at once when the ID is already shown, whether it is disabled or not.
            if( ExistDisableItem ( (int)eID )  || FindItem( (int)eID ) != null) return;

            GameObject objEmptySlot = GameObjectTool.FindFirstSelfInactiveChild( i_tfmGrid );
            if(objEmptySlot != null)
            {
                InGameItem objItem = objEmptySlot.GetComponent<InGameItem>();
                objEmptySlot.SetActive( true );
                // Moving the slot to the first sibling puts the newest item first in the grid
                // order.
                objEmptySlot.transform.SetAsFirstSibling();
                // Unlike AddNewItem, this passes blocked as true, calls DisablePlay instead of
                // StartPlay, and sends no task notification.
                objItem.SetData((int)eID, fDuration, true, fInhibitTime, lRemainCount, OnCancelRunningItem, OnExpireRunningItem, OnFinishInhibitTime);
                m_listItem.Add(objItem);

                objItem.DisablePlay();
            }
        }


        /// <summary>
        /// When no inactive slot is left, it logs an error and pauses the editor with Debug.Break,
        /// and the item is neither shown nor tracked.
        /// </summary>
        private void AddNewItem(int nID, float fDuration, bool bBlocked, float fInhibitTime = 0f, long lRemainCount = -1)
        {
            GameObject objEmptySlot = GameObjectTool.FindFirstSelfInactiveChild( i_tfmGrid );
            if(objEmptySlot != null)
            {
                InGameItem objItem = objEmptySlot.GetComponent<InGameItem>();
                objEmptySlot.SetActive( true );
                objEmptySlot.transform.SetAsFirstSibling();
                objItem.SetData(nID, fDuration, bBlocked, fInhibitTime, lRemainCount, OnCancelRunningItem, OnExpireRunningItem, OnFinishInhibitTime);
                objItem.StartPlay();
                m_listItem.Add(objItem);

                // Task tracking is told only after the slot is live and tracked.
                UserTaskManager.Instance.OnStartUsingRunningItem( nID );
            }
            else
            {
                Debug.LogError("no more slot for in-game item");
                Debug.Break();

                return;
            }
        }

        public void CancelItem(ITEM_PREDEFINED_ID eID)
        {
            CancelItem( (int)eID );
        }

        /// <summary>
        /// Cancel only signals the item. The entry leaves the list later, when the item calls
        /// OnCancelRunningItem back.
        /// </summary>
        public void CancelItem(int nID)
        {
            InGameItem objItem = FindItem( nID );
            if(objItem != null)
            {
                objItem.Cancel();

            }
            else
            {
                Debug.LogError("There's no running item to cancel : " + nID);
                Debug.Break();
            }
        }

        public void PauseItem(ITEM_PREDEFINED_ID eID)
        {
            PauseItem( (int)eID );
        }

        public void PauseItem(int nID)
        {

        }


        /// <summary>
        /// Linear search that returns the first match, or null when the ID is not shown.
        /// </summary>
        private InGameItem FindItem(int nID)
        {
            foreach(InGameItem item in m_listItem)
            {
                if(item.ID == nID)
                {
                    return item;
                }
            }

            return null;
        }

        private bool ExistDisableItem(int nID)
        {
            return m_listItem.Exists( (obj) => obj.IsDisable && obj.ID == nID );
        }

        private void RemoveItem(int nID)
        {
            // When nothing matches, Remove receives null and the list is left unchanged.
            m_listItem.Remove( FindItem( nID ) );
        }

        // callback for InGameItem 
        public void OnCancelRunningItem(int nID, bool bRemoveImmediate)
        {
            // When bRemoveImmediate is false, the entry stays tracked. It still gets pause and
            // resume calls and makes AddItem restart it, until a later callback removes it.
            if(bRemoveImmediate)
            {
                RemoveItem(nID);
            }

            // The false flag marks a cancel. OnExpireRunningItem passes true for an expiry.
            UserTaskManager.Instance.OnEndUsingRunningItem( nID, false );
        }

        public void OnExpireRunningItem(int nID, bool bRemoveImmediate)
        {
            GameUIManager.Instance.ExpireRunningItem(nID);

            if(bRemoveImmediate)
            {
                RemoveItem(nID);
            }

            UserTaskManager.Instance.OnEndUsingRunningItem( nID, true );
        }

        public void OnFinishInhibitTime(int nID)
        {
            GameUIManager.Instance.FinishInhibitItem(nID);
            // Removes the entry unconditionally once the inhibit time ends.
            RemoveItem(nID);
        }

        public void OnChange_BlockState(int nID, bool bBlocked)
        {
            // Block changes for IDs that are not shown are ignored.
            InGameItem objItem = FindItem( nID );
            if(objItem != null)
            {
                objItem.SetBlock( bBlocked );
            }
        }
        
    }

   
}
