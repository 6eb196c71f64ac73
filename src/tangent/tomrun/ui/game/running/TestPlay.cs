/*
 * Provides test actions that put a ride into the inventory, or feed item, coin and letter pickups
 * into GameUIManager as if they were collected during a run.
 */
using UnityEngine;

using tangent.tomrun;
using tangent.tomrun.item;


namespace tangent.tomrun.ui.game.running
{
    public class TestPlay : MonoBehaviour
    {
        public void GetRide()
        {
            // Adding the ride only changes the inventory. No item slot is shown until a ride is
            // consumed.
            Inventory.Instance.AddItem( ITEM_PREDEFINED_ID.T_USE_RIDE );
        }

        public void GetItem()
        {
            int nID = 7;

            GameUIManager.Instance.ObtainItem(nID);
        }

        public void Get2X()
        {
            GameUIManager.Instance.ObtainItem( ITEM_PREDEFINED_ID.II_2X_OBTAIN );
        }

        public void GetCoin()
        {
            GameUIManager.Instance.ObtainCoin();
        }

        public void GetLetter()
        {
            GameUIManager.Instance.ObtainLetter();
        }

        public void GetWeeklyEventItem()
        {
            // The weekly event item is granted only when the data manager reports that one can be
            // generated.
            if(tangent.tomrun.data.GameDataManager.Instance.CanGenerateWeeklyEventItem())
            {
                GameUIManager.Instance.ObtainItem(ITEM_PREDEFINED_ID.WEEKLY_EVENT_ITEM);
            }
        }

        public void GetMysteryBox()
        {
            GameUIManager.Instance.ObtainItem(ITEM_PREDEFINED_ID.T_RANDOM_BOX);
        }
    }
}
