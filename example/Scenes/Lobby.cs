// Scene "Main": the lobby canvas: the main view (start panel, top info, level, rides, quest gauge,
// weekly hunt, menu buttons), the settings, the character setting tabs and the reward (quest) panel.
using tangent.tomrun.ui.common;
using tangent.tomrun.ui.lobby;
using tangent.tomrun.ui.lobby.character_setting;
using tangent.tomrun.ui.lobby.main;
using tangent.tomrun.ui.lobby.reward;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Set in BuildLobby and read by BuildGameUI for the result screen's Button_Me, so
        /// BuildLobby must run first.
        /// </summary>
        static CharacterSetting s_character;

        /// <summary>
        /// Reads s_popup and its PopupManager, so BuildPopups must have run. The vehicle, weekly,
        /// daily challenge and country popups are looked up inside the popup canvas rather than
        /// passed in.
        /// </summary>
        static void BuildLobby(LobbyUIManager lobby)
        {
            // Fetched once and used below for both lobby.i_objStore and the menu's Store button,
            // so both refer to the single Store built by BuildStore.
            PopupManager pm = s_popup.GetComponent<PopupManager>();
            GameObject canvas = lobby.i_cvsLobby = B.Go("Canvas_Lobby", null);
            GameObject main = lobby.i_objMain = B.Go("Main", canvas);
            LobbyMain lobbyMain = main.AddComponent<LobbyMain>();
            // Panel_Start is given an EventTrigger type and its transform is cast to
            // RectTransform. The cast throws if the transform is not a RectTransform.
            lobbyMain.i_rtfmPanelStart = (RectTransform)B.Go("Panel_Start", main, true, typeof(EventTrigger)).transform;
            lobbyMain.i_objUITestLayer = B.Add<UITestLayer>("UITestLayer", main, false);

            UITopInfo info = B.Add<UITopInfo>("TopInfo", main);
            // Each text is given the Button returned for Dia or Coin. The Dia button and
            // Button_Plus both name OnClick_InApp, while Coin names OnClick_Boosts.
            info.i_txtDia = B.Txt("Text_Dia", B.Btn("Dia", info, info, "OnClick_InApp"));
            info.i_txtCoin = B.Txt("Text_Coin", B.Btn("Coin", info, info, "OnClick_Boosts"));
            info.i_btnPlus = B.Btn("Button_Plus", info, info, "OnClick_InApp");
            B.Add<Level>("Level", main);
            // GetComponentInChildren with true also searches inactive objects, so the VehiclePopup
            // is found whether or not it is active when the lobby is built.
            B.Btn("Button_Vehicle", B.Add<Vehicle>("Vehicle", main), s_popup.GetComponentInChildren<VehiclePopup>(true), "Open");
            B.Add<QuestGauge>("QuestGauge", main);
            B.Btn("Button_WeeklyHunt", B.Add<WeeklyHunt>("WeeklyHunt", main), s_popup.GetComponentInChildren<WeeklyEvent>(true), "Open");
            Menu menu = B.Add<Menu>("Menu", main);
            // These three values are the same fixed numbers for every build; nothing below reads
            // or changes them.
            menu.i_fShrinkSize = 100f;
            menu.i_fExpandSize = 400f;
            menu.i_fTargetTime = 0.3f;
            B.Btn("Button_Menu", menu, menu, "OnClick");

            // The settings panel is built before its menu button so that the button's target
            // argument is the finished Setting and not null.
            lobby.i_objSetting = BuildSetting(canvas.transform);
            B.Btn("Button_Setting", menu, lobby.i_objSetting, "Open");
            // One CharacterSetting is stored in both lobby.i_objCharacterSetting and s_character,
            // so the lobby and the result screen's Button_Me share it.
            lobby.i_objCharacterSetting = s_character = BuildCharacterSetting(canvas.transform);
            B.Btn("Button_Character", menu, s_character, "Open", false);
            // The reward panel has a single tab at index 0. It holds the quest missions and the
            // daily info, and menu's Button_Reward names its Open.
            Reward reward = B.Add<Reward>("Reward", canvas, false);
            TabQuest quest = Tab<TabQuest>(reward, "Tab_Quest", 0);
            MissionList(quest.transform);
            DailyInfo(quest.transform);
            B.Btn("Button_Close", reward, reward, "OnClick_Close");
            B.Btn("Button_Reward", menu, reward, "Open", false);
            lobby.i_objStore = pm.i_objStore;
            B.Btn("Button_Store", menu, pm.i_objStore, "Open", false);
            B.Btn("Button_DailyChallenge", menu, s_popup.GetComponentInChildren<DailyChallengePopup>(true), "Open");
            // The ad image and the ad count are given the free button itself, and both are also
            // stored on the lobby manager for later updates.
            Button free = B.Btn("Button_Free", menu, lobby, "OnClick_AdRewardVideo");
            lobby.i_imgAd = B.Add<Image>("Image_Ad", free);
            lobby.i_txtAdCount = B.Txt("Text_AdCount", free);
            B.Btn("Button_MoreGame", menu, lobby, "OnClick_MoreGameOpen");
        }

        /// <summary>The three sub-missions of the current set, each with its skip button (SubMissionList).</summary>
        static void MissionList(Transform parent)
        {
            // The mission and multiplier texts are given parent, not list, so they sit beside the
            // list instead of inside it.
            SubMissionList list = B.Add<SubMissionList>("SubMissionList", parent);
            list.i_txtMission = B.Txt("Text_Mission", parent);
            list.i_txtScoreMultiplier = B.Txt("Text_ScoreMultiplier", parent);
            // Three rows, SubMission0 to SubMission2, each with a back-reference to the list.
            for (int i = 0; i < 3; i++)
            {
                SubMissionItem item = B.Add<SubMissionItem>("SubMission" + i, list);
                item.m_SubMissionList = list;
                item.i_btnSkipCoin = B.Btn("Button_SkipCoin", item, item, "OnClick_Purchase").gameObject;
                // Both skip buttons name the same OnClick_Purchase on the same row, so the method
                // itself cannot tell from its target which button was pressed.
                item.i_btnSkipAD = B.Btn("Button_SkipAD", item, item, "OnClick_Purchase").gameObject;
            }
        }

        static Setting BuildSetting(Transform canvas)
        {
            Setting setting = B.Add<Setting>("Setting", canvas);
            B.Btn("Button_Close", setting, setting, "OnClick_Close");
            // Each Check object is given its sound button rather than the panel, and is kept in a
            // field so Setting can reach it for the BGM and effect buttons.
            setting.i_objBGMCheck = B.Go("Check", B.Btn("Button_BGM", setting, setting, "OnClick_BGMSound"));
            setting.i_objEffectCheck = B.Go("Check", B.Btn("Button_Effect", setting, setting, "OnClick_EffectSound"));
            B.Btn("Image_Language", setting, setting, "OnClick_Language");
            B.Btn("Button_Save", setting, setting, "OnClick_CloudSave");
            B.Btn("Button_Load", setting, setting, "OnClick_CloudLoad");
            B.Btn("Button_Facebook", setting, setting, "OnClick_FacebookPage");
            // Google, GDPR and Refund keep their GameObjects rather than Button components, so
            // Setting refers to the whole button object.
            setting.i_objGoogleButton = B.Btn("Button_Google", setting, setting, "OnClick_Google").gameObject;
            B.Btn("Button_Suppot", setting, setting, "OnClick_Suppot");
            B.Btn("Button_CheckProcess", setting, setting, "OnClick_CheckProcess");
            setting.i_objGDPRButton = B.Btn("Button_GDPR", setting, setting, "OnClick_GDPR").gameObject;
            setting.i_objRefund = B.Btn("Button_Refund", setting, setting, "OnClick_Refund").gameObject;
            // The Country popup is created in BuildPopups with an extra false argument.
            // GetComponentInChildren(true) includes inactive objects, so it is found either way.
            B.Btn("Button_Country", setting, s_popup.GetComponentInChildren<Country>(true), "Open");
            setting.i_txtVersion = B.Txt("Text_ver", setting);
            setting.i_txtUserID = B.Txt("Text_UserID_Value", setting);
            B.Txt("Text_UserID", setting, "User ID");
            setting.i_txtLanguage = B.Txt("Text_Language", setting);
            B.Txt("Text_LanguageName", setting);
            // The language popup is nested in the settings panel. Its LanguageItem row is given
            // its own LanguageItem component as the target of OnClick_Select.
            SelectLanguagePopup language = setting.m_Language = B.Add<SelectLanguagePopup>("SelectLanguagePopup", setting);
            B.Btn("Button_Close", language, language, "OnClick_Close");
            language.i_objLanguageItem = B.Prefab("LanguageItem");
            B.Btn("Button_Language", language.i_objLanguageItem, language.i_objLanguageItem.AddComponent<LanguageItem>(), "OnClick_Select");
            setting.m_GDPR = B.Add<GDPR>("GDPR", setting, false);
            GDPRButtons(setting.m_GDPR, null);
            return setting;
        }

        /// <summary>Tabs: 0 character and costume, 1 wing, 2 vehicle and options, 3 awards (achievements).</summary>
        static CharacterSetting BuildCharacterSetting(Transform canvas)
        {
            // Tabs are added in order 0 to 3, so each tab's position in i_listTabWindow matches
            // the index its tab button passes to OpenTab.
            CharacterSetting cs = B.Add<CharacterSetting>("CharacterSetting", canvas);
            B.Btn("Button_Close", cs, cs, "OnClick_Close");

            TabSelectCharacter character = Tab<TabSelectCharacter>(cs, "Tab_Character", 0);
            MainCharacterList characters = character.i_objMainCharacterList = B.Add<MainCharacterList>("MainCharacterList", character);
            // The rows of the character list are given the tab (character), not the list, as the
            // owner of OnChange_Character.
            characters.i_objMainCharacterItem = ToggleRow<MainCharacterItem>("MainCharacterItem", characters, character, "OnChange_Character");
            character.i_objCostumeList = B.Add<PanelManager_Select>("CostumeList", character);
            character.i_objCostumeItem = SelectItem("CostumeItem");
            character.i_btnSelect = B.Btn("Button_Select", character, character, "OnClick_Select");
            character.i_txtSelect = B.Txt("Text", character.i_btnSelect);
            // Select, Buy and BuyLock all name OnClick_Select on the same tab, so one method
            // serves all three buttons.
            character.i_btnBuy = B.Btn("Button_Buy", character, character, "OnClick_Select", null, false);
            character.i_btnBuyLock = B.Btn("Button_BuyLock", character, character, "OnClick_Select", null, false);
            ToggleGroup skins = B.Add<ToggleGroup>("Skins", character);
            // i_trfSkinHolder and i_skinToggles go through the reflection helper Set. If a name
            // string does not match a field exactly, GetField returns null and SetValue throws
            // NullReferenceException.
            Set(character, "i_trfSkinHolder", skins.transform);
            var toggles = new Toggle[3];
            // Toggle_Skin0 to Toggle_Skin2 each pass their own index i with
            // OnChange_DisplayCostume. A Toggle is added on the same object and joined to skins,
            // so only one skin toggle can be on.
            for (int i = 0; i < toggles.Length; i++) (toggles[i] = B.Btn("Toggle_Skin" + i, skins, character, "OnChange_DisplayCostume", i).gameObject.AddComponent<Toggle>()).group = skins;
            Set(character, "i_skinToggles", toggles);

            TabSelectWing wing = Tab<TabSelectWing>(cs, "Tab_Wing", 1);
            wing.i_wingList = B.Add<WingList>("WingList", wing);
            // The wing rows are given the WingList as their list and the wing tab as the owner of
            // OnChange_Wing.
            wing.i_wingList.i_objWingToggleItem = ToggleRow<WingToggleItem>("WingToggleItem", wing.i_wingList, wing, "OnChange_Wing");
            wing.i_wingManager = B.Add<PanelManager_Select>("WingManager", wing);
            wing.i_objWingItem = SelectItem("WingItem");
            wing.i_btnBuy = B.Btn("Button_Buy", wing, wing, "OnClick_Select");
            wing.i_btnSelect = B.Btn("Button_Select", wing, wing, "OnClick_Select");
            wing.i_txtSelect = B.Txt("Text", wing.i_btnSelect);

            TabSelectVehicle vehicle = Tab<TabSelectVehicle>(cs, "Tab_Vehicle", 2);
            HScrollPanelManager_CenterSelect list = vehicle.i_objVehicleList = B.Add<HScrollPanelManager_CenterSelect>("VehicleList", vehicle);
            ScrollRect scroll = list.i_objScrollRect = B.Add<ScrollRect>("Clip", list);
            // Turning off vertical scrolling leaves the clip scrolling only sideways.
            scroll.vertical = false;
            list.i_rtfmClip = (RectTransform)scroll.transform;
            list.i_rtfmClip.sizeDelta = new Vector2(600f, 400f);
            list.i_objGrid = B.Add<GridLayoutGroup>("Grid", scroll);
            // The grid's RectTransform is both the ScrollRect content and the list's item holder.
            // Scrolling therefore moves the same transform the list keeps as i_rtfmItemHolder.
            list.i_rtfmItemHolder = scroll.content = (RectTransform)list.i_objGrid.transform;
            // OnScrollRectMoved runs on every scroll position change. OnScrollBegin and
            // OnScrollEnd come from drag events on an EventTrigger added to the clip's own object.
            scroll.onValueChanged.AddListener(list.OnScrollRectMoved);
            EventTrigger drag = scroll.gameObject.AddComponent<EventTrigger>();
            Entry(drag, EventTriggerType.BeginDrag, list.OnScrollBegin);
            Entry(drag, EventTriggerType.EndDrag, list.OnScrollEnd);
            vehicle.i_objVehicleItem = SelectItem("VehicleItem");
            vehicle.i_btnSelect = B.Btn("Button_Select", vehicle, vehicle, "OnClick_Select");
            vehicle.i_objOptionList = B.Add<VehicleOptionList>("OptionList", vehicle);
            // Three option buttons pass indices 0 to 2 with OnBtnOptionClick on the
            // VehicleOptionList.
            for (int i = 0; i < 3; i++) B.Btn("Button_Option" + i, vehicle.i_objOptionList, vehicle.i_objOptionList, "OnBtnOptionClick", i);

            var awards = Tab<tangent.tomrun.ui.lobby.character_setting.TabAchievement>(cs, "Tab_Awards", 3);
            AchievementList achievements = B.Add<AchievementList>("AchievementList", awards);
            GameObject row = achievements.i_objItem = B.Prefab("AchievementItem");
            AchievementItem item = row.AddComponent<AchievementItem>();
            item.i_btnCollect = B.Btn("Button_Collect", row, item, "OnClick_Reward");
            // The row holds exactly three star images, Star0 to Star2, at indices 0 to 2.
            item.i_imgStarOnIcon = new Image[3];
            for (int i = 0; i < 3; i++) item.i_imgStarOnIcon[i] = B.Add<Image>("Star" + i, row);
            return cs;
        }

        /// <summary>A list row prefab whose Toggle is in a group on list (the rows' parent) and, when switched on,
        /// hands the row to owner.method.</summary>
        static GameObject ToggleRow<T>(string name, Component list, Component owner, string method) where T : MonoBehaviour
        {
            GameObject row = B.Prefab(name);
            // The row itself is passed as the extra argument after owner and method.
            B.Listen(row, owner, method, row);
            Toggle toggle = row.AddComponent<Toggle>();
            // AddComponent adds a new ToggleGroup on each call. ToggleRow runs once per list here,
            // so each list ends up with exactly one group shared by its rows.
            toggle.group = list.gameObject.AddComponent<ToggleGroup>();
            // i_objToggle is set by reflection on the row's T component, so T must declare a field
            // with exactly that name.
            Set(row.AddComponent<T>(), "i_objToggle", toggle);
            return row;
        }

        /// <summary>An EventTrigger entry that calls call, as a scene's listener does.</summary>
        static void Entry(EventTrigger trigger, EventTriggerType id, UnityEngine.Events.UnityAction call)
        {
            var entry = new EventTrigger.Entry { eventID = id };
            // The event data passed to the callback is discarded, so call receives no information
            // about the drag.
            entry.callback.AddListener(_ => call());
            trigger.triggers.Add(entry);
        }

        /// <summary>A centre-select item prefab: its rotation controller holds the model holder (GetChild(0)).</summary>
        static GameObject SelectItem(string name)
        {
            GameObject item = B.Prefab(name);
            // The cast requires Rot's transform to be a RectTransform, because that type is stored
            // in i_rtfmRotController.
            RectTransform rot = (RectTransform)B.Go("Rot", item).transform;
            B.Go("Holder", rot);
            item.AddComponent<CenterSelectItem>().i_rtfmRotController = rot;
            return item;
        }

        /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
    }
}
