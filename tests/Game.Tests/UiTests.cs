using System.Collections.Generic;
using tangent.tomrun.data;
using tangent.tomrun.item;
using tangent.tomrun.ui.lobby.store;
using UnityEngine;
using Xunit;
using static StartTests;

// The rules that the store, selection and award jobs rest on, in the program as the start leaves it.
public class UiTests : Fresh
{
    [Fact]
    public void UpgradesClimbTheChainAndTheLastLevelShowsFull()
    {
        ToLobby();
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 500 + 1000 + 2000 + 4000 + 8000 + 16000);
        Play("click Button_Plus", "click Tab_Upgrade");
        for (int level = 1; level <= 6; level++) Play("click Button_Purchase#0");
        Assert.Equal(6, Count(ITEM_PREDEFINED_ID.U_BOOSTER));
        Assert.Equal(0, Count(ITEM_PREDEFINED_ID.COIN));
        Assert.Contains(Object.FindObjectsOfType<UpgradeProductItem>(), u => u.i_txtFull.gameObject.activeSelf && !u.i_btnPurchase.gameObject.activeSelf);
    }

    [Fact]
    public void CostumeAndVehiclePurchaseRules()
    {
        ToLobby();
        ProductDataManager products = ProductDataManager.Instance;
        Assert.Equal(BUY_RESULT_TYPE.FAIL_NOT_ENOUGH_COIN, products.BuyCostume(0, 1));
        Inventory.Instance.AddItem(ITEM_PREDEFINED_ID.COIN, 10000);
        Assert.Equal(BUY_RESULT_TYPE.FAIL_NEED_BASE_COSTUME, products.BuyCostume(1, 1));  // before that character's first costume
        Assert.Equal(BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT, products.BuyVehicle(1, 1));   // an option before its vehicle
        Assert.Equal(BUY_RESULT_TYPE.SUCCESS, products.BuyVehicle(1, 0));
        Assert.Equal(BUY_RESULT_TYPE.FAIL_INVALID_ARGUMENT, products.BuyVehicle(1, 0));   // an owned vehicle is not sold again
        Assert.Equal(10000 - 3000, Count(ITEM_PREDEFINED_ID.COIN));                     // only the sale took coins
    }

    [Fact]
    public void AchievementTiersAreRewardedInOrder()
    {
        ToLobby();
        Achievement missions = AchievementManager.Instance.AllAchievementList[1];  // sub-missions: tiers 3, 10, 30 for 1, 3, 5 peanuts
        do AchievementManager.Instance.OnProgressEvent((int)USERTASK_EVENT_TYPE.COMPLETE_SUB_MISSION, 0, 1);
        while (!missions.GetSubAchievement(1).IsComplete);
        missions.ProvideReward(1);   // the second tier before the first: nothing
        Assert.Equal(0, Count(ITEM_PREDEFINED_ID.PEANUT));
        missions.ProvideReward(0);
        missions.ProvideReward(1);
        Assert.Equal(missions.GetSubAchievement(0).RewardCount + missions.GetSubAchievement(1).RewardCount, Count(ITEM_PREDEFINED_ID.PEANUT));
    }

    [Fact]
    public void MysteryBoxesDrawByTheirOwnWeightColumn()
    {
        new MysteryBoxDataLoader(ITEM_PREDEFINED_ID.T_RANDOM_BOX).SetData("ItemID,CountMax,CountMin,Weight_COMMON,Weight_AD\nCOIN,101,100,3,0\nPEANUT,3,1,1,1");
        var drawn = new Dictionary<ITEM_PREDEFINED_ID, int>();
        var counts = new HashSet<int>();
        for (int i = 0; i < 4000; i++)
        {
            var reward = MysteryBoxDataManager.Instance.PickReward(ITEM_PREDEFINED_ID.T_RANDOM_BOX, (int)MysteryBoxManager.MysteryBoxType.COMMON);
            drawn[reward.ItemID] = drawn.TryGetValue(reward.ItemID, out int n) ? n + 1 : 1;
            Assert.InRange(reward.ItemCount, reward.ItemID == ITEM_PREDEFINED_ID.COIN ? 100 : 1, reward.ItemID == ITEM_PREDEFINED_ID.COIN ? 101 : 3);
            counts.Add(reward.ItemCount);
        }
        Assert.InRange(drawn[ITEM_PREDEFINED_ID.COIN], 2800, 3200);  // 3 : 1
        Assert.True(counts.Contains(101) && counts.Contains(3));       // each row's CountMax is drawn too
        for (int i = 0; i < 50; i++)   // a zero weight is never drawn
            Assert.Equal(ITEM_PREDEFINED_ID.PEANUT, MysteryBoxDataManager.Instance.PickReward(ITEM_PREDEFINED_ID.T_RANDOM_BOX, (int)MysteryBoxManager.MysteryBoxType.AD).ItemID);
    }
}
