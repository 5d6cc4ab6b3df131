/*
 * Checks buying the selected car in the garage. Paying in gold or diamonds unlocks the car and
 * selects it, too little money opens the shop, and GetNow on the buy-car tip charges the price the
 * tip shows. Run() lets work on the frame loop finish before the asserts.
 */
using Xunit;

public class BuyTests : GarageTest {
    [Fact]
    public void BuyingTakesGoldOrDiamondsAndUnlocksTheCar() {
        Returning(1500, 100, () => LocalDB.updateVipLevel(0));
        scene.updateCurCar(1, true, false, false);
        scene.onBuyCar();
        Run();
        // 1500 - 900 = 600 gold, with VIP level 0 set in setup.
        Assert.Equal(600, Gold());
        Assert.True(LocalDB.isCarUnlocked(1));
        Assert.True(Shown("GarageScene/Garage/OperateCarList/MenuList"));
        Assert.Equal(1, LocalDB.curCarIdx);

        scene.updateCurCar(3, true, false, false);
        scene.onBuyCar();
        // 100 - 46: the diamond car took 54 diamonds, and this buy needs no Run.
        Assert.Equal(46, Diamonds());
        Assert.True(LocalDB.isCarUnlocked(3));
    }

    [Fact]
    public void TooFewOpensTheShopAndOtherPriceOpensLoginReward() {
        // 999 gold, with no VIP level set, is too little for car 1.
        Returning(999);
        scene.updateCurCar(1, true, false, false);
        scene.onBuyCar();
        Run();
        Assert.True(Shown("GarageScene/UI/Shop/Diamond"));
        Assert.False(LocalDB.isCarUnlocked(1));
        Assert.Equal(999, Gold());

        scene.OnBack();
        scene.updateCurCar(17, true, false, false);
        scene.onBuyCar();
        Run();
        Assert.True(Shown("GarageScene/UI/LoginReward"));
        Assert.False(LocalDB.isCarUnlocked(17));
    }

    [Fact]
    public void GetNowFromTheBuyCarTipSellsAtEightyPercent() {
        Returning(5000);
        LocalDB.updateCurCarIdx(4);
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowBuyCarTip);
        Run();
        Assert.True(Shown("GarageScene/TOP/BuyCarTip/Gold"));
        Assert.Equal("3200", Text("GarageScene/TOP/BuyCarTip/Price"));

        Do("GarageScene commonClick GarageScene/TOP/BuyCarTip/GetNow");
        // 5000 - 3200 = 1800, the price shown on the tip.
        Assert.Equal(1800, Gold());
        Assert.True(LocalDB.isCarUnlocked(4));
        Assert.False(Shown("GarageScene/TOP/BuyCarTip"));
    }

    [Fact]
    public void GetNowWithTooFewReopensTheTipWhenTheShopCloses() {
        Returning(100);
        LocalDB.updateCurCarIdx(4);
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowBuyCarTip);
        Run();
        Do("GarageScene commonClick GarageScene/TOP/BuyCarTip/GetNow");
        Assert.True(Shown("GarageScene/UI/Shop"));
        // Closing the shop brings the tip back, and the car stays locked.
        scene.OnBack();
        Run();
        Assert.True(Shown("GarageScene/TOP/BuyCarTip"));
        Assert.False(LocalDB.isCarUnlocked(4));
    }
}
