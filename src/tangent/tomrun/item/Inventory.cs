/*
 * Holds the player's consumable items and their counts, indexed by ID, by category and by whether
 * they are used at game start-up. Predefined items are PrefLongValueItem instances whose counts
 * live in individual PlayerPrefsLong keys. Every other item is a plain Item whose count lives in
 * memory, and the full set is rewritten as an "id,cnt" CSV under the "ItemList" key whenever it
 * changes. Init, run once from the private constructor, registers the predefined items first, then
 * replays the CSV through AddItem without events. Add and consume paths notify per-item listeners
 * through InventoryEventManager, and consumption is also reported to UserTaskManager.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;
using tangent.tomrun.data;
using tangent.tomrun.resource;

namespace tangent.tomrun.item
{
    /// <summary>
    /// Inventory : 캐릭터 보유 아이템 관련 클래스 
    /// </summary>
    /// <remarks>
    /// - Item은 플레이여 인벤토리에 보관할 수 있는 소모품에 대한 정보를 가지고 있습니다.
    /// (Item 기준으로 획득한 아이템을 관리하며 물리적 수치를 Item이 가지지만 Item 정보 갱신을 Inventory를 통해서 시행합니다.)
    /// 
    /// 1. 게임 플레이
    /// 인벤토리 UI와 결합한 인벤토리 서비스 클래스는 인벤토리 이벤트 등록하는 것을 통해서 인벤토리 상태의 변화를 
    /// 인지할 수 있습니다. 아이템이 추가될 때의 연출, 소모할 때의 연출을 등록하여 동작시키기 위해서 사용하되
    /// 인벤토리 서비스 관련 클래스의 수명 관리가 중요합니다.
    /// 
    /// 2. 게임 초기화 시점(Init)
    /// Init()는 게임이 초기화되는 순간에 호출되며 보유 조쟉 상태를 디스크에서 불러옵니다.
    /// </remarks>
    public class Inventory
    {
        /// <summary>
        /// Created lazily by Instance; DataClear nulls it so the next access rebuilds the inventory
        /// and reloads it from prefs.
        /// </summary>
        private static Inventory s_objSingleton = null;
        /// <summary>
        /// Separator for the event product ID list, stored as e.g. "12,34,".
        /// </summary>
        private static char[] multipleIDsDelimiterCharList = new char[] { ',' };

        /// <summary>
        /// Guards Init so a second call does not register or load items twice.
        /// </summary>
        private bool m_bInitComplete = false;
        private Dictionary<int, Item> m_itemById = new Dictionary<int, Item>();
        /// <summary>
        /// Category sets are created on the first item of a category and removed by RemoveItem when
        /// they become empty.
        /// </summary>
        private Dictionary<ITEM_CATEGORY_TYPE, HashSet<Item>> m_itemByCategory = new Dictionary<ITEM_CATEGORY_TYPE, HashSet<Item>>();
        /// <summary>
        /// Items whose ConsumePlaceType is GAME_START_UP; GetStartingPointItemList filters and
        /// sorts these.
        /// </summary>
        private HashSet<Item> m_gameStartupItemList = new HashSet<Item>();
        /// <summary>
        /// Only items added through AddItem that did not already exist, which excludes the
        /// predefined PrefLongValueItem entries. SaveItemToPref writes exactly this set.
        /// </summary>
        private HashSet<Item> m_csvSyncItemList = new HashSet<Item>();
        private InventoryEventManager m_eventManager = new InventoryEventManager();

        private PlayerPrefsString m_ppstrNotPredefinedItemList;
        private PlayerPrefsLong m_pplScoreMultiplier;
        private PlayerPrefsLong m_pplCoin;
        private PlayerPrefsLong m_pplKey;
        private PlayerPrefsLong m_pplRide;
        private PlayerPrefsLong m_pplMegaHeadStart;
        private PlayerPrefsLong m_pplObtain2XStart;
        private PlayerPrefsLong m_pplRideTimeBooster;
        private PlayerPrefsLong m_pplRideCooltimeReducer;
        private PlayerPrefsLong m_pplUpgradeBooster;
        private PlayerPrefsLong m_pplUpgradeShoes;
        private PlayerPrefsLong m_pplUpgradeVacuumCleaner;
        private PlayerPrefsLong m_pplUpgradeObtain2X;
        private PlayerPrefsLong m_pplCoin2XObtain;
        private PlayerPrefsString m_pplEventProductsByID;

        private Inventory()
        {
            Init();
        }

        public static Inventory Instance
        {
            get
            {
                if (s_objSingleton == null)
                {
                    s_objSingleton = new Inventory();
                }

                return s_objSingleton;
            }
        }

        public InventoryEventManager EventManager
        {
            get
            {
                return m_eventManager;
            }
        }

        public void DataClear()
        {
            s_objSingleton = null;
        }

        public void Init()
        {
            if (m_bInitComplete) { return; }

            m_pplCoin = InitPrefLongValueItem(ITEM_PREDEFINED_ID.COIN, "Coin", 0L);
            m_pplScoreMultiplier = InitPrefLongValueItem(ITEM_PREDEFINED_ID.S_MULTIPLY_SCORE, "ScoreMultiplier", 1L);
            m_pplKey = InitPrefLongValueItem(ITEM_PREDEFINED_ID.PEANUT, "Key", 0L);
            m_pplRide = InitPrefLongValueItem(ITEM_PREDEFINED_ID.T_USE_RIDE, "Ride", 0L);
            m_pplMegaHeadStart = InitPrefLongValueItem(ITEM_PREDEFINED_ID.T_MEGA_HEAD_START, "MegaHeadStart", 0L);
            m_pplObtain2XStart = InitPrefLongValueItem(ITEM_PREDEFINED_ID.T_2X_OBTAIN_START, "Obtain2XStart", 0L);
            m_pplRideTimeBooster = InitPrefLongValueItem(ITEM_PREDEFINED_ID.T_RIDE_TIME_BOOSTER, "RideTimeBooster", 0L);
            m_pplRideCooltimeReducer = InitPrefLongValueItem(ITEM_PREDEFINED_ID.T_RIDE_COOLTIME_REDUCER, "RideCooltimeReducer", 0L);
            m_pplUpgradeBooster = InitPrefLongValueItem(ITEM_PREDEFINED_ID.U_BOOSTER, "UpgradeBooster", 0L);
            m_pplUpgradeShoes = InitPrefLongValueItem(ITEM_PREDEFINED_ID.U_SHOES, "UpgradeShoes", 0L);
            m_pplUpgradeVacuumCleaner = InitPrefLongValueItem(ITEM_PREDEFINED_ID.U_VACUUM_CLEANER, "UpgradeVacuumCleaner", 0L);
            m_pplUpgradeObtain2X = InitPrefLongValueItem(ITEM_PREDEFINED_ID.U_2X_OBTAIN, "UpgradeObtain2X", 0L);
            m_pplCoin2XObtain = InitPrefLongValueItem(ITEM_PREDEFINED_ID.COIN_2X_OBTAIN, "Coin2XObtain", 0L);

            // Must exist before the CSV is replayed below, because each AddItem call for a
            // non-predefined item saves through it.
            m_ppstrNotPredefinedItemList = PlayerPrefsString.Create("ItemList", string.Empty);
            m_pplEventProductsByID = PlayerPrefsString.Create("EventProduct", string.Empty);

            string prefValue = m_ppstrNotPredefinedItemList.Value;
            // An empty value means no non-predefined items were saved, so loading is skipped.
            if (!string.IsNullOrEmpty(prefValue))
            {
                CSV2Class<InventoryItemCSVData> csvData = new CSV2Class<InventoryItemCSVData>();
                csvData.Load(prefValue);

                if (csvData.All != null && csvData.All.Count > 0)
                {
                    foreach (var item in csvData.All)
                    {
                        // Events are off because this is a restore, not a gain. Each call still
                        // rewrites the CSV, producing the same content as it is rebuilt.
                        AddItem(item.id, item.cnt, false);
                    }
                }
            }

            m_bInitComplete = true;
        }

        public void SetScoreMultiplier(int nValue)
        {
            m_pplScoreMultiplier.SetValue(nValue);
        }

        public Item[] GetItemByCategory(ITEM_CATEGORY_TYPE _categoryType)
        {
            HashSet<Item> categorizedItemList = null;
            // TryGetValue leaves the set null when the category was never registered.
            m_itemByCategory.TryGetValue(_categoryType, out categorizedItemList);

            if (categorizedItemList != null)
            {
                Item[] itemArray = null;
                // An existing but empty set also yields null rather than an empty array.
                if (categorizedItemList.Count > 0)
                {
                    itemArray = new Item[categorizedItemList.Count];
                    categorizedItemList.CopyTo(itemArray);
                }
                return itemArray;
            }
            return null;
        }

        /// <summary>
        /// Only items with a positive count are returned, ordered by ascending
        /// StartingPointDisplayOrder. Items with equal order keep the set's enumeration order
        /// because OrderBy is stable.
        /// </summary>
        public Item[] GetStartingPointItemList()
        {
            List<Item> retList = new List<Item>();
            foreach (Item item in m_gameStartupItemList)
            {
                if (item.Count > 0)
                {
                    retList.Add(item);
                }
            }

            return retList.OrderBy(item => item.StartingPointDisplayOrder).ToArray();
        }

        /// <summary>
        /// Only checks that the ID is registered, so a predefined item at count 0 still returns
        /// true. The int overload below also requires a positive count.
        /// </summary>
        public bool HasItem(ITEM_PREDEFINED_ID _idItem)
        {
            Item item = GetItem((int)_idItem);
            return (item != null);
        }

        public bool HasItem(int _idItem)
        {
            Item item = GetItem(_idItem);
            return (item != null && item.Count > 0L);
        }

        public long GetItemCount(ITEM_PREDEFINED_ID _idItem)
        {
            Item item = GetItem((int)_idItem);
            return (item != null ? item.Count : 0L);
        }

        public long GetItemCount(int _idItem)
        {
            Item item = GetItem(_idItem);
            return (item != null ? item.Count : 0L);
        }

        public Item GetItem(ITEM_PREDEFINED_ID _idItem)
        {
            return GetItem((int)_idItem);
        }

        public Item GetItem(int _idItem)
        {
            Item retItem = null;
            m_itemById.TryGetValue(_idItem, out retItem);
            return retItem;
        }

        public bool ConsumeItem(ITEM_PREDEFINED_ID _idItem)
        {
            return ConsumeItem(GetItem((int)_idItem), 1L);
        }

        public bool ConsumeItem(int _idItem)
        {
            return ConsumeItem(GetItem(_idItem), 1L);
        }

        public bool ConsumeItem(ITEM_PREDEFINED_ID _idItem, long _count)
        {
            return ConsumeItem(GetItem((int)_idItem), _count);
        }

        public bool ConsumeItem(int _idItem, long _count)
        {
            return ConsumeItem(GetItem(_idItem), _count);
        }

        public bool ConsumeItem(Item _item)
        {
            return ConsumeItem(_item, 1L);
        }

        /// <summary>
        /// Consume fails and nothing changes when the requested count exceeds the current one, e.g.
        /// consuming 5 of 3 returns false with no event. On success, a plain Item that reaches 0 is
        /// removed from every index, and the CSV is saved. PrefLongValueItem entries stay
        /// registered at 0 and are not written to the CSV.
        /// </summary>
        public bool ConsumeItem(Item _item, long _count)
        {
            if (_item != null)
            {
                if (_item.Consume(_count))
                {
                    if (!(_item is PrefLongValueItem))
                    {
                        if (_item.Count == 0L)
                        {
                            RemoveItem(_item);
                        }
                        SaveItemToPref();
                    }
                    m_eventManager.Dispatch(InventoryEventType.CONSUME, _item, _count);

                    // Task update
                    UserTaskManager.Instance.OnConsumeItem(_item.ID, _count);

                    return true;
                }
            }
            return false;
        }

        public void AddItem(string _strIdItem)
        {
            AddItem(_strIdItem, 1L);
        }

        /// <summary>
        /// ConvertItemId maps the string to a numeric ID; results of 0 or below are ignored without
        /// error.
        /// </summary>
        public void AddItem(string _strIdItem, long _count)
        {
            int nItemId = ItemDataCSV.ConvertItemId(_strIdItem); // s -> id
            if (nItemId > 0)
            {
                AddItem(nItemId, _count, true);
            }
        }

        public void AddItem(ITEM_PREDEFINED_ID _idItem)
        {
            AddItem((int)_idItem, 1L, true);
        }

        public void AddItem(ITEM_PREDEFINED_ID _idItem, long _count)
        {
            AddItem((int)_idItem, _count, true);
        }

        public void AddItem(int _idItem)
        {
            AddItem(_idItem, 1L, true);
        }

        public void AddItem(int _idItem, long _count)
        {
            AddItem(_idItem, _count, true);
        }

        /// <summary>
        /// An unknown ID creates a new Item, starting at _count, from ItemDataManager data and
        /// registers it in the ID, start-up, category and CSV indexes. A known ID just adds to its
        /// count. For predefined IDs this path always finds the PrefLongValueItem registered in
        /// Init.
        /// </summary>
        public void AddItem(int _idItem, long _count, bool _dispatchEvent)
        {
            Item item = GetItem(_idItem);
            if (item == null)
            {
                item = new Item(ItemDataManager.Instance.GetById(_idItem), _count);
                m_itemById[_idItem] = item;

                if (item.ConsumePlaceType == ITEM_CONSUME_PLACE_TYPE.GAME_START_UP)
                {
                    m_gameStartupItemList.Add(item);
                }

                HashSet<Item> itemsByCategory = null;
                m_itemByCategory.TryGetValue(item.CategoryType, out itemsByCategory);
                if (itemsByCategory == null)
                {
                    itemsByCategory = new HashSet<Item>();
                    m_itemByCategory[item.CategoryType] = itemsByCategory;
                }
                itemsByCategory.Add(item);

                m_csvSyncItemList.Add(item);
            }
            else
            {
                item.AddCount(_count);
            }

            // PrefLongValueItem counts are written through their own PlayerPrefsLong in AddCount,
            // so only plain items need the CSV rewritten.
            if (!(item is PrefLongValueItem))
            {
                SaveItemToPref();
            }

            if (_dispatchEvent)
            {
                // Dispatch 
                m_eventManager.Dispatch(InventoryEventType.ADD, item, _count);
            }
        }

        /// <summary>
        /// Matches on the decimal string form of the ID. RemoveEmptyEntries drops the empty piece
        /// after the trailing comma, so "12,34," yields "12" and "34".
        /// </summary>
        public bool HasEventProduct(int _idItem)
        {
            var retVal = false;
            string strIDs = m_pplEventProductsByID.Value;
            var idStrs = strIDs.Split(multipleIDsDelimiterCharList, StringSplitOptions.RemoveEmptyEntries);
            foreach (var eachID in idStrs)
            {
                if(eachID == _idItem.ToString())
                {
                    TLog.Log("has Event id :" + eachID);
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns early if the ID is already listed. Otherwise it appends the ID followed by a
        /// comma, e.g. "" becomes "12," and then "12,34,".
        /// </summary>
        public void AddEventProduct(int _idItem)
        {
            string strIDs = m_pplEventProductsByID.Value;
            var idStrs = strIDs.Split(multipleIDsDelimiterCharList, StringSplitOptions.RemoveEmptyEntries);
            foreach (var eachID in idStrs)
            {
                TLog.Log("parsing Event id :" + eachID);
                if(eachID == _idItem.ToString())
                {
                    return;
                }
            }
            
            StringBuilder sb = new StringBuilder();
            sb.Append(m_pplEventProductsByID.Value);
            sb.Append(_idItem.ToString());
            sb.Append(multipleIDsDelimiterCharList);
            m_pplEventProductsByID.SetValue(sb.ToString());
            TLog.Log("AddEventItem :" + m_pplEventProductsByID.Value);
        }

        /// <summary>
        /// Creates the PlayerPrefsLong with the given default, which Init sets to 1 for
        /// ScoreMultiplier and 0 for the others. It registers the wrapping item in the ID, start-up
        /// and category indexes, but not in m_csvSyncItemList, so these counts are never written to
        /// the CSV.
        /// </summary>
        private PlayerPrefsLong InitPrefLongValueItem(ITEM_PREDEFINED_ID _idItem, string _key, long _defaultValue)
        {
            PlayerPrefsLong ppl = PlayerPrefsLong.Create(_key, _defaultValue);
            PrefLongValueItem item = new PrefLongValueItem(ItemDataManager.Instance.GetById(_idItem), ppl);

            m_itemById[(int)_idItem] = item;
            if (item.ConsumePlaceType == ITEM_CONSUME_PLACE_TYPE.GAME_START_UP)
            {
                m_gameStartupItemList.Add(item);
            }

            HashSet<Item> itemsByCategory = null;
            m_itemByCategory.TryGetValue(item.CategoryType, out itemsByCategory);
            if (itemsByCategory == null)
            {
                itemsByCategory = new HashSet<Item>();
                m_itemByCategory[item.CategoryType] = itemsByCategory;
            }
            itemsByCategory.Add(item);

            return ppl;
        }

        /// <summary>
        /// Undoes every index registration made by AddItem. An emptied category set is dropped so
        /// GetItemByCategory returns null for it.
        /// </summary>
        private void RemoveItem(Item _item)
        {
            m_itemById.Remove(_item.ID);

            if (_item.ConsumePlaceType == ITEM_CONSUME_PLACE_TYPE.GAME_START_UP)
            {
                m_gameStartupItemList.Remove(_item);
            }

            HashSet<Item> itemsByCategory = null;
            m_itemByCategory.TryGetValue(_item.CategoryType, out itemsByCategory);
            if (itemsByCategory != null)
            {
                itemsByCategory.Remove(_item);
                if (itemsByCategory.Count == 0)
                {
                    m_itemByCategory.Remove(_item.CategoryType);
                }
            }

            m_csvSyncItemList.Remove(_item);
        }

        /// <summary>
        /// Rebuilds the whole CSV from m_csvSyncItemList on every call. The header names match the
        /// id and cnt properties of InventoryItemCSVData, which Init loads back.
        /// </summary>
        private void SaveItemToPref()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("id,cnt\n");
            // id,cnt
            // 1,1000
            // ..

            foreach (Item item in m_csvSyncItemList)
            {
                sb.Append(string.Format("{0},{1}\n", item.ID, item.Count));
            }

            m_ppstrNotPredefinedItemList.SetValue(sb.ToString());

        }
    }

    /// <summary>
    /// 인벤토리 이벤트 메니저 
    /// </summary>
    /// <remarks>
    /// 인벤토리 아이템 획득/소모의 상태 변화를 감지하기 위한 클래스
    /// </remarks>
    public class InventoryEventManager
    {
        /// <summary>
        /// Listener sets per item ID for ADD events; sets left empty by RemoveListener stay in the
        /// dictionary.
        /// </summary>
        private Dictionary<int, HashSet<ON_ITEM_EVENT_DELEGATE>> m_addListenerByItemId
            = new Dictionary<int, HashSet<ON_ITEM_EVENT_DELEGATE>>();

        private Dictionary<int, HashSet<ON_ITEM_EVENT_DELEGATE>> m_consumeListenerByItemId
            = new Dictionary<int, HashSet<ON_ITEM_EVENT_DELEGATE>>();

        public InventoryEventManager()
        {
        }

        /// <summary>
        /// 인벤토리 영향이 발생하는 지점에서 수신할 이생트를 등록 
        /// </summary>
        public void AddListener(InventoryEventType _eventType, int _idItem, ON_ITEM_EVENT_DELEGATE _listener)
        {
            AddListenerToList(GetListenerContainerByEventType(_eventType), _idItem, _listener);
        }

        public void AddListener(InventoryEventType _eventType, ITEM_PREDEFINED_ID _idItem, ON_ITEM_EVENT_DELEGATE _listener)
        {
            AddListenerToList(GetListenerContainerByEventType(_eventType), (int)_idItem, _listener);
        }

        /// <summary>
        /// 인벤토리 영향 발생 리스너 등록을 해제 
        /// </summary>
        public void RemoveListener(InventoryEventType _eventType, int _idItem, ON_ITEM_EVENT_DELEGATE _listener)
        {
            RemoveListenerFromList(GetListenerContainerByEventType(_eventType), _idItem, _listener);
        }

        public void RemoveListener(InventoryEventType _eventType, ITEM_PREDEFINED_ID _idItem, ON_ITEM_EVENT_DELEGATE _listener)
        {
            RemoveListenerFromList(GetListenerContainerByEventType(_eventType), (int)_idItem, _listener);
        }

        // 아이템 증감을 Inventory 클래스에 의해서 보여지는 클래스 - 접근을 제한
        internal void Dispatch(InventoryEventType _eventType, Item _item, long _deltaCount)
        {
            DispatchEventToListeners(GetListenerContainerByEventType(_eventType), _item, _deltaCount);
        }

        /// <summary>
        /// Any event type other than ADD or CONSUME gives null, which makes the add, remove and
        /// dispatch helpers return without doing anything.
        /// </summary>
        private Dictionary<int, HashSet<ON_ITEM_EVENT_DELEGATE>> GetListenerContainerByEventType(InventoryEventType _eventType)
        {
            switch (_eventType)
            {
                case InventoryEventType.ADD:
                    return m_addListenerByItemId;
                case InventoryEventType.CONSUME:
                    return m_consumeListenerByItemId;
            }
            return null;
        }

        private void AddListenerToList(Dictionary<int, HashSet<ON_ITEM_EVENT_DELEGATE>> _listenerByItemId
            , int _idItem, ON_ITEM_EVENT_DELEGATE _listener)
        {
            if (_listenerByItemId == null)
            {
                return;
            }

            HashSet<ON_ITEM_EVENT_DELEGATE> listenerList = null;
            // The HashSet keeps each delegate once per item, so registering the same listener
            // twice calls it only once.
            if (_listenerByItemId.TryGetValue(_idItem, out listenerList))
            {
                if (!listenerList.Contains(_listener))
                {
                    listenerList.Add(_listener);
                }
            }
            else
            {
                listenerList = new HashSet<ON_ITEM_EVENT_DELEGATE>();
                listenerList.Add(_listener);
                _listenerByItemId[_idItem] = listenerList;
            }
        }

        private void RemoveListenerFromList(Dictionary<int, HashSet<ON_ITEM_EVENT_DELEGATE>> _listenerByItemId
            , int _idItem, ON_ITEM_EVENT_DELEGATE _listener)
        {
            if (_listenerByItemId == null)
            {
                return;
            }

            HashSet<ON_ITEM_EVENT_DELEGATE> listenerList = null;

            if (_listenerByItemId.TryGetValue(_idItem, out listenerList))
            {
                if (listenerList.Contains(_listener))
                {
                    listenerList.Remove(_listener);
                }
            }
        }

        private void DispatchEventToListeners(Dictionary<int, HashSet<ON_ITEM_EVENT_DELEGATE>> _listenerByItemId, Item _item, long _deltaCount)
        {
            if (_listenerByItemId == null)
            {
                return;
            }

            HashSet<ON_ITEM_EVENT_DELEGATE> listenerList = null;
            if (_listenerByItemId.TryGetValue(_item.ID, out listenerList))
            {
                // Copying the set first lets a listener add or remove listeners during dispatch
                // without breaking the enumeration.
                ON_ITEM_EVENT_DELEGATE[] listenerArray = listenerList.ToArray();
                foreach (ON_ITEM_EVENT_DELEGATE listener in listenerArray)
                {
                    listener(_item, _deltaCount);
                }
            }
        }
    }

    /// <summary>
    /// Inventory 영속 데이터 관리 클래스 
    /// </summary>
    class InventorySerializer
    {
        public class ItemSerializeObject
        {
            public String did;
            public int cnt;

            public ItemSerializeObject(String _did, int _cnt)
            {
                did = _did;
                cnt = _cnt;
            }
        }

        public static string CreateJsonStr()
        {
            return null;
        }

        public void Load(string _jsonStr)
        {
            return;
        }
    }

    /// <summary>
    /// 소모품 아이템 관리 클래스 
    /// </summary>
    /// <remarks>
    /// 인벤토리 시스템에서 사용하는 클래스
    /// </remarks>
    public class Item
    {
        /// <summary>
        /// Static item data supplying ID, category, consume place and starting point settings.
        /// </summary>
        protected readonly ItemData m_data;
        protected long m_count = 0L;

        public Item(ItemData _data, long _count)
        {
            m_data = _data;
            m_count = _count;
        }

        public static int GetInstantItemStartIndex() { return (int)ITEM_PREDEFINED_ID.II_BOOSTER; }
        public static int GetUpgradeItemStartIndex() { return (int)ITEM_PREDEFINED_ID.U_BOOSTER; }
        public static int GetInstantItemCount() { return 4; }

        public int ID { get { return m_data.ID; } }
        public int StartingPointConsumeLimit { get { return m_data.StartingPointConsumeLimit; } }
        public int StartingPointDisplayOrder { get { return m_data.StartingPointDisplayOrder; } }
        public ITEM_CATEGORY_TYPE CategoryType { get { return m_data.CategoryType; } }
        public ITEM_CONSUME_PLACE_TYPE ConsumePlaceType { get { return m_data.ConsumePlaceType; } }
        /// <summary>
        /// Virtual so PrefLongValueItem can read its count from prefs instead of m_count.
        /// </summary>
        public virtual long Count { get { return m_count; } }
        /// <summary>
        /// Looked up from ResourceManager on every access.
        /// </summary>
        public Sprite IconSprite { get { return ResourceManager.Instance.GetIcon(this); } }

        /// <summary>
        /// All-or-nothing: subtracts only when enough is held. For example, 3 minus 2 leaves 1,
        /// while a request for 4 leaves 3 and returns false.
        /// </summary>
        internal virtual bool Consume(long _count)
        {
            if (m_count >= _count)
            {
                m_count -= _count;
                return true;
            }
            return false;
        }

        internal virtual void AddCount(long _count)
        {
            m_count += _count;

        }
    }

    /// <summary>
    /// 정해진 값이 설정된 소모품 관리 클래스
    /// </summary>
    /// <remarks>
    /// Inventory 클래스에서 사용
    /// </remarks>
    public class PrefLongValueItem : Item
    {
        /// <summary>
        /// Holds this item's count; the base m_count stays 0 and is not used by the overrides
        /// below.
        /// </summary>
        protected PlayerPrefsLong m_pplCount;

        public PrefLongValueItem(ItemData _data, PlayerPrefsLong _pplCount) : base(_data, 0L)
        {
            m_pplCount = _pplCount;
        }

        public override long Count { get { return m_pplCount.Value; } }

        /// <summary>
        /// Same all-or-nothing rule as Item.Consume, but it reads and writes the PlayerPrefsLong
        /// value.
        /// </summary>
        internal override bool Consume(long _count)
        {
            if (m_pplCount.Value >= _count)
            {
                m_pplCount.SetValue(m_pplCount.Value - _count);
                return true;
            }

            return false;
        }

        internal override void AddCount(long _count)
        {
            m_pplCount.SetValue(m_pplCount.Value + _count);
        }
    }
}
