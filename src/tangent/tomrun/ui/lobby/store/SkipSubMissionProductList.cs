/*
 * Keeps one skip entry per sub-mission of the current mission set. CreateSubMissionSkipProductList
 * instantiates one entry per mission in the set, or none when there is no set, and then calls
 * UpdateSubMissionSkipProductList. The update pairs the i-th entry with the i-th mission, hides
 * completed missions and fills the rest. The update relies on the create step having built the
 * list first.
 */
using System.Collections.Generic;
using tangent.gamelib;
using tangent.tomrun.data;
using tangent.tomrun.item;
using UnityEngine;

namespace tangent.tomrun.ui.lobby.store
{
    public class SkipSubMissionProductList : MonoBehaviour
    {
        public GameObject i_objSource_ProductItem;          //원형

        Transform m_tfmHolder;                              //아이템이 배치될 위치

        List<GameObject> m_listSubMissionSkipItem;          //원형을 들고다니는 리스트

        public int SubMissionSkipItemCount
        {
            get
            {
                // Returns zero before creation. Afterwards it counts every created entry, hidden
                // ones included.
                if (m_listSubMissionSkipItem == null)
                    return 0;

                return m_listSubMissionSkipItem.Count;
            }
        }

        //원형을 만들어주는 함수
        public void CreateSubMissionSkipProductList(Transform tfmHolder)
        {
            m_tfmHolder = tfmHolder;    //들어갈 위치 정함

            int nSubMissionCount = 0;
            MissionSet objMissionSet = MissionManager.Instance.CurrentMissionSet;
            if (objMissionSet != null)
            {
                nSubMissionCount = objMissionSet.Count;
            }

            m_listSubMissionSkipItem = new List<GameObject>();
            for (int i = 0; i < nSubMissionCount; i++)
            {
                GameObject tObj = GameObjectTool.CreateAndAttach(i_objSource_ProductItem, m_tfmHolder, true);
                m_listSubMissionSkipItem.Add(tObj);
            }

            UpdateSubMissionSkipProductList();
        }

        //위에 만들어진 원형의 리스트에 데이터값을 넣어주는 부분
        public void UpdateSubMissionSkipProductList()
        {
            MissionSet objMissionSet = MissionManager.Instance.CurrentMissionSet;


            if (objMissionSet == null)
            {
                // Without a mission set, all existing entries are hidden rather than destroyed.
                foreach(GameObject obj in m_listSubMissionSkipItem)
                {
                    obj.SetActive(false);
                }

                return;
            }

            Mission[] arrayMission = objMissionSet.MissionList;

            int i = 0;
            foreach (GameObject tObj in m_listSubMissionSkipItem)
            {
                // Entries and missions are matched by position, so MissionList needs at least as
                // many missions as there are entries. For example, with 3 entries and missions 0
                // and 2 complete, only entry 1 stays visible.
                Mission objMission = arrayMission[i];
                bool bIsCompleteSubMission = objMission.IsComplete;

                tObj.SetActive(!bIsCompleteSubMission);

                if (!objMission.IsComplete)
                {
                    tObj.GetComponent<SkipSubMissionProductItem>().SetData(objMission);
                }
                i++;
            }
        }
    }
}
