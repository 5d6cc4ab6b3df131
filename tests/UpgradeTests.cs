/*
 * These tests open the upgrade panel, buy stat levels for car 0 with gold or diamonds, and check
 * LocalDB levels, balances and the labels under List.
 */
using Xunit;

public class UpgradeTests : GarageTest {
    /// <summary>
    /// Path prefix shared by the four stat buttons of the upgrade list.
    /// </summary>
    private const string List = "GarageScene/Garage/OperateUpgrade/UpgradeList/";

    [Fact]
    public void UpgradingOneStatTakesItsPriceAndRaisesItsLevel() {
        // With 1000 gold and VIP level 0, the first top speed level is expected to cost 90.
        Returning(1000, setup: () => LocalDB.updateVipLevel(0));
        scene.OnOperateUpgrade();
        Run();
        Assert.Equal("90", Text(List + "Btn-TopSpeed/Icon-Gold/Lab-Price"));

        // Index 0 is top speed. Gold goes from 1000 to 910 (1000 - 90), the level becomes 1, speed
        // moves from 184 to 188 next, and the next price doubles to 180.
        scene.onUpgradeCar(0);
        Run();
        Assert.Equal(910, Gold());
        Assert.Equal(1, LocalDB.getCarTopSpeedLevel(0));
        Assert.Equal("2", Text(List + "Btn-TopSpeed/Lab-Level"));
        Assert.Equal("184", Text(List + "Btn-TopSpeed/Max/Lab-Before"));
        Assert.Equal("188", Text(List + "Btn-TopSpeed/Lab- After"));
        Assert.Equal("180", Text(List + "Btn-TopSpeed/Icon-Gold/Lab-Price"));
        Assert.Equal("184km/h", Text("GarageScene/Garage/CarArgument/TopSpd/Text-Num"));
        Assert.Equal(0, LocalDB.getCarAccLevel(0));
        Assert.Equal(1, LocalDB.getMissionProgress(XGameConfigs.MissionType.UpgradeCar, MissionDlg.ContentType.Task, 1));

        // Indexes 1 to 3 cost 270 together, so gold goes from 910 to 640.
        scene.onUpgradeCar(1);
        scene.onUpgradeCar(2);
        scene.onUpgradeCar(3);
        Assert.Equal(640, Gold());
        Assert.Equal("6.25s", Text("GarageScene/Garage/CarArgument/Acc/Text-Num"));
        Assert.Equal("2.75Ss", Text("GarageScene/Garage/CarArgument/Handle/Text-Num"));
    }

    [Fact]
    public void FullUpgradeTakesDiamondsAndShowsMaxEverywhere() {
        Returning(0, 40);
        scene.OnOperateUpgrade();
        Run();
        // Full upgrade spends all 40 diamonds and shows Max on every stat. A later single upgrade
        // of a maxed stat leaves the 100 diamonds untouched.
        scene.onUpgradeFull();
        Run();
        Assert.Equal(0, Diamonds());
        Assert.True(XGlobal.instance.isCarUpgradeFull(0));
        Assert.True(LocalDB.isCarFullLv(0));
        foreach (string stat in new[] { "TopSpeed", "Acc", "NosSpeed", "Handle" }) {
            Assert.Equal("Max", Text(List + "Btn-" + stat + "/Lab- After"));
            Assert.False(Shown(List + "Btn-" + stat + "/Max"));
        }
        Assert.False(Shown("GarageScene/Garage/OperateUpgrade/Btn-FullUpgrade"));

        LocalDB.updateDiamond(100);
        scene.onUpgradeCar(2);
        Assert.Equal(100, Diamonds());
        scene.OnBack();
        Run();
        Assert.False(Shown("GarageScene/Garage/OperateCarList/MenuList/Btn-Upgrade/New"));
    }

    [Fact]
    public void LastLevelIsPricedInDiamondsAndTooFewOpensTheShop() {
        // With nos speed at level 4, the next level costs 5 diamonds. With none to spend, the
        // level stays at 4 and the shop opens.
        Returning(0, 0, () => LocalDB.updateCarNosSpeedLevel(0, 4));
        scene.OnOperateUpgrade();
        Run();
        Assert.True(Shown(List + "Btn-NosSpeed/Icon-Diamond"));
        Assert.Equal("5", Text(List + "Btn-NosSpeed/Icon-Diamond/Lab-Price"));
        scene.onUpgradeCar(2);
        Run();
        Assert.Equal(4, LocalDB.getCarNosSpeedLevel(0));
        Assert.True(Shown("GarageScene/UI/Shop"));
    }
}
