/*
 * These tests start the garage as a first run or as a returning player, seeding or reading LocalDB
 * saves, and check what appears on screen as a result.
 */
using UnityEngine;
using Xunit;

public class StartTests : GarageTest {
    [Fact]
    public void FirstStartOpensMainMenuAndReturningStartShowsSavedCar() {
        Start(true);
        Assert.True(Shown("GarageScene/UI/MainMenu"));
        Assert.False(Shown("GarageScene/Garage"));

        // The test seeds gold 1234, diamonds 56 and an unlocked current car 4. Car index 4 is
        // expected to read 5/18, counting from one.
        Returning(1234, 56, () => {
            LocalDB.updateCarUnlocked(4, true);
            LocalDB.updateCurCarIdx(4);
        });
        Assert.True(Shown("GarageScene/Garage/OperateCarList/MenuList"));
        Assert.Equal("Blaze", Text("GarageScene/Garage/CarTitle/Name"));
        Assert.Equal("5/18", Text("GarageScene/Garage/CarIndex"));
        Assert.Equal("1234", Text("GarageScene/TOP/Gold"));
        Assert.Equal("56", Text("GarageScene/TOP/Diamond"));

        // Back from the garage returns to the main menu, and Play comes back to the same car.
        Do("GarageScene OnBack");
        Assert.True(Shown("GarageScene/UI/MainMenu"));
        Do("GarageScene/UI/MainMenu onPlay");
        Assert.True(Shown("GarageScene/Garage/OperateCarList/MenuList"));
        Assert.Equal("Blaze", Text("GarageScene/Garage/CarTitle/Name"));
    }

    [Fact]
    public void GuideIsDoneOnReturnAndDaySevenCarIsGivenOnce7DaysPassed() {
        Application.persistentDataPath = saveDir;
        LocalDB.init();
        LocalDB.updateCurCarIdx(4);
        // firstStartTime is set six days back (6 * 86400 seconds), so day-seven car 17 stays
        // locked. The guide is expected to be marked done and car 4 to be reset to 0.
        PlayerPrefs.SetString("firstStartTime", (LocalDB.now() - 6 * 86400).ToString());
        LocalDB.save();
        Start(false);
        Assert.False(LocalDB.hasForceGuide);
        Assert.Equal(0, LocalDB.curCarIdx);
        Assert.False(LocalDB.isCarUnlocked(17));

        // Moving the start time back to seven days and restarting is expected to unlock car 17.
        PlayerPrefs.SetString("firstStartTime", (LocalDB.now() - 7 * 86400).ToString());
        LocalDB.save();
        Start(false);
        Assert.True(LocalDB.isCarUnlocked(17));
    }

    [Fact]
    public void LoginRewardPopsUpOnNewDayAndItsClaimGivesGoldOnceThenAsksForName() {
        Start(true);
        Do("GarageScene/UI/MainMenu onPlay");
        Assert.True(Shown("GarageScene/UI/LoginReward"));

        // The first claim gives 100 gold, closes the reward and opens the name dialog. The second
        // claim adds nothing and does not unlock car 17.
        Do("GarageScene/UI/LoginReward onGetReward");
        Assert.Equal(100, Gold());
        Assert.False(Shown("GarageScene/UI/LoginReward"));
        Assert.True(Shown("GarageScene/UI/ChangeName"));
        Assert.False(LocalDB.hasLoginReward);

        Do("GarageScene/UI/LoginReward onGetReward");
        Assert.Equal(100, Gold());
        Assert.False(LocalDB.isCarUnlocked(17));
    }
}
