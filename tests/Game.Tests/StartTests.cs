/*
 * Holds the end-to-end tests. Each starts the program's first scene through Scenes.Start, lets the
 * engine run frames until a condition holds, and drives the UI with Player's text commands,
 * reading back the screen dump that Player.Show returns. The other test classes use ToLobby, Play,
 * TempPrefs and Count through using static. A test that needs saved state across a restart passes
 * the same TempPrefs path to both ToLobby calls, with ApplicationQuit and NewProcess between them.
 * The assertions check the dump, the managers' singletons, PlayerPrefs, and the Engine's records
 * of opened links, quit requests and exceptions.
 */
using Example;
using tangent.tomrun.item;
using tangent.tomrun.ui;
using tangent.tomrun.ui.game;
using UnityEngine;
using Xunit;

// The jobs from the start (example/): each test starts the program's first scene through the same
// scene builders and plays it with the program's own typed input.
public class StartTests : Fresh
{
    // Starts the first scene with a fresh PlayerPrefs file (or the given one) and runs until the lobby is open.
    internal static void ToLobby(string prefs = null)
    {
        // Scenes.Start prepares the new process with the given prefs file before the first scene
        // loads; if the lobby does not open within RunUntil's limit of 30, the test fails with
        // "lobby".
        Scenes.Start(prefs);
        Engine.LoadScene(Scenes.First);
        Assert.True(Engine.RunUntil(InLobby, 30), "lobby");
    }

    internal static string Play(params string[] lines)
    {
        // Each line is one command, such as tap, wait 1, swipe left or click Name#index; the dump
        // is taken only after all of them have run.
        foreach (string line in lines) Player.Do(line);
        return Player.Show();
    }

    /// <summary>
    /// A new GUID file name in the temp folder, so each test that uses it starts from empty saved
    /// data.
    /// </summary>
    internal static string TempPrefs() => System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".json");

    internal static long Count(ITEM_PREDEFINED_ID id) => Inventory.Instance.GetItemCount(id);

    [Fact]
    public void Lobby_ShowsCounts_OpensPanels_BackAsksToExit()
    {
        ToLobby();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 1234);
        // Play with no commands only reads the dump of what is on screen now.
        string lobby = Play();
        Assert.Contains("Text_Coin: 1234", lobby);
        var weekly = tangent.tomrun.data.WeeklyEventManager.Instance;
        Assert.Contains("i_txtCount: " + weekly.ObtainItemCount + "/" + weekly.TargetItemCount, lobby);
        // Open with no argument and Open(1) show different tabs, as the two titles below show.
        var store = tangent.tomrun.ui.popup.PopupManager.Instance.i_objStore; // opened from code, with nothing selected
        store.Open();
        Assert.Contains("i_txtTitle: 道具", Play());
        store.Close();
        store.Open(1);
        Assert.Contains("i_txtTitle: 商店", Play());
        store.Close();
        Assert.Contains("i_txtTitle: 设置", Play("click Button_Setting"));
        Assert.DoesNotContain("i_txtTitle: 设置", Play("click Setting/Button_Close"));
        // In the lobby, back asks whether to quit. After Cancel, back must bring the same popup
        // again, so closing the popup removed no other receiver of the back key.
        Assert.Contains("Text_Contents: 确定要退出游戏吗?", Play("back", "wait 0.1"));
        Assert.Contains("Text_Contents: 确定要退出游戏吗?", Play("click Button_Cancel", "back", "wait 0.1")); // the popup's close pops no other receiver
    }

    [Fact]
    public void Restart_ClearsAndLoadsAgain()
    {
        ToLobby();
        GameObject global = GameObject.Find("Global");
        int costumes = tangent.tomrun.data.CostumeDataManager.Instance.GetCostumeDataByCharacterID(0).Count;
        Play("click Button_Setting");
        Object.FindObjectOfType<tangent.tomrun.ui.popup.Setting>().ReStart(); // reached from the hidden language, GDPR and cloud-load buttons
        // One step loads the Restart scene, the next clears the old Global object and UIManager,
        // and start-up then runs again up to the lobby.
        Engine.Step();
        Assert.Equal("Restart", Engine.ActiveScene);
        Engine.Step();
        Assert.True(global == null && UIManager.Instance == null, "cleared");
        Assert.True(Engine.RunUntil(InLobby, 30), "lobby again");
        Assert.Equal(costumes, tangent.tomrun.data.CostumeDataManager.Instance.GetCostumeDataByCharacterID(0).Count); // replaced, not added to
        Assert.NotNull(tangent.tomrun.data.MysteryBoxDataManager.Instance.PickReward(ITEM_PREDEFINED_ID.T_RANDOM_BOX, 0)); // the second box's clear leaves the first
        Play("tap", "wait 1");
        var weekly = tangent.tomrun.data.WeeklyEventManager.Instance;
        while (!weekly.IsDone) weekly.ObtainItem(); // heard by this run's GameDataManager only, not the dropped one
        Assert.True(tangent.tomrun.data.GameDataManager.Instance.RunningData.IsCompleteWeeklyEvent);
        Assert.Empty(Engine.Exceptions);
    }

    static TomInGameManager Run => (TomInGameManager)InGameManager.Instance;

    [Fact]
    public void RunAGame_TrackAhead_SwipesMove_CoinsAndScoreOnHud()
    {
        ToLobby();
        // Three seconds of running gather coins and score, and the track is built more than 100
        // units ahead of the runner.
        string hud = Play("tap", "wait 3");
        Assert.Equal(InGameManager.STATE.PLAYING, Run.GetState());
        Assert.True(DynamicPlatform.Instance.TheLatest().GetMax().z > Run.m_runner.GetPlatformPos().z + 100f);
        var data = tangent.tomrun.data.GameDataManager.Instance.RunningData;
        Assert.True(data.Coin > 0 && data.Score > 0, data.Coin + " " + data.Score);
        Assert.Contains("Text_Coin: " + data.Coin, hud);
        Play("swipe left", "wait 0.5");
        // A swipe left moves the runner to lane -1 within half a second.
        Assert.Equal(-1f, Run.m_runner.GetPlatformPos().x, 2);
        Play("swipe up");
        // A swipe up lifts the runner off the ground at once, and the friend is active and running
        // alongside.
        Assert.False(Run.m_runner.isGrounded);
        Assert.True(Run.m_friend.gameObject.activeSelf && Run.m_friend.running);
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// A missing InGameManager counts as not yet in the lobby, so this can be polled while scenes
    /// are still loading.
    /// </summary>
    static bool InLobby() => InGameManager.Instance != null && InGameManager.Instance.GetState() == InGameManager.STATE.LOBBY;

    /// <summary>
    /// A run has ended in death when the Continue screen is showing.
    /// </summary>
    static bool Dead() => tangent.tomrun.ui.game.running.Continue.instance.gameObject.activeSelf;

    [Fact]
    public void StartingBooster_IsConsumedAndAppliesHeadStart()
    {
        ToLobby();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.T_MEGA_HEAD_START, 2);
        // With two head starts owned, the start of a run offers the Use button.
        Assert.Contains("[Button_Use]", Play("tap", "wait 1"));
        Play("click Button_Use", "wait 0.1");
        // Using one leaves 1 of the 2.
        Assert.Equal(1, Count(ITEM_PREDEFINED_ID.T_MEGA_HEAD_START));
        // A move speed above 20 shows that the head start is in effect.
        Assert.True(Run.m_runner.moveSpeed > 20f, "head start speed " + Run.m_runner.moveSpeed);
        Assert.DoesNotContain("[Button_Use]", Play("wait 6")); // the bar slid out
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void Ride_DoubleTapConsumesARide()
    {
        ToLobby();
        // Without a ride, a double tap only shows a remaining count of 0.
        Assert.Contains("i_txtRemainCount: 0", Play("tap", "wait 1", "doubletap", "wait 0.1")); // no ride: the ride slot blinks
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.T_USE_RIDE, 1);
        // With a ride added, the next double tap takes it from the inventory and lists it among
        // the running items.
        Play("wait 3", "doubletap", "wait 0.1");
        Assert.Equal(0, Count(ITEM_PREDEFINED_ID.T_USE_RIDE));
        Assert.Contains(Object.FindObjectsOfType<tangent.tomrun.ui.game.running.InGameItem>(), i => i.ID == (int)ITEM_PREDEFINED_ID.T_USE_RIDE);
    }

    [Fact]
    public void PauseResumeHome()
    {
        ToLobby();
        Play("tap", "wait 1", "click Button_Pause");
        // Pausing sets timeScale to 0, so one more second leaves the runner's z unchanged.
        Assert.Equal(0f, Time.timeScale);
        float z = Run.m_runner.GetPlatformPos().z;
        Assert.Contains("[Button_Resume]", Play("wait 1"));
        Assert.Equal(z, Run.m_runner.GetPlatformPos().z);
        // After Resume and 3.5 seconds the runner has moved past z and timeScale is 1 again.
        Play("click Button_Resume", "wait 3.5");
        Assert.True(Run.m_runner.GetPlatformPos().z > z && Time.timeScale == 1f);
        Play("click Button_Pause", "click Button_Home", "wait 0.5");
        // Home from the pause menu returns the manager to the lobby state.
        Assert.Equal(InGameManager.STATE.LOBBY, Run.GetState());
    }

    [Fact]
    public void Death_ContinueForPeanuts_ThenResultBanksCoins()
    {
        ToLobby();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.PEANUT, 1);
        Play("tap");
        // The run is left alone until the runner dies.
        Assert.True(Engine.RunUntil(Dead, 120), "dead");
        // Save Me spends the single peanut and revives the runner.
        Play("wait 1", "click Button_SaveMe", "wait 0.5");
        Assert.Equal(0, Count(ITEM_PREDEFINED_ID.PEANUT));
        Assert.False(Run.m_runner.isDead);
        Assert.Equal(2, tangent.tomrun.data.GameDataManager.Instance.RunningData.KeyForContinue); // the next continue costs 2
        Assert.True(Engine.RunUntil(Dead, 120), "dead again");
        long coins = tangent.tomrun.data.GameDataManager.Instance.RunningData.Coin;
        // Button_Blank passes on a second continue; any Button_Tap screens are then tapped through
        // until none is left and the result appears.
        Play("wait 1", "click Button_Blank", "wait 1");
        while (Player.Show().Contains("[Button_Tap]")) Play("click Button_Tap", "wait 0.5");
        string result = Play("wait 3");
        Assert.True(result.Contains("[Button_Play]"), result);
        // The run's coins are banked into the inventory and a top score is recorded.
        Assert.True(coins > 0 && Count(ITEM_PREDEFINED_ID.COIN) >= coins);
        Assert.True(tangent.tomrun.MyInfo.Instance.MyTopScore > 0);
        var ranking = Object.FindObjectOfType<tangent.tomrun.ui.game.result.Ranking>();
        Play("click Toggle_Friend");
        // After the friend toggle was clicked, calling Init again returns the ranking to the
        // weekly tab.
        ranking.Init(); // no caller yet: it opens on the weekly tab
        Assert.True(ranking.i_objToggle_Weekly.isOn && !ranking.i_objToggle_Friend.isOn);
    }

    [Fact]
    public void Store_BuysWithCoins_TooLittleGivesNotEnoughAsset()
    {
        ToLobby();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 1000);
        // The first boost costs 300 of the 1000 coins, leaving 700 and adding one ride.
        Play("click Button_Plus", "click Tab_Boosts", "click Button_Purchase#0");
        Assert.Equal(700, Count(ITEM_PREDEFINED_ID.COIN));
        Assert.Equal(1, Count(ITEM_PREDEFINED_ID.T_USE_RIDE));
        var ride = System.Array.Find(Object.FindObjectsOfType<tangent.tomrun.ui.lobby.store.SingleUseProductItem>(), r => r.i_txtName.text == "飞行券");
        Object.Destroy(ride.gameObject); // a destroyed row hears no more of the inventory
        Engine.Step();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.T_USE_RIDE, 1);
        Assert.Equal("拥有: 1", ride.i_txtState.text);
        Play("click Tab_Store");
        // Store item 4 is priced in an asset the player does not have, so the not-enough text
        // appears and the coins stay at 700.
        Assert.Contains("Text_Description: 砖石的数量不足！", Play("click Button_Purchase#4"));
        Assert.Equal(700, Count(ITEM_PREDEFINED_ID.COIN));
    }

    [Fact]
    public void RealMoneyPurchase_FailsUnpaid_NothingGranted()
    {
        ToLobby();
        // The test store leaves this purchase unpaid, so after a second no peanuts are granted and
        // no ConnectBilling popup remains; the dump is the failure message.
        string store = Play("click Button_Plus", "click Button_Purchase#2", "wait 1");
        Assert.Equal(0, Count(ITEM_PREDEFINED_ID.PEANUT));
        Assert.False(Object.FindObjectOfType<tangent.tomrun.ui.popup.ConnectBilling>() != null, store);
    }

    [Fact]
    public void RealMoneyPurchase_PaidButNotGranted_GrantedOnceWhenTheStoreOpens()
    {
        ToLobby();
        SharedData.Instance.inAppPurchaseState = "1;0"; // 10 peanuts paid; the program stopped before granting them
        // Opening the store grants the pending 10 peanuts and marks the state -1;1.
        Play("click Button_Plus");
        Assert.Equal(10, Count(ITEM_PREDEFINED_ID.PEANUT));
        Assert.Equal("-1;1", SharedData.Instance.inAppPurchaseState);
        // Closing and opening the store again grants nothing more, because the state is already
        // marked as granted.
        Play("click Button_Cancel", "click Store/Button_Close", "click Button_Plus");
        Assert.Equal(10, Count(ITEM_PREDEFINED_ID.PEANUT));
    }

    [Fact]
    public void Upgrade_RaisesCount_NextRunTakesItsDuration()
    {
        ToLobby();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 500);
        // Buying the first upgrade raises U_BOOSTER to level 1.
        Play("click Button_Plus", "click Tab_Upgrade", "click Button_Purchase#0");
        Assert.Equal(1, Count(ITEM_PREDEFINED_ID.U_BOOSTER));
        Play("click Store/Button_Close", "tap", "wait 0.5");
        // The next run reads the booster's duration for level 1 from the duration table.
        Assert.Equal(tangent.tomrun.data.InstantItemDurationDataManager.Instance.GetDuration(ITEM_PREDEFINED_ID.II_BOOSTER, 1),
            tangent.tomrun.data.GameDataManager.Instance.GetInstantItemDuration((int)ITEM_PREDEFINED_ID.II_BOOSTER));
    }

    static tangent.tomrun.MyInfo Me => tangent.tomrun.MyInfo.Instance;

    [Fact]
    public void Costume_BuyUnowned_RevealOpensAndTapCloses_EquipOwned()
    {
        ToLobby();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 1000);
        Play("click Button_Character", "click Toggle_Skin1");
        Assert.Contains("[Button_Buy]", Play());
        // Skin 1 costs the full 1000 coins and is equipped as soon as it is bought.
        Assert.Contains("i_txtUnlock:", Play("click Button_Buy", "wait 0.1", "tap")); // too soon: a tap does not close it yet
        Assert.Equal(0, Count(ITEM_PREDEFINED_ID.COIN));
        Assert.Equal(1, Me.CurrentCostumeID);
        // After 1.5 seconds a tap closes the reveal.
        Assert.DoesNotContain("i_txtUnlock:", Play("wait 1.5", "tap", "wait 0.1"));
        Play("click Toggle_Skin0", "click Button_Select");
        Assert.Equal(0, Me.CurrentCostumeID);
        // Selecting skin 0 saves it under CostumeID.
        Assert.Equal(0, PlayerPrefs.GetInt("CostumeID", -1));
        var characters = Object.FindObjectOfType<tangent.tomrun.ui.lobby.character_setting.MainCharacterList>();
        characters.Init(); // built again: the new row is selected
        characters.SelectCharacterForce(1);
        Engine.Step();
        // After the list is rebuilt, SelectCharacterForce(1) and one step leave toggle 1 on.
        Assert.True(characters.GetComponentsInChildren<UnityEngine.UI.Toggle>()[1].isOn);
    }

    [Fact]
    public void Wing_BuySelect_SavedAndReadBackAfterRestart()
    {
        string prefs = TempPrefs();
        ToLobby(prefs);
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 3000);
        Play("click Button_Character", "click Tab_Wing", "click WingToggleItem(Clone)#1");
        Assert.Contains("i_txtWingName: 小翅膀", Play("click WingToggleItem(Clone)#0")); // one click previews a row
        Assert.Contains("i_txtWingName: 小翅膀", Play("click WingToggleItem(Clone)#1", "click Tab_Vehicle", "click Tab_Wing")); // reopens on the equipped wing
        var wings = Object.FindObjectOfType<tangent.tomrun.ui.lobby.character_setting.WingList>();
        wings.Init(); // built again: the new row is selected
        wings.SelectWingForce(1);
        Engine.Step();
        Assert.True(wings.GetComponentsInChildren<UnityEngine.UI.Toggle>()[1].isOn);
        // Buying wing 1 makes it the current vehicle ID; the tap after 1.5 seconds closes the
        // reveal.
        Play("click WingToggleItem(Clone)#1", "click Button_Buy", "wait 1.5", "tap");
        Assert.Equal(1, Me.CurrentVehicleID);
        Engine.ApplicationQuit();
        // The quit saves to the prefs file, and the new process reads that same file back.
        NewProcess();
        ToLobby(prefs);
        Assert.Equal(1, Me.CurrentVehicleID);
        Assert.True(tangent.tomrun.item.VehicleInventory.Instance.HasVehicle(1));
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.PEANUT, 20);
        // The purchase is reached through the wing tab and then the vehicle tab, paid with the
        // added peanuts, and followed by a tap on the reveal.
        Play("click Button_Character", "click Tab_Wing", "click Tab_Vehicle", "swipe left", "click Button_Select", "wait 1.5", "tap");
        Assert.DoesNotContain("i_txtName:", Play()); // the reveal of a wing bought on the vehicle tab closes after the wing tab was closed
    }

    [Fact]
    public void Vehicle_SwipeBuySelectAndOption()
    {
        ToLobby();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 3000);
        Play("click Button_Character", "click Tab_Vehicle", "swipe left", "click Button_Select", "wait 1.5", "tap"); // buys vehicle 1
        Assert.Equal(1, Me.CurrentVehicleID);
        Assert.Equal(0, Count(ITEM_PREDEFINED_ID.COIN));
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 3000);
        // Buying option 1 and selecting it activates the option; the next Select turns it off.
        Play("click Button_Option1", "click Button_Select");
        var state = tangent.tomrun.item.VehicleInventory.Instance.GetVehicleState(1);
        Assert.True(state.HasOption(1) && state.IsOptionActivated(1), Play());
        Play("click Button_Select");
        Assert.False(state.IsOptionActivated(1));
        Play("swipe right", "click Button_Select"); // the owned vehicle 0
        Assert.Equal(0, Me.CurrentVehicleID);
        tangent.tomrun.item.VehicleInventory.Instance.DataClear(); // read back from VehicleList, as a restart does
        state = tangent.tomrun.item.VehicleInventory.Instance.GetVehicleState(1);
        // After the reload, the option is still owned and still off.
        Assert.True(state.HasOption(1) && !state.IsOptionActivated(1));
    }

    [Fact]
    public void Dogtoy_BuyAndSelect_AttachedAtNextRun()
    {
        ToLobby();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 2000);
        Play("click Button_Plus", "click Tab_Boosts");
        // Toy 6 costs all 2000 coins and is equipped at once as DT_BONE2.
        Play("click Button_Purchase#6");
        Assert.Equal(0, Count(ITEM_PREDEFINED_ID.COIN));
        Assert.Equal((int)ITEM_PREDEFINED_ID.DT_BONE2, PlayerPrefs.GetInt("EquipBoneID", 0));
        // Select switches the saved toy to DT_BONE1.
        Play("click Button_Select");
        Assert.Equal((int)ITEM_PREDEFINED_ID.DT_BONE1, PlayerPrefs.GetInt("EquipBoneID", 0));
        var frisbee = System.Array.Find(Object.FindObjectsOfType<tangent.tomrun.ui.lobby.store.DogtoyProductItem>(), r => r.i_txtName.text == "飞盘");
        Object.Destroy(frisbee.gameObject); // a destroyed row hears no more of the inventory
        Engine.Step();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.DT_BONE3);
        Assert.True(frisbee.i_btnBuy.activeSelf);
        Play("click Store/Button_Close", "tap", "wait 0.5");
        // The next run attaches the equipped toy as the first child of the toy holder.
        Assert.StartsWith("Toy_Bone1", Run.i_objToyHolder.transform.GetChild(0).name);
    }

    [Fact]
    public void Missions_SkipsCostTheirPrice_AFullSetGivesRewardAndNextSet()
    {
        ToLobby();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 100);
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.PEANUT, 1);
        long coins = Count(ITEM_PREDEFINED_ID.COIN), peanuts = Count(ITEM_PREDEFINED_ID.PEANUT);
        // Skipping mission 0 from the pause menu costs 100 coins.
        Play("tap", "wait 1", "click Button_Pause", "click Button_SkipCoin#0");
        Assert.Equal(coins - 100, Count(ITEM_PREDEFINED_ID.COIN));
        // Skipping it again by ad completes the set.
        Play("click Button_SkipCoin#0", "click Button_SkipAD", "wait 0.5");
        Assert.Equal(peanuts, Count(ITEM_PREDEFINED_ID.PEANUT)); // the skip's 1 taken, the set's 1 given
        Assert.Equal(coins - 100, Count(ITEM_PREDEFINED_ID.COIN)); // the ad skip pays no lobby reward
        Assert.Contains("Lv.</color>2", Play("click Button_Home", "wait 0.5")); // the set's reward: the next score multiplier
        Engine.ApplicationPause(true); // the app goes to the background: everything is saved
        // Pausing the application writes the mission progress, which now begins with the next set.
        Assert.StartsWith("1,1,", PlayerPrefs.GetString("MissionProgress", ""));
        // The banner for the completed set shows x2, and the next run's HUD reads a multiplier of
        // 02.
        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<tangent.tomrun.ui.popup.CompleteMissionSet>()?.i_txtMultiplier.text == "x2", 20), "banner");
        Assert.Contains("Text_ScoreMultiplier: 02", Play("tap", "wait 1"));
    }

    [Fact]
    public void DailyWord_LettersCountedAndSaved_WholeWordGivesTheDaysReward()
    {
        ToLobby();
        var daily = tangent.tomrun.data.DailyMissionDataManager.Instance;
        Play("tap");
        // One letter picked up on the track shows that letters are counted; the rest of the word
        // is then obtained directly.
        Assert.True(Engine.RunUntil(() => daily.ObtainLetterCount > 0, 120), "a letter");
        long coins = Count(ITEM_PREDEFINED_ID.COIN);
        while (!daily.CurrentMissionSuccess) GameUIManager.Instance.ObtainLetter(); // the rest of the word
        // Completing the whole word pays the day's reward count in coins.
        Assert.Equal(coins + daily.CurrentRewardData.RewardItemCount, Count(ITEM_PREDEFINED_ID.COIN));
        Assert.True(Engine.RunUntil(Dead, 120), "dead");
        // After the run ends, the saved letter count equals the word length.
        Assert.Equal(daily.CurrentMissionWord.Length, PlayerPrefs.GetInt("ObtainLetterCount", 0));
    }

    [Fact]
    public void Track_ADespawnedSegmentTakesItsItemsBackToThePool()
    {
        ToLobby();
        Play("tap", "wait 5");
        Assert.NotEmpty(Object.FindObjectsOfType<TomInGameItemAlphabet>()); // the run's segments carry letters
        Play("click Button_Pause", "click Button_Home", "wait 0.5");
        Assert.Empty(Object.FindObjectsOfType<TomInGameItem>()); // the lobby's track, of the same segments, places none
    }

    [Fact]
    public void FreeCoins_GivenOnce_LinkOpened()
    {
        string prefs = TempPrefs();
        ToLobby(prefs);
        // The community offer appears on the free-coin tab; taking it gives 500 coins and opens
        // the community page.
        Assert.Contains("i_txtTitle: 加入社区", Play("click Button_Plus", "click Tab_FreeCoin"));
        Play("click Button_Get#0");
        Assert.Equal(500, Count(ITEM_PREDEFINED_ID.COIN));
        Assert.Contains("https://community.example/gamepage", Engine.OpenedUrls);
        Engine.ApplicationQuit();
        NewProcess();
        ToLobby(prefs);
        Assert.DoesNotContain("i_txtTitle: 加入社区", Play("click Button_Plus", "click Tab_FreeCoin")); // not offered again
    }

    [Fact]
    public void Achievements_ProgressSavedAndReported_TierCollected()
    {
        ToLobby();
        // Logging in first lets the achievement progress be reported to the games service.
        GameCenterManager.Instance.PlatformLogin(null);
        // Five run ends advance the run-count achievement, and its saved progress contains
        // 1;0,0,-1.
        for (int i = 0; i < 5; i++) tangent.tomrun.data.UserTaskManager.Instance.OnEndRunning(0);
        Assert.Contains("1;0,0,-1", PlayerPrefs.GetString("AchievementProgress", ""));
        Assert.NotEmpty(GooglePlayGames.PlayGamesPlatform.Instance.Achievements);
        Play("click Button_Character", "click Tab_Awards", "click Button_Collect#0");
        // Collecting the first tier pays 200 coins and opens the award popup.
        Assert.Equal(200, Count(ITEM_PREDEFINED_ID.COIN));
        Assert.Contains("i_txtAwardName:", Play());
        var award = tangent.tomrun.ui.popup.PopupManager.Instance.i_objAwardReward;
        bool chained = false;
        Play("click Button_Tap");
        award.Open("a", 0, (int)ITEM_PREDEFINED_ID.COIN, 1, () => award.Open("b", 1, (int)ITEM_PREDEFINED_ID.COIN, 1, () => chained = true)); // a close that shows the next award
        Play("click Button_Tap", "click Button_Tap");
        Assert.True(chained);
    }

    [Fact]
    public void WeeklyEvent_CountSaved_TargetCompletes_ResultGivesTheReward()
    {
        ToLobby();
        var weekly = tangent.tomrun.data.WeeklyEventManager.Instance;
        int before = weekly.ObtainItemCount;
        Play("tap");
        // After one weekly item from the track, the rest of the target is obtained directly until
        // IsDone.
        Assert.True(Engine.RunUntil(() => weekly.ObtainItemCount > before, 120), "a weekly item");
        while (!weekly.IsDone) weekly.ObtainItem(); // the rest of the week's target
        Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<tangent.tomrun.ui.popup.CompleteWeeklyEvent>() != null, 30), "banner");
        Assert.True(Engine.RunUntil(Dead, 120), "dead");
        // After death, the saved weekly count matches the live one.
        Assert.Equal(weekly.ObtainItemCount, PlayerPrefs.GetInt("WeeklyEventObtainItemCount", 0));
        // The total before the result includes the run's coins not yet banked, so the rise checked
        // below comes from the boxes.
        long assets = Count(ITEM_PREDEFINED_ID.COIN) + tangent.tomrun.data.GameDataManager.Instance.RunningData.Coin + Count(ITEM_PREDEFINED_ID.PEANUT);
        Assert.Contains("i_txtRewardCount: x" + weekly.GetRewardBoxCount(0), Play("wait 1", "click Button_Blank", "wait 1"));
        Assert.True(Count(ITEM_PREDEFINED_ID.COIN) + Count(ITEM_PREDEFINED_ID.PEANUT) > assets); // the boxes' coins or peanuts
        // Completing the week raises RaiseCount to 1.
        Assert.Equal(1, weekly.RaiseCount);
    }

    [Fact]
    public void TopNotifications_PlayTheirQueueInTurn()
    {
        ToLobby();
        tangent.tomrun.data.DailyMissionDataManager.Instance.ObtainOneLetter(); // the daily word's banner
        tangent.tomrun.ui.popup.TopNotificationManager.Instance.ShowMessageBox("hello");
        // Half a second in, only the letter banner is showing; four seconds later it has given way
        // to the message.
        string first = Play("wait 0.5"), second = Play("wait 4");
        Assert.True(first.Contains("Text_Letter") && !first.Contains("hello"), first);
        Assert.True(second.Contains("hello") && !second.Contains("Text_Letter"), second);
    }

    [Fact]
    public void Leaderboard_ScoreReachesTheGamesService()
    {
        ToLobby();
        Play("click Button_Setting");
        Object.FindObjectOfType<tangent.tomrun.ui.popup.Setting>().OnClick_Google(); // its button is hidden
        Play("click Setting/Button_Close", "tap");
        Assert.True(Engine.RunUntil(Dead, 120), "dead");
        Play("wait 1", "click Button_Blank", "wait 1");
        // The leaderboard entry must have received a positive score after the result.
        Assert.Contains(GooglePlayGames.PlayGamesPlatform.Instance.Scores, s => s.Key == "CgkIv8iQwfsJEAIQBg" && s.Value > 0);
    }

    [Fact]
    public void MysteryBox_OpenedOnTheResultChain()
    {
        ToLobby();
        Play("tap", "wait 1");
        // A common box pushed during the run is opened in the result chain after death.
        tangent.tomrun.data.MysteryBoxManager.Instance.PushMysteryBox(tangent.tomrun.data.MysteryBoxManager.MysteryBoxType.COMMON);
        Assert.True(Engine.RunUntil(Dead, 120), "dead");
        long before = Count(ITEM_PREDEFINED_ID.COIN) + tangent.tomrun.data.GameDataManager.Instance.RunningData.Coin
            + Count(ITEM_PREDEFINED_ID.PEANUT) + Count(ITEM_PREDEFINED_ID.T_MEGA_HEAD_START);
        Assert.Contains("i_txtRewardCount: x", Play("wait 1", "click Button_Blank", "wait 0.5"));
        // A rise in coins, peanuts or head starts shows that the box paid out.
        Assert.True(Count(ITEM_PREDEFINED_ID.COIN) + Count(ITEM_PREDEFINED_ID.PEANUT) + Count(ITEM_PREDEFINED_ID.T_MEGA_HEAD_START) > before);
    }

    [Fact]
    public void Ads_WatchedVideoGrantsItsCallersReward()
    {
        ToLobby();
        long coins = Count(ITEM_PREDEFINED_ID.COIN);
        // Button_Free in the lobby shows an award popup and adds 100 coins.
        Assert.Contains("i_txtAwardName:", Play("click Button_Free"));
        Assert.Equal(coins + 100, Count(ITEM_PREDEFINED_ID.COIN));
        var ad = tangent.tomrun.ui.popup.PopupManager.Instance.i_objADRewardPopup;
        bool chained = false;
        Play("click Button_Tap");
        ad.Open(ITEM_PREDEFINED_ID.COIN, 1, () => ad.Open(ITEM_PREDEFINED_ID.COIN, 1, () => chained = true)); // a close that shows the next reward
        Play("click Button_Tap", "click Button_Tap");
        Assert.True(chained);
        Play("tap");
        Assert.True(Engine.RunUntil(Dead, 120), "dead");
        (long, long) before = (Count(ITEM_PREDEFINED_ID.COIN), Count(ITEM_PREDEFINED_ID.PEANUT) + 1);
        Play("wait 1", "click Button_RewardAd", "click Button_Tap");
        Assert.Equal(before, (Count(ITEM_PREDEFINED_ID.COIN), Count(ITEM_PREDEFINED_ID.PEANUT))); // the continue's reward alone
        Assert.True(Engine.RunUntil(() => !Dead(), 20), "the continue's clock runs out");
    }

    // The ad SDK with no video ready until HasVideo is set; its banner calls do nothing.
    sealed class VideoSdk : AndroidJavaHandler
    {
        /// <summary>
        /// HasVideo starts false, so hasVideo reports no video until the test sets it.
        /// </summary>
        public bool HasVideo;
        /// <summary>
        /// Every other static call returns a Java object for the registered activity class, and
        /// instance calls return null.
        /// </summary>
        public override object CallStatic(string method, object[] args) => method == "hasVideo" ? HasVideo : Engine.JavaObject("com.asc.sdk.test.MainActivity", this);
        public override object Call(object instance, string method, object[] args) => null;
    }

    [Fact]
    public void Ads_FreeButtonHiddenWithoutAVideo_BackOnceOneIsReady()
    {
        ToLobby();
        var sdk = new VideoSdk();
        // With the handler registered, the lobby after a run must hide Free while HasVideo is
        // false and show it once HasVideo is true.
        Engine.RegisterJavaClass("com.asc.sdk.test.MainActivity", sdk);
        Assert.DoesNotContain("[Button_Free]", Play("tap", "wait 1", "click Button_Pause", "click Button_Home", "wait 0.5"));
        sdk.HasVideo = true;
        Assert.Contains("[Button_Free]", Play("tap", "wait 1", "click Button_Pause", "click Button_Home", "wait 0.5"));
    }

    [Fact]
    public void PermissionGate_GrantedLoads_DeniedPopupQuits()
    {
        Scenes.Start();
        Engine.LoadScene(Scenes.First);
        // With permissions granted, one step goes straight on to the Loading scene.
        Engine.Step();
        Assert.Equal("Loading", Engine.ActiveScene);

        Scenes.Start();
        // Inside the block the phone-state permission is denied, so the first scene shows the
        // permission popup.
        using (AndroidPermissionsManager.Deny("android.permission.READ_PHONE_STATE"))
        {
            Engine.LoadScene(Scenes.First);
            Play("wait 0.1");
            var popup = Object.FindObjectOfType<PermissionPopup>();
            Assert.StartsWith("<Phone Calls and Management>", popup.i_txtTitle.text); // the device's language, English
            // OK and then Quit in the popup set its info text and request a quit.
            Play("click Button_OK", "click Button_Quit");
            Assert.StartsWith("Assess setting cancelled.", popup.i_txtInfo.text);
        }
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void StartUp_LoadsTheTables_BarPasses_MainOpensOnTheLobby()
    {
        Scenes.Start();
        Engine.LoadScene(Scenes.First);
        var bar = new System.Collections.Generic.HashSet<float>();
        Engine.RunUntil(() =>
        {
            // Each frame's slider value is collected until Main is active, and 0.5 must be among
            // them.
            if (Object.FindObjectOfType<UnityEngine.UI.Slider>() is UnityEngine.UI.Slider s) bar.Add(s.value);
            return Engine.ActiveScene == "Main";
        }, 30);
        Assert.Contains(0.5f, bar);
        Assert.True(Engine.RunUntil(() => InGameManager.Instance.GetState() == InGameManager.STATE.LOBBY, 5));
        // The pattern item table has been loaded and names a prefab for Coin.
        Assert.NotEmpty(tangent.tomrun.data.PatternItemDataManager.Instance.GetPatternItemData("Coin").prefabName);
        Assert.Contains("i_txtLevel:", Play());
    }

    [Fact]
    public void Gdpr_AskedInAnEuNetworkCountry_DeclineQuits_OkGoesOn()
    {
        // Cancel runs first and must request a quit; OK, in a fresh process, must not, and that
        // run goes on to the lobby with consent recorded.
        foreach (string answer in new[] { "Button_Cancel", "Button_OK" })
        {
            NewProcess();
            Scenes.Start();
            Engine.DeviceSettings["network_country"] = "de"; // the MCC
            Engine.LoadScene(Scenes.First);
            Play("wait 3", "click GDPR/" + answer);
            Assert.Equal(answer == "Button_Cancel", Engine.QuitRequested);
        }
        Assert.True(SharedData.Instance.isGDPRAgreed);
        Assert.True(Engine.RunUntil(InLobby, 30), "lobby");
    }

    [Fact]
    public void Language_TextsFromTheColumn_ChoosingSavesAndRestarts()
    {
        ToLobby();
        Play("click Button_Setting");
        Object.FindObjectOfType<tangent.tomrun.ui.popup.Setting>().ReStart(); // a restart by another way first
        Engine.Step();
        Assert.True(Engine.RunUntil(InLobby, 30), "lobby again");
        Assert.Contains("i_txtTitle: 设置", Play("click Button_Setting"));
        Object.FindObjectOfType<tangent.tomrun.ui.popup.Setting>().OnClick_Language(); // its button is hidden
        Play("click Button_Language#1");
        // Choosing entry 1 saves English as the language and restarts.
        Assert.Equal("English", tangent.tomrun.data.PlayerPrefsManager.Instance.GetString("SelectLanguage"));
        Assert.Equal("Restart", Engine.ActiveScene);
    }

    [Fact]
    public void Settings_SoundSwitches_HiddenHandlersReachTheirStandIns_GdprWithdrawalRestarts_BackKeyStillWorks()
    {
        ToLobby();
        Play("click Button_Setting", "click Button_BGM");
        Assert.False(tangent.tomrun.sound.SoundManager.Instance.IsBGMSound);
        var setting = Object.FindObjectOfType<tangent.tomrun.ui.popup.Setting>();
        setting.OnClick_Suppot();
        setting.OnClick_FacebookPage();
        // Support and the community page are opened in that order, and no other link is opened.
        Assert.Equal(new[] { "https://support.example/hc/en-us", "https://community.example/gamepage" }, Engine.OpenedUrls);
        using (RewardServer server = RewardServer.Start())
        {
            // The local reward server holds 3 peanuts for this player's user ID.
            server.AddReward(tangent.tomrun.MyInfo.Instance.UserID, 3);
            setting.OnClick_CheckProcess();
            // This steps for at most 500 rounds of 10 ms, about five seconds, until the 3 peanuts
            // arrive.
            for (int i = 0; i < 500 && Count(ITEM_PREDEFINED_ID.PEANUT) != 3; i++) { Engine.Step(); System.Threading.Thread.Sleep(10); } // real HTTP
            Assert.Equal(3, Count(ITEM_PREDEFINED_ID.PEANUT));
            Assert.Contains("Text_Contents: 获得3个宝石", Play()); // the success text, not the not-enough one
        }
        setting.OnClick_Google();
        // OnClick_Google signs the local user in.
        Assert.True(Social.localUser.authenticated);
        SharedData.Instance.isGDPRAgreed = true;
        // The consent flag is set first, so that OK has a consent to withdraw.
        setting.OnClick_GDPR(); // its button is hidden; OK withdraws the consent and restarts
        Play("click Setting/GDPR/Button_OK");
        Assert.False(SharedData.Instance.isGDPRAgreed);
        Assert.Equal("Restart", Engine.ActiveScene);
        Assert.True(Engine.RunUntil(InLobby, 30), "lobby again");
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 3000);
        // After the restart, the wing purchase still works and back then closes the character
        // screen.
        Play("click Button_Character", "click Tab_Wing", "click WingToggleItem(Clone)#1", "click Button_Buy", "wait 1.5", "tap", "back");
        Assert.Contains("[Button_Character]", Play()); // the back key closed the character screen
    }

    [Fact]
    public void CloudSaveThenLoad_RestoresProgress()
    {
        ToLobby();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 1234);
        Play("click Button_Setting");
        var setting = Object.FindObjectOfType<tangent.tomrun.ui.popup.Setting>();
        setting.OnClick_CloudSave(); // its button is hidden
        // The save is made while 1234 coins are held, and the popup that follows is cancelled.
        Play("wait 0.1", "click Button_Cancel");
        // Spending 1000 leaves 234, so only the load can bring back 1234.
        Inventory.Instance.ConsumeItem(ITEM_PREDEFINED_ID.COIN, 1000);
        setting.OnClick_CloudLoad();
        Play("wait 0.1");
        Object.FindObjectOfType<tangent.tomrun.ui.popup.ConfirmPopup>().OnClick_OK(); // OK is hidden in this layout
        // Two confirmations in turn start the cloud load, which then restarts the game.
        Object.FindObjectOfType<tangent.tomrun.ui.popup.ConfirmPopup>().OnClick_OK();
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene == "Restart", 1), "restart");
        Assert.True(Engine.RunUntil(InLobby, 30), "lobby again");
        Assert.Equal(1234, Count(ITEM_PREDEFINED_ID.COIN));
    }

    [Fact]
    public void CountryList_RowsWithFlags()
    {
        ToLobby();
        string list = Play("click Button_Setting", "click Button_Country");
        var rows = Object.FindObjectsOfType<tangent.tomrun.ui.popup.CountryItem>();
        // The list has one row per country in the table, and each row has a flag sprite.
        Assert.Equal(tangent.tomrun.data.CountryDataManager.Instance.CountryDataArray.Length, rows.Length);
        Assert.All(rows, row => Assert.NotNull(row.i_imgFlag.sprite));
        Assert.Contains("i_txtCountryName: 德国", list);
    }

    [Fact]
    public void QuitFromLoading_TermsBackThenExitOk()
    {
        Scenes.Start();
        // The device language is set to Korean before the first scene loads.
        Engine.SystemLanguage = SystemLanguage.Korean;
        Engine.LoadScene(Scenes.First);
        Play("wait 0.2", "back", "wait 3", "click Button_Back", "click ExitPopup/Button_OK"); // the first back key: nothing stacked yet
        // After the terms appear, Back and then OK on the exit popup request a quit, with no
        // exception on the way.
        Assert.True(Engine.QuitRequested);
        Assert.Empty(Engine.Exceptions);
    }
}
