/*
 * Shows the current car's wear as a percent. repairComplete clears a car's wear and maintenance
 * start time, refreshes the text if the dialog is open, and sends UpdateCurCar.
 */
using UnityEngine.UI;

public class MaintainDlg : BaseDlg {
    public override void show() {
        base.show();
        transform.Find("Wear").GetComponent<Text>().text = LocalDB.getCarReducedMaintainNum(LocalDB.curCarIdx) + "%";
    }

    public void onFreeRepair() {
        RiseSdk.Instance.ShowRewardAd((int)MsgFacade.MsgType.GetFreeRepairSuccess);
    }

    public void repairComplete(int carIdx) {
        LocalDB.updateCarReducedMaintainNum(carIdx, 0);
        LocalDB.updateCarStartMaintainTime(carIdx, 0);
        if (isShow)
            show();
        MsgFacade.sendMsg(MsgFacade.MsgType.UpdateCurCar);
    }
}
