/*
 * Checks the maintenance screen: a worn car, or one whose maintenance has started, blocks Next
 * until a free repair clears it, and the car list updates after OnBack.
 */
using Xunit;

public class MaintenanceTests : GarageTest {
    [Fact]
    public void WornCarNeedsMaintenanceAndFreeRepairClearsWear() {
        // Wear of 100 on car 0 shows as 100% on the maintenance screen.
        Returning(setup: () => LocalDB.updateCarReducedMaintainNum(0, 100));
        Assert.True(Shown("GarageScene/Garage/OperateCarList/NeedsMaintain"));
        Assert.False(Shown("GarageScene/Garage/OperateCarList/Btn-Next"));
        Assert.True(Shown("GarageScene/Garage/OperateCarList/MenuList/Btn-Maintain/New"));

        Do("GarageScene OnOperateMaintain");
        Assert.Equal("100%", Text("GarageScene/UI/Maintain/Wear"));
        Do("GarageScene/UI/Maintain onFreeRepair");
        Assert.Equal(0, LocalDB.getCarReducedMaintainNum(0));
        Assert.Equal("0%", Text("GarageScene/UI/Maintain/Wear"));
        Do("GarageScene OnBack");
        // Next comes back only after OnBack refreshes the car list.
        Assert.True(Shown("GarageScene/Garage/OperateCarList/Btn-Next"));
        Assert.False(Shown("GarageScene/Garage/OperateCarList/NeedsMaintain"));
    }

    [Fact]
    public void CarInMaintenanceShowsTheTimerUntilRepaired() {
        Returning(setup: () => LocalDB.updateCarStartMaintainTime(0, LocalDB.now()));
        Assert.True(Shown("GarageScene/UI/MaintainTimer"));
        Assert.False(Shown("GarageScene/Garage/OperateCarList/Btn-Next"));

        bool done = false;
        // The callback is sent before OnOperateMaintain and must have run by the time that call is
        // done.
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowMaintainTimerDlg, null, () => done = true);
        Do("GarageScene OnOperateMaintain");
        Assert.True(done);
        Assert.False(Shown("GarageScene/UI/MaintainTimer"));
        Do("GarageScene/UI/Maintain onFreeRepair");
        // Free repair resets the start time to 0, so no timer is shown after OnBack.
        Assert.Equal(0, LocalDB.getCarStartMaintainTime(0));
        Do("GarageScene OnBack");
        Assert.False(Shown("GarageScene/UI/MaintainTimer"));
        Assert.True(Shown("GarageScene/Garage/OperateCarList/Btn-Next"));
    }
}
