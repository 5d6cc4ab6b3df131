/*
 * Checks the mod shop's paint, wheel and spoiler panels on car 0: prices and BUY or APPLY labels,
 * the diamonds taken, the state saved in LocalDB and what the car shows. It also checks that the
 * shop opens when diamonds fall short, that VIP paint is free and that a rewarded video gives a
 * part. Open enters the mod shop and one tab, and Pick clicks an item by its index in the panel's
 * layout group.
 */
using UnityEngine;
using Xunit;

public class ModShopTests : GarageTest {
    private const string Shop = "GarageScene/Garage/OperateModShop/";

    private Renderer body {
        get { return scene.currentCar.bodyRenderer; }
    }

    private void Open(string tab) {
        scene.OnOperateColor();
        Run();
        Program.Do(Shop.TrimEnd('/') + " " + tab);
        Run();
    }

    private static void Pick(string panel, int item) {
        Do("click " + Shop + panel + "/HorzLayoutGroup " + item);
    }

    [Fact]
    public void BuyingAColourAndTheDecalTakesDiamondsAndSavesThem() {
        Returning(0, 12);
        Open("onModTabPaintin");
        Pick("OperatePainting", 3);
        Assert.Equal("2", Text(Shop + "OperatePainting/Icon/Price"));
        Assert.Equal("BUY", Text(Shop + "OperatePainting/Btn-Confirm/Text"));
        scene.GetComponentInChildren<Garage_ModShop>().onPaintColor();
        // 12 - 2 for colour 3; once the colour is owned the button reads APPLY.
        Assert.Equal(10, Diamonds());
        Assert.Equal(3, LocalDB.getCarCurSTATE(0, LocalDB.UpStateCar.COLOR));
        Assert.Equal(XGlobal.instance.carColors[3], body.material.color);
        Assert.Equal("APPLY", Text(Shop + "OperatePainting/Btn-Confirm/Text"));
        // The paint raises the PaintCar task's progress to 1.
        Assert.Equal(1, LocalDB.getMissionProgress(XGameConfigs.MissionType.PaintCar, MissionDlg.ContentType.Task, 0));

        // Item 10 costs 10 diamonds, all that is left, and sets a decal texture on the body.
        Pick("OperatePainting", 10);
        Assert.Equal("10", Text(Shop + "OperatePainting/Icon/Price"));
        Do("GarageScene/Garage/OperateModShop onPaintColor");
        Assert.Equal(0, Diamonds());
        Assert.Equal(10, LocalDB.getCarCurSTATE(0, LocalDB.UpStateCar.COLOR));
        Assert.Equal("ScoutBodyDecal", body.material.mainTexture.name);

        scene.OnBack();
        // Leaving the panel and then the mod shop keeps the bought decal and marks the mission
        // button as new.
        scene.OnBack();
        Run();
        Assert.True(Shown("GarageScene/Garage/OperateCarList/Others/BtnMission/New"));
        Assert.Equal("ScoutBodyDecal", body.material.mainTexture.name);
    }

    [Fact]
    public void TooFewDiamondsOpenTheShopAndSaveNothing() {
        // 9 diamonds, one short of item 10.
        Returning(0, 9);
        Open("onModTabPaintin");
        Pick("OperatePainting", 10);
        Do("GarageScene/Garage/OperateModShop onPaintColor");
        Assert.True(Shown("GarageScene/UI/Shop/Diamond"));
        Assert.Equal(9, Diamonds());
        // The colour state stays at its starting -1.
        Assert.Equal(-1, LocalDB.getCarCurSTATE(0, LocalDB.UpStateCar.COLOR));
    }

    [Fact]
    public void VipFreePaintCostsNothing() {
        Returning(0, 5, () => LocalDB.updateVipLevel(1));
        Open("onModTabPaintin");
        Pick("OperatePainting", 4);
        // At VIP level 1, colour 4 is priced 0 and the 5 diamonds stay.
        Assert.Equal("0", Text(Shop + "OperatePainting/Icon/Price"));
        Do("GarageScene/Garage/OperateModShop onPaintColor");
        Assert.Equal(5, Diamonds());
        Assert.Equal(4, LocalDB.getCarCurSTATE(0, LocalDB.UpStateCar.COLOR));
    }

    [Theory]
    [InlineData("onModTabWheels", "OperateWheels", "onFixWheel", "Wheels", LocalDB.UpStateCar.WHEEL)]
    [InlineData("onModTabTails", "OperateSpoiler", "onFixTail", "Tails", LocalDB.UpStateCar.TAIL)]
    public void BuyingAWheelOrSpoilerShowsItOnTheCarAndKeepsIt(string tab, string panel, string buy, string parts, LocalDB.UpStateCar type) {
        Returning(0, 3);
        Open(tab);
        Pick(panel, 2);
        Assert.Equal("BUY", Text(Shop + panel + "/Btn-Confirm/Text"));
        // Wheels gives Wheel2 and Tails gives Tail2, the child for item 2.
        string part = parts.TrimEnd('s') + "2";
        // Picking alone already shows the part on the car, before any buy.
        Assert.True(scene.currentCar.transform.Find(parts + "/" + part).gameObject.activeSelf);
        Do("GarageScene/Garage/OperateModShop " + buy);
        // 3 - 2 for item 2.
        Assert.Equal(1, Diamonds());
        Assert.Equal(2, LocalDB.getCarCurSTATE(0, type));
        Assert.True(LocalDB.isCarStateUnlocked(0, 2, type));

        Pick(panel, 3);
        // With 1 diamond left, item 3 opens the shop and the state stays 2.
        Do("GarageScene/Garage/OperateModShop " + buy);
        Assert.True(Shown("GarageScene/UI/Shop"));
        Assert.Equal(2, LocalDB.getCarCurSTATE(0, type));

        scene.OnBack();
        Run();
        // After OnBack the base part, named without a number, stays hidden and the bought part 2
        // stays on.
        Assert.False(scene.currentCar.transform.Find(parts + "/" + parts.TrimEnd('s')).gameObject.activeSelf);
        Assert.True(scene.currentCar.transform.Find(parts + "/" + part).gameObject.activeSelf);
    }

    [Theory]
    [InlineData("onModTabPaintin", "OperatePainting", "onGetFreeColor", MsgFacade.MsgType.GetFreeColorSuccess, LocalDB.UpStateCar.COLOR)]
    [InlineData("onModTabWheels", "OperateWheels", "onGetFreeWheel", MsgFacade.MsgType.GetFreeWheelSuccess, LocalDB.UpStateCar.WHEEL)]
    [InlineData("onModTabTails", "OperateSpoiler", "onGetFreeTail", MsgFacade.MsgType.GetFreeTailSuccess, LocalDB.UpStateCar.TAIL)]
    public void RewardedVideoGivesThePartFree(string tab, string panel, string getFree, MsgFacade.MsgType reward, LocalDB.UpStateCar type) {
        Returning();
        Open(tab);
        Pick(panel, 5);
        Assert.True(Shown(Shop + panel + "/ads"));
        Do("GarageScene " + getFree);
        // The ad request is logged with the reward message type's number, and the part is granted
        // by the end of the same Do.
        Assert.Contains("SDK ShowRewardAd " + (int)reward, Engine.log);
        Assert.Equal(5, LocalDB.getCarCurSTATE(0, type));
        Assert.True(LocalDB.isCarStateUnlocked(0, 5, type));
        // No diamonds to start with, and none are taken.
        Assert.Equal(0, Diamonds());
        Assert.False(Shown(Shop + panel + "/ads"));
    }
}
