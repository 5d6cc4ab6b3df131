/*
 * Each test picks a level, asks the garage to race, and checks two things. The first is whether
 * Engine got a scene to load or a garage dialog stopped the race. The second is which car LocalDB
 * holds afterward. Race writes the level pair into XGlobal before calling OnRaceNow, then calls
 * Run.
 */
using UnityEngine;
using Xunit;

public class RaceTests : GarageTest {
    private void Race(int bigLv, int subLv) {
        XGlobal.curBigLv = bigLv;
        XGlobal.curSubLv = subLv;
        scene.OnRaceNow();
        Run();
    }

    [Fact]
    public void RaceNowSavesAndLoadsTheMatchWithTheCurrentCar() {
        Returning();
        Race(0, 0);
        // Level pair 0,0 is expected to load LV1_01_City, hide the garage object and log a
        // StartLevel event with id 0_0.
        Assert.Equal("LV1_01_City", Engine.loadingScene);
        Assert.False(scene.gameObject.activeSelf);
        Assert.Contains("SDK TrackEvent StartLevel LevelId 0_0 0", Engine.log);
        Assert.Equal("LV1_01_City", XGlobal.instance.curCfgMatch.scene);
    }

    [Fact]
    public void NeededCarIsUsedWhenUnlockedAndOfferedForSaleOrFreeTrialWhenLocked() {
        Returning();
        // Sub level 3 wants a locked car, so nothing loads and the sale dialog offers Comet while
        // curCarIdx already points at car 3.
        Race(0, 3);
        Assert.Null(Engine.loadingScene);
        Assert.True(Shown("GarageScene/UI/CarSale"));
        Assert.Equal("Comet", Text("GarageScene/UI/CarSale/Name"));
        Assert.Equal(3, scene.curCarIdx);

        // The free trial loads LV1_04_City with car 3. It resets the trial index to -1 and leaves
        // the car locked.
        scene.carSaleDlg.onFreeTrial();
        Run();
        Assert.Equal("LV1_04_City", Engine.loadingScene);
        Assert.Equal(3, LocalDB.curCarIdx);
        Assert.Equal(-1, XGlobal.curFreeTrialCarIdx);
        Assert.False(LocalDB.isCarUnlocked(3));

        // After a restart with car 3 unlocked, the same level loads directly.
        Start(false);
        LocalDB.updateCarUnlocked(3, true);
        Race(0, 3);
        Assert.Equal("LV1_04_City", Engine.loadingScene);
        Assert.Equal(3, LocalDB.curCarIdx);
    }

    [Fact]
    public void CarRangeTakesTheBiggestUsableCarOfThatRange() {
        // Cars 5 and 7 are unlocked, and car 7 gets a reduced maintain number of 100. Level 1,0 is
        // then expected to pick car 5.
        Returning(setup: () => {
            LocalDB.updateCarUnlocked(5, true);
            LocalDB.updateCarUnlocked(7, true);
            LocalDB.updateCarReducedMaintainNum(7, 100);
        });
        Race(1, 0);
        Assert.Equal(5, LocalDB.curCarIdx);
        Assert.Equal("LV2_01_Desert", Engine.loadingScene);
    }

    [Fact]
    public void TestDriveTakesTheLockedCarAndReturnOffersIt() {
        Returning();
        Race(0, 2);
        Assert.Equal("LV1_03_City", Engine.loadingScene);
        Assert.Equal(9, LocalDB.curCarIdx);

        // Back in the garage after test-driving locked car 9, the title reads Tempest and the
        // locked marker shows.
        GarageLoader.LoadScene();
        Run();
        Assert.Equal("Tempest", Text("GarageScene/Garage/CarTitle/Name"));
        Assert.True(Shown("GarageScene/Garage/OperateCarList/CarLocked"));
    }

    [Fact]
    public void CarInMaintenanceStaysInTheGarage() {
        // A start maintain time on car 0 keeps the race from starting: nothing loads and the
        // maintenance timer shows.
        Returning(setup: () => LocalDB.updateCarStartMaintainTime(0, 100));
        Race(0, 0);
        Assert.Null(Engine.loadingScene);
        Assert.True(Shown("GarageScene/Garage"));
        Assert.True(Shown("GarageScene/UI/MaintainTimer"));
    }

    [Fact]
    public void GuideSceneIsLoadedWhileTheGuideIsOn() {
        Start(true);
        LocalDB.updateCurCarIdx(1);
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowGuideScene);
        // With the guide on, the help variant of the first level loads and the current car goes
        // from 1 to 0. An UpdateNums message afterward finds no mediators registered.
        Assert.Equal("LV1_01_City_Help", Engine.loadingScene);
        Assert.Equal(0, LocalDB.curCarIdx);
        MsgFacade.sendMsg(MsgFacade.MsgType.UpdateNums);
        Assert.Empty(MsgFacade.mediators);
    }

    [Fact]
    public void LastLevelOffersItsSaleCar() {
        Returning();
        XGlobal.curBigLv = 1;
        // The last-level sale for big level 1 offers Vortex and hides the top bar until back
        // closes the dialog.
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowCarSaleDlg, CarSaleDlg.CarSaleFrom.LastLevel);
        Assert.Equal("Vortex", Text("GarageScene/UI/CarSale/Name"));
        Assert.False(Shown("GarageScene/TOP"));
        scene.OnBack();
        Assert.False(Shown("GarageScene/UI/CarSale"));
        Assert.True(Shown("GarageScene/TOP"));
    }
}
