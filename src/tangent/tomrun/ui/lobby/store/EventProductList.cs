/*
 * Builds the event product entries under a given holder. SetData first sets the shared
 * registration time that every EventProductItem timer counts its expiry from. It then instantiates
 * one copy of the source prefab per event product and hands each copy its data. The static
 * property reads that shared value, so it must be set before any entry starts its timer, and this
 * order of steps ensures that.
 */
using System.Collections;
using System.Collections.Generic;
using tangent.gamelib;
using tangent.tomrun.item;
using tangent.tomrun.data;
using UnityEngine;

namespace tangent.tomrun.ui.lobby.store
{
    public class EventProductList : MonoBehaviour
    {
        public GameObject i_objSource_EventProductItem; //EventProduct 원형

        static PlayerPrefsDateTime m_ppdtEventProductRegisterDateTime;  //이벤트용 상품 최초 등록 시간 
        public static System.DateTime EventProductRegisterDateTime
        {
            get
            {
                return m_ppdtEventProductRegisterDateTime.Value;
            }
        }

        Transform m_tfmHolder;      //아이템이 들어가는 곳

        public void SetData(Transform tfmHolder)
        {
            m_tfmHolder = tfmHolder;

            //등록 데이트 타임 시간 설정!
            m_ppdtEventProductRegisterDateTime = PlayerPrefsDateTime.Create("EventProductRegisterDatetime", System.DateTime.UtcNow);
            TLog.Log("event register date :" + m_ppdtEventProductRegisterDateTime.Value);    //==========시간 체크

            SetData();
        }

        //각각의 데이터 값 대입
        IEnumerator SetEventProducts()
        {
            SetProductData[] evenProductSet = ProductDataManager.Instance.GetEventProductList();

            foreach (SetProductData objData in evenProductSet)
            {
                GameObject objItem = AddItem();
                objItem.GetComponent<EventProductItem>().SetData(objData);
            }

            // Runs the same loop as SetData, but as a coroutine that yields one frame after
            // creating the entries.
            yield return null;
        }

        //이벤트 상품 리스트 셋팅
        private void SetData()
        {
            SetProductData[] evenProductSet = ProductDataManager.Instance.GetEventProductList();

            foreach (SetProductData objData in evenProductSet)
            {
                GameObject objItem = AddItem();
                objItem.GetComponent<EventProductItem>().SetData(objData);
            }
        }

        //item 추가!
        GameObject AddItem()
        {
            return GameObjectTool.CreateAndAttach(i_objSource_EventProductItem, m_tfmHolder, true);
        }
    }
}
