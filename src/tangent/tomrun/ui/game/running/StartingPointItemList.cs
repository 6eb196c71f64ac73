/*
 * Builds one StartingPointItem for each inventory starting-point item under a grid, and starts
 * their slide-in animations when running starts. SetData turns the GridLayoutGroup on so the new
 * children are laid out. Play later waits a frame, turns the layout off so the items' own
 * anchoredPosition moves are not overridden, waits another frame, then calls Show on each item.
 * Pause and resume events are passed to every child. Subscriptions made in Awake are removed in
 * OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using tangent.gamelib;

using tangent.tomrun.item;

namespace tangent.tomrun.ui.game.running
{
    public class StartingPointItemList : MonoBehaviour
    {
        public Transform i_tfmGrid;
        public GameObject i_objItem;

        public float i_fLeft_X;
        public float i_fRight_X;
        /// <summary>
        /// These defaults give a half-second move and a five-second wait, and SetData copies them
        /// into each item.
        /// </summary>
        public float i_fMoveTime = 0.5f;
        public float i_fWaitTime = 5f;

        void Awake()
        {
            GameUIManager.OnStartRunning += OnStartRunning;
            GameUIManager.OnPauseRunning += OnPauseRunning;
            GameUIManager.OnResumeRunning += OnResumeRunning;
        }

        void OnDestroy()
        {
            GameUIManager.OnStartRunning -= OnStartRunning;
            GameUIManager.OnPauseRunning -= OnPauseRunning;
            GameUIManager.OnResumeRunning -= OnResumeRunning;
        }

        public void Reset()
        {
            // Clears the grid so that SetData can rebuild it for the next run.
            GameObjectTool.RemoveAllChild( i_tfmGrid );
            
        }

        public void SetData()
        {
            GridLayoutGroup gridLayoutGroup = i_tfmGrid.GetComponent<GridLayoutGroup>();
            // The layout is turned back on because Play leaves it off after each start.
            gridLayoutGroup.enabled = true;

            Item[] arrObjItem = Inventory.Instance.GetStartingPointItemList();
            // When the inventory returns null, no items are created.
            if(arrObjItem != null)
            {
                foreach(Item objGameItem in arrObjItem)
                {
                    GameObject objItem = GameObjectTool.CreateAndAttach(i_objItem, i_tfmGrid, true);
                    StartingPointItem objData = objItem.GetComponent<StartingPointItem>();
                    objData.Init(objGameItem, i_fLeft_X, i_fRight_X, i_fMoveTime, i_fWaitTime);
                }
            }
            
        }

        public void OnStartRunning()
        {
            Show();
        }

        public void OnPauseRunning()
        {
            int nChildCount = i_tfmGrid.childCount;
            // Walks the grid children by index. Each child is expected to carry the
            // StartingPointItem that SetData attached.
            for(int i = 0; i < nChildCount; i++)
            {
                StartingPointItem objItem = i_tfmGrid.GetChild( i ).GetComponent<StartingPointItem>();
                objItem.Pause();
            }
        }

        public void OnResumeRunning()
        {
            int nChildCount = i_tfmGrid.childCount;
            for(int i = 0; i < nChildCount; i++)
            {
                StartingPointItem objItem = i_tfmGrid.GetChild( i ).GetComponent<StartingPointItem>();
                objItem.Resume();
            }
        }

        private void Show()
        {
            StartCoroutine( Play() );
        }

        private IEnumerator Play()
        {
            // The first frame wait lets the grid lay out the newly created children before the
            // layout is turned off.
            yield return null;

            GridLayoutGroup gridLayoutGroup = i_tfmGrid.GetComponent<GridLayoutGroup>();
            gridLayoutGroup.enabled = false; // to apply StartingPointItem's anchoredPosition

            // The second wait gives a frame with the layout off before the items start moving.
            yield return null;

            int nChildCount = i_tfmGrid.childCount;
            for(int i = 0; i < nChildCount; i++)
            {
                StartingPointItem objItem = i_tfmGrid.GetChild( i ).GetComponent<StartingPointItem>();
                objItem.Show();
            }
        }
    }
}
