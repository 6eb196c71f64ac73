/*
 * Lazily created singleton that caches icon sprites loaded on demand from Resources and hands out
 * model objects prepared by ResourcePreLoader. StartPreloading must run first: it stores the
 * hidden container and finish callback, subscribes to the preloader's completion event and starts
 * loading. On completion, OnResourcePreloaderComplete swaps in the five model dictionaries and
 * calls the finish callback. Acquire methods look a model up by key string, reset its transform,
 * raise an event and return it, or null if it is absent. Release methods reset it, park it
 * inactive under the hidden container and raise an event. Item models are instead instantiated per
 * call and destroyed on release.
 */
using UnityEngine;
using System.Collections.Generic;
using tangent.tomrun.data;
using tangent.tomrun.item;

namespace tangent.tomrun.resource
{
    public class ResourceManager
    {
        public delegate void ON_FINISH_PRELOAD();
        /// <summary>
        /// Set by StartPreloading and invoked without a null check when preloading completes, so
        /// the delegate passed in must not be null.
        /// </summary>
        ON_FINISH_PRELOAD m_fnOnFinishPreload;

        //	Singleton Setting.
        private static ResourceManager s_objSingleton = null;
        /// <summary>
        /// Built on first access and built again after DataClear.
        /// </summary>
        public static ResourceManager Instance
        {
            get
            {
                if (s_objSingleton == null)
                {
                    s_objSingleton = new ResourceManager();
                }
                return s_objSingleton;
            }

        }
        private ResourceManager() { }

        /// <summary>
        /// Only the static reference is dropped; the next Instance get builds an instance with
        /// empty caches and no hidden container. Callers still holding the old instance keep using
        /// its state.
        /// </summary>
        public void DataClear()
        {
            s_objSingleton = null;
        }

        #region Global Data
        /// <summary>
        /// Parent for every released model; every Release method dereferences it, so
        /// StartPreloading must have been called before any release.
        /// </summary>
        private GameObject m_hiddenObjectContainer = null;

        /// <summary>
        /// Icon caches store only successful loads, so a missing sprite is looked up in Resources
        /// again on every call.
        /// </summary>
        private Dictionary<int, Sprite> m_loadedItemIconList = new Dictionary<int, Sprite>();
        private Dictionary<int, Sprite> m_loadedSetProductIconList = new Dictionary<int, Sprite>();
        private Dictionary<VehicleSkillType, Sprite> m_loadedVehicleSkillIconList = new Dictionary<VehicleSkillType, Sprite>();
        private Dictionary<VehicleSkillType, Sprite> m_loadedVehicleSkillMiniIconList = new Dictionary<VehicleSkillType, Sprite>();

        #endregion



        /// <summary>
        /// Start Pre-loading Resource in Background
        /// </summary>
        public void StartPreloading(ON_FINISH_PRELOAD _fnOnFinishPreload, GameObject _hiddenObjectContainer)
        {
            m_hiddenObjectContainer = _hiddenObjectContainer;

            m_fnOnFinishPreload = _fnOnFinishPreload; // dispatched when preloading is complete

            // Subscribing before StartLoading means a completion raised inside StartLoading still
            // reaches the handler. Each call adds another subscription, so repeated calls run the
            // handler several times.
            ResourcePreLoader.Instance.OnCompleteLoadEvent += OnResourcePreloaderComplete;
            ResourcePreLoader.Instance.StartLoading(m_hiddenObjectContainer.transform);
        }


        #region Icon Handlings

        /// <summary>
        /// Set products use their own ID under the EventProductIcon folder and their own cache; any
        /// other product resolves through its item's ID.
        /// </summary>
        public Sprite GetIcon(ProductData _productData)
        {
            if (_productData is SetProductData)
            {
                SetProductData productData = _productData as SetProductData;
                Sprite spriteToReturn = null;
                if (m_loadedSetProductIconList.TryGetValue(productData.ID, out spriteToReturn) == false)
                {
                    spriteToReturn = Resources.Load<Sprite>("Sprite/EventProductIcon/" + productData.ID);
                    if (spriteToReturn != null)
                    {
                        m_loadedSetProductIconList[productData.ID] = spriteToReturn;
                    }
                }

                return spriteToReturn;
            }
            else
            {
                return GetIcon(_productData.ItemData.ID);
            }
        }

        public Sprite GetIcon(Item _item)
        {
            return GetIcon(_item.ID);
        }

        /// <summary>
        /// The file name is the enum member's name when nItemID is defined in ITEM_PREDEFINED_ID;
        /// otherwise it is the number, e.g. 12345 loads "Sprite/ItemIcon/12345".
        /// </summary>
        public Sprite GetIcon(int nItemID)
        {
            Sprite spriteToReturn = null;
            if (m_loadedItemIconList.TryGetValue(nItemID, out spriteToReturn) == false)
            {
                string resourceName;
                if (System.Enum.IsDefined(typeof(ITEM_PREDEFINED_ID), nItemID))
                {
                    resourceName = ((ITEM_PREDEFINED_ID)nItemID).ToString();
                }
                else
                {
                    resourceName = nItemID.ToString();
                }

                spriteToReturn = Resources.Load<Sprite>("Sprite/ItemIcon/" + resourceName);

                if (spriteToReturn != null)
                {
                    m_loadedItemIconList[nItemID] = spriteToReturn;
                }
            }

            return spriteToReturn;
        }

        /// <summary>
        /// Loads by the skill enum's name; the mini variant below uses the Mini subfolder and a
        /// separate cache, so the two sizes never share entries.
        /// </summary>
        public Sprite GetVehicleSkillIcon(VehicleSkillType _skillType)
        {
            Sprite spriteToReturn = null;
            if (m_loadedVehicleSkillIconList.TryGetValue(_skillType, out spriteToReturn) == false)
            {
                spriteToReturn = Resources.Load<Sprite>("Sprite/VehicleSkill/" + _skillType.ToString());
                if (spriteToReturn != null)
                {
                    m_loadedVehicleSkillIconList[_skillType] = spriteToReturn;
                }
            }

            return spriteToReturn;
        }

        public Sprite GetVehicleSkillIconMini(VehicleSkillType _skillType)
        {
            Sprite spriteToReturn = null;
            if (m_loadedVehicleSkillMiniIconList.TryGetValue(_skillType, out spriteToReturn) == false)
            {
                spriteToReturn = Resources.Load<Sprite>("Sprite/VehicleSkill/Mini/" + _skillType.ToString());
                if (spriteToReturn != null)
                {
                    m_loadedVehicleSkillMiniIconList[_skillType] = spriteToReturn;
                }
            }

            return spriteToReturn;
        }

        #endregion





        #region Resource Model Loadings

        public delegate void delegateOnUIStartUsingCharacterModels();
        public delegate void delegateOnUIEndUsingCharacterModels();
        public delegate void delegateOnCharacterModelAcquired(object _requester, GameObject _model);
        public delegate void delegateOnCharacterModelReleased(object _requester, GameObject _model);
        public delegate void delegateOnVehicleModelAcquired(object _requester, GameObject _model);
        public delegate void delegateOnVehicleModelReleased(object _requester, GameObject _model);
        public delegate void delegateOnToyModelAcquired(object _requester, GameObject _model);
        public delegate void delegateOnToyModelReleased(object _requester, GameObject _model);

        /// <summary>
        /// Acquire and release events fire on every call, even when the model passed along is null.
        /// </summary>
        public event delegateOnUIStartUsingCharacterModels OnUIStartUsingCharacterModels;
        public event delegateOnUIEndUsingCharacterModels OnUIEndUsingCharacterModels;
        public event delegateOnCharacterModelAcquired OnCharacterModelAcquired;
        public event delegateOnCharacterModelReleased OnCharacterModelReleased;
        public event delegateOnVehicleModelAcquired OnVehicleModelAcquired;
        public event delegateOnVehicleModelReleased OnVehicleModelReleased;
        public event delegateOnToyModelAcquired OnToyModelAcquired;
        public event delegateOnToyModelReleased OnToyModelReleased;

        /// <summary>
        /// Empty until preloading completes and then replaced wholesale, so any earlier acquire
        /// returns null.
        /// </summary>
        Dictionary<string, GameObject> m_uiCharacterModelList = new Dictionary<string, GameObject>();
        Dictionary<string, GameObject> m_gameCharacterModelList = new Dictionary<string, GameObject>();

        Dictionary<string, GameObject> m_uiVehicleModelList = new Dictionary<string, GameObject>();
        Dictionary<string, GameObject> m_gameVehicleModelList = new Dictionary<string, GameObject>();

        Dictionary<string, GameObject> m_gameToyModelList = new Dictionary<string, GameObject>();


        /// <summary>
        /// Both Dispatch methods only raise their event; nothing in this class changes state around
        /// them.
        /// </summary>
        public void DispatchUIStartUsingCharacterModelsEvent()
        {
            if (OnUIStartUsingCharacterModels != null)
            {
                OnUIStartUsingCharacterModels();
            }
        }

        public void DispatchUIEndUsingCharacterModelsEvent()
        {
            if (OnUIEndUsingCharacterModels != null)
            {
                OnUIEndUsingCharacterModels();
            }
        }

        /// <summary>
        /// Will Not be instantiated
        /// </summary>
        public GameObject AcquireUICharacterModel(object _requester, int _idCharacter, int _idCostume)
        {
            // The dictionary holds a single object per key, so every requester gets the same
            // GameObject, not a copy. UI models are turned toward the world point Vector3.back,
            // while in-game models face Vector3.forward. The model is not activated here.
            GameObject modelToReturn = null;
            if (m_uiCharacterModelList.TryGetValue(CostumeDataManager.CostumeIDString(_idCharacter, _idCostume), out modelToReturn))
            {
                modelToReturn.transform.localScale = Vector3.one;
                modelToReturn.transform.localPosition = Vector3.zero;
                modelToReturn.transform.LookAt(Vector3.back);
            }

            if (OnCharacterModelAcquired != null)
            {
                OnCharacterModelAcquired(_requester, modelToReturn);
            }

            return modelToReturn;
        }

        /// <summary>
        /// Will Not be instantiated
        /// </summary>
        public GameObject AcquireGameCharacterModel(object _requester, int _idCharacter, int _idCostume)
        {
            // Same lookup as the UI variant but from the in-game dictionary, facing
            // Vector3.forward.
            GameObject modelToReturn = null;
            if (m_gameCharacterModelList.TryGetValue(CostumeDataManager.CostumeIDString(_idCharacter, _idCostume), out modelToReturn))
            {
                modelToReturn.transform.localScale = Vector3.one;
                modelToReturn.transform.localPosition = Vector3.zero;
                modelToReturn.transform.LookAt(Vector3.forward);
            }

            if (OnCharacterModelAcquired != null)
            {
                OnCharacterModelAcquired(_requester, modelToReturn);
            }

            return modelToReturn;
        }

        /// <summary>
        /// Will Send to hiddenObjectContainer
        /// </summary>
        public void ReleaseCharacterModel(object _requester, GameObject _characterModel)
        {
            // LookAt runs while the model still has its old world position. SetParent with
            // worldPositionStays false keeps the reset local values, leaving the model at the
            // container's origin at unit scale.
            _characterModel.transform.LookAt(Vector3.forward);
            _characterModel.transform.localScale = Vector3.one;
            _characterModel.transform.localPosition = Vector3.zero;
            _characterModel.transform.SetParent(m_hiddenObjectContainer.transform, false);
            _characterModel.SetActive(false);

            if (OnCharacterModelReleased != null)
            {
                OnCharacterModelReleased(_requester, _characterModel);
            }
        }

        /// <summary>
        /// Will Not be instantiated
        /// </summary>
        public GameObject AcquireUIVehicleModel(object _requester, int _vehicleID, int _optionIndex)
        {
            // The key comes from the vehicle ID alone; _optionIndex takes no part in the lookup.
            GameObject modelToReturn = null;
            if (m_uiVehicleModelList.TryGetValue(VehicleDataManager.VehicleIDString(_vehicleID), out modelToReturn))
            {
                modelToReturn.transform.localScale = Vector3.one;
                modelToReturn.transform.localPosition = Vector3.zero;
                modelToReturn.transform.LookAt(Vector3.back);
            }

            if (OnVehicleModelAcquired != null)
            {
                OnVehicleModelAcquired(_requester, modelToReturn);
            }

            return modelToReturn;
        }

        /// <summary>
        /// Will Not be instantiated
        /// </summary>
        public GameObject AcquireGameVehicleModel(object _requester, int _vehicleID, int _optionIndex)
        {
            // In-game vehicle lookup with the same reset as the character variant.
            GameObject modelToReturn = null;
            if (m_gameVehicleModelList.TryGetValue(VehicleDataManager.VehicleIDString(_vehicleID), out modelToReturn))
            {
                modelToReturn.transform.localScale = Vector3.one;
                modelToReturn.transform.localPosition = Vector3.zero;
                modelToReturn.transform.LookAt(Vector3.forward);
            }

            if (OnVehicleModelAcquired != null)
            {
                OnVehicleModelAcquired(_requester, modelToReturn);
            }

            return modelToReturn;
        }

        /// <summary>
        /// Will Send to hiddenObjectContainer
        /// </summary>
        public void ReleaseVehicleModel(object _requester, GameObject _vehicleModel)
        {
            // Same parking steps as ReleaseCharacterModel; a null model throws on its first line.
            _vehicleModel.transform.LookAt(Vector3.forward);
            _vehicleModel.transform.localScale = Vector3.one;
            _vehicleModel.transform.localPosition = Vector3.zero;
            _vehicleModel.transform.SetParent(m_hiddenObjectContainer.transform, false);
            _vehicleModel.SetActive(false);

            if (OnVehicleModelReleased != null)
            {
                OnVehicleModelReleased(_requester, _vehicleModel);
            }
        }

        public GameObject AcquireGameToyModel(object _requester, ITEM_PREDEFINED_ID _toyID)
        {
            GameObject modelToReturn = null;
            // The key is the prefab name that ToyDataManager returns for this toy ID.
            if (m_gameToyModelList.TryGetValue(ToyDataManager.Instance.GetToyPrefabName(_toyID), out modelToReturn))
            {
                modelToReturn.transform.localScale = Vector3.one;
                modelToReturn.transform.localPosition = Vector3.zero;
                modelToReturn.transform.LookAt(Vector3.forward);
            }

            if (OnToyModelAcquired != null)
            {
                OnToyModelAcquired(_requester, modelToReturn);
            }

            return modelToReturn;
        }

        public void ReleaseToyModel(object _requester, GameObject _toyModel)
        {
            _toyModel.transform.LookAt(Vector3.forward);
            _toyModel.transform.localScale = Vector3.one;
            _toyModel.transform.localPosition = Vector3.zero;
            _toyModel.transform.SetParent(m_hiddenObjectContainer.transform, false);
            _toyModel.SetActive(false);

            if (OnToyModelReleased != null)
            {
                OnToyModelReleased(_requester, _toyModel);
            }
        }


        //
        //	Event handler after preloading resource is successful, finished.
        //
        void OnResourcePreloaderComplete(
            Dictionary<string, GameObject> dicCharacterModel_UI
            , Dictionary<string, GameObject> dicCharacterModel_InGame
            , Dictionary<string, GameObject> dicVehicleModel_UI
            , Dictionary<string, GameObject> dicVehicleModel_InGame
            , Dictionary<string, GameObject> dicToyModel_InGame
            )
        {
            // Dictionary references are stored as given, so the preloader and this class share the
            // same instances.
            m_uiCharacterModelList = dicCharacterModel_UI;
            m_gameCharacterModelList = dicCharacterModel_InGame;
            m_uiVehicleModelList = dicVehicleModel_UI;
            m_gameVehicleModelList = dicVehicleModel_InGame;
            m_gameToyModelList = dicToyModel_InGame;

            m_fnOnFinishPreload();
        }


        /// <summary>
        /// Resource.Load을 하고 Instantiate된 Object를 리턴 해준다.
        /// Client 단의 실수로 Release 하지 않을 겅우를 대비해 ReleaseItemModel()에서 Destroy를 하고 Resources.UnloadUnusedAssets()를 호출하여 메모리 할당해제 수행
        /// 실제 전달되는 값은 아이템의 ID와 오브젝트 이름이 일치 해야됨.
        /// 아이템이 추가되면 ITEM_PREDEFINED_ID에 정의된 수만큼 추가하여 사용해야됨.
        /// 사용하지 않으면 ItemIconView.cs에서 에러 발생가능.
        /// </summary>
        /// <param name="eItemID"></param>
        /// <returns></returns>
        public GameObject LoadItemModel(ITEM_PREDEFINED_ID eItemID)
        {
            // Each call makes a new instance. If nothing exists at the path, Resources.Load
            // returns null and Object.Instantiate throws.
            const string RESOURCE_ITEM_MODEL_FOLDER_PATH = "ArtResources/Prefabs/Item/";

            string strModelPath = RESOURCE_ITEM_MODEL_FOLDER_PATH + eItemID.ToString();

            GameObject objItem = Object.Instantiate(Resources.Load(strModelPath)) as GameObject;

            return objItem;
        }

        /// <summary>
        /// Destroy를 하고 Resources.UnloadUnusedAssets()를 호출하여 메모리 할당해제 수행
        /// </summary>
        /// <param name="objItem"></param>
        public void ReleaseItemModel(GameObject objItem)
        {
            // Destroy takes effect at the end of the frame, and UnloadUnusedAssets runs
            // asynchronously and scans all loaded assets on each release.
            Object.Destroy(objItem);
            Resources.UnloadUnusedAssets();
        }


        #endregion


    }

}
