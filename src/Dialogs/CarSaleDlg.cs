/*
 * Remembers a car index and shows that car's name; onFreeTrial hands the index to XGlobal before
 * asking for a reward ad.
 */
using UnityEngine.UI;

public class CarSaleDlg : BaseDlg {
    public enum CarSaleFrom {
        LastLevel,
        SelectMatch,
        TestDrive,
    }

    private int carIdx = -1;

    public void updateContent(CarSaleFrom from, int carIdx) {
        this.carIdx = carIdx;
        // A negative index, like the default -1, leaves the name unchanged.
        if (carIdx >= 0)
            transform.Find("Name").GetComponent<Text>().text = XGameConfigs.instance.cars[carIdx].name;
    }

    public void onFreeTrial() {
        XGlobal.curFreeTrialCarIdx = carIdx;
        RiseSdk.Instance.ShowRewardAd((int)MsgFacade.MsgType.GetFreeTrialCarSuccess);
    }
}
