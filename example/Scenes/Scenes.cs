// The scenes that the code loads, built as the scene files would have held them: the first scene
// (the permission check), Loading, Main and Restart. Every builder runs with autoFill, so inspector
// fields left unset get a blank child (or the scene's one component of that type).
using tangent.tomrun.data;
using tangent.tomrun.loading;
using tangent.tomrun.sound;
using tangent.tomrun.ui;
using tangent.tomrun.ui.popup;
using tangent.tomrun.ui.sprite;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Name under which BuildFirst is registered; the first scene also holds an object of this
        /// same name that carries the CheckPermission component.
        /// </summary>
        public const string First = "CheckPermission";

        /// <summary>Resets the engine stand-in (PlayerPrefs at prefsPath) and registers every scene.</summary>
        public static void Start(string prefsPath = null)
        {
            Engine.Reset(prefsPath);
            Engine.RegisterScene(First, BuildFirst, true);
            Engine.RegisterScene("Loading", BuildLoading, true);
            Engine.RegisterScene("Main", BuildMain, true);
            // The Restart scene has no builder method of its own: it is a single object named
            // Restart with only the Restart component.
            Engine.RegisterScene("Restart", () => B.Go("Restart", null).AddComponent<Restart>(), true);
        }

        static void BuildFirst()
        {
            GameObject canvas = B.Go("Canvas", null);
            var popup = B.Go("PermissionPopup", canvas.transform, false).AddComponent<PermissionPopup>();
            // The popup keeps the buttons' GameObjects, not their Button components, in
            // i_objButtonType_OK and i_objButtonType_Quit.
            popup.i_objButtonType_OK = B.Btn("Button_OK", popup, popup, "OnClick_OK").gameObject;
            popup.i_objButtonType_Quit = B.Btn("Button_Quit", popup, popup, "OnClick_OK").gameObject;
            // CheckPermission reaches the popup through permissionPopup, which is set here once
            // both objects exist.
            B.Go("CheckPermission", null).AddComponent<CheckPermission>().permissionPopup = popup;
            // Unity UI delivers clicks only when the scene has an EventSystem, so BuildFirst and
            // BuildLoading each add one for their buttons.
            B.Go("EventSystem", null, true, typeof(EventSystem));
        }

        static void BuildLoading()
        {
            // SharedData, GameCenterManager and the sprite holders keep their first instance alive themselves
            // (DontDestroyOnLoad in Awake), so they outlive Global, which Restart destroys.
            B.Go("SharedData", null, true, typeof(SharedData));
            B.Go("GameCenterManager", null, true, typeof(GameCenterManager));
            B.Add<FlagSprite>("FlagSprite", null).i_asprFlag = CountryFlags();
            B.Add<UISprite>("UISprite", null).i_asprSubAchievement = new[] { new Sprite(), new Sprite(), new Sprite() };
            // Global gathers BackButtonHandler, PlayerPrefsSaveManager, SoundManager and the two
            // ad components on one object, so destroying Global removes all of them at once.
            GameObject global = B.Go("Global", null, true, typeof(BackButtonHandler), typeof(PlayerPrefsSaveManager),
                typeof(SoundManager), typeof(AdRewardVideo), typeof(AdInterstitial));
            // Made as a child of Global, so it goes away together with Global; Loading gets both
            // of them through the fields set below.
            GameObject hidden = B.Go("HiddenObjectContainer", global.transform, false);

            GameObject loadingObj = B.Go("Loading", null, true, typeof(LoadData), typeof(LocalizeInitializer));
            Loading loading = loadingObj.AddComponent<Loading>();
            loading.i_objGlobal = global;
            loading.i_objHiddenObjectContainer = hidden;

            GameObject canvas = B.Go("Canvas", null);
            B.Txt("Text_Copyright", canvas, "(c) the publisher");
            Logo logo = B.Add<Logo>("Logo", canvas);
            logo.i_objLoading = loading;
            // The chained assignment stores LoadingUI in the field and also keeps it as the parent
            // for the tip text, the loading image, the slider and the version text.
            GameObject ui = loading.i_objLoadingUI = B.Go("LoadingUI", canvas);
            loading.i_objLoadingText = B.Txt("Text_Tip", ui).gameObject;
            loading.objImage_LOADING = B.Go("Image_LOADING", ui, true, typeof(Image));
            // Text_Loading sits under Image_LOADING, so hiding or showing that image hides or
            // shows this text with it.
            B.Txt("Text_Loading", loading.objImage_LOADING, "Tying Shoelaces...");
            loading.sliderLoading = B.Add<Slider>("Slider_Loading", ui);
            loading.i_txtVersion = B.Txt("Text_Version", ui);

            // Each popup is assigned to its Loading field in the same statement that creates it,
            // and its buttons are made right after.
            ExitPopup exit = loading.m_exitPopup = B.Add<ExitPopup>("ExitPopup", canvas, false);
            B.Btn("Button_OK", exit, exit, "OnClick_OK");
            B.Btn("Button_Cancel", exit, exit, "OnClick_Close");
            TermsOfUser terms = loading.m_TermsOfUser = B.Add<TermsOfUser>("TermsOfUser", canvas, false);
            B.Btn("Button_Back", terms, terms, "OnClick_BackButton");
            B.Btn("Button_FirstAgree", terms, terms, "OnClick_FirstAgree");
            B.Btn("Button_SecondAgree", terms, terms, "OnClick_SecondAgree");
            GDPR gdpr = loading.m_GDPR = B.Add<GDPR>("GDPR", canvas, false);
            // Loading is passed as details, so the GDPR popup also gets its Details button;
            // passing null here would leave that button out.
            GDPRButtons(gdpr, loading);
            Tangent_MoreGameManager more = loading.m_moreGame = B.Add<Tangent_MoreGameManager>("MoreGame", canvas, false);
            B.Btn("Button_Close", more, more, "OnClick_Close");
            B.Go("EventSystem", null, true, typeof(EventSystem));
        }

        static void GDPRButtons(GDPR gdpr, Loading details)
        {
            B.Btn("Button_OK", gdpr, gdpr, "OnClick_OK");
            B.Btn("Button_Cancel", gdpr, gdpr, "OnClick_Cancel");
            // Button_Close uses the same handler as Button_Cancel, and its GameObject is also kept
            // in i_objButtonClose.
            gdpr.i_objButtonClose = B.Btn("Button_Close", gdpr, gdpr, "OnClick_Cancel").gameObject;
            // With a null details no Details button is made; otherwise the Loading, not the GDPR,
            // is given for OnClick_ShowGDPRDetails.
            if (details != null) B.Btn("Button_Details", gdpr, details, "OnClick_ShowGDPRDetails");
        }

        /// <summary>A blank flag sprite for each country code of the country table.</summary>
        static Sprite[] CountryFlags()
        {
            var table = new CSV2Class<DisplayStringCSV>();
            // Resources.Load gives null for a missing asset, so a missing or misnamed table fails
            // here with a NullReferenceException before any flag is made.
            table.Load(((TextAsset)Resources.Load("StringData/110851459")).text);
            // One sprite per table row, in row order, each named after that row's ID, so the array
            // length equals the row count.
            return table.All.ConvertAll(row => new Sprite { name = row.ID }).ToArray();
        }
    }
}
