/*
 * Exercises the data layer directly: mission sets advancing on task events, the daily word and
 * weekly event rolling over in a restarted process, the PlayerPrefs wrapper types with their
 * inhibit switch and cloud copy, UserTask progress arithmetic, and table parsers fed inline CSV.
 * Most tests put a SharedData component on a Global object instead of loading scenes. The mission
 * and daily tests go through ToLobby from StartTests so the managers are set up as at start-up.
 * The daily test writes past times into PlayerPrefs between two processes that share one prefs
 * file, so the second start finds both periods over.
 */
using System;
using System.Collections.Generic;
using tangent.gamelib.usertask;
using tangent.tomrun;
using tangent.tomrun.data;
using tangent.tomrun.item;
using UnityEngine;
using Xunit;
using static StartTests;

// The rules that the data side of the jobs rests on: missions, the daily word and the weekly event, the
// PlayerPrefs containers, user tasks and the game's own tables.
public class DataTests : Fresh
{
    [Fact]
    public void MissionEventsCompleteTheSetWhichGivesItsRewardAndTheNextSet()
    {
        ToLobby();
        MissionSet set = MissionManager.Instance.CurrentMissionSet;
        long before = Inventory.Instance.GetItemCount(set.RewardItemID);

        // the events of every mission in the table
        UserTaskManager.Instance.OnStartRunning();
        // These three run ends, the bought and consumed ride and the beaten top score are the
        // events expected to satisfy every mission of the current set at once.
        for (int i = 0; i < 3; ++i) UserTaskManager.Instance.OnEndRunning(100);
        UserTaskManager.Instance.OnBuyItem((int)ITEM_PREDEFINED_ID.T_USE_RIDE, 1);
        UserTaskManager.Instance.OnBreakMyTopScore();
        UserTaskManager.Instance.OnConsumeItem((int)ITEM_PREDEFINED_ID.T_USE_RIDE, 1);

        // Completing the set moves CurrentMissionSet to the next index and adds the set's reward
        // to the inventory; with a reward count of 1, before becomes before + 1.
        Assert.Equal(set.Index + 1, MissionManager.Instance.CurrentMissionSet.Index);
        Assert.Equal(before + set.RewardItemCount, Inventory.Instance.GetItemCount(set.RewardItemID));
    }

    [Fact]
    public void DailyWordLettersComeInOrder_TheNextDayAndWeekStartAfresh()
    {
        // One temporary prefs file is passed to both ToLobby calls, so the saved state survives
        // NewProcess.
        string prefs = TempPrefs();
        ToLobby(prefs);
        DailyMissionDataManager daily = DailyMissionDataManager.Instance;
        string word = daily.CurrentMissionWord;
        foreach (char letter in word)
        {
            // NextDailyMissionLetter gives the next uncollected letter, so collecting in word
            // order must match each character in turn.
            Assert.Equal(letter.ToString(), daily.NextDailyMissionLetter());
            daily.ObtainOneLetter();
        }
        Assert.True(daily.CurrentMissionSuccess);
        WeeklyEventManager.Instance.ObtainItem();
        // Quitting saves the collected state before the two times below are overwritten in
        // PlayerPrefs.
        Engine.ApplicationQuit();

        // started again a day and a week later
        PlayerPrefs.SetString("CurrentDailyMissionExpireDateTime", DateTime.Now.AddSeconds(-1).ToBinary().ToString());
        PlayerPrefs.SetString("WeeklyEventStartTime", DateTime.Now.AddDays(-7).ToBinary().ToString());
        PlayerPrefs.Save();
        NewProcess();
        ToLobby(prefs);
        daily = DailyMissionDataManager.Instance;
        Assert.NotEqual(word, daily.CurrentMissionWord);
        // After the rollover the day count is 2, no letters are collected and the word is
        // unsolved; the weekly event is at week 1 with its count back to 0.
        Assert.Equal((2, 0, false), (daily.DayCount, daily.ObtainLetterCount, daily.CurrentMissionSuccess));
        Assert.Equal((1, 0), (WeeklyEventManager.Instance.CurrentWeekNumber, WeeklyEventManager.Instance.ObtainItemCount));
    }

    [Fact]
    public void InhibitedChangesWaitForAllowOrSaveAll()
    {
        // A SharedData component is created first so that SharedData.Instance exists for the
        // containers and for GetLocalDataKey below.
        new GameObject("Global").AddComponent<SharedData>();
        PlayerPrefsManager prefs = PlayerPrefsManager.Instance;
        // Create on a key not yet stored writes the default, so 1 is in PlayerPrefs before any
        // inhibit.
        PlayerPrefsInteger value = PlayerPrefsInteger.Create("Test", 1);
        Assert.Equal(1, PlayerPrefs.GetInt("Test"));

        prefs.Inhibit_UpdatePlayerPrefs();
        value.SetValue(2);
        // Allow with false lifts the inhibit without writing, so the pending 2 stays out of
        // PlayerPrefs until SaveAllForce writes it.
        prefs.Allow_UpdatePlayerPrefs(false);
        Assert.Equal(1, PlayerPrefs.GetInt("Test"));
        prefs.SaveAllForce();
        Assert.Equal(2, PlayerPrefs.GetInt("Test"));

        prefs.Inhibit_UpdatePlayerPrefs();
        value.SetValue(3);
        // Allow with true writes the pending 3 at once, both to PlayerPrefs and to SharedData's
        // local copy.
        prefs.Allow_UpdatePlayerPrefs(true);
        Assert.Equal(3, PlayerPrefs.GetInt("Test"));
        Assert.Equal(3, SharedData.Instance.GetLocalDataKey("Test"));
    }

    [Fact]
    public void ContainersStoreTheirTypesAndReadTheCloudCopy()
    {
        new GameObject("Global").AddComponent<SharedData>();
        DateTime dtValue = new DateTime(2020, 1, 2, 3, 4, 5);
        PlayerPrefs.SetString("S", "kept");
        // A key already in PlayerPrefs wins over the default passed to Create, and the read also
        // fills the local copy.
        Assert.Equal("kept", PlayerPrefsString.Create("S", "default").Value);
        Assert.Equal("kept", SharedData.Instance.GetLocalDataKey("S"));
        // A long is stored as its decimal string, because PlayerPrefs holds only int, float and
        // string and 1 << 40 = 1099511627776 is beyond int.
        PlayerPrefsLong.Create("L", 1L << 40);
        Assert.Equal((1L << 40).ToString(), PlayerPrefs.GetString("L"));
        PlayerPrefsDateTime.Create("D", dtValue);
        // Reading D again with a MinValue default returns the date written before.
        Assert.Equal(dtValue, PlayerPrefsDateTime.Create("D", DateTime.MinValue).Value);

        // With isCloudLoad set, Create reads from localDatas instead of PlayerPrefs: S gives cloud
        // over the stored kept, I's long 7 comes back as the int 7, and D gives the later date.
        SharedData.Instance.isCloudLoad = true;
        SharedData.Instance.localDatas = new Dictionary<string, object> { { "I", 7L }, { "S", "cloud" }, { "D", dtValue.AddDays(1) } };
        Assert.Equal(7, PlayerPrefsInteger.Create("I", 0).Value);
        Assert.Equal("cloud", PlayerPrefsString.Create("S", "default").Value);
        Assert.Equal(dtValue.AddDays(1), PlayerPrefsDateTime.Create("D", DateTime.MinValue).Value);
        // ClearLocalData empties the cloud copy set above.
        SharedData.Instance.ClearLocalData();
    }

    [Fact]
    public void AnEventsResetTypeReachesTheTasks()
    {
        // The achievement manager is built with SharedData and GameCenterManager present and
        // English display strings set up.
        new GameObject("Global", typeof(SharedData), typeof(GameCenterManager));
        DisplayStringManager.Instance.Setup("English", true);
        // Row 0 names OBTAIN_COIN as its reset event and row 1 names none; semicolons split a cell
        // into tiers, so each achievement has targets of 1000, 2000 and 3000 with rewards of 1, 2
        // and 3 coins.
        new AchievementDataLoader().SetData("Index,EventType,TargetItemIDList,ResetEventType,CompleteCountList,RewardItemID,RewardItemCountList\n"
            + "0,OBTAIN,PEANUT,OBTAIN_COIN,1000;2000;3000,COIN,1;2;3\n1,OBTAIN,PEANUT,,1000;2000;3000,COIN,1;2;3\n");
        // Each achievement has a name row keyed by its index and a description row keyed by the
        // index plus s, with a {0} placeholder.
        new AchievementStringLoader().SetData("ID,English\n0,a\n0s,b {0}\n1,a\n1s,b {0}\n");
        SubAchievement tier = AchievementManager.Instance.AllAchievementList[0].GetSubAchievement(0);
        // Three peanuts advance tier 0 of achievement 0, whose target item list is PEANUT.
        UserTaskManager.Instance.OnObtainItem((int)ITEM_PREDEFINED_ID.PEANUT, 3);
        Assert.NotEqual(0, tier.ProgressCount);
        // Obtaining FRIEND_ROLLING_MONEY raises the OBTAIN_COIN reset event, which sets the tier's
        // progress back to 0.
        UserTaskManager.Instance.OnObtainItem((int)ITEM_PREDEFINED_ID.FRIEND_ROLLING_MONEY, 1);
        Assert.Equal(0, tier.ProgressCount);
    }

    [Fact]
    public void UserTaskProgressCompletionAndResets()
    {
        const int OBTAIN = (int)USERTASK_EVENT_TYPE.OBTAIN, COIN = (int)ITEM_PREDEFINED_ID.COIN;
        // Task 0 needs 10, counts only COIN obtains, adds up progress (PROGRESSIVE) and resets on
        // OBTAIN_COIN.
        UserTask task = new UserTask(0, 10, OBTAIN, new HashSet<int> { COIN }, UserTask.PROGRESS_TYPE.PROGRESSIVE, (int)USERTASK_RESET_EVENT_TYPE.OBTAIN_COIN);
        task.UpdateState(0, UserTask.STATE_TYPE.IN_PROGRESS);
        // OnProgressEvent returns the change it made; PEANUT is outside the target set, so the
        // change is 0.
        Assert.Equal(0, task.OnProgressEvent(OBTAIN, (int)ITEM_PREDEFINED_ID.PEANUT, 4, 0));
        Assert.Equal(4, task.OnProgressEvent(OBTAIN, COIN, 4, 0));
        // A reset type passed as the last argument clears the progress. OBTAIN_COIN_OR_GEM also
        // reaches this task, and the returned -4 undoes the 4 counted before.
        Assert.Equal(-4, task.OnProgressEvent(OBTAIN, 0, 1, (int)USERTASK_RESET_EVENT_TYPE.OBTAIN_COIN_OR_GEM));
        task.OnProgressEvent(OBTAIN, COIN, 4, 0);
        // ResetProgressByEventType clears by event and item alike, returning -4 for the 4 counted
        // again just before.
        Assert.Equal(-4, task.ResetProgressByEventType(OBTAIN, COIN));
        // Progress stops at the target: 25 obtained from 0 adds only 10, which completes the task.
        Assert.Equal(10, task.OnProgressEvent(OBTAIN, COIN, 25, 0));
        Assert.True(task.IsComplete);
        // A completed task ignores its reset event and returns 0.
        Assert.Equal(0, task.OnResetEvent((int)USERTASK_RESET_EVENT_TYPE.OBTAIN_COIN));

        // A null target set accepts any item. SET_MAX_VALUE keeps the highest value seen, so 30
        // after 40 changes nothing and returns 0.
        UserTask best = new UserTask(1, 100, OBTAIN, null, UserTask.PROGRESS_TYPE.SET_MAX_VALUE, 0);
        best.OnProgressEvent(OBTAIN, 0, 40, 0);
        Assert.Equal(0, best.OnProgressEvent(OBTAIN, 0, 30, 0));
        Assert.Equal(40, best.ProgressCount);
    }

    [Fact]
    public void OwnTablesParse()
    {
        CostumeDataManager costumes = new CostumeDataManager();
        // PaymentType accepts an item name (PEANUT) or a number (2), and NeedBaseCostume reads 1
        // as true.
        costumes.SetData("CharacterID,CostumeID,PaymentType,Price,NeedBaseCostume,PrefabUIModelFile,PrefabGameModelFile\n"
            + "5,1,PEANUT,7,1,u,g\n5,0,2,0,0,u,g\n");
        // The costumes come back ordered by CostumeID, 0 before 1, although the table lists 1
        // first.
        Assert.Equal(new[] { 0, 1 }, costumes.GetCostumeDataByCharacterID(5).ConvertAll(c => c.CostumeID));
        CostumeData costume = costumes.GetCostumeData(5, 1);
        Assert.Equal((int)ITEM_PREDEFINED_ID.PEANUT, costume.PaymentType);
        Assert.True(costume.NeedBaseCostume);
        // A costume ID with no row gives null.
        Assert.Null(costumes.GetCostumeData(5, 2));

        PlatformDataLoader patterns = new PlatformDataLoader();
        // The two rows with ID 1 form one Normal pattern of two rows; empty path cells stay empty
        // and ID 2 is the only Hard row.
        patterns.SetData("ID,Pattern,path0,path1,path2\n1,Normal,Coin,,\n1,Normal,,B,\n2,Hard,,,BS\n");
        PlatformDataLoader.Row[] rows = patterns.GetRandomNormalPattern();
        Assert.Equal(2, rows.Length);
        Assert.Equal("B", rows[1].path1);
        // Writing into a returned row does not reach the stored pattern, as the next assertion
        // checks.
        rows[0].path0 = "GoldPocket";
        Assert.Equal("Coin", patterns.GetPattern("Normal")[0].path0);
        // A pattern name with no rows gives null, not an empty array.
        Assert.Null(patterns.GetPattern("Easy"));

        // The in-game config is parsed from a shipped resource and read through the static
        // TomInGameConfig.config.
        new TomInGameConfig().SetData(Resources.Load<TextAsset>("InGameData/1072829231").text);
        Assert.Equal(1000, TomInGameConfig.config.goldPocketCoin);
        Assert.Equal(2.5f, TomInGameConfig.config.jumpHeight);
    }
}
