// Scene "Main": the game canvas: the running HUD (with the touch area the runner's input listens to),
// continue, pause, the resume countdown and the result screen.
using tangent.tomrun.ui.common;
using tangent.tomrun.ui.game;
using tangent.tomrun.ui.game.countdown;
using tangent.tomrun.ui.game.pause;
using tangent.tomrun.ui.game.result;
using tangent.tomrun.ui.game.running;
using tangent.tomrun.ui.popup;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>Builds Canvas_Game for game; returns the touch area of the run.</summary>
        static EventTrigger BuildGameUI(GameUIManager game)
        {
            // Each chained assignment stores the new object in the manager's field and also keeps
            // it in a local for the calls below, so the field and the later arguments refer to the
            // same instance.
            GameObject canvas = game.i_cvsGame = B.Go("Canvas_Game", null);
            Running running = game.i_objRunningUI = B.Add<Running>("Running", canvas);
            GameObject hud = running.i_objRunningUI = B.Go("RunningUI", running, false);
            // This EventTrigger is the method's return value. BuildMain assigns it to the runner's
            // TomInGameInputManager.i_eventTrigger, so the runner's input listens on this panel
            // and not on the canvas.
            EventTrigger touch = B.Add<EventTrigger>("Panel_Input", hud);
            B.Btn("Button_Pause", hud, running, "OnClick_Pause");
            running.i_objInputBlockForCountdown = B.Go("InputBlock", hud);
            running.i_txtScore = B.Txt("Text_Score", hud);
            // The casts to RectTransform require each text's transform to be a RectTransform.
            // Otherwise the cast throws InvalidCastException and the rest of the canvas is not
            // built.
            running.i_rtfmScore = (RectTransform)running.i_txtScore.transform;
            running.i_txtCoin = B.Txt("Text_Coin", hud);
            running.i_rtfmCoin = (RectTransform)running.i_txtCoin.transform;
            running.i_txtScoreMultiplier = B.Txt("Text_ScoreMultiplier", hud);
            running.i_rtfmScoreMultiplier = (RectTransform)running.i_txtScoreMultiplier.transform;
            running.i_txtWeeklyEventItemCount = B.Txt("Text_WeeklyEventItemCount", hud);
            running.i_objGoldPocketTap = B.Go("GoldPocketTap", hud, false);
            B.Txt("Text", running.i_objGoldPocketTap, "Tap!");
            B.Add<HighScore>("HighScore", hud);
            B.Add<FriendHPGauge>("FriendHPGauge", hud);
            InGameItemList items = running.i_objInGameItemList = B.Add<InGameItemList>("InGameItemList", hud);
            items.i_tfmGrid = B.Go("Grid", items).transform;
            // The slot count is fixed at six, giving InGameItem0 to InGameItem5, and each slot's
            // gauge Image is stored in its i_imgGauge.
            for (int i = 0; i < 6; i++)
            {
                InGameItem slot = B.Add<InGameItem>("InGameItem" + i, items.i_tfmGrid, false);
                slot.i_imgGauge = B.Add<Image>("Gauge", B.Go("GaugeHolder", slot));
            }
            StartingPointItemList boosts = running.i_objStartingPointItemList = B.Add<StartingPointItemList>("StartingPointItemList", hud);
            boosts.i_tfmGrid = B.Add<GridLayoutGroup>("Grid", boosts).transform;
            // The starting-point row is kept in boosts.i_objItem instead of being given the grid.
            // Its Use button is given the row's own StartingPointItem as target.
            GameObject boost = boosts.i_objItem = B.Prefab("StartingPointItem");
            StartingPointItem item = boost.AddComponent<StartingPointItem>();
            item.i_btnUse = B.Btn("Button_Use", boost, item, "OnClick_Use");
            BoosterGauge gauge = running.i_objBoosterGauge = B.Add<BoosterGauge>("BoosterGauge", hud);
            // All three gauge fields share one array instance, so writing an element through any
            // of them changes what the other two see. The four values rise from 0 to 1 in roughly
            // equal thirds.
            gauge.i_afAngle_ScoreBoosterGaugeBar = gauge.i_afAngle_MegaHeadStartGaugeBar = gauge.i_afAngle_RideTimeBoosterGaugeBar = new[] { 0f, 0.34f, 0.67f, 1f };

            Continue cont = game.i_objContinue = B.Add<Continue>("Continue", canvas);
            // SaveMe is the only Continue button kept in a field (i_btnContinue). Blank and
            // RewardAd are given the Continue component and their method names but are not stored.
            cont.i_btnContinue = B.Btn("Button_SaveMe", cont, cont, "OnClick_SaveMe");
            B.Btn("Button_Blank", cont, cont, "OnClick_Blank");
            B.Btn("Button_RewardAd", cont, cont, "OnClick_AdRewardVideo");

            Pause pause = game.i_objPauseUI = B.Add<Pause>("Pause", canvas);
            GameObject pauseUI = pause.i_objPauseUI = B.Go("PauseUI", pause, false);
            B.Txt("Text_Word", pauseUI, "Challenge");
            pause.i_txtTitle = B.Txt("Text_Title", pauseUI);
            pause.i_txtResume = B.Txt("Text_Resume", pauseUI);
            B.Btn("Button_Resume", pauseUI, pause, "OnClick_Resume");
            B.Btn("Button_Home", pauseUI, pause, "OnClick_Home");
            B.Add<MissionGauge>("MissionGauge", pauseUI);
            // This reuses the sub-mission builder from Lobby.cs, so the pause screen and the
            // reward quest tab each get their own three-row mission list.
            MissionList(pauseUI.transform);

            Countdown countdown = game.i_objCountdown = B.Add<Countdown>("Countdown", canvas);
            // The digit sprites are listed in order, so index 0 holds the sprite named "1" and
            // index 2 the one named "3".
            countdown.i_asprDigit = new[] { new Sprite { name = "1" }, new Sprite { name = "2" }, new Sprite { name = "3" } };

            Result result = game.i_objResultUI = B.Add<Result>("Result", canvas);
            GameObject resultUI = result.i_objResultUI = B.Go("ResultUI", result, false);
            result.i_objResultCharacterModelUI = B.Add<ResultCharacterModel>("CharacterModel", resultUI);
            result.i_objScore = B.Add<Score>("Score", resultUI);
            result.i_txtTitle = B.Txt("Text_Title", resultUI);
            result.i_txtPlay = B.Txt("Text_Play", resultUI);
            result.i_txtADS = B.Txt("Text_ADS", resultUI);
            result.i_txtAdCount = B.Txt("Text_AdCount", resultUI);
            result.i_imgAd = B.Add<Image>("Image_Ad", resultUI);
            Ranking ranking = result.i_objRanking = B.Add<Ranking>("Ranking", resultUI);
            // Weekly and Friend share this ToggleGroup, so at most one of the two ranking toggles
            // is on at a time.
            ranking.i_objToggleGroup = B.Add<ToggleGroup>("ToggleGroup", ranking);
            (ranking.i_objToggle_Weekly = B.Add<Toggle>("Toggle_Weekly", ranking)).group = ranking.i_objToggleGroup;
            (ranking.i_objToggle_Friend = B.Add<Toggle>("Toggle_Friend", ranking)).group = ranking.i_objToggleGroup;
            B.Btn("Button_Home", resultUI, result, "OnClick_Home");
            B.Btn("Button_Play", resultUI, result, "OnClick_Play");
            B.Btn("Button_RewardAd", resultUI, result, "OnClick_AdRewardVideo");
            // s_character is read here and set in BuildLobby. BuildMain calls BuildLobby before
            // BuildGameUI, so this argument is the built CharacterSetting rather than null.
            B.Btn("Button_Me", resultUI, result, "OnClick_Me", s_character);
            // This lookup needs s_popup to already carry a PopupManager with i_objStore set.
            // BuildPopups does both, and BuildMain runs it before this method.
            tangent.tomrun.ui.lobby.store.Store store = s_popup.GetComponent<PopupManager>().i_objStore;
            // Button_Shop and Button_Store are given the same Store instance, which the lobby menu
            // also uses.
            B.Btn("Button_Shop", resultUI, result, "OnClick_Shop", store);
            B.Btn("Button_Store", resultUI, result, "OnClick_Store", store);
            return touch;
        }
    }
}
