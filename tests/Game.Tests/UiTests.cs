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
    public void CostumeAndVehicleIdsNeedNotBeTheirPlacesInTheLists()
    {
        ToLobby();
        CostumeDataManager.Instance.SetData("CharacterID,CostumeID,PaymentType,Price,NeedBaseCostume,PrefabUIModelFile,PrefabGameModelFile\n"
            + "0,0,COIN,0,0,u,g\n0,2,COIN,1000,0,u,g\n0,4,COIN,1000,0,u,g\n1,0,COIN,2000,0,u,g\n");
        CharacterInventory.Instance.AddCostume(0, 2, false);
        CharacterInventory.Instance.AddCostume(0, 4, false);
        tangent.tomrun.MyInfo.Instance.ChangeCharacter(0, 4);
        Play("click Button_Character", "click Toggle_Skin1"); // costume 2, second in the list
        var costumes = Object.FindObjectOfType<tangent.tomrun.ui.lobby.character_setting.TabSelectCharacter>().i_objCostumeList;
        Assert.Equal(30f, costumes.i_rtfmItemHolder.GetChild(1).GetComponent<CenterSelectItem>().i_rtfmRotController.eulerAngles.y, 3); // its own model takes the default 30-degree turn
        CharacterInventory.Instance.LoseCostume(0, 2);
        Assert.Contains("[Button_Buy]", Play()); // the lost costume is shown again, now for sale
        Assert.Contains("i_txtWingName:", Play("click Tab_Wing")); // the tab closes on the equipped costume 4, third in the list

        VehicleDataManager.Instance.SetData("VehicleID,Index,PrefabUIModelFile,PrefabGameModelFile,PaymentType,Price,Skills\n5,0,Wing_1_UI,Wing_1,T_LOGIN_FACEBOOK,0,");
        VehicleInventory.Instance.AddVehicle(5, false);
        tangent.tomrun.MyInfo.Instance.ChangeVehicle(5);
        Assert.Contains("i_txtVehiclePrice: 已选择", Play("click Tab_Vehicle")); // opens on vehicle 5, fourth in the carousel
        Assert.Contains("[Button_Select]", Play("click Button_Option1"));
        Assert.DoesNotContain("[Button_Select]", Play("click Button_Select")); // a login reward is not bought: the button is disabled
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
