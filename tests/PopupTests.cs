/*
 * Each test brings the garage scene up through the shared test base and drives it with button
 * clicks, direct scene calls or MsgFacade messages. It then checks which objects under GarageScene
 * are shown, or what text they hold. Some steps call Run after OnBack before asserting. Tests
 * share the scene field and static game state such as XGlobal.
 */
using UnityEngine;
using Xunit;

public class PopupTests : GarageTest {
    /// <summary>
    /// Prefixes the path with GarageScene/ and sends it as a commonClick command, so callers pass
    /// paths relative to the scene root.
    /// </summary>
    private static void Click(string button) {
        Do("GarageScene commonClick GarageScene/" + button);
    }

    [Fact]
    public void ButtonsOpenTheirPopupsAndBackClosesThem() {
        Returning();
        Click("Garage/OperateCarList/Others/vip");
        // The VIP button is expected to open the shop on its Vip tab only, hide the car list and
        // show the blur backdrop.
        Assert.True(Shown("GarageScene/UI/Shop/Vip"));
        Assert.False(Shown("GarageScene/UI/Shop/Diamond"));
        Assert.False(Shown("GarageScene/Garage/OperateCarList"));
        Assert.True(Shown("GarageScene/BlurBG"));
        scene.OnBack();
        Run();
        Assert.False(Shown("GarageScene/UI/Shop"));
        Assert.True(Shown("GarageScene/Garage/OperateCarList"));
        Assert.False(Shown("GarageScene/BlurBG"));

        Click("Garage/OperateCarList/Others/GIFTS");
        Assert.True(Shown("GarageScene/UI/Shop/CarGift/8"));
        // While the gift tab is open, the diamond-add and shop buttons are both expected to leave
        // the shop on CarGift.
        Click("TOP/Btn-DiamondAdd");
        Assert.True(Shown("GarageScene/UI/Shop/CarGift"));
        Click("Garage/OperateCarList/Others/BtnShop");
        Assert.True(Shown("GarageScene/UI/Shop/CarGift"));
        // Opening the CD key dialog is expected to close the shop.
        Click("Garage/OperateCarList/Others/Btn-CDKEY");
        Assert.True(Shown("GarageScene/UI/CDKey"));
        Assert.False(Shown("GarageScene/UI/Shop"));
        Click("Garage/OperateCarList/Others/Btn-AD2");
        Assert.True(Shown("GarageScene/UI/LoginReward"));
        scene.onFreeGold();
        Assert.True(Shown("GarageScene/UI/FreeCoin"));
        // The free coin dialog closes through a message rather than a scene call, and the car list
        // stays visible afterward.
        MsgFacade.sendMsg(MsgFacade.MsgType.HideFreeCoinDlg);
        Assert.False(Shown("GarageScene/UI/FreeCoin"));
        Assert.True(Shown("GarageScene/Garage/OperateCarList"));
    }

    [Fact]
    public void MissionButtonShowsAnAdWhenRewardsWaitAndScrollsToThem() {
        // Setup records TotalCar achievement progress before the scene starts, so the mission
        // button carries its New badge.
        Returning(setup: () => LocalDB.updateMissionProgress(XGameConfigs.MissionType.TotalCar, MissionDlg.ContentType.Achieve, 4, 5));
        Assert.True(Shown("GarageScene/Garage/OperateCarList/Others/BtnMission/New"));
        Click("Garage/OperateCarList/Others/BtnMission");
        // The mission click is expected to show an ad and open the list on tasks; the scroll
        // message then brings the finished achievement to the top.
        Assert.Contains("SDK ShowAd passlevel", Engine.log);
        Assert.StartsWith("Task PaintCar 0/1", Text("GarageScene/UI/Mission/List"));
        MsgFacade.sendMsg(MsgFacade.MsgType.MissionDlgScrollToReward);
        Assert.StartsWith("Achieve TotalCar 5/5", Text("GarageScene/UI/Mission/List"));
    }

    [Fact]
    public void DriverInfoToggles() {
        Returning();
        // Calling onDriverInfo twice toggles the panel, and the car list stays shown while it is
        // open.
        scene.onDriverInfo();
        Assert.True(Shown("GarageScene/UI/DriverInfo"));
        Assert.True(Shown("GarageScene/Garage/OperateCarList"));
        scene.onDriverInfo();
        Assert.False(Shown("GarageScene/UI/DriverInfo"));
    }

    [Fact]
    public void MessagesOpenDialogs() {
        Returning();
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowShopDlg, ShopDlg.ShopTabState.Vip);
        Assert.True(Shown("GarageScene/UI/Shop/Vip"));
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowSettingDlg);
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowChangeNameDlg);
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowNoticeDlg, "Servers restart at noon");
        bool closed = false;
        // The callback passed with ShowActiveSaleDlg is expected to run when the dialog is hidden,
        // which sets closed.
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowActiveSaleDlg, null, () => closed = true);
        Assert.True(Shown("GarageScene/UI/Setting"));
        Assert.True(Shown("GarageScene/UI/ChangeName"));
        Assert.Equal("Servers restart at noon", Text("GarageScene/UI/Notice/Text"));
        Assert.True(Shown("GarageScene/UI/ActiveSale"));
        scene.activeSaleDlg.hide();
        Assert.True(closed);

        // ShowRankDlg alone is expected not to show the rank panel. The first back closes the
        // shop. After rank is shown directly, one back hides both rank and change name.
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowRankDlg);
        Assert.False(Shown("GarageScene/UI/Rank"));
        scene.OnBack();
        Assert.False(Shown("GarageScene/UI/Shop"));
        scene.rankDlg.show();
        scene.OnBack();
        Assert.False(Shown("GarageScene/UI/Rank"));
        Assert.False(Shown("GarageScene/UI/ChangeName"));
    }

    [Fact]
    public void RatingTipShowsForHappyPlayerAndBackClosesItFirst() {
        // The happy flag is set before Returning so the rating tip appears at start, and back
        // closes that tip before anything else.
        XGlobal.isPlayerHappy = true;
        Returning();
        Assert.Equal("RatePush", Text("Global/Tip"));
        scene.OnBack();
        Assert.False(Shown("Global/Tip"));
        Assert.True(Shown("GarageScene/Garage/OperateCarList"));
    }
}
