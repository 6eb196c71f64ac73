// Scene "Main": the popup canvas (PopupManager, ConfirmPopup, the top banners, the store and the popups).
// A popup that hides itself in Awake starts active; one that only Open shows starts inactive.
using tangent.tomrun.ui.common;
using tangent.tomrun.ui.lobby;
using tangent.tomrun.ui.lobby.mission;
using tangent.tomrun.ui.lobby.store;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        static void BuildPopups(Transform canvas, LobbyUIManager lobby)
        {
            // PopupManager and TopNotificationManager sit on the canvas object itself. That object
            // is s_popup, so its later GetComponent<PopupManager> calls find this instance.
            PopupManager pm = canvas.gameObject.AddComponent<PopupManager>();
            TopNotificationManager top = canvas.gameObject.AddComponent<TopNotificationManager>();

            // These six popups get the same tap button and label from Tap, each naming its own
            // OnClick_Tap.
            Tap(B.Add<OpenMysteryBox>("OpenMysteryBox", canvas));
            Tap(B.Add<AwardReward>("AwardReward", canvas));
            Tap(B.Add<WeeklyEventReward>("WeeklyEventReward", canvas));
            Tap(B.Add<Highscore>("Highscore", canvas));
            Tap(B.Add<ADRewardPopup>("ADRewardPopup", canvas));
            Tap(B.Add<RankingRewardAni>("RankingRewardAni", canvas, false));
            // The store is built and stored before BuildLobby and BuildGameUI read pm.i_objStore.
            pm.i_objStore = BuildStore(canvas);
            NotEnoughAsset notEnough = B.Add<NotEnoughAsset>("NotEnoughAsset", canvas);
            notEnough.i_txtDescription = B.Txt("Text_Description", notEnough);
            B.Btn("Button_Buy", notEnough, notEnough, "OnClick_Buy");
            B.Txt("Text", B.Btn("Button_Cancel", notEnough, notEnough, "OnClick_Cancel"), "CANCEL");
            pm.i_objConnectBilling = B.Add<ConnectBilling>("ConnectBilling", canvas);
            pm.i_objLoadingIndicator = B.Add<LoadingIndicator>("LoadingIndicator", canvas);
            B.Add<CurtainCall>("CurtainCall", canvas, false);
            StorePopup storePopup = B.Add<StorePopup>("StorePopup", canvas, false);
            storePopup.i_objEventProductList = EventList(storePopup);
            // StorePopup gets its own event list and its own store row, separate from the ones
            // built for the store's asset tab.
            storePopup.i_objRegularProductList = RegularList(storePopup, StoreRow());
            B.Btn("Button_Close", storePopup, storePopup, "OnClick_Close");

            ConfirmPopup confirm = B.Add<ConfirmPopup>("ConfirmPopup", canvas);
            GameObject panel = confirm.i_objConfirmPopup = B.Go("Popup", confirm);
            confirm.i_txtTitle = B.Txt("Text_Title", panel);
            confirm.i_txtContents = B.Txt("Text_Contents", panel);
            confirm.i_objButtonType_CancelOK = B.Go("CancelOK", panel);
            confirm.i_objButtonType_OK = B.Go("OK", panel);
            confirm.i_objButtonType_Exit = B.Go("Exit", panel);
            var ok = new System.Collections.Generic.List<Text>();
            var cancel = new System.Collections.Generic.List<Text>();
            // Each of the three layouts gets an OK button. Only CancelOK and Exit also get a
            // Cancel button.
            foreach (GameObject layout in new[] { confirm.i_objButtonType_CancelOK, confirm.i_objButtonType_OK, confirm.i_objButtonType_Exit })
            {
                ok.Add(B.Txt("Text", B.Btn("Button_OK", layout, confirm, "OnClick_OK")));
                // This is a reference comparison. The result is that i_txtOK holds three texts
                // (CancelOK, OK, Exit) and i_txtCancel holds two (CancelOK, Exit), in the foreach
                // order.
                if (layout != confirm.i_objButtonType_OK) cancel.Add(B.Txt("Text", B.Btn("Button_Cancel", layout, confirm, "OnClick_Cancel")));
            }
            confirm.i_txtOK = ok.ToArray();
            confirm.i_txtCancel = cancel.ToArray();

            // All nine banners share the position and timing set in Banner.
            top.i_objMessageBox = Banner<MessageBox>(canvas);
            top.i_objDailyMissionWord = Banner<DailyMissionWord>(canvas);
            top.i_objDailyMissionWord.i_objGrid = B.Add<GridLayoutGroup>("Grid", top.i_objDailyMissionWord);
            // The letter row has a Text component, and the grid sits beside it under the
            // DailyMissionWord banner.
            top.i_objDailyMissionWord.i_objLetterText = B.Prefab("Text_Letter");
            top.i_objDailyMissionWord.i_objLetterText.AddComponent<Text>();
            top.i_objCompleteDailyMission = Banner<CompleteDailyMission>(canvas);
            top.i_objCompleteSubMission = Banner<CompleteSubMission>(canvas);
            top.i_objCompleteMissionSet = Banner<CompleteMissionSet>(canvas);
            top.i_objCompleteSubAchievement = Banner<CompleteSubAchievement>(canvas);
            top.i_objCompleteWeeklyEvent = Banner<CompleteWeeklyEvent>(canvas);
            top.i_objReceiveReward = Banner<ReceiveReward>(canvas);
            top.i_objWeeklyRankingReward = Banner<WeeklyRankingReward>(canvas);

            WeeklyEvent weekly = B.Add<WeeklyEvent>("WeeklyEvent", canvas);
            B.Btn("Button_Close", weekly, weekly, "OnClick_Close");
            DailyChallengePopup daily = B.Add<DailyChallengePopup>("DailyChallengePopup", canvas);
            DailyInfo(daily.transform);
            B.Btn("Button_Close", daily, daily, "OnClick_Close");
            VehiclePopup vehicle = B.Add<VehiclePopup>("VehiclePopup", canvas);
            B.Btn("Button_Purchase", vehicle, vehicle, "OnClick_Purchase");
            B.Btn("Button_Close", vehicle, vehicle, "OnClick_Close");
            Country country = B.Add<Country>("Country", canvas, false);
            B.Btn("Button_Close", country, country, "OnClick_Close");
            CountryList list = country.i_objCountryList = B.Add<CountryList>("CountryList", country);
            list.i_objCountryListPanel = B.Add<VScrollPanelManager>("Panel", list);
            GameObject row = list.i_objCountryItem = B.Prefab("CountryItem");
            B.Btn("Button_Country", row, row.AddComponent<CountryItem>(), "OnClick");
            // The more-games panel is stored on the lobby manager, not on PopupManager, and its
            // close button names that panel's OnClick_Close.
            lobby.m_moreGame = B.Add<Tangent_MoreGameManager>("MoreGame", canvas, false);
            B.Btn("Button_Close", lobby.m_moreGame, lobby.m_moreGame, "OnClick_Close");
        }

        /// <summary>The height at which a top banner waits, above the screen.</summary>
        public const float AboveScreen = 1000f;

        /// <summary>
        /// The "Tap to Continue" label is given the tap button, whose target is the popup itself.
        /// </summary>
        static void Tap(Component popup) => B.Txt("Text", B.Btn("Button_Tap", popup, popup, "OnClick_Tap"), "Tap to Continue");

        static T Banner<T>(Transform canvas) where T : TopNotification
        {
            // Each banner is named after its type, so no two of the nine banner types get the same
            // name.
            T banner = B.Add<T>(typeof(T).Name, canvas, false);
            banner.i_fTop_Y = AboveScreen;
            banner.i_fMoveTime = 0.3f;
            banner.i_fWaitTime = 1.5f;
            return banner;
        }

        /// <summary>The daily word, its reward and the five days' rewards (CurrentDailyMissionInfo, DailyRewardList).</summary>
        static void DailyInfo(Transform parent)
        {
            B.Add<CurrentDailyMissionInfo>("CurrentDailyMissionInfo", parent);
            DailyRewardList days = B.Add<DailyRewardList>("DailyRewardList", parent);
            // Days are numbered from 1, giving Day1 to Day5. Because DailyInfo runs for both the
            // quest tab and DailyChallengePopup, each gets its own five items.
            for (int i = 1; i <= 5; i++) B.Add<DailyRewardItem>("Day" + i, days);
        }

        /// <summary>The store: tab 0 boosts, tab 1 coins and peanuts (STORE_TAB_INAPP), tab 2 upgrades, tab 3 free coins.</summary>
        static Store BuildStore(Transform canvas)
        {
            // Tabs are created in index order 0 to 3, so each tab's position in i_listTabWindow
            // equals the index its button passes to OpenTab.
            Store store = B.Add<Store>("Store", canvas);
            B.Btn("Button_Close", store, store, "OnClick_Close");
            TabBooster boost = Tab<TabBooster>(store, "Tab_Boosts", 0);
            // The boosts tab holds three regular lists, one for each row kind: single-use, dog toy
            // and upgrade.
            boost.i_objUseItemProductList = RegularList(boost, ProductRow<SingleUseProductItem>("ProductItem_SingleUse"));
            boost.i_objDogtoyProductList = RegularList(boost, DogtoyRow());
            boost.i_objUpgradeProductList = RegularList(boost, UpgradeRow());
            TabAsset asset = Tab<TabAsset>(store, "Tab_Store", 1);
            asset.i_objEventProductList = EventList(asset);
            asset.i_objRegularProductList = RegularList(asset, StoreRow());
            // The refund button's target is s_ui, which BuildMain sets before calling BuildPopups.
            asset.i_objRefund = B.Btn("Button_Refund", asset, s_ui, "OnClick_InAppStoreRefundInfo").gameObject;
            TabUpgrade upgrade = Tab<TabUpgrade>(store, "Tab_Upgrade", 2);
            upgrade.i_objEventProductList = EventList(upgrade);
            upgrade.i_objRegularProductList = RegularList(upgrade, UpgradeRow());
            TabFreeCoin free = Tab<TabFreeCoin>(store, "Tab_FreeCoin", 3);
            free.i_objEarnCoinList = B.Add<EarnCoinList>("EarnCoinList", free);
            GameObject earn = free.i_objEarnCoinList.i_objItemSource = B.Prefab("EarnCoinItem");
            B.Btn("Button_Get", earn, earn.AddComponent<EarnCoinItem>(), "OnClick");
            return store;
        }

        /// <summary>A tab window of a TabManager, with its tab button (which opens tab index).</summary>
        static T Tab<T>(TabManager manager, string button, int index) where T : TabWindow
        {
            T tab = B.Add<T>(typeof(T).Name, manager);
            // The tab button is given manager, OpenTab and index, and a TabButton is added to that
            // same button object.
            tab.i_objTabButton = B.Btn(button, manager, manager, "OpenTab", index).gameObject.AddComponent<TabButton>();
            // The list is created only for the first tab of a manager; later tabs append to it, so
            // the list order follows the order of the Tab calls.
            manager.i_listTabWindow ??= new System.Collections.Generic.List<TabWindow>();
            manager.i_listTabWindow.Add(tab);
            return tab;
        }

        static RegularProductList RegularList(Component parent, GameObject row)
        {
            RegularProductList list = B.Add<RegularProductList>("RegularProductList_" + row.name, parent);
            list.i_objSource_ProductItem = row;
            return list;
        }

        static EventProductList EventList(Component parent)
        {
            EventProductList list = B.Add<EventProductList>("EventProductList", parent);
            // The event row gets three package items, Package0 to Package2, listed in
            // i_listPackageItem in that order.
            GameObject row = list.i_objSource_EventProductItem = ProductRow<EventProductItem>("ProductItem_Event");
            EventProductItem item = row.GetComponent<EventProductItem>();
            item.i_listPackageItem = new System.Collections.Generic.List<EventProductPackageItem>();
            for (int i = 0; i < 3; i++) item.i_listPackageItem.Add(B.Add<EventProductPackageItem>("Package" + i, row));
            return list;
        }

        /// <summary>A store row prefab with its purchase button.</summary>
        static GameObject ProductRow<T>(string name) where T : ProductItem
        {
            GameObject row = B.Prefab(name);
            // The purchase button's target is the row's own T component.
            B.Btn("Button_Purchase", row, row.AddComponent<T>(), "OnClick_Purchase");
            return row;
        }

        static GameObject StoreRow() => ProductRow<StoreProductItem>("ProductItem_Store");

        static GameObject UpgradeRow()
        {
            GameObject row = ProductRow<UpgradeProductItem>("ProductItem_Upgrade");
            UpgradeProductItem item = row.GetComponent<UpgradeProductItem>();
            // At this point the only Button in the row is Button_Purchase from ProductRow, so that
            // is what i_btnPurchase receives.
            item.i_btnPurchase = row.GetComponentInChildren<Button>();
            item.i_tfmGageHolder = B.Go("Gage", row).transform;
            // The gauge segments are numbered from 1, giving Gage1 to Gage6.
            for (int i = 1; i <= 6; i++) B.Go("Gage" + i, item.i_tfmGageHolder);
            return row;
        }

        static GameObject DogtoyRow()
        {
            GameObject row = ProductRow<DogtoyProductItem>("ProductItem_Dogtoy");
            DogtoyProductItem item = row.GetComponent<DogtoyProductItem>();
            // The lookup runs before Button_Select is created, so i_btnBuy receives the object of
            // Button_Purchase.
            item.i_btnBuy = row.GetComponentInChildren<Button>().gameObject;
            item.i_btnSelect = B.Btn("Button_Select", row, item, "OnClick_Select").gameObject;
            // Equipped is a plain object holding an "Equip" label, and it is stored in i_btnEquip.
            item.i_btnEquip = B.Go("Equipped", row);
            B.Txt("Text", item.i_btnEquip, "Equip");
            return row;
        }
    }
}
