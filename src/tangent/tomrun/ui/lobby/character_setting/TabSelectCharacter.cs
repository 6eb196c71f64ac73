/*
 * Runs a lobby tab for browsing characters and their costumes, previewing each costume on a 3D
 * model, and equipping or buying it. OnOpen tells ResourceManager the UI is using character models
 * and subscribes to its acquire and release events. It then builds the costume carousel for the
 * equipped character (through Init the first time), and ChangeCostumeList acquires one model per
 * costume and parents it into a carousel item. ChangeDisplayCostume redraws names, buttons, price
 * labels and the preview animator from the shared displayed character ID and displayed costume
 * index. Close resets to the equipped selection, stops the idle replay and releases every model,
 * while inventory events received from Awake to OnDestroy refresh the view when the shown costume
 * is gained or lost.
 */
using System.Collections.Generic;
using tangent.tomrun.data;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.UI;
using tangent.gamelib.localization;

namespace tangent.tomrun.ui.lobby.character_setting
{
    /// <summary>
    /// Most handlers index m_listCurrentCostumeData with m_nCurrentDisplayCostumeIndex, and that
    /// list is first filled by ChangeCostumeList during OnOpen.
    /// </summary>
    public class TabSelectCharacter : TabWindow
    {
        public MainCharacterList i_objMainCharacterList;
        /// <summary>
        /// Carousel of costume items; it raises OnChangeSelectedEventHandler with a list index,
        /// which Init routes to OnChange_DisplayCostume.
        /// </summary>
        public PanelManager_Select i_objCostumeList;
        public Text i_txtTitle;
        /// <summary>
        /// Prefab instantiated once per costume; its CenterSelectItem's i_rtfmRotController first
        /// child is where InitCharacterModel parents the model.
        /// </summary>
        public GameObject i_objCostumeItem;
        public Text i_txtCharacterName;
        public Text i_txtCostumeName;
        /// <summary>
        /// Shown for unowned costumes that are unlocked; i_imgLockPaymentIcon is its counterpart
        /// for locked ones.
        /// </summary>
        public Image i_imgCostumePaymentIcon;
        public Button i_btnSelect;
        public Text i_txtSelect;
        /// <summary>
        /// Shown for unlocked, unowned costumes; i_btnBuyLock replaces it when the costume is still
        /// locked.
        /// </summary>
        public Button i_btnBuy;
        public Image i_imgLockPaymentIcon;
        public Text i_txtCostumePrice;
        public Button i_btnBuyLock;
        public Text i_txtDescriptionLock;

        /// <summary>
        /// One toggle per costume position, matched by list index; when there are fewer toggles
        /// than costumes, the later indices get no toggle.
        /// </summary>
        [SerializeField]
        private Toggle[] i_skinToggles;

        [SerializeField]
        private Transform i_trfSkinHolder;

        /// <summary>
        /// Character whose costumes are listed; while browsing it can differ from MyInfo's equipped
        /// character.
        /// </summary>
        private int m_nCurrentDisplayCharacterID;
        /// <summary>
        /// Position in m_listCurrentCostumeData, not a costume ID; carousel and toggles share this
        /// indexing.
        /// </summary>
        private int m_nCurrentDisplayCostumeIndex;
        /// <summary>
        /// Costumes of the displayed character in CostumeDataManager's order, which defines every
        /// index used in this tab.
        /// </summary>
        private List<CostumeData> m_listCurrentCostumeData;
        /// <summary>
        /// Costume ID to acquired model; it is null between ReleaseCharacterModels and the next
        /// ChangeCostumeList.
        /// </summary>
        private Dictionary<int, GameObject> m_listCurrentCharacterModels;
        /// <summary>
        /// Model to the carousel item holding it; the resource event handlers use it to recognise
        /// this tab's models and to re-seat them.
        /// </summary>
        private Dictionary<GameObject, GameObject> m_listCurrentCharacterModelContainers;
        /// <summary>
        /// Set after the first OnOpen runs Init, so Init and its carousel subscription happen once.
        /// </summary>
        private bool m_bInit;

        /// <summary>
        /// Y rotation in degrees passed to SetDisplayModelTransform for each model holder.
        /// </summary>
        private const int m_nDefaultAngle = 30;
        private const int PAYMENT_TYPE_LOGIN = 23;
        private CharacterRandomAnimator m_randomAnimator = new CharacterRandomAnimator();

        /// <summary>
        /// Costume ID shown before the current one; -1 means none, so the first display after a
        /// list rebuild resets no earlier model.
        /// </summary>
        private int m_oldCostumeID = -1;

        //======================================================
        private void Awake()
        {
            i_txtTitle.text = LocalizationManager.Instance.GetPhrase("UI", "PUPPY_TITLE").Text;
            // The inventory events are static, and hooking them in Awake lets ownership changes
            // reach the tab even while it is closed.
            item.CharacterInventory.Event_OnObtainCostume += OnObtainCostume;
            item.CharacterInventory.Event_OnLoseCostume += OnLoseCostume;
        }

        //======================================================
        private void OnDestroy()
        {
            // Unhooked here so the static events stop calling into a destroyed component.
            item.CharacterInventory.Event_OnObtainCostume -= OnObtainCostume;
            item.CharacterInventory.Event_OnLoseCostume -= OnLoseCostume;
        }

        //======================================================
        public void OnObtainCostume(int nNewCharacterID, int nNewCostumeID, bool bReadd)
        {
            int nCurrenctCharacterID = m_nCurrentDisplayCharacterID;
            // Only a gain of exactly the shown costume matters; OnChange_SelectedCostume then
            // equips it and redraws, with null leaving the animator's state alone.
            int nCurrenctCostumeID = m_listCurrentCostumeData[m_nCurrentDisplayCostumeIndex].CostumeID;

            if (nCurrenctCharacterID == nNewCharacterID && nCurrenctCostumeID == nNewCostumeID)
            {
                OnChange_SelectedCostume(null);
            }
        }

        //======================================================
        public void OnLoseCostume(int nLostCharacterID, int nLostCostumeID)
        {
            // A closed tab ignores losses; the next OnOpen rebuilds the list and button states
            // anyway.
            if (m_bOpen == false)
            {
                return;
            }

            int nCurrenctCharacterID = m_nCurrentDisplayCharacterID;
            int nCurrenctCostumeID = m_listCurrentCostumeData[m_nCurrentDisplayCostumeIndex].CostumeID;

            if (nCurrenctCharacterID == nLostCharacterID && nCurrenctCostumeID == nLostCostumeID)
            {
                // The display is refreshed through OnChange_DisplayCostume, which takes a list
                // index, so the shown costume's index is passed, not its costume ID.
                OnChange_DisplayCostume(m_nCurrentDisplayCostumeIndex);
            }
        }

        //======================================================
        // private methods

        //------------------------------------------------------
        private void Init()
        {

            m_nCurrentDisplayCharacterID = MyInfo.Instance.CurrentCharacterID;
            // This value is replaced in ChangeCostumeList, which resets the index to 0 and then
            // finds the equipped costume's position.
            m_nCurrentDisplayCostumeIndex = MyInfo.Instance.CurrentCostumeID;

            // Toggles are collected from the skin holder only when none were assigned in the
            // inspector, which leaves the array empty.
            if (i_skinToggles == null || i_skinToggles.Length == 0)
            {
                i_skinToggles = i_trfSkinHolder.gameObject.GetComponentsInChildren<Toggle>();
            }

            i_objMainCharacterList.Init();

            // Hooked only here, and Init runs once, so reopening the tab never adds the handler
            // twice.
            i_objCostumeList.OnChangeSelectedEventHandler += OnChange_DisplayCostume;

            ChangeCostumeList(MyInfo.Instance.CurrentCharacterID);
        }

        //------------------------------------------------------
        public void OnClick_Select()
        {

            // An owned costume is equipped at once and its model plays "idle0"; otherwise the
            // purchase path runs.
            if (item.CharacterInventory.Instance.HasCostume(m_nCurrentDisplayCharacterID, m_listCurrentCostumeData[m_nCurrentDisplayCostumeIndex].CostumeID) == true)
            {
                OnChange_SelectedCostume("idle0");
            }

            else
            {
                int nCharacterID = m_nCurrentDisplayCharacterID;
                int nCostumeID = m_listCurrentCostumeData[m_nCurrentDisplayCostumeIndex].CostumeID;
                CostumeData data = CostumeDataManager.Instance.GetCostumeData(nCharacterID, nCostumeID);

                // Costumes with the PAYMENT_TYPE_LOGIN payment type cannot be bought from this
                // button, so it is disabled and nothing is bought.
                if (data.PaymentType == PAYMENT_TYPE_LOGIN) {
                    { i_btnSelect.interactable = false; }
                    return;
                }

                BUY_RESULT_TYPE buyResult = ProductDataManager.Instance.BuyCostume(nCharacterID, nCostumeID);
                switch (buyResult)
                {
                    case BUY_RESULT_TYPE.SUCCESS :
                        // On success the bought costume is also equipped and the buttons redraw
                        // through ChangeDisplayCostume.
                        OnChange_SelectedCostume(null);
                        break;
                    case BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_COIN :
                        PopupManager.Instance.i_objNotEnoughAsset.Open(item.ITEM_PREDEFINED_ID.COIN, (long)data.Price, null);
                        // After the popup opens, every child Text named "Text_Description" has its
                        // text overwritten with the fixed string.
                        foreach (Text text in PopupManager.Instance.i_objNotEnoughAsset.GetComponentsInChildren<Text>())
                        {
                            if(text.name == "Text_Description")
                                text.text = "金币不足！";
                        }
                        break;
                    case BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_KEY :
                        // The key shortfall reports the PEANUT item with the costume's price.
                        PopupManager.Instance.i_objNotEnoughAsset.Open(item.ITEM_PREDEFINED_ID.PEANUT, (long)data.Price, null);
                        break;
                    case BUY_RESULT_TYPE.FAIL_NEED_BASE_COSTUME :
                        ConfirmPopup.Instance.Open("Sorry", "Unlock base costume first", null, ConfirmPopup.BUTTON_TYPE.OK, false, false);
                        break;
                    // Billing failure and cancellation show no UI here.
                    case BUY_RESULT_TYPE.FAIL_BILLING_PROCESS_FAIL :
                        break;
                    case BUY_RESULT_TYPE.FAIL_BILLING_CANCELED :
                        break;
                }
            }
        }

        //------------------------------------------------------
        public void OnChange_Character(GameObject objChange)
        {
            MainCharacterItem objCharacterItem = objChange.GetComponent<MainCharacterItem>();
            // Character items without Data are ignored, which leaves the displayed character and
            // list unchanged.
            if (objCharacterItem.Data == null) {

                return;
            }
            m_nCurrentDisplayCharacterID = objCharacterItem.Data.CharacterID;
            // ChangeCostumeList releases the previous character's models before acquiring this
            // one's.
            ChangeCostumeList(objCharacterItem.Data.CharacterID);
            objCharacterItem.SetStateItem();
        }

        //------------------------------------------------------
        public override void Close()
        {
            // The displayed selection is reset to what is equipped, so the character list and
            // toggles match the worn costume when the tab is next seen.
            m_nCurrentDisplayCharacterID = MyInfo.Instance.CurrentCharacterID;
            i_objMainCharacterList.SelectCharacterForce(m_nCurrentDisplayCharacterID);

            // The equipped costume's place among its character's costumes, which need not equal its
            // costume ID.
            m_nCurrentDisplayCostumeIndex = CostumeDataManager.Instance.GetCostumeDataByCharacterID(m_nCurrentDisplayCharacterID)
                                                .FindIndex(data => data.CostumeID == MyInfo.Instance.CurrentCostumeID);
            // Toggles are only guaranteed to be gathered after Init has run, and there may be fewer
            // toggles than costumes, as in ChangeCostumeList.
            if (m_bInit == true && m_nCurrentDisplayCostumeIndex < i_skinToggles.Length)
            {
                i_skinToggles[m_nCurrentDisplayCostumeIndex].isOn = true;
            }

            // Unsubscribed before releasing, so no acquire or release callbacks reach this tab
            // while it is closed.
            tangent.tomrun.resource.ResourceManager.Instance.OnCharacterModelAcquired -= OnCharacterModelAcquired;
            tangent.tomrun.resource.ResourceManager.Instance.OnCharacterModelReleased -= OnCharacterModelReleased;

            // Ends the PlayChanracterRandomAnimation loop; the animator is then cleared and paused
            // so no replay targets a released model.
            StopAllCoroutines();
            m_randomAnimator.ClearTargetAnimator();
            m_randomAnimator.Pause();
            ReleaseCharacterModels();

            // Pairs with the start event that OnOpen dispatches, and comes after the models are
            // released.
            tangent.tomrun.resource.ResourceManager.Instance.DispatchUIEndUsingCharacterModelsEvent();

            base.Close();
        }

        //------------------------------------------------------
        protected override void OnOpen()
        {
            Debug.Log("Open TabSelectCharacter");
            // Dispatched before ChangeCostumeList acquires models in either branch below.
            tangent.tomrun.resource.ResourceManager.Instance.DispatchUIStartUsingCharacterModelsEvent();
            tangent.tomrun.resource.ResourceManager.Instance.OnCharacterModelAcquired += OnCharacterModelAcquired;
            tangent.tomrun.resource.ResourceManager.Instance.OnCharacterModelReleased += OnCharacterModelReleased;

            // Stale animator targets from before the close are cleared before ChangeDisplayCostume
            // sets the current model, so the replay starts at once.
            m_randomAnimator.ClearTargetAnimator();

            // Later opens resync the character list and rebuild the costume list, which
            // re-acquires the models that Close released.
            if (m_bInit == false)
            {
                Init();

                m_bInit = true;
            }            
            else
            {
                m_nCurrentDisplayCharacterID = MyInfo.Instance.CurrentCharacterID;
                i_objMainCharacterList.SelectCharacterForce(m_nCurrentDisplayCharacterID);
                
                ChangeCostumeList(MyInfo.Instance.CurrentCharacterID);
            }

            // Play undoes Close's Pause; the coroutine is started on each open and stopped in each
            // Close, so only one runs at a time.
            m_randomAnimator.Play();
            StartCoroutine(PlayChanracterRandomAnimation());
        }

        //------------------------------------------------------
        public void OnChange_DisplayCostume(int nIndex)
        {
            // GetRandomIdleAnimationName always returns "idle0", so every carousel change plays
            // that state on the newly shown model.
            string strState = TabSelectCharacter.CharacterRandomAnimator.GetRandomIdleAnimationName();

            ChangeDisplayCostume(nIndex, strState);
        }

        //------------------------------------------------------
        private void OnChange_SelectedCostume(string strCostumeAnimationState)
        {
            // Equipping comes first so ChangeDisplayCostume sees the new equipped IDs and shows
            // the "selected" label with the button disabled.
            MyInfo.Instance.ChangeCharacter(m_nCurrentDisplayCharacterID,
                                            m_listCurrentCostumeData[m_nCurrentDisplayCostumeIndex].CostumeID);

            ChangeDisplayCostume(m_nCurrentDisplayCostumeIndex, strCostumeAnimationState);            
        }

        //------------------------------------------------------
        private void ChangeDisplayCostume(int nIndex, string strCostumeAnimationState)
        {
            // Cleared first so that if the new costume has no model or animator, the replay timer
            // stays disabled and never plays on the previous model.
            m_randomAnimator.ClearTargetAnimator();

            m_nCurrentDisplayCostumeIndex = nIndex;

            // The name key is built from the costume ID, as the purchase and ownership checks
            // use costumeData.CostumeID.
            var strCostumeIDString = CostumeDataManager.CostumeIDString(m_nCurrentDisplayCharacterID,m_listCurrentCostumeData[m_nCurrentDisplayCostumeIndex].CostumeID);
            string strCostumeName = CostumeNameManager.Instance.GetNameByID(strCostumeIDString);

            i_txtCharacterName.text = CharacterNameManager.Instance.GetCharacterName(m_nCurrentDisplayCharacterID);
            i_txtCostumeName.text = strCostumeName;

            i_objCostumeList.ResetRotationDisplay();
            // The carousel is forced to the index even when the call came from the carousel, which
            // keeps it in step after selection changes made in code.
            i_objCostumeList.SelectItemForce(m_nCurrentDisplayCostumeIndex);

            CostumeData costumeData = m_listCurrentCostumeData[m_nCurrentDisplayCostumeIndex];
            string strPrice = string.Empty;

            bool bSelectable = true;
            
            if (item.CharacterInventory.Instance.HasCostume(m_nCurrentDisplayCharacterID,
                                                            costumeData.CostumeID) == true)
            {                
                // Owned and equipped shows the "selected" text with a non-interactable button;
                // owned but not equipped can be selected.
                if (MyInfo.Instance.CurrentCharacterID == m_nCurrentDisplayCharacterID &&
                    MyInfo.Instance.CurrentCostumeID == costumeData.CostumeID)
                {
                    i_txtSelect.text = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_SELECTED").Text;
                    bSelectable = false;
                }
                else
                {
                    i_txtSelect.text = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_SELECT").Text;
                }

                i_btnSelect.gameObject.SetActive(true);
                i_btnSelect.interactable = bSelectable;
                i_btnBuy.gameObject.SetActive(false);
            }
            else
            {                
                // A costume is unlocked when the character owns costume ID 0 or it is first in the
                // list. Example: owning 0 and viewing unowned index 2 shows i_btnBuy and the
                // payment icon; without 0, index 2 shows i_btnBuyLock and the lock icon.
                bool bUnLock = item.CharacterInventory.Instance.HasCostume(m_nCurrentDisplayCharacterID, 0) ||
                               m_nCurrentDisplayCostumeIndex == 0;

                int nPaymentType = costumeData.PaymentType;

                i_imgCostumePaymentIcon.gameObject.SetActive(bUnLock);
                // Both icons get the same sprite, so the active one is correct whichever way
                // bUnLock falls.
                i_imgCostumePaymentIcon.sprite = tangent.tomrun.resource.ResourceManager.Instance.GetIcon(nPaymentType);

                i_imgLockPaymentIcon.gameObject.SetActive(!bUnLock);
                i_imgLockPaymentIcon.sprite = tangent.tomrun.resource.ResourceManager.Instance.GetIcon(nPaymentType);

                // Login-type costumes show a phrase instead of a price; others fill
                // COSTUME_SELECT_PRICE_FORMAT with costumeData.Price.
                if (nPaymentType == PAYMENT_TYPE_LOGIN)
                {
                    strPrice = LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_LOGIN").Text;
                }
                else
                {
                    strPrice = string.Format(LocalizationManager.Instance.GetPhrase("UI", "COSTUME_SELECT_PRICE_FORMAT").Text, costumeData.Price);
                }

                i_btnSelect.gameObject.SetActive(false);
                i_btnBuy.gameObject.SetActive(bUnLock);
                i_btnBuyLock.gameObject.SetActive(!bUnLock);
            }
            // Both price labels are written on every path; for owned costumes, where they are
            // hidden, they are left empty.
            i_txtCostumePrice.text = strPrice;
            i_txtDescriptionLock.text = strPrice;

            GameObject objCharacterModel = null;

            // Models are keyed by costume ID, so they are looked up by the shown costume's ID. A
            // costume whose model failed to load gets no animator and no transform reset.
            if (m_listCurrentCharacterModels.TryGetValue(costumeData.CostumeID, out objCharacterModel) == true)
            {
                Animator animator = objCharacterModel.GetComponent<Animator>();
                if (animator != null)
                {
                    m_randomAnimator.SetupTargetAnimator(animator);
                    // SetupTargetAnimator starts the 7-second replay timer; a null state leaves
                    // the animator in whatever state it is playing.
                    if (strCostumeAnimationState != null)
                    {
                        animator.Play(strCostumeAnimationState);
                    }
                }
                // Resets the model holder, two parents above the model, to the default angle so
                // each newly shown costume starts facing the same way.
                i_objCostumeList.SetDisplayModelTransform(objCharacterModel.transform.parent.parent, new Vector3(0, m_nDefaultAngle, 0));
            }
            // When the shown costume changes, the previous model is set back to "idle0". Example:
            // moving from costume 3 to 5 plays idle0 on model 3, while the first display after a
            // rebuild is skipped because the old ID is -1.
            if(m_oldCostumeID >=0 && m_oldCostumeID != costumeData.CostumeID)
            {
                objCharacterModel = null;
                if (m_listCurrentCharacterModels.TryGetValue(m_oldCostumeID, out objCharacterModel) == true)
                {
                    Animator animator = objCharacterModel.GetComponent<Animator>();
                    if (animator != null)
                    {
                        animator.Play("idle0");
                    }
                }
            }
            m_oldCostumeID = costumeData.CostumeID;
        }

        //------------------------------------------------------
        private void ChangeCostumeList(int nCharacterID)
        {
            // The old ID is dropped because the models it keys are released on the next line.
            m_oldCostumeID = -1;
            ReleaseCharacterModels();
            m_listCurrentCharacterModels = new Dictionary<int, GameObject>();
            m_listCurrentCharacterModelContainers = new Dictionary<GameObject, GameObject>();

            // The carousel is emptied so the items added below take indices 0..n-1 in costume-list
            // order.
            i_objCostumeList.RemoveAll();

            m_listCurrentCostumeData = CostumeDataManager.Instance.GetCostumeDataByCharacterID(nCharacterID);
            int nChangeIndex = 0;
            m_nCurrentDisplayCostumeIndex = 0;

            foreach (CostumeData data in m_listCurrentCostumeData)
            {
                int nCostumeID = data.CostumeID;
                string costumeIDString = CostumeDataManager.CostumeIDString(nCharacterID, nCostumeID);
                
                // An item is added for every costume even when no model is returned, so carousel
                // indices always equal m_listCurrentCostumeData indices.
                GameObject objCostumeItem = GameObject.Instantiate<GameObject>(i_objCostumeItem);
                i_objCostumeList.AddItem(objCostumeItem);

                // Acquired with this tab as requester; a null result leaves no map entry, and
                // ChangeDisplayCostume then shows that costume without a model.
                GameObject objCharacter = tangent.tomrun.resource.ResourceManager.Instance.AcquireUICharacterModel(this, nCharacterID, nCostumeID);
                if (objCharacter != null)
                {
                    m_listCurrentCharacterModels[nCostumeID] = objCharacter;
                    m_listCurrentCharacterModelContainers[objCharacter] = objCostumeItem;
                    InitCharacterModel(objCharacter, objCostumeItem);
                }

                // Matches only when the listed character is the equipped one, otherwise the index
                // stays 0. Example: equipped character 2 with costume 5 and list IDs [0,3,5] give
                // index 2.
                if (nCharacterID == MyInfo.Instance.CurrentCharacterID &&
                    nCostumeID == MyInfo.Instance.CurrentCostumeID)
                {
                    m_nCurrentDisplayCostumeIndex = nChangeIndex;
                }
                ++nChangeIndex;
            }

            // Without a toggle for that index only a log is written, and the costume is still
            // displayed.
            if (m_nCurrentDisplayCostumeIndex < i_skinToggles.Length)
            {
                i_skinToggles[m_nCurrentDisplayCostumeIndex].isOn = true;
            }
            else
            {
                TLog.Log("토글 활성화 인덱스 초과");
            }
            ChangeDisplayCostume(m_nCurrentDisplayCostumeIndex, CharacterRandomAnimator.GetRandomIdleAnimationName());
        }

        //------------------------------------------------------
        private void InitCharacterModel(GameObject _characterModel, GameObject _containerItem)
        {
            // Gravity is turned off so the model stays in its carousel slot.
            var rigidbody = _characterModel.GetComponent<Rigidbody>();
            if (rigidbody != null) rigidbody.useGravity = false;

            CenterSelectItem objCenterSelectItem = _containerItem.GetComponent<CenterSelectItem>();
            // worldPositionStays is false, so the model takes the slot's space and then has its
            // rotation and position set explicitly.
            _characterModel.transform.SetParent(objCenterSelectItem.i_rtfmRotController.GetChild(0).transform, false);

            _characterModel.SetActive(true);
            _characterModel.transform.eulerAngles = new Vector3(0, -180, 0);
            _characterModel.transform.localPosition = Vector3.zero;

            // The holder, two parents up, is reset each time a model is placed, including when
            // CurtainCall hands one back.
            i_objCostumeList.SetDisplayModelTransform(_characterModel.transform.parent.parent, new Vector3(0, m_nDefaultAngle, 0));

            Animator animator = _characterModel.GetComponent<Animator>();
            if (animator != null)
            {
                animator.Play("idle0");
            }
        }

        //------------------------------------------------------
        private void ReleaseCharacterModels()
        {
            if (m_listCurrentCharacterModels != null)
            {
                // Each model is handed back with this tab as requester, which the resource event
                // handlers below ignore.
                foreach (var objectToRelease in m_listCurrentCharacterModels.Values)
                {
                    tangent.tomrun.resource.ResourceManager.Instance.ReleaseCharacterModel(this, objectToRelease);
                }
                m_listCurrentCharacterModels = null;
            }

            // Also nulled when there were no models, so the event handlers stop matching any model
            // after a release.
            m_listCurrentCharacterModelContainers = null;
        }
        //------------------------------------------------------
        private System.Collections.IEnumerator PlayChanracterRandomAnimation()
        {
            // Ticks the replay timer once per frame until Close calls StopAllCoroutines.
            while(true)
            {
                m_randomAnimator.Update();
                yield return null;
            }
        }

        //======================================================
        private class CharacterRandomAnimator
        {
            //======================================================
            // constant
            private const float DURATION_RANDOM_ANIMATION_REPLAY = 7.0f;
            /// <summary>
            /// Any non-positive time stops the countdown, because Update only counts down while the
            /// time is above zero.
            /// </summary>
            private const float DURATION_RANDOM_ANIMATION_REPLAY_DISABLED = -1.0f;

            //======================================================
            // properties
            private Animator m_randomAnimationTarget = null;
            /// <summary>
            /// Starts as playing, so a timer set before the first Play call still counts down.
            /// </summary>
            private bool m_isPlaying = true;
            private float m_randomAnimationTimeLeft = DURATION_RANDOM_ANIMATION_REPLAY_DISABLED;
            
            //======================================================
            public CharacterRandomAnimator()
            {
            }

            //======================================================
            public static string GetRandomIdleAnimationName()
            {
                return "idle0";
            }

            //======================================================
            public void Update()
            {
                // Trace: SetupTargetAnimator sets 7.0; each frame subtracts Time.deltaTime, and at
                // 60 fps it drops below zero after about 420 frames, plays "idle0" and restarts at
                // 7.0.
                if (m_randomAnimationTarget != null &&
                    m_isPlaying == true &&
                    m_randomAnimationTimeLeft > 0)
                {
                    m_randomAnimationTimeLeft -= Time.deltaTime;
                    if (m_randomAnimationTimeLeft < 0)
                    {
                        m_randomAnimationTarget.Play(GetRandomIdleAnimationName());
                        ResetTimer();
                    }
                }
            }

            //======================================================
            public void Pause()
            {
                // Only the flag changes, so Play resumes the countdown from the time that was
                // left.
                m_isPlaying = false;
            }

            //======================================================
            public void Play()
            {
                m_isPlaying = true;
            }

            //======================================================
            public void ClearTargetAnimator()
            {
                m_randomAnimationTarget = null;
                m_randomAnimationTimeLeft = DURATION_RANDOM_ANIMATION_REPLAY_DISABLED;
            }

            //======================================================
            public void SetupTargetAnimator(Animator _targetAnimator)
            {
                // A null animator clears the target and disables the timer rather than keeping the
                // old target.
                if (_targetAnimator == null)
                {
                    ClearTargetAnimator();
                    return;
                }

                m_randomAnimationTarget = _targetAnimator;
                ResetTimer();
            }

            //======================================================
            private void ResetTimer()
            {
                m_randomAnimationTimeLeft = DURATION_RANDOM_ANIMATION_REPLAY;
            }
        }

        //======================================================
        // private methods

        //------------------------------------------------------
        private void OnCharacterModelAcquired(object _requester, GameObject _model)
        {
            // Reacts only when a CurtainCall acquires a model; this tab's own acquisitions and
            // those of other requesters pass through.
            if (_requester == (object)this || _requester is ui.popup.CurtainCall == false)
            {
                return;
            }
            // The container map tells whether the acquired model is one of this tab's previews.
            if (m_listCurrentCharacterModelContainers != null && 
                m_listCurrentCharacterModelContainers.ContainsKey(_model))
            {
                // While CurtainCall uses the model, the replay is paused and the carousel is
                // hidden and its rotation reset.
                m_randomAnimator.Pause();
                this.i_objCostumeList.gameObject.SetActive(false);
                this.i_objCostumeList.ResetRotationDisplay();

                // The item is found by walking three parents up from the model, which relies on
                // the model still sitting where InitCharacterModel placed it.
                GameObject containerItem = _model.transform.parent.parent.parent.gameObject;
                InitCharacterModel(_model, containerItem);
            }
        }

        //------------------------------------------------------
        private void OnCharacterModelReleased(object _requester, GameObject _model)
        {
            // Same filter as acquisition: only CurtainCall releases are handled.
            if (_requester == (object)this || _requester is ui.popup.CurtainCall == false)
            {
                return;
            }

            GameObject containerItem = null;
            if (_model != null &&
                m_listCurrentCharacterModelContainers != null && 
                m_listCurrentCharacterModelContainers.TryGetValue(_model, out containerItem))
            {
                this.i_objCostumeList.gameObject.SetActive(true);
                InitCharacterModel(_model, containerItem);
                m_randomAnimator.Play();
                TLog.Log("OnCharacterModelReleased" + containerItem.name);
            }            
        }
    }
}
