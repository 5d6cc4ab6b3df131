/*
 * Checks moving between the garage's screens. Next goes through level and match choice to the
 * ad-tool panel, and OnBack steps back one screen at a time. Messages switch screens, and the
 * upgrade and mod shop sub-panels close on OnBack. Switches made by OnBack and by messages are
 * asserted without Run.
 */
using UnityEngine;
using Xunit;

public class NavigationTests : GarageTest {
    [Fact]
    public void NextGoesThroughLevelsAndMatchesAndBackReturnsToMainMenu() {
        Returning();
        scene.OnNext();
        Run();
        Assert.True(Shown("GarageScene/UI/SelectLevel"));
        Assert.False(Shown("GarageScene/Garage"));
        // Going to level selection shows a custom ad through the SDK.
        Assert.Contains("SDK ShowAd custom", Engine.log);

        scene.uiSelectLevel.onSelectLevel(1);
        scene.uiSelectMatch.onSelectMatch(0);
        Run();
        Assert.True(Shown("GarageScene/AdToolPanel"));
        Assert.True(Shown("GarageScene/AdToolPanel/Panel/ADbox/Text"));
        // After level 1 and match 0 are chosen, the box text shows and the guide does not.
        Assert.False(Shown("GarageScene/AdToolPanel/Panel/Guide "));

        // Cleared so that the next check proves the click showed a second ad.
        Engine.log.Clear();
        Do("GarageScene commonClick GarageScene/AdToolPanel/Panel/ADbox");
        Assert.True(XGlobal.fullNitroStart);
        // The click sets full-nitro start and moves the box's animator to state 1.
        Assert.Equal(1, Program.Find("GarageScene/AdToolPanel/Panel/ADbox").GetComponent<Animator>().GetInteger("BoxState"));
        Assert.Contains("SDK ShowAd custom", Engine.log);

        scene.OnBack();
        Assert.True(Shown("GarageScene/UI/SelectMatch"));
        scene.OnBack();
        Assert.True(Shown("GarageScene/UI/SelectLevel"));
        scene.OnBack();
        Assert.True(Shown("GarageScene/Garage/OperateCarList"));
        scene.OnBack();
        Assert.True(Shown("GarageScene/UI/MainMenu"));
        Assert.False(Shown("GarageScene/Garage"));
    }

    [Fact]
    public void LockedCarCannotGoNextAndFirstMatchShowsTheGuide() {
        Returning();
        scene.OnRight();
        Run();
        // Car 1 is locked, so Next leaves the garage shown.
        scene.OnNext();
        Assert.True(Shown("GarageScene/Garage"));

        // Sent without a level and match chosen, the panel shows the guide instead of the box
        // text.
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowAdToolPanel);
        Assert.True(Shown("GarageScene/AdToolPanel/Panel/Guide "));
        Assert.False(Shown("GarageScene/AdToolPanel/Panel/ADbox/Text"));
    }

    [Fact]
    public void MessagesSwitchScreensAndBackLeavesSubScreens() {
        Returning();
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowMainMenu);
        Assert.True(Shown("GarageScene/UI/MainMenu"));
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowSelectLevel);
        Assert.True(Shown("GarageScene/UI/SelectLevel"));
        Assert.False(Shown("GarageScene/UI/MainMenu"));
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowGarage);
        Assert.True(Shown("GarageScene/Garage/OperateCarList"));

        scene.OnOperateUpgrade();
        Assert.True(Shown("GarageScene/Garage/OperateUpgrade"));
        // The upgrade view plays this state on the main camera's animator.
        Assert.Equal("CameraUpgradeDown", Camera.main.GetComponent<Animator>().state);
        MsgFacade.sendMsg(MsgFacade.MsgType.OnBack);
        Assert.False(Shown("GarageScene/Garage/OperateUpgrade"));
        Assert.True(Shown("GarageScene/Garage/OperateCarList"));

        scene.OnOperateColor();
        Run();
        Assert.True(Shown("GarageScene/Garage/OperateModShop/ModTab"));
        Do("GarageScene/Garage/OperateModShop onModTabWheels");
        // From a tab, OnBack returns to the tab list, and a second OnBack leaves the mod shop.
        scene.OnBack();
        Assert.True(Shown("GarageScene/Garage/OperateModShop/ModTab"));
        scene.OnBack();
        Assert.False(Shown("GarageScene/Garage/OperateModShop"));
        Assert.True(Shown("GarageScene/Garage/OperateCarList"));
    }
}
