/*
 * Checks browsing the garage's 18 cars. Each OnLeft or OnRight starts a slide that Run() finishes,
 * the index wraps at both ends, and the labels show the car's name, stats and lock price.
 */
using Xunit;

public class CarListTests : GarageTest {
    private const string Locked = "GarageScene/Garage/OperateCarList/CarLocked";

    [Fact]
    public void BrowsingWrapsAroundAndShowsTitleStatsLockAndVipPrice() {
        Returning(setup: () => LocalDB.updateVipLevel(0));
        scene.OnRight();
        Run();
        Assert.Equal("Runner", Text("GarageScene/Garage/CarTitle/Name"));
        // curCarIdx 1 is shown one-based, out of 18.
        Assert.Equal("2/18", Text("GarageScene/Garage/CarIndex"));
        Assert.Equal("190km/h", Text("GarageScene/Garage/CarArgument/TopSpd/Text-Num"));
        Assert.Equal("6.25s", Text("GarageScene/Garage/CarArgument/Acc/Text-Num"));
        Assert.Equal("230km/h", Text("GarageScene/Garage/CarArgument/NosSpd/Text-Num"));
        Assert.Equal("2.75Ss", Text("GarageScene/Garage/CarArgument/Handle/Text-Num"));
        Assert.False(Shown("GarageScene/Garage/OperateCarList/MenuList"));
        Assert.True(Shown(Locked + "/Icon-Gold"));
        Assert.Equal("900", Text(Locked + "/Text"));

        scene.OnLeft();
        Run();
        // From car 1, two steps left reach car 0 and then wrap to the last car, index 17.
        scene.OnLeft();
        Run();
        Assert.Equal("Legend", Text("GarageScene/Garage/CarTitle/Name"));
        Assert.Equal("18/18", Text("GarageScene/Garage/CarIndex"));
        Assert.False(Shown(Locked + "/Text"));
        scene.OnRight();
        Run();
        Assert.Equal("1/18", Text("GarageScene/Garage/CarIndex"));
        // Only one car model is left under carRoot after all the slides.
        Assert.Single(scene.carRoot);
    }

    [Fact]
    public void PressesDuringTheSlideAreIgnored() {
        Returning();
        scene.OnRight();
        // The second press comes before Run() ends the first slide, so it is dropped and the index
        // stays 1.
        scene.OnRight();
        Run();
        Assert.Equal(1, scene.curCarIdx);
    }

    [Fact]
    public void DiamondPriceShowsDiamondIcon() {
        Returning();
        scene.updateCurCar(3, true, false, false);
        Assert.True(Shown(Locked + "/Icon-Diamond"));
        Assert.False(Shown(Locked + "/Icon-Gold"));
        Assert.Equal("60", Text(Locked + "/Text"));
    }
}
