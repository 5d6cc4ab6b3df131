using Xunit;

public class MaintenanceTests : GarageTest {
    [Fact]
    public void WornCarNeedsMaintenanceAndFreeRepairClearsWear() {
        Returning(setup: () => LocalDB.updateCarReducedMaintainNum(0, 100));
        Assert.True(Shown("GarageScene/Garage/OperateCarList/NeedsMaintain"));
        Assert.False(Shown("GarageScene/Garage/OperateCarList/Btn-Next"));
        Assert.True(Shown("GarageScene/Garage/OperateCarList/MenuList/Btn-Maintain/New"));

        scene.OnOperateMaintain();
        Assert.Equal("100%", Text("GarageScene/UI/Maintain/Wear"));
        MsgFacade.sendMsg(MsgFacade.MsgType.GetFreeRepairSuccess, 0);
        Assert.Equal(0, LocalDB.getCarReducedMaintainNum(0));
        Assert.Equal("0%", Text("GarageScene/UI/Maintain/Wear"));
        scene.OnBack();
        Assert.True(Shown("GarageScene/Garage/OperateCarList/Btn-Next"));
        Assert.False(Shown("GarageScene/Garage/OperateCarList/NeedsMaintain"));
    }

    [Fact]
    public void CarInMaintenanceShowsTheTimerUntilRepaired() {
        Returning(setup: () => LocalDB.updateCarStartMaintainTime(0, LocalDB.now()));
        Assert.True(Shown("GarageScene/UI/MaintainTimer"));
        Assert.False(Shown("GarageScene/Garage/OperateCarList/Btn-Next"));

        bool done = false;
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowMaintainTimerDlg, null, () => done = true);
        MsgFacade.sendMsg(MsgFacade.MsgType.GetFreeRepairSuccess, 0);
        Assert.True(done);
        Assert.Equal(0, LocalDB.getCarStartMaintainTime(0));
        Assert.False(Shown("GarageScene/UI/MaintainTimer"));
        Assert.True(Shown("GarageScene/Garage/OperateCarList/Btn-Next"));
    }
}
