/*
 * Shows one event bundle product in the store and decides whether it stays visible. SetData stores
 * the bundle data in its own field and in the base ProductItem field, fills the name, bundle
 * slots, icon and price, and then checks visibility. A product with a positive ExpireTime gets a
 * coroutine that counts down to its expiry. The expiry is the shared registration time held by
 * EventProductList plus ExpireTime minutes, and the coroutine deactivates the entry when it runs
 * out. The entry stays visible while the inventory does not hold the product and, for timed
 * products, while time remains.
 */
using System.Collections;
using System.Collections.Generic;
using tangent.gamelib.localization;
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.data;
using tangent.tomrun.resource;
using tangent.tomrun.item;
using tangent.tomrun.ui.popup;
using System;

namespace tangent.tomrun.ui.lobby.store
{
    public class EventProductItem : ProductItem
    {
        public Image i_imgIcon;                                 //상품 아이콘 I
        public Text i_txtName;                                  //상품 명
        public GameObject i_objTime;                            //유지시간
        public Text i_txtTime;                                  //ex) 2D 3H 1M 
        public GameObject i_objPackage;                         //News_Events_Item2의 자식 패키지 이미지 
        public List<EventProductPackageItem> i_listPackageItem; //News_Events_Item2의 자식 패키지 아이템
     
        private TimeSpan ts_remainTime = new TimeSpan();        //남은 시간
        private SetProductData m_objSetProductData;             //상품 데이터

        public void SetData(SetProductData objData)
        {           
            // Both fields must point at the same data: the base class reads m_objProductData for
            // price and purchase, and this class reads the bundle-specific members.
            m_objProductData = objData;
            m_objSetProductData = objData;

            SetProductData();       //이벤트 상품 셋팅
            SetPurchasable();       //상품 가지고 있는지 판별
        }

        //묶음 상품 데이터 세팅!
        private void SetProductData()
        {
            
            //News_Events_Item2자식 정보 ============================
            i_txtName.text = m_objSetProductData.DisplayString;    //각각의 이름
            int nCount = m_objSetProductData.ItemCount;            //카운트

            //패키지 아이템 연동
            for (int i = 0; i < i_listPackageItem.Count; i++)
            {
                // Slots past ItemCount are hidden. For example, with 4 slots and an ItemCount of
                // 2, slots 0 and 1 are filled and slots 2 and 3 are deactivated.
                SetPackageItem(i, i < nCount);
            }
            //==============================

            SetIcon();  //아이콘 세팅
            SetPrice(); //비용 세팅
        }

        //묶음 상품 아이템 세팅!
        void SetPackageItem(int nIndex, bool bValid)
        {
            EventProductPackageItem objPackageItem = i_listPackageItem[nIndex];
            objPackageItem.gameObject.SetActive(bValid);

            if (!bValid)
                return;

            // ItemDataList, CountList and BonusCountList share one index, so each must hold at
            // least ItemCount entries. The shown count is base plus bonus, so 100 and 20 display
            // as "120".
            objPackageItem.i_imgIcon.sprite = m_objSetProductData.ItemDataList[nIndex].IconSprite;
            objPackageItem.i_txtCount.text = (m_objSetProductData.CountList[nIndex] + m_objSetProductData.BonusCountList[nIndex]).ToString();

        }

        void SetIcon()
        {
            i_imgIcon.sprite = m_objSetProductData.IconSprite;
        }

        //타이머!
        IEnumerator UpdateRemainTime()
        {
            // ExpireTime is added as minutes to the registration time, and the result is compared
            // against DateTime.UtcNow.
            DateTime tRemainDateTime = EventProductList.EventProductRegisterDateTime.AddMinutes(m_objSetProductData.ExpireTime);
            float fNextEventUpdateSec = 0f;
           

            print("UTCNOW : " + DateTime.UtcNow);

            ts_remainTime = tRemainDateTime - DateTime.UtcNow;

            while (ts_remainTime.TotalSeconds > 0)
            {
                if (ts_remainTime.TotalHours > 1)
                {
                    // With more than an hour left, the entry shows days and hours and sleeps until
                    // the next hour boundary. For example, 2h30m15s left shows "0D 2H" and waits
                    // 30*60+15+1 = 1816 s. Then 1h59m59s left waits 3600 s. Below one hour it
                    // ticks every second, starting at "59M 59S".
                    fNextEventUpdateSec = ts_remainTime.Minutes * 60 + ts_remainTime.Seconds + 1;
                    i_txtTime.text = string.Format("{0}D {1}H", ts_remainTime.Days, ts_remainTime.Hours);
                }
                else
                {
                    fNextEventUpdateSec = 1;
                    i_txtTime.text = string.Format("{0}M {1}S", ts_remainTime.Minutes, ts_remainTime.Seconds);
                }

                TLog.Log("nextEventUpdateSec: " + fNextEventUpdateSec);
                
                yield return new WaitForSeconds(fNextEventUpdateSec);

                ts_remainTime = tRemainDateTime - DateTime.UtcNow;
            }
           
            //넘어 간다면 비활성화시켜줌
            gameObject.SetActive(false);
        }

        //============================================== 상품이 구매 가능한지 확인

        //구매 상품 판별
        public override void SetPurchasable()
        {
            //이미 가지고 있는지 체크
            bool bHasEventproduct = Inventory.Instance.HasEventProduct(m_objSetProductData.ID);
            bool bIsExpireProduct = m_objSetProductData.ExpireTime > 0;

            //기간 한정일 때만 타이머를 보여줌
            i_objTime.SetActive(bIsExpireProduct);

            // StartCoroutine runs the coroutine up to its first yield at once, so ts_remainTime is
            // already recomputed when the check below reads it. Stopping by name first keeps
            // repeated calls from stacking timers, which matches because the coroutine is also
            // started by name.
            if (bIsExpireProduct)
            {
                StopCoroutine("UpdateRemainTime");
                StartCoroutine("UpdateRemainTime");
            }
           


            //남은 기간이 있는지 판별
            bool bIsNotRemainTime = bIsExpireProduct && ts_remainTime.TotalSeconds <= 0;
            //구매 물품이 아니면&& 남은 기간이 있다면 활성화
            gameObject.SetActive(!bHasEventproduct && !bIsNotRemainTime);
        }


    }

}
