/*
 * Plays short runs from the lobby and checks what happens when the runner meets objects the test
 * places itself. StartRun starts a run, stops the track builder's coroutines, hides every
 * TomInGameObject parented to a PlatformNode, and then registers two simple prefabs in the Default
 * pool. Spawn takes an object from the pool, parents it to the track node under a platform
 * position and places it there. Positions are in platform space: x is the lane, y the height and z
 * the distance along the track, set a few units ahead of the runner. The last test builds track
 * nodes by hand without a run.
 */
using PathologicalGames;
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.ui.game;
using tangent.tomrun.ui.game.running;
using UnityEngine;
using Xunit;
using static StartTests;

// The rules that a run rests on (issue 7), in a run of the start's scenes whose track the tests fill.
public class RunTests : Fresh
{
    /// <summary>
    /// Both properties look up the live instances on each read, so they follow whatever run the
    /// current scene holds.
    /// </summary>
    static TomInGameManager manager => (TomInGameManager)InGameManager.Instance;
    static TomRunnerController runner => manager.m_runner;

    // From the lobby, a run as the start plays it, its track then emptied: each test places its own things.
    static void StartRun()
    {
        // A tap starts the run, and one second lets the runner reach its running state.
        Play("tap", "wait 1");
        Assert.True(runner.running);
        // Stopping the builder's coroutines keeps it from placing new things ahead while the tests
        // place theirs.
        DynamicPlatform.Instance.m_builder.StopAllCoroutines();
        foreach (TomInGameObject thing in Object.FindObjectsOfType<TomInGameObject>())
            if (thing.transform.parent != null && thing.transform.parent.GetComponent<PlatformNode>() != null) thing.gameObject.SetActive(false);
        // Hurdle is only a box collider and the base object type; Crate adds an Animator and the
        // destroyable type.
        Prefab("Hurdle", typeof(TomInGameObject));                        // an obstacle one box high
        Prefab("Crate", typeof(Animator), typeof(TomInGameDestroyable));  // one that breaks
    }

    static void Prefab(string name, params System.Type[] parts)
    {
        GameObject prefab = Engine.NewPrefab(name);
        prefab.AddComponent<BoxCollider>();
        foreach (System.Type part in parts) prefab.AddComponent(part);
        // Registering the prefab in the Default pool lets Spawn take it by name, so StartRun must
        // run before a Hurdle or Crate is spawned.
        PoolManager.Pools["Default"].CreatePrefabPool(new PrefabPool(prefab.transform));
    }

    static Transform Spawn(string name, Vector3 platformPos)
    {
        Transform t = PoolManager.Pools["Default"].Spawn(name);
        // Parenting to the node found for the position ties the object to that stretch of track.
        t.parent = DynamicPlatform.Instance.GetNode(platformPos).transform;
        TomInGameObject.UpdateTransform(t, platformPos, true);
        return t;
    }

    [Fact]
    public void HeadStartFliesFastOverObstaclesUntilItEnds()
    {
        ToLobby();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.T_MEGA_HEAD_START, 1);
        StartRun();
        // The head start is used through the button of the starting-point item list, called in
        // code rather than clicked.
        GameUIManager.Instance.i_objRunningUI.i_objStartingPointItemList.i_tfmGrid.GetComponentInChildren<StartingPointItem>().OnClick_Use();
        Engine.RunSeconds(1f);
        Assert.Equal(TomRunnerController.MOVING_TYPE.FLY, runner.m_movingType);
        // While flying, the speed ratio is about 2, checked to one decimal place.
        Assert.Equal(2f, runner.speedRatio, 1);
        // A hurdle ten units ahead lies on the flight's path; surviving it shows that the flight
        // passes over obstacles.
        Spawn("Hurdle", new Vector3(0f, 1f, runner.GetPlatformPos().z + 10f));
        Engine.RunSeconds(5f);
        Assert.False(runner.isDead);
        Assert.Equal(TomRunnerController.MOVING_TYPE.WALK, runner.m_movingType);
        // Five seconds later the flight is over: the runner walks again at height 0.
        Assert.Equal(0f, runner.GetPlatformPos().y);
    }

    [Fact]
    public void CollisionOutcomes()
    {
        ToLobby();
        StartRun();
        // a crate breaks, the runner runs on
        Spawn("Crate", new Vector3(0f, 1f, runner.GetPlatformPos().z + 5f));
        Engine.RunSeconds(1f);
        Assert.False(runner.isDead);

        // a hurdle is jumped over
        Spawn("Hurdle", new Vector3(0f, 0.5f, runner.GetPlatformPos().z + 8f));
        Engine.RunFrames(10);
        // Up is given ten frames after the spawn, and the jump carries the runner over the hurdle
        // at height 0.5.
        runner.Up();
        Engine.RunSeconds(1f);
        Assert.False(runner.isDead);

        // a barrier overhead is rolled under
        Spawn("Hurdle", new Vector3(0f, 2.2f, runner.GetPlatformPos().z + 5f));
        runner.Down();
        Engine.RunSeconds(0.6f);
        Assert.False(runner.isDead);

        // something beside the runner bounces a lane change back
        Transform side = Spawn("Hurdle", new Vector3(1f, 1f, runner.GetPlatformPos().z + 3f));
        // Stretched to 20 along z, the hurdle in lane 1 stays beside the runner for the whole lane
        // change.
        side.localScale = new Vector3(1f, 1f, 20f);
        Engine.RunFrames(3);
        runner.Right();
        Engine.RunSeconds(0.5f);
        // x stays at lane 0 to three decimals: the move to lane 1 was sent back.
        Assert.Equal(0f, runner.GetPlatformPos().x, 3);
        Assert.False(runner.isDead);

        // a ride takes one crash instead of the runner
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.T_USE_RIDE, 1);
        // With a ride in the inventory, Space uses it, and two frames later it is a valid running
        // item.
        Engine.PressKey(KeyCode.Space);
        Engine.RunFrames(2);
        Assert.True(manager.RunningItemValidity((int)ITEM_PREDEFINED_ID.T_USE_RIDE));
        Spawn("Hurdle", new Vector3(0f, 1f, runner.GetPlatformPos().z + 10f));
        Engine.RunSeconds(1.5f);
        Assert.False(runner.isDead);
        // The crash used the ride up, so the item is no longer valid.
        Assert.False(manager.RunningItemValidity((int)ITEM_PREDEFINED_ID.T_USE_RIDE));
    }

    [Fact]
    public void TimedItemsLastTheirTableDurationAndDoubleTheScoreMultiplier()
    {
        ToLobby();
        StartRun();
        // The starting multiplier is kept so the test can check that DoubleScore doubles it and
        // that it returns when the item ends.
        long multiplier = GameDataManager.Instance.RunningData.ScoreMultiplier;
        float z = runner.GetPlatformPos().z;
        Spawn("Shoes", new Vector3(0f, 1f, z + 5f));
        Spawn("DoubleScore", new Vector3(0f, 1f, z + 10f));
        Engine.RunSeconds(1f);
        int shoes = (int)ITEM_PREDEFINED_ID.II_SHOES;
        Assert.True(manager.RunningItemValidity(shoes));
        Assert.Equal(multiplier * 2, GameDataManager.Instance.RunningData.ScoreMultiplier);

        // A jump during the shoes' time uses the SHOES jump type.
        runner.Up();
        Engine.RunFrames(8);
        Assert.Equal(TomRunnerController.JUMPTYPE.SHOES, runner.GetJumpType());

        // Running for the table duration of the shoes ends them, and by then the multiplier is
        // back to its starting value too.
        Engine.RunSeconds(GameDataManager.Instance.GetInstantItemDuration(shoes));
        Assert.False(manager.RunningItemValidity(shoes));
        Assert.Equal(multiplier, GameDataManager.Instance.RunningData.ScoreMultiplier);
    }

    [Fact]
    public void GoldPocketStopsTheClockOutlivesObstaclesAndPaysItsCoins()
    {
        ToLobby();
        StartRun();
        Spawn("GoldPocket", new Vector3(0f, 1f, runner.GetPlatformPos().z + 5f));
        Engine.RunSeconds(1f);
        Assert.True(runner.IsGoldPocket);
        Assert.True(GameDataManager.Instance.RunningData.isGoldPocket);
        // Over the next eight seconds m_StartGameTime must move by less than 3, which is the check
        // that the pocket held the clock.
        float time = manager.m_StartGameTime;
        Spawn("Hurdle", new Vector3(0f, 1f, runner.GetPlatformPos().z + 5f)); // no swipe is taken in the pocket: it is blown away
        Engine.RunSeconds(8f);
        Assert.False(runner.isDead);
        Assert.False(runner.IsGoldPocket);
        Assert.True(manager.m_StartGameTime < time + 3f);
        // The run's coins include at least the pocket's configured payout.
        Assert.True(GameDataManager.Instance.RunningData.Coin >= TomInGameConfig.config.goldPocketCoin);
    }

    [Fact]
    public void JetpackTrailKeepsToTheLanes()
    {
        ToLobby();
        StartRun();
        // A jetpack coin trail of length 60 starts at the runner; over forty seconds every item
        // must stay between the outer lanes.
        DynamicPlatform.Instance.m_builder.AddSpecialCoinPattern(runner.GetPlatformPos(), TomInGameObject.TYPE.Jetpack, 60f, null); // a long flight's trail
        for (int i = 0; i < 40; i++)
        {
            Engine.RunSeconds(1f);
            foreach (TomInGameItem coin in Object.FindObjectsOfType<TomInGameItem>())
                Assert.InRange(coin.platformPos.x, DynamicPlatform.minLineX, DynamicPlatform.maxLineX);
        }
    }

    [Fact]
    public void TrackNodesPlaceTheirBones()
    {
        // a node of one bone: it sits at the start of the curve
        PlatformNode one = new GameObject("one").AddComponent<PlatformNodeLine>();
        Transform bone = new GameObject("Bone001").transform;
        bone.SetParent(one.transform, false);
        one.controls = new[] { Vector3.zero, new Vector3(0f, 0f, 40f) };
        one.normals = new[] { Vector3.up, Vector3.up };
        one.Setup();
        Assert.Equal(0f, bone.position.z);

        // a freshly added node, its serialized controls empty: they are laid along its bones
        PlatformNode fresh = new GameObject("fresh").AddComponent<PlatformNodeLine>();
        for (int i = 1; i <= 2; i++) new GameObject("Bone00" + i).transform.SetParent(fresh.transform, false);
        fresh.transform.GetChild(1).localPosition = new Vector3(0f, 0f, 10f);
        // With empty controls and normals, Setup fills the controls from the bones, so the second
        // control equals the second bone's local position (0, 0, 10).
        fresh.controls = fresh.normals = new Vector3[0];
        fresh.Setup();
        Assert.Equal(new Vector3(0f, 0f, 10f), fresh.controls[1]);
    }
}
