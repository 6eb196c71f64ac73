/*
 * Builds the wing tab of the character settings screen and three shared lobby widgets. On its
 * first open, TabSelectWing sorts vehicle data by ID, creates one list item per wing and maps each
 * list position to a wing ID. On every open it subscribes to model events, releases old models and
 * loads a UI model into each item, and Close undoes both. Choosing an entry shows that wing's
 * name, price and buttons, and the select button either equips an owned wing or buys it through
 * ProductDataManager. Asset and UITopInfo copy inventory counts into text through add and consume
 * listeners, and CurrentDailyMissionInfo draws the daily mission word, the reward and a countdown
 * refreshed every frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using tangent.tomrun.item;
using tangent.tomrun.ui.popup;
using tangent.tomrun.resource;
using tangent.tomrun.data;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.lobby.character_setting
{
    /// <summary>
    /// Wing picker tab. Init must run before any display call, because every other method reads the
    /// ID map and item dictionary that Init fills. OnOpen ensures this through m_bInit.
    /// </summary>
    public class TabSelectWing : TabWindow
    {
        public Text i_txtTitle;
        public WingList i_wingList;
        public PanelManager_Select i_wingManager;
        public GameObject i_objWingItem;

        public Text i_txtWingName;

        /// <summary>
        /// Payment icon next to the price text. OnChange_DisplayOption hides it for states that
        /// have no price.
        /// </summary>
        public Image i_imgWingPaymentIcon;
        public Text i_txtWingPrice;

        /// <summary>
        /// After SetStateButton, only one of i_btnBuy and i_btnSelect is active.
        /// </summary>
        public Button i_btnBuy;
        public Button i_btnSelect;
        public Text i_txtSelect;

        public Text i_txtWingInfo;

        /// <summary>
        /// Option-button states worked out by OnChange_DisplayOption. Its first switch picks the
        /// text and its second picks the icon and the price layout.
        /// </summary>
        enum SELECTBUTTON_STATE { SELECT, SELECTED, TURNOFF, TURNON, BUY, BUY_FACEBOOK, UNLOCK_FIRST}
        private SELECTBUTTON_STATE m_selectBtnState = SELECTBUTTON_STATE.SELECT;

        /// <summary>
        /// Wing ID, not list position, of the item now shown. It starts at 0 and only
        /// OnChange_DisplayWing replaces it.
        /// </summary>
        private int m_nCurrentDisplayWingID;
        /// <summary>
        /// Option chosen in OnChange_DisplayOption and later passed to BuyVehicle. Value 0 stands
        /// for the wing itself and higher values for options on it.
        /// </summary>
        private int m_nCurrentDisplayOptionIndex;

        /// <summary>
        /// Loaded UI models keyed by VehicleIDString of the wing ID. It is null between Close and
        /// the next OnOpen, which builds a fresh dictionary.
        /// </summary>
        private Dictionary<string, GameObject> m_wingModels;
        
        /// <summary>
        /// One list item per wing ID, each an instance of i_objWingItem made in Init and expected
        /// to carry a CenterSelectItem.
        /// </summary>
        private Dictionary<int, GameObject> m_wingItemObjs;

 

        bool m_bInit = false;

        /// <summary>
        /// Wing ID at each list position, in the ID order produced by VehicleDisplayOrderSorter.
        /// </summary>
        int[] m_arrWingIDByDiaplsyIndex;

        /// <summary>
        /// Runs once. Both loops walk the same sorted array, so position idx in the ID map and in
        /// the panel's add order refers to the same wing.
        /// </summary>
        void Init()
        {
            // Localize UI

            this.i_txtTitle.text = LocalizationManager.Instance.GetPhrase("UI", "WINGS_TITLE").Text;


            VehicleData[] arrVehicleData = VehicleDataManager.Instance.GetVehicleDataList();
            // Sorts ascending by ID. For example, IDs 3, 0, 1 become 0, 1, 3, so list position 2
            // maps to wing 3.
            Array.Sort(arrVehicleData, VehicleDisplayOrderSorter);

            m_arrWingIDByDiaplsyIndex = new int[arrVehicleData.Length];
            m_wingItemObjs = new Dictionary<int, GameObject>();

            for (int idx = 0; idx < arrVehicleData.Length; ++idx)
            {
                m_arrWingIDByDiaplsyIndex[idx] = arrVehicleData[idx].ID;
            }


            // Empties the panel before the items are added in sorted order.
            this.i_wingManager.RemoveAll();
            for (int idx = 0; idx < arrVehicleData.Length; ++idx)
            {
                VehicleData data = VehicleDataManager.Instance.GetVehicleData(m_arrWingIDByDiaplsyIndex[idx]);

                GameObject wingItem = GameObject.Instantiate(i_objWingItem);

                // Keyed by wing ID, so later lookups do not need the list position.
                this.m_wingItemObjs[m_arrWingIDByDiaplsyIndex[idx]] = wingItem;

                i_wingManager.AddItem(wingItem);
            }

            this.i_wingList.Init();

            // Subscribed only here, and Init runs once, so one handler is attached. The panel
            // passes a list position, not an ID.
            this.i_wingManager.OnChangeSelectedEventHandler += new PanelManager_Select.ON_CHANGE_SELECTED(this.OnChange_DisplayVehicleFromVehicleList);
        }
        
        /// <summary>
        /// Handler for a toggle item; an item with no Data is ignored. The wing is shown before the
        /// item refreshes its own state.
        /// </summary>
        public void OnChange_Wing(GameObject objChange)
        {
            WingToggleItem item = objChange.GetComponent<WingToggleItem>();
            if (item.Data == null)
                return;

            int nWingID = item.Data.ID;

            OnChange_DisplayWing(nWingID);

            item.SetStateItem();
        }

        /// <summary>
        /// Equips the shown wing if it is owned. Otherwise it tries to buy it with the current
        /// option index and responds to the buy result.
        /// </summary>
        public void OnClick_Select()
        {
            // m_nCurrentDisplayWingID holds a wing ID, as set by OnChange_DisplayWing, so the
            // inventory and data lookups below take it directly.
            int nWingID = m_nCurrentDisplayWingID;
            VehicleState vs = VehicleInventory.Instance.GetVehicleState(nWingID);
            VehicleData vd = VehicleDataManager.Instance.GetVehicleData(nWingID);

            if (VehicleInventory.Instance.HasVehicle(nWingID))
            {
                SelectCurrentWing(nWingID);
            }
            else
            {
                // Only SUCCESS equips the wing. The coin, key and base-costume failures open
                // popups, and the remaining listed results change nothing.
                BUY_RESULT_TYPE result = ProductDataManager.Instance.BuyVehicle(nWingID, m_nCurrentDisplayOptionIndex);

                switch (result)
                {
                    case BUY_RESULT_TYPE.SUCCESS:
                        {
                            SelectCurrentWing(nWingID);
                            break;
                        }
                    case BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_COIN:
                        {
                            // Opens the shortage popup for coins with the wing's option price,
                            // then overwrites the text of every child Text named Text_Description.
                            PopupManager.Instance.i_objNotEnoughAsset.Open(ITEM_PREDEFINED_ID.COIN, vd.GetOption().Price);

                            NotEnoughAsset objNotEnoughAsset = tangent.tomrun.ui.popup.PopupManager.Instance.i_objNotEnoughAsset;

                            Text[] textCoin = objNotEnoughAsset.GetComponentsInChildren<Text>();
                            foreach (Text a in textCoin)
                            {
                                if (a.name == "Text_Description")
                                {
                                    a.text = "金币不足！";
                                }
                            }
                            break;
                        }
                    case BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_KEY:
                        {
                            // Same popup for PEANUT. Here the child texts are only logged, so the
                            // popup keeps its own description.
                            PopupManager.Instance.i_objNotEnoughAsset.Open(ITEM_PREDEFINED_ID.PEANUT, vd.GetOption().Price);

                            NotEnoughAsset objNotEnoughAsset = tangent.tomrun.ui.popup.PopupManager.Instance.i_objNotEnoughAsset;
                            Text[] textKey = objNotEnoughAsset.GetComponentsInChildren<Text>();
                            foreach (Text a in textKey)
                            {

                                Debug.Log(a.text + "-----=========" + a.name);
                            }
                            break;
                        }
                    case BUY_RESULT_TYPE.FAIL_NEED_BASE_COSTUME:
                        {
                            string textContent = "Unlock base costume first";
                            // Uses the plain confirm popup with fixed strings instead of the
                            // shortage popup.
                            tangent.tomrun.ui.popup.ConfirmPopup.Instance.Open("Sorry", textContent);
                            break;
                        }
                    case BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT:
                    case BUY_RESULT_TYPE.FAIL_BILLING_PROCESS_FAIL:
                    case BUY_RESULT_TYPE.FAIL_BILLING_CANCELED:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Switches the visible item to the given wing ID and refreshes the name, price, payment
        /// icon, info text and the select and buy buttons. Both callers pass an ID: the toggle
        /// handler directly, the list handler through the position map.
        /// </summary>
        void OnChange_DisplayWing(int _selectedWingID)
        {
          

            // The previously shown item is hidden before the ID changes. On the first call the
            // ID is still 0, so a wing with ID 0 must exist in m_wingItemObjs or this lookup
            // throws.
            m_wingItemObjs[m_nCurrentDisplayWingID].SetActive(false);
            m_nCurrentDisplayWingID = _selectedWingID;
            m_wingItemObjs[_selectedWingID].SetActive(true);

            // The item's first child is given to the panel as the display model transform, so the
            // item prefab needs at least one child.
            i_wingManager.SetDisplayModelTransform(m_wingItemObjs[m_nCurrentDisplayWingID].transform.GetChild(0));

            VehicleData data = VehicleDataManager.Instance.GetVehicleData(m_nCurrentDisplayWingID);

            i_txtWingName.text = data.DisplayString;
            // The price and icon here come from the wing's default option. OnChange_DisplayOption
            // later rewrites the same price text for a chosen option.
            i_txtWingPrice.text = data.GetOption().Price.ToString();

            // The payment type's enum value is used as the icon index.
            i_imgWingPaymentIcon.sprite = ResourceManager.Instance.GetIcon((int)data.GetOption().PaymentType);

            i_txtWingInfo.text = LocalizationManager.Instance.GetPhrase("UI", "SHOP_SUBTITLE_WING").Text;

            SetStateButton();


        }

        /// <summary>
        /// Shows the select button for an owned wing and the buy button otherwise. An owned wing's
        /// button is interactable only if it is not the equipped wing. For example, showing wing 2
        /// while wing 2 is equipped gives the SELECTED text and a disabled button.
        /// </summary>
        void SetStateButton() 
        {
            if (VehicleInventory.Instance.HasVehicle(m_nCurrentDisplayWingID))
            {
                bool isSelectable = (m_nCurrentDisplayWingID != MyInfo.Instance.CurrentVehicleID);

                if (isSelectable)
                {
                    i_txtSelect.text = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_SELECT").Text;
                }
                else
                {
                    i_txtSelect.text = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_SELECTED").Text;
                }

                i_btnSelect.interactable = isSelectable;
                i_btnSelect.gameObject.SetActive(true);

                i_btnBuy.gameObject.SetActive(false);
            }
            else
            {
                i_btnSelect.gameObject.SetActive(false);
                i_btnBuy.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Equips the wing through MyInfo, then redraws the buttons against the updated equipped
        /// wing.
        /// </summary>
        void SelectCurrentWing(int _selectedWingID)
        {
            MyInfo.Instance.ChangeVehicle(_selectedWingID);
            
            SetStateButton();


        }

        /// <summary>
        /// Comparison used by Array.Sort in Init, ordering by ID alone. Array.Sort is not stable,
        /// so entries with equal IDs keep no fixed order.
        /// </summary>
        private int VehicleDisplayOrderSorter(VehicleData _data1, VehicleData _data2)
        {
            return _data1.ID.CompareTo(_data2.ID);
        }

        private void OnChange_DisplayVehicleFromVehicleList(int _selectedIndex)
        {
            // The panel raises a position; OnChange_DisplayWing takes the wing ID at it.
            OnChange_DisplayWing(m_arrWingIDByDiaplsyIndex[_selectedIndex]);
        }
      
        /// <summary>
        /// Works out the button state for the shown wing and option index, then sets the price
        /// text, payment icon, text margin and button interactability. The index is stored first so
        /// that a later OnClick_Select buys the same option.
        /// </summary>
        public void OnChange_DisplayOption(int _selectedOptionIndex)
        {
            m_nCurrentDisplayOptionIndex = _selectedOptionIndex;
            string strButtonText = string.Empty;

            RectTransform _rtBtnText = this.i_txtWingPrice.GetComponent<RectTransform>();
            bool isSelectableBtn = true;

            // m_nCurrentDisplayWingID holds a wing ID, as set by OnChange_DisplayWing.
            int _selectedWingID = m_nCurrentDisplayWingID;

            VehicleState state = VehicleInventory.Instance.GetVehicleState(_selectedWingID);
            VehicleOptionData optionData = VehicleDataManager.Instance.GetVehicleData(_selectedWingID).GetOption();
            // Owned wing: option 0 gives SELECT or SELECTED. Any other option gives TURNON or
            // TURNOFF if the option is owned, and otherwise BUY or BUY_FACEBOOK depending on its
            // payment type.
            if (VehicleInventory.Instance.HasVehicle(_selectedWingID))
            {
              
                if (m_nCurrentDisplayOptionIndex == 0)
                {
                    if (MyInfo.Instance.CurrentVehicleID == _selectedWingID)
                    {
                        m_selectBtnState = SELECTBUTTON_STATE.SELECTED;
                    }
                    else
                    {
                        m_selectBtnState = SELECTBUTTON_STATE.SELECT;
                    }
                    
                }
                else
                {
                    if(state.HasOption(m_nCurrentDisplayOptionIndex))
                    {
                        if(state.IsOptionActivated(m_nCurrentDisplayOptionIndex))
                        {
                            m_selectBtnState = SELECTBUTTON_STATE.TURNOFF;
                        }
                        else
                        {
                            m_selectBtnState = SELECTBUTTON_STATE.TURNON;
                        }
                    }
                    else 
                    {
                        if(optionData.PaymentType == ITEM_PREDEFINED_ID.T_LOGIN_FACEBOOK)
                        {
                             m_selectBtnState = SELECTBUTTON_STATE.BUY_FACEBOOK;

                        }
                        else
                        {
                            m_selectBtnState = SELECTBUTTON_STATE.BUY;
                        }
                    }

                }
            }
            else
            {
                // Unowned wing: only option 0 can be bought. For example, an unowned wing with
                // option 2 gives UNLOCK_FIRST, the text UnlockFirst, no icon, a left offset of 40
                // and a disabled button.
                if (m_nCurrentDisplayOptionIndex == 0)
                {
                    if(optionData.PaymentType == ITEM_PREDEFINED_ID.T_LOGIN_FACEBOOK)
                    {
                        m_selectBtnState = SELECTBUTTON_STATE.BUY_FACEBOOK;

                    }
                    else
                    {
                        m_selectBtnState = SELECTBUTTON_STATE.BUY;
                    }
                }
                else
                {
                    m_selectBtnState = SELECTBUTTON_STATE.UNLOCK_FIRST;
                }
                

            }


            // Picks the text and whether the button can be used. Only SELECTED and UNLOCK_FIRST
            // disable it.
            switch (m_selectBtnState)
            {
                case SELECTBUTTON_STATE.SELECT:
                    { 
                        strButtonText = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_SELECT").Text;
                        break;
                    }
                case SELECTBUTTON_STATE.SELECTED:
                    { 
                        strButtonText = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_SELECTED").Text;
                        isSelectableBtn = false;
                        break;
                    }
                case SELECTBUTTON_STATE.TURNOFF:
                    { 
                        strButtonText = "TurnOff";
                        break;
                    }
                case SELECTBUTTON_STATE.TURNON:
                    { 
                        strButtonText = "TurnOn";
                        break;
                    }
                case SELECTBUTTON_STATE.BUY:
                    { 
                        strButtonText = string.Format(LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_PRICE_FORMAT").Text, optionData.Price);

                        break;
                    }
                case SELECTBUTTON_STATE.BUY_FACEBOOK:
                    { 
                        strButtonText = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_LOGIN").Text;
                        break;
                    }
                case SELECTBUTTON_STATE.UNLOCK_FIRST:
                    { 
                        strButtonText = "UnlockFirst";
                        isSelectableBtn = false;
                        break;
                    }
            }

            // Layout pass. States without a price hide the icon and set the text's left offset to
            // 40. The buy states show the icon and move the text to 100 to make room, keeping the
            // bottom offset y unchanged.
            switch (m_selectBtnState)
            {
                case SELECTBUTTON_STATE.SELECT:
                case SELECTBUTTON_STATE.SELECTED:
                case SELECTBUTTON_STATE.TURNOFF:
                case SELECTBUTTON_STATE.TURNON:
                case SELECTBUTTON_STATE.UNLOCK_FIRST:
                    {
                        this.i_imgWingPaymentIcon.gameObject.SetActive(false);
                        this.i_txtWingPrice.GetComponent<RectTransform>().offsetMin = new Vector2(40f, _rtBtnText.offsetMin.y);
                        break;
                    }
                case SELECTBUTTON_STATE.BUY:
                case SELECTBUTTON_STATE.BUY_FACEBOOK:
                    {
                        // For BUY_FACEBOOK this replaces the login text set in the first switch
                        // with the price format, so both buy states end up showing the price.
                        strButtonText = string.Format(LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_PRICE_FORMAT").Text, optionData.Price);

                        this.i_imgWingPaymentIcon.gameObject.SetActive(true);
                        i_imgWingPaymentIcon.sprite = ResourceManager.Instance.GetIcon((int)optionData.PaymentType);
                        this.i_txtWingPrice.GetComponent<RectTransform>().offsetMin = new Vector2(100f, _rtBtnText.offsetMin.y);

                        break;
                    }
            }

            // The state text goes into the price label, not into i_txtSelect.
            this.i_txtWingPrice.text = strButtonText;

            this.i_btnSelect.interactable = isSelectableBtn;


            GameObject model = null;
            if (m_wingModels.TryGetValue(VehicleDataManager.VehicleIDString(_selectedWingID), out model))
            {
                GameObject wingObj = this.m_wingItemObjs[_selectedWingID];
                if (wingObj != null)
                {
                    CenterSelectItem item = wingObj.GetComponent<CenterSelectItem>();



                }
            }

        }

        /// <summary>
        /// Resets the list to the equipped wing, stops coroutines, removes the model event handlers
        /// and releases every model before the base close. The handlers are removed first, so this
        /// tab is no longer subscribed while its models are released.
        /// </summary>
        public override void Close()
        {
            // Moves the list selection back to the equipped wing, whichever wing was being
            // browsed.
            i_wingList.SelectWingForce(MyInfo.Instance.CurrentVehicleID);
            this.StopAllCoroutines();

            // Subscribed again by the next OnOpen; a closed tab has no models to rebuild.
            ResourceManager.Instance.OnVehicleModelAcquired -= OnWingModelAcquired;
            ResourceManager.Instance.OnVehicleModelReleased -= OnWingModelReleased;

            ReleaseVehicleModels();

            base.Close();
        }

        // Wing
        private void ReleaseVehicleModels()
        {
            // Releases each model with this tab as requester, then sets the dictionary to null so
            // a second call does nothing.
            if (m_wingModels != null)
            {
                foreach (GameObject model in m_wingModels.Values)
                {
                    ResourceManager.Instance.ReleaseCharacterModel(this, model);
                }
                m_wingModels = null;
            }          
        }

        void OnWingModelAcquired(object _requester, GameObject _model)
        {

        }

        /// <summary>
        /// Rebuilds the shown wing's model when a CurtainCall, and not this tab, releases a vehicle
        /// model. Releases from any other requester are ignored.
        /// </summary>
        void OnWingModelReleased(object _requester, GameObject _model)
        {
            if ((_requester is TabSelectWing == false) && (_requester is CurtainCall))
            {
                InitWing(m_nCurrentDisplayWingID);
            }
        }

        /// <summary>
        /// Loads the UI model for wing ID nWingID under its item's rotation controller. Wing ID 0
        /// gets scale 1.6 and the rest 1.3. Rotation and position are zeroed, and SetParent uses
        /// worldPositionStays false so these stay local to the new parent.
        /// </summary>
        void InitWing(int nWingID)
        {
            // The indexer throws for an ID that got no item in Init; a stored null item is
            // skipped.
            GameObject item = m_wingItemObjs[nWingID];
            if (item != null)
            {
                // Acquired with this tab as requester, so ReleaseVehicleModels can return it under
                // the same requester.
                GameObject wingModel = ResourceManager.Instance.AcquireUIVehicleModel(this, nWingID, 0);
                if (wingModel != null)
                {
                    Quaternion qRot = new Quaternion();
                    qRot.eulerAngles = Vector3.zero;
                    wingModel.transform.localRotation = qRot;
                    wingModel.transform.localPosition = Vector3.zero;

                    if (nWingID == 0)
                    {
                        wingModel.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
                    }
                    else
                    {
                        wingModel.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
                    }

                    // Stored under the string form of the ID, replacing any model already stored
                    // for that ID.
                    m_wingModels[VehicleDataManager.VehicleIDString(nWingID)] = wingModel;

                    CenterSelectItem item_Comp = item.GetComponent<CenterSelectItem>();

                    // The model goes under the first child of the item's rotation controller, so
                    // SetScale and AdjustPositionY on CenterSelectItem scale and move it along
                    // with the controller.
                    wingModel.transform.SetParent(item_Comp.i_rtfmRotController.GetChild(0).transform, false);

                    wingModel.SetActive(true);
                }
                else
                {
                    TLog.Log("WingModel is null");
                }
            }
        }

        /// <summary>
        /// Handlers are added on every open and removed in Close, so each open holds one
        /// subscription.
        /// </summary>
        protected override void OnOpen()
        {
            TLog.Log("Open TabSelectWing");
            // Init runs only on the first open. The ID map and the items persist across later
            // opens.
            if (!m_bInit)
            {
                Init();
                m_bInit = true;
            }

            ResourceManager.Instance.OnVehicleModelAcquired += OnWingModelAcquired;
            ResourceManager.Instance.OnVehicleModelReleased += OnWingModelReleased;

            ReleaseVehicleModels(); //소유물이 변경되었을 경우, 캐릭터 모델을 갱신해주어야 하므로 지워준다.

            // Wing
            m_wingModels = new Dictionary<string, GameObject>();
            
            // Walks the data list in the order returned, not display order. Order does not matter
            // because each model is placed by ID.
            VehicleData[] dataList = VehicleDataManager.Instance.GetVehicleDataList();
            foreach (VehicleData data in dataList)
            {

                // The indexer throws for an ID without an item, so this list must match the one
                // Init used.
                if (m_wingItemObjs[data.ID] != null)
                {
                    // InitWing runs only when this acquire call returns a model; InitWing then
                    // requests its own model for the same ID.
                    GameObject wingModel = ResourceManager.Instance.AcquireUIVehicleModel(this, data.ID, 0);
                    if (wingModel != null)
                    {

                        InitWing(data.ID);
                    }
                }


            }

        }
    }
}

namespace tangent.tomrun.ui.common
{
    /// <summary>
    /// Shows the coin and PEANUT counts. Listeners are active from Awake to OnDestroy, so the
    /// counts keep updating while the object is disabled. OnEnable redraws both counts and applies
    /// the plus-button flag.
    /// </summary>
    public class Asset : MonoBehaviour
    {
        [SerializeField]
        public Text i_txtKey;
        [SerializeField]
        public Text i_txtCoin;
        [SerializeField]
        public Button i_btnPlus;
        [SerializeField]
        public GameObject i_objPlusIcon;
        [SerializeField]
        public bool i_bPlusButton = true;

        void Awake()
        {
            // Each AddListener here has a matching RemoveListener in OnDestroy with the same event
            // type, item ID and handler. A change to one must be made to the other.
            tangent.tomrun.item.Inventory.Instance.EventManager.AddListener(tangent.tomrun.item.InventoryEventType.ADD, tangent.tomrun.item.ITEM_PREDEFINED_ID.COIN, this.OnChangeCoinAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.AddListener(tangent.tomrun.item.InventoryEventType.CONSUME, tangent.tomrun.item.ITEM_PREDEFINED_ID.COIN, this.OnChangeCoinAmount);

            //Key
            tangent.tomrun.item.Inventory.Instance.EventManager.AddListener(tangent.tomrun.item.InventoryEventType.ADD, tangent.tomrun.item.ITEM_PREDEFINED_ID.PEANUT, this.OnChangeKeyAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.AddListener(tangent.tomrun.item.InventoryEventType.CONSUME, tangent.tomrun.item.ITEM_PREDEFINED_ID.PEANUT, this.OnChangeKeyAmount);
        }

        void OnDestroy()
        {
            tangent.tomrun.item.Inventory.Instance.EventManager.RemoveListener(tangent.tomrun.item.InventoryEventType.ADD, tangent.tomrun.item.ITEM_PREDEFINED_ID.COIN, this.OnChangeCoinAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.RemoveListener(tangent.tomrun.item.InventoryEventType.CONSUME, tangent.tomrun.item.ITEM_PREDEFINED_ID.COIN, this.OnChangeCoinAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.RemoveListener(tangent.tomrun.item.InventoryEventType.ADD, tangent.tomrun.item.ITEM_PREDEFINED_ID.PEANUT, this.OnChangeKeyAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.RemoveListener(tangent.tomrun.item.InventoryEventType.CONSUME, tangent.tomrun.item.ITEM_PREDEFINED_ID.PEANUT, this.OnChangeKeyAmount);
        }

        void OnEnable()
        {

            this.UpdateUI_Key();
            this.UpdateUI_Coin();


            // i_bPlusButton both enables the button and shows its icon. For example, false gives a
            // disabled button with no icon.
            i_btnPlus.interactable = i_bPlusButton;
            i_objPlusIcon.SetActive(i_bPlusButton);
        }

        /// <summary>
        /// The delta is ignored. The full count is read again from Inventory, so the text shows the
        /// stored total, not a running sum.
        /// </summary>
        public void OnChangeCoinAmount(tangent.tomrun.item.Item objItem, long lCountDelta)
        {
            this.UpdateUI_Coin();
        }

        public void OnChangeKeyAmount(tangent.tomrun.item.Item objItem, long lCountDelta)
        {
            this.UpdateUI_Key();
        }

        void UpdateUI_Key()
        {
            long lDia = tangent.tomrun.item.Inventory.Instance.GetItemCount(tangent.tomrun.item.ITEM_PREDEFINED_ID.PEANUT);
            // Plain ToString on a long, so 1500 shows as 1500 with no grouping.
            this.i_txtKey.text = lDia.ToString();
        }

        void UpdateUI_Coin()
        {
            long lCoin = tangent.tomrun.item.Inventory.Instance.GetItemCount(tangent.tomrun.item.ITEM_PREDEFINED_ID.COIN);

            this.i_txtCoin.text = lCoin.ToString();
        }

        public void OnClick_Plus()
        {

        }
    }
}

namespace tangent.tomrun.ui.common
{
    /// <summary>
    /// Top bar showing the COIN, PEANUT and T_USE_RIDE counts. It is wired like Asset with a third
    /// pair of listeners, and it adds buttons that open the store.
    /// </summary>
    public class UITopInfo : MonoBehaviour
    {
        [SerializeField]
        public Text i_txtDia;
        [SerializeField]
        public Text i_txtCoin;
        [SerializeField]
        public Text i_txtWing;
        [SerializeField]
        public Button i_btnPlus;
        [SerializeField]
        public GameObject i_objPlusIcon;
        [SerializeField]
        public bool i_bPlusButton = true;

        void Awake()
        {
            tangent.tomrun.item.Inventory.Instance.EventManager.AddListener(tangent.tomrun.item.InventoryEventType.ADD, tangent.tomrun.item.ITEM_PREDEFINED_ID.COIN, this.OnChangeCoinAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.AddListener(tangent.tomrun.item.InventoryEventType.CONSUME, tangent.tomrun.item.ITEM_PREDEFINED_ID.COIN, this.OnChangeCoinAmount);

            //Dia
            tangent.tomrun.item.Inventory.Instance.EventManager.AddListener(tangent.tomrun.item.InventoryEventType.ADD, tangent.tomrun.item.ITEM_PREDEFINED_ID.PEANUT, this.OnChangeDiaAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.AddListener(tangent.tomrun.item.InventoryEventType.CONSUME, tangent.tomrun.item.ITEM_PREDEFINED_ID.PEANUT, this.OnChangeDiaAmount);

            // Third tracked item; its count goes into i_txtWing.
            tangent.tomrun.item.Inventory.Instance.EventManager.AddListener(tangent.tomrun.item.InventoryEventType.ADD, tangent.tomrun.item.ITEM_PREDEFINED_ID.T_USE_RIDE, this.OnChangeWingAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.AddListener(tangent.tomrun.item.InventoryEventType.CONSUME, tangent.tomrun.item.ITEM_PREDEFINED_ID.T_USE_RIDE, this.OnChangeWingAmount);
        }

        void OnDestroy()
        {
            tangent.tomrun.item.Inventory.Instance.EventManager.RemoveListener(tangent.tomrun.item.InventoryEventType.ADD, tangent.tomrun.item.ITEM_PREDEFINED_ID.COIN, this.OnChangeCoinAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.RemoveListener(tangent.tomrun.item.InventoryEventType.CONSUME, tangent.tomrun.item.ITEM_PREDEFINED_ID.COIN, this.OnChangeCoinAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.RemoveListener(tangent.tomrun.item.InventoryEventType.ADD, tangent.tomrun.item.ITEM_PREDEFINED_ID.PEANUT, this.OnChangeDiaAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.RemoveListener(tangent.tomrun.item.InventoryEventType.CONSUME, tangent.tomrun.item.ITEM_PREDEFINED_ID.PEANUT, this.OnChangeDiaAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.RemoveListener(tangent.tomrun.item.InventoryEventType.ADD, tangent.tomrun.item.ITEM_PREDEFINED_ID.T_USE_RIDE, this.OnChangeWingAmount);
            tangent.tomrun.item.Inventory.Instance.EventManager.RemoveListener(tangent.tomrun.item.InventoryEventType.CONSUME, tangent.tomrun.item.ITEM_PREDEFINED_ID.T_USE_RIDE, this.OnChangeWingAmount);
        }

        void OnEnable()
        {

            this.UpdateUI_Dia();
            this.UpdateUI_Coin();
            this.UpdateUI_Wing();


            i_btnPlus.interactable = i_bPlusButton;
            i_objPlusIcon.SetActive(i_bPlusButton);
        }

        public void OnChangeCoinAmount(tangent.tomrun.item.Item objItem, long lCountDelta)
        {
            this.UpdateUI_Coin();
        }

        public void OnChangeDiaAmount(tangent.tomrun.item.Item objItem, long lCountDelta)
        {
            this.UpdateUI_Dia();
        }

        public void OnChangeWingAmount(tangent.tomrun.item.Item objItem, long lCountDelta)
        {
            this.UpdateUI_Wing();
        }

        void UpdateUI_Dia()
        {
            long lDia = tangent.tomrun.item.Inventory.Instance.GetItemCount(tangent.tomrun.item.ITEM_PREDEFINED_ID.PEANUT);
            this.i_txtDia.text = lDia.ToString();
        }

        void UpdateUI_Coin()
        {
            long lCoin = tangent.tomrun.item.Inventory.Instance.GetItemCount(tangent.tomrun.item.ITEM_PREDEFINED_ID.COIN);

            this.i_txtCoin.text = lCoin.ToString();
        }

        void UpdateUI_Wing()
        {
            long lWing = tangent.tomrun.item.Inventory.Instance.GetItemCount(tangent.tomrun.item.ITEM_PREDEFINED_ID.T_USE_RIDE);

            this.i_txtWing.text = lWing.ToString();
        }

        public void OnClick_InApp()
        {

            // Opens the store at category 1 with true as the second argument. OnClick_Boosts
            // passes the ITEM category instead.
            tangent.tomrun.ui.popup.PopupManager.Instance.i_objStore.Open(1, true);
        }

        public void OnClick_Boosts()
        {
            tangent.tomrun.ui.popup.PopupManager.Instance.i_objStore.Open((int)tangent.tomrun.ui.lobby.store.StoreCategoryType.ITEM, true);
        }
    }
}

namespace tangent.tomrun.ui.common
{
    /// <summary>
    /// Shows the daily mission word with the collected letters highlighted, the reward and a
    /// countdown. The event is static on DailyMissionDataManager, so the removal in OnDestroy is
    /// what stops a destroyed widget from still being called.
    /// </summary>
    public class CurrentDailyMissionInfo : MonoBehaviour
    {
        [SerializeField]
        public Text i_txtMissionWord = null;
        [SerializeField]
        public Text i_txtDescription = null;

        [SerializeField]
        public Image i_imgRewardIcon = null;
        [SerializeField]
        public Text i_txtRewardCount = null;

        private string m_strRemainTime = null;

        void Awake()
        {
            DailyMissionDataManager.OnChangeDailyMission += OnChangeDailyMission;
        }

        void OnDestroy()
        {
            DailyMissionDataManager.OnChangeDailyMission -= OnChangeDailyMission;
        }

        /// <summary>
        /// Full redraw when the manager reports a mission change.
        /// </summary>
        public void OnChangeDailyMission()
        {
            this.UpdateUI_MissionWord();
            this.UpdateUI_Description();
            this.UpdateUI_Reward();
        }

        /// <summary>
        /// The description is left out here because Update rewrites it every frame.
        /// </summary>
        void OnEnable()
        {
            this.UpdateUI_MissionWord();
            this.UpdateUI_Reward();
        }

        /// <summary>
        /// Runs every frame so the countdown seconds stay current.
        /// </summary>
        void Update()
        {
            this.UpdateUI_Description();
        }

        void UpdateUI_MissionWord()
        {
            string strMissionWord = DailyMissionDataManager.Instance.CurrentMissionWord;
            int nObtainCount = DailyMissionDataManager.Instance.ObtainLetterCount;

            // The first nObtainCount letters go inside a color tag. For example, the word RUN with
            // count 1 gives <color=#FFD800>R</color>UN. A count above the word's length makes
            // Substring throw.
            string strDisplayWord = string.Format("<color=#FFD800>{0}</color>{1}",
                strMissionWord.Substring(0, nObtainCount), strMissionWord.Substring(nObtainCount)
                );

            this.i_txtMissionWord.text = strDisplayWord;
        }

        void UpdateUI_Description()
        {
            string strDisplayText = string.Empty;

            // The heading depends on whether the current mission has succeeded; the same countdown
            // follows either heading.
            if (true == DailyMissionDataManager.Instance.CurrentMissionSuccess)
                strDisplayText = LocalizationManager.Instance.GetPhrase("UI", "DAILY_MISSION_TIME_TO_NEXT").Text;
            else
                strDisplayText = LocalizationManager.Instance.GetPhrase("UI", "DAILY_MISSION_REMAIN_TIME").Text;

            System.TimeSpan tsRemain = DailyMissionDataManager.Instance.TimeSpanToExpire();
                    
            // Uses the Hours, Minutes and Seconds parts of the TimeSpan, each padded to two
            // digits. For example, 1 day 2 h 3 min 4 s shows as : 02:03:04, because the day count
            // is not included.
            m_strRemainTime = string.Format(" : {0:00}:{1:00}:{2:00}", tsRemain.Hours, tsRemain.Minutes, tsRemain.Seconds);

            strDisplayText += m_strRemainTime;

            this.i_txtDescription.text = strDisplayText;
        }

        void UpdateUI_Reward()
        {
            DailyMissionRewardData data = DailyMissionDataManager.Instance.CurrentRewardData;

            // Either UI field may be left unset; each is written only if assigned. RewardItemID is
            // a name that Enum.Parse turns into ITEM_PREDEFINED_ID, and Enum.Parse throws if no
            // member has that name.
            if (null != this.i_imgRewardIcon)
                this.i_imgRewardIcon.sprite = ItemDataManager.Instance.GetById((ITEM_PREDEFINED_ID)System.Enum.Parse(typeof(ITEM_PREDEFINED_ID), data.RewardItemID)).IconSprite;

            // The count gets an x prefix, so a count of 3 shows as x3.
            if (null != this.i_txtRewardCount)
                this.i_txtRewardCount.text = "x" + data.RewardItemCount.ToString();
        }
    }
}
