/*
 * Drives the lobby's vehicle tab: a centre-select carousel lists every vehicle sorted by ID, and
 * the position the player lands on is mapped to a vehicle ID whose name, price or action label and
 * payment icon are shown. OnChange_DisplayOption works out one button state from ownership, the
 * equipped vehicle and the chosen option index, and OnClick_Select acts on that state and then
 * redraws. OnOpen builds a 3D model for each list item and starts a coroutine that ticks a nested
 * animator every frame; Close stops it and hands the models back to ResourceManager.
 * VehicleOptionList is wired both ways: it receives the selected vehicle and option, and it calls
 * OnChange_DisplayOption back.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using tangent.gamelib.localization;
using tangent.tomrun.data;
using tangent.tomrun.resource;
using tangent.tomrun.item;

namespace tangent.tomrun.ui.lobby.character_setting
{
    public class TabSelectVehicle : TabWindow
    {
        /// <summary>
        /// Carousel whose item positions match m_arrVehicleIDByDiaplsyIndex; its selection-change
        /// event drives OnChange_DisplayVehicleFromVehicleList.
        /// </summary>
        public HScrollPanelManager_CenterSelect i_objVehicleList;
        /// <summary>
        /// Prefab cloned once per vehicle in Init; each clone must carry a CenterSelectItem whose
        /// rotation controller has at least one child, because models are parented to GetChild(0)
        /// and spun there.
        /// </summary>
        public GameObject i_objVehicleItem; // 리스트
        public Text i_txtVehicleName; // 차량 이름
        public Image i_imgVehiclePaymentIcon; // 구입 버튼 아이콘
        public Text i_txtVehiclePrice; // 가격
        public Button i_btnSelect; // 선택 버튼
        public VehicleOptionList i_objOptionList; // 옵션

        /// <summary>
        /// Advanced only by the PlayVehicleAnimation coroutine, so models stay still while the tab
        /// is closed.
        /// </summary>
        VehicleAnimator m_vehicleAnimator = new VehicleAnimator();
        /// <summary>
        /// Decides how the select button is labelled and what OnClick_Select does; SELECTED and
        /// UNLOCK_FIRST disable the button, so OnClick_Select has no branch for them.
        /// </summary>
        private enum SELECTBUTTON_STATE
        {
            SELECT, SELECTED,
            TURNOFF, TURNON,
            BUY, BUY_FACEBOOK, UNLOCK_FIRST
        };
        private SELECTBUTTON_STATE m_selectBtnState = SELECTBUTTON_STATE.SELECT;
        /// <summary>
        /// Carousel position, not a vehicle ID; it indexes m_arrVehicleIDByDiaplsyIndex.
        /// </summary>
        private int m_nCurrentDisplayVehicleIndex;
        /// <summary>
        /// 0 stands for the vehicle itself; higher values name one of its options in VehicleState.
        /// </summary>
        private int m_nCurrentDisplayOptionIndex;



        /// <summary>
        /// Models keyed by VehicleIDString, filled in OnOpen and set to null by
        /// ReleaseVehicleModels, so it is usable only while the tab is open.
        /// </summary>
        Dictionary<string, GameObject> m_vehicleModels;
        /// <summary>
        /// List-item clones keyed by vehicle ID; built once in Init and kept across openings.
        /// </summary>
        private Dictionary<int, GameObject> m_vehicleItemObjs;

        /// <summary>
        /// Guards Init so the items are built and the event handler is subscribed only once,
        /// however many times the tab is opened.
        /// </summary>
        private bool m_bInit;
        /// <summary>
        /// Filled in sorted order, so entry i is the vehicle shown at carousel position i; e.g. IDs
        /// 7, 3, 5 become [3, 5, 7], and position 1 means ID 5.
        /// </summary>
        private int[] m_arrVehicleIDByDiaplsyIndex;

        private int m_oldCostumeID = -1;


        #region Init
        /// <summary>
        /// Sorting first and then building the ID array before the items keeps carousel order, the
        /// ID array and the dictionary keys consistent; RemoveAll clears any items already in the
        /// carousel before the clones are added.
        /// </summary>
        private void Init()
        {
            VehicleData[] vehicles = VehicleDataManager.Instance.GetVehicleDataList();
            Array.Sort(vehicles, VehicleDisplayOrderSorter);

            m_arrVehicleIDByDiaplsyIndex = new int[vehicles.Length]; // 리스트에 등록된 차량들의 id
            m_vehicleItemObjs = new Dictionary<int, GameObject>(); 

            for (int i = 0; i < vehicles.Length; ++i)
            {
                m_arrVehicleIDByDiaplsyIndex[i] = vehicles[i].ID;
            }

            // 리스트에 넣기
            i_objVehicleList.RemoveAll();
            for (int i = 0; i < vehicles.Length; ++i)
            {
                VehicleData vehicleData = VehicleDataManager.Instance.GetVehicleData(m_arrVehicleIDByDiaplsyIndex[i]);

                GameObject objItem = GameObject.Instantiate(i_objVehicleItem);
                m_vehicleItemObjs[m_arrVehicleIDByDiaplsyIndex[i]] = objItem; // 리스트에 넣었을 때 추가

                i_objVehicleList.AddItem(objItem);
            }

            i_objVehicleList.OnChangeSelectedEventHandler += OnChange_DisplayVehicleFromVehicleList;

            // Gives the option list its back reference so that option button clicks can reach
            // OnChange_DisplayOption.
            i_objOptionList.Initialize(this);
        }

        /// <summary>
        /// Acts on the state last computed by OnChange_DisplayOption, so that method must have run
        /// for the current vehicle; each branch that changes data then redraws through
        /// OnChange_DisplayVehicle so the label matches the new state.
        /// </summary>
        public void OnClick_Select()
        {
            int vehicleID = m_arrVehicleIDByDiaplsyIndex[m_nCurrentDisplayVehicleIndex];

            VehicleState vehicleState = VehicleInventory.Instance.GetVehicleState(vehicleID);
            VehicleData vehicleData = VehicleDataManager.Instance.GetVehicleData(vehicleID);

            switch (m_selectBtnState)
            {
            case SELECTBUTTON_STATE.SELECT:
                if (VehicleInventory.Instance.HasVehicle(vehicleID))
                {
                    MyInfo.Instance.ChangeVehicle(vehicleID);
                    // Equipping resets to option 0, which now resolves to SELECTED and disables
                    // the button.
                    OnChange_DisplayVehicle(m_nCurrentDisplayVehicleIndex, 0);
                }
                break;
            case SELECTBUTTON_STATE.TURNOFF:
                VehicleInventory.Instance.SetVehicleOptionActive(vehicleID, m_nCurrentDisplayOptionIndex, false);
                // Redrawing with the same option index flips the label between TurnOff and TurnOn.
                OnChange_DisplayVehicle(m_nCurrentDisplayVehicleIndex, m_nCurrentDisplayOptionIndex);
                break;
            case SELECTBUTTON_STATE.TURNON:
                VehicleInventory.Instance.SetVehicleOptionActive(vehicleID, m_nCurrentDisplayOptionIndex, true);
                OnChange_DisplayVehicle(m_nCurrentDisplayVehicleIndex, m_nCurrentDisplayOptionIndex);
                break;
            case SELECTBUTTON_STATE.BUY:
                {
                    VehicleData vehicle = VehicleDataManager.Instance.GetVehicleData(vehicleID);
                    VehicleOptionData option = vehicle.GetOption();

                    // Passes the current option index, so index 0 buys the vehicle itself; on
                    // success the vehicle is equipped at once, while failure results leave the
                    // screen unchanged.
                    BUY_RESULT_TYPE buyResult = ProductDataManager.Instance.BuyVehicle(vehicleID, m_nCurrentDisplayOptionIndex);
                    switch (buyResult)
                    {
                    case BUY_RESULT_TYPE.SUCCESS:
                        MyInfo.Instance.ChangeVehicle(vehicleID);
                        OnChange_DisplayVehicle(m_nCurrentDisplayVehicleIndex, m_nCurrentDisplayOptionIndex);
                        break;
                    case BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_COIN:
                        break;
                    case BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_KEY:
                        break;
                    case BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT:
                        break;
                    }
                }
                break;
            case SELECTBUTTON_STATE.BUY_FACEBOOK:
                // A login reward cannot be bought; as on the costume tab, the button is disabled.
                i_btnSelect.interactable = false;
                break;
            }
        }
        #endregion

        #region Dispaly Vehicle
        /// <summary>
        /// Orders vehicles by ascending ID; this order defines the carousel positions.
        /// </summary>
        private int VehicleDisplayOrderSorter(VehicleData _data1, VehicleData _data2)
        {
            return _data1.ID.CompareTo(_data2.ID);
        }
        /// <summary>
        /// Event callback; a newly centred vehicle always starts on option 0.
        /// </summary>
        private void OnChange_DisplayVehicleFromVehicleList(int _selectedIndex)
        {
            OnChange_DisplayVehicle(_selectedIndex);
        }
        /// <summary>
        /// Stores the position before anything reads it, since OnChange_DisplayOption takes the
        /// vehicle from m_nCurrentDisplayVehicleIndex; the option list is told about the vehicle
        /// first so its later OnOptionSelected call reads the right data.
        /// </summary>
        private void OnChange_DisplayVehicle(int _selectedIndex, int _selectedOptionIndex = 0)
        {
            m_nCurrentDisplayVehicleIndex = _selectedIndex;
            int vehicleID = m_arrVehicleIDByDiaplsyIndex[m_nCurrentDisplayVehicleIndex];
            VehicleData vehicleData = VehicleDataManager.Instance.GetVehicleData(vehicleID);
            i_txtVehicleName.text = vehicleData.DisplayString;

            i_objOptionList.OnVehicleSelected(vehicleID);

            OnChange_DisplayOption(_selectedOptionIndex);
        }

        /// <summary>
        /// Public because VehicleOptionList calls it when an option is clicked.
        /// </summary>
        public void OnChange_DisplayOption(int _selectedOptionIndex)
        {
            m_nCurrentDisplayOptionIndex = _selectedOptionIndex;

            // 카스트툼 타입이 돈인지 열쇠인지 확인한 다음에 값을 준비합니다.
            string strPriceText = string.Empty;
            RectTransform priceRect = i_txtVehiclePrice.GetComponent<RectTransform>();
            bool buttonEnable = true;

            int vehicleID = m_arrVehicleIDByDiaplsyIndex[m_nCurrentDisplayVehicleIndex];
            VehicleState vehicleState = VehicleInventory.Instance.GetVehicleState(vehicleID);
            VehicleData vehicleData = VehicleDataManager.Instance.GetVehicleData(vehicleID);
            VehicleOptionData option = vehicleData.GetOption();

            // Trace: owned, option 0, equipped gives SELECTED; owned, option 0, not equipped gives
            // SELECT; owned with option 2 held and active gives TURNOFF; held but inactive gives
            // TURNON; not held gives BUY or BUY_FACEBOOK; not owned with option 0 gives BUY or
            // BUY_FACEBOOK; not owned with any other option gives UNLOCK_FIRST.
            if (VehicleInventory.Instance.HasVehicle(vehicleID))
            {
                if (m_nCurrentDisplayOptionIndex == 0)
                {
                    if (MyInfo.Instance.CurrentVehicleID == vehicleID)
                        m_selectBtnState = SELECTBUTTON_STATE.SELECTED;
                    else
                        m_selectBtnState = SELECTBUTTON_STATE.SELECT;
                }
                else if(vehicleState.HasOption(m_nCurrentDisplayOptionIndex))
                {
                    // 차량옵션 활성 상태.
                    if(vehicleState.IsOptionActivated(m_nCurrentDisplayOptionIndex))
                        m_selectBtnState = SELECTBUTTON_STATE.TURNOFF;
                    else
                        m_selectBtnState = SELECTBUTTON_STATE.TURNON;
                }
                else
                {
                    // The payment type comes from vehicleData.GetOption(); a Facebook-login
                    // payment turns the buy state into BUY_FACEBOOK.
                    if (option.PaymentType == ITEM_PREDEFINED_ID.T_LOGIN_FACEBOOK)
                        m_selectBtnState = SELECTBUTTON_STATE.BUY_FACEBOOK;
                    else
                        m_selectBtnState = SELECTBUTTON_STATE.BUY;
                }
            }
            else
            {
                if (m_nCurrentDisplayOptionIndex == 0)
                {
                    if (option.PaymentType == ITEM_PREDEFINED_ID.T_LOGIN_FACEBOOK)
                        m_selectBtnState = SELECTBUTTON_STATE.BUY_FACEBOOK;
                    else
                        m_selectBtnState = SELECTBUTTON_STATE.BUY;
                }
                else
                {
                    m_selectBtnState = SELECTBUTTON_STATE.UNLOCK_FIRST;
                }
            }

            // The first pass picks the label and whether the button can be pressed; only SELECTED
            // and UNLOCK_FIRST disable it here.
            switch (m_selectBtnState)
            {
            case SELECTBUTTON_STATE.SELECTED:
                strPriceText = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_SELECTED").Text;
                buttonEnable = false;
                break;
            case SELECTBUTTON_STATE.SELECT:
                strPriceText = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_SELECT").Text;
                break;
            case SELECTBUTTON_STATE.TURNOFF:
                strPriceText = "TurnOff";
                break;
            case SELECTBUTTON_STATE.TURNON:
                strPriceText = "TurnOn";
                break;
            case SELECTBUTTON_STATE.BUY_FACEBOOK:
                strPriceText = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_LOGIN").Text;
                break;
            case SELECTBUTTON_STATE.BUY:
                {
                    var priceFormat = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_PRICE_FORMAT").Text;

                    strPriceText = string.Format(priceFormat, option.Price);
                }
                break;
            case SELECTBUTTON_STATE.UNLOCK_FIRST:
                strPriceText = "UnlockFirst";
                buttonEnable = false;
                break;
            }

            // The second pass handles layout: with no icon the price text's left offset is 40, and
            // with the payment icon shown it is 100, while the vertical offset is kept from
            // priceRect; for BUY and BUY_FACEBOOK it also sets the text to the formatted price,
            // replacing what the first pass chose.
            switch(m_selectBtnState)
            {
            case SELECTBUTTON_STATE.SELECT:
            case SELECTBUTTON_STATE.SELECTED:
            case SELECTBUTTON_STATE.TURNOFF:
            case SELECTBUTTON_STATE.TURNON:
            case SELECTBUTTON_STATE.UNLOCK_FIRST:
                i_imgVehiclePaymentIcon.gameObject.SetActive(false);
                i_txtVehiclePrice.GetComponent<RectTransform>().offsetMin = new Vector2(40, priceRect.offsetMin.y);
                break;
            case SELECTBUTTON_STATE.BUY:
            case SELECTBUTTON_STATE.BUY_FACEBOOK:
                {
                    var priceFormat = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_PRICE_FORMAT").Text;

                    strPriceText = string.Format(priceFormat, option.Price);
                    i_imgVehiclePaymentIcon.gameObject.SetActive(true);
                    // The icon is looked up by the payment type's numeric item ID.
                    i_imgVehiclePaymentIcon.sprite = ResourceManager.Instance.GetIcon((int)(option.PaymentType));
                    i_txtVehiclePrice.GetComponent<RectTransform>().offsetMin = new Vector2(100, priceRect.offsetMin.y);
                }
                break;
            }
            
            // 가격 텍스트.
            i_txtVehiclePrice.text = strPriceText;

            i_btnSelect.interactable = buttonEnable;

            GameObject model = null;
            // Only vehicles whose model was acquired in OnOpen get a spin target; the target is
            // the same child transform the model was parented to, so rotating it rotates the
            // model.
            if (m_vehicleModels.TryGetValue(VehicleDataManager.VehicleIDString(vehicleID), out model))
            {
                GameObject itemObj = m_vehicleItemObjs[vehicleID];
                if(itemObj != null)
                {
                    CenterSelectItem item = itemObj.GetComponent<CenterSelectItem>();
                    m_vehicleAnimator.SetupMainTarget(item.i_rtfmRotController.GetChild(0).transform);
                }
            }

            // Called last so the option panel reflects the final option index.
            i_objOptionList.OnOptionSelected(m_nCurrentDisplayOptionIndex);
        }
        #endregion

        #region Close
        /// <summary>
        /// Order matters: the coroutine stops first so no Update runs on targets being cleared, and
        /// pausing keeps any later Update idle until OnOpen calls Play.
        /// </summary>
        public override void Close()
        {
            StopAllCoroutines();

            m_vehicleAnimator.ClearAllTarget();
            m_vehicleAnimator.Pause();
            ReleaseVehicleModels();

            base.Close();
        }

        /// <summary>
        /// Setting the field to null makes a repeated call a no-op; OnOpen calls this before
        /// acquiring new models.
        /// </summary>
        private void ReleaseVehicleModels()
        {
            if (m_vehicleModels != null)
            {
                foreach (GameObject obj in m_vehicleModels.Values)
                {
                    ResourceManager.Instance.ReleaseCharacterModel(this, obj);
                }

                m_vehicleModels = null;
            }
        }
        #endregion

        protected override void OnOpen()
        {
            Debug.Log("Open TabSelectVehicle");
            
            if (!m_bInit)
            {
                Init();
                m_bInit = true;
            }
            

            // Releases leftover models if the tab is opened again without Close.
            ReleaseVehicleModels();

            m_vehicleModels = new Dictionary<string, GameObject>(); 

            VehicleData[] vehicleArray = VehicleDataManager.Instance.GetVehicleDataList();
            foreach (VehicleData data in vehicleArray)
            {
                // The dictionary keys come from the same GetVehicleDataList call in Init, so each
                // ID here has an item.
                GameObject itemObj = m_vehicleItemObjs[data.ID];
                if (itemObj != null)
                {
                    GameObject model = ResourceManager.Instance.AcquireUIVehicleModel(this, data.ID, 0);
                    if (model != null)
                    {
                        // Each model is turned 270 degrees about X before parenting; SetParent
                        // with false keeps that local rotation under the item's first
                        // rotation-controller child.
                        model.transform.localRotation = Quaternion.Euler(270f, 0f, 0f);
                        m_vehicleModels[VehicleDataManager.VehicleIDString(data.ID)] = model;

                        CenterSelectItem item = itemObj.GetComponent<CenterSelectItem>();
                        model.transform.SetParent(item.i_rtfmRotController.GetChild(0).transform, false);
                        model.SetActive(true);
                    }
                }
            }

            // Starts with no targets, so spinning begins only once a main target is set.
            m_vehicleAnimator.ClearAllTarget();
            m_vehicleAnimator.Play();

            // 최근 자동차 인덱스 강제 선택.
            // The carousel takes a position, so the current vehicle ID is looked up in the
            // position-to-ID array.
            i_objVehicleList.SelectItemForce(Array.IndexOf(m_arrVehicleIDByDiaplsyIndex, MyInfo.Instance.CurrentVehicleID));

            // 회전 애니메이션 플레이.
            StartCoroutine(PlayVehicleAnimation());
        }

        /// <summary>
        /// Runs until StopAllCoroutines in Close, ticking the animator once per frame.
        /// </summary>
        IEnumerator PlayVehicleAnimation()
        {
            while(true)
            {
                m_vehicleAnimator.Update();
                yield return null;
            }
        }
        
        /// <summary>
        /// Spins the selected vehicle model without end, and lets models that lose the selection
        /// keep turning until they face 225 degrees about Y before dropping them. Speeds are
        /// degrees per second because Update scales them by Time.deltaTime; e.g. 100 for one second
        /// turns 100 degrees.
        /// </summary>
        class VehicleAnimator
        {
            private const float ANGLE_STOPPED = 225f;
            private const float ANGLE_EPSILON = 2f;
            private const float ANGLE_MAIN_TARGET_ROTATION_PER_TICK = 100f;
            private const float ANGLE_SUB_TARGET_ROTATION_PER_TICK = 100f;

            Transform m_trfMainTarget;
            bool m_isPlaying = true;
            Dictionary<Transform, float> m_trfAllTargetList = new Dictionary<Transform, float>();
            HashSet<Transform> m_trfCompletedSubTargetList = new HashSet<Transform>();

            public void Update()
            {
                if (m_trfAllTargetList.Keys.Count > 0 && m_isPlaying)
                {
                    // Targets that reach 225 are gathered in a separate set and removed after the
                    // loop, because removing from the dictionary while enumerating its keys would
                    // throw; the main target is skipped, so it never stops.
                    foreach(Transform trfTarget in m_trfAllTargetList.Keys)
                    {
                        trfTarget.Rotate(0f, Time.deltaTime * m_trfAllTargetList[trfTarget], 0f);
                       
                        if (trfTarget == m_trfMainTarget) continue;
                        // A sub-target counts as stopped within 2 degrees of 225, so an angle of
                        // 224 ends its spin but 222 does not.
                        if (Math.Abs(trfTarget.rotation.eulerAngles.y - ANGLE_STOPPED) < ANGLE_EPSILON)
                        {
                            m_trfCompletedSubTargetList.Add(trfTarget);
                        }
                    }

                    if (m_trfCompletedSubTargetList.Count > 0)
                    {
                        foreach(Transform trfCompleted in m_trfCompletedSubTargetList)
                        {
                            m_trfAllTargetList.Remove(trfCompleted);
                        }
                        m_trfCompletedSubTargetList.Clear();
                    }
                }
            }

            public void Pause()
            {
                m_isPlaying = false;
            }

            public void Play()
            {
                m_isPlaying = true;
            }

            /// <summary>
            /// Drops every target, the main one included, without changing their rotation.
            /// </summary>
            public void ClearAllTarget()
            {
                m_trfMainTarget = null;
                m_trfAllTargetList.Clear();
                m_trfCompletedSubTargetList.Clear();
            }

            /// <summary>
            /// The old main target becomes a sub-target that turns the shorter way to 225. A y
            /// between 45 and 225 spins at +100; e.g. 100 reaches 225 after 125 degrees. A y at or
            /// below 45, or at or above 225, spins at -100; e.g. 300 goes down 75 degrees, and 30
            /// goes down through 0 to 225, 165 degrees.
            /// </summary>
            public void SetupMainTarget(Transform _trfTarget)
            {
                if(m_trfMainTarget != null)
                {
                    Quaternion qRot = m_trfMainTarget.rotation;
                    Vector3 eulerAngles = new Vector3(qRot.eulerAngles.x, qRot.eulerAngles.y, qRot.eulerAngles.z);
                    if (eulerAngles.y < ANGLE_STOPPED)
                    {
                        if (m_trfMainTarget.rotation.eulerAngles.y > 45)
                        {
                            m_trfAllTargetList[m_trfMainTarget] = ANGLE_SUB_TARGET_ROTATION_PER_TICK; 
                        }
                        else m_trfAllTargetList[m_trfMainTarget] = -(ANGLE_SUB_TARGET_ROTATION_PER_TICK);
                    }
                    else
                    {
                        m_trfAllTargetList[m_trfMainTarget] = -(ANGLE_SUB_TARGET_ROTATION_PER_TICK);
                    }                
                }

                m_trfMainTarget = _trfTarget;
                // A new main target that was still easing back as a sub-target is switched to full
                // forward spin rather than added a second time.
                if (m_trfAllTargetList.ContainsKey(m_trfMainTarget))
                {
                    m_trfAllTargetList[m_trfMainTarget] = ANGLE_MAIN_TARGET_ROTATION_PER_TICK;
                }
                else
                {
                    m_trfAllTargetList[_trfTarget] = ANGLE_MAIN_TARGET_ROTATION_PER_TICK;
                }
            }
        }
    }
}
