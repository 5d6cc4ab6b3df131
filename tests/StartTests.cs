using UnityEngine;
using Xunit;

public class StartTests : GarageTest {
    [Fact]
    public void FirstStartOpensMainMenuAndReturningStartShowsSavedCar() {
        Start(true);
        Assert.True(Shown("GarageScene/UI/MainMenu"));
        Assert.False(Shown("GarageScene/Garage"));

        Returning(1234, 56, () => {
            LocalDB.updateForceGuide(false);
            LocalDB.updateCarUnlocked(4, true);
            LocalDB.updateCurCarIdx(4);
        });
        Assert.True(Shown("GarageScene/Garage/OperateCarList/MenuList"));
        Assert.Equal("Blaze", Text("GarageScene/Garage/CarTitle/Name"));
        Assert.Equal("5/18", Text("GarageScene/Garage/CarIndex"));
        Assert.Equal("1234", Text("GarageScene/TOP/Gold"));
        Assert.Equal("56", Text("GarageScene/TOP/Diamond"));
    }
}
