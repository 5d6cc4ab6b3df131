/// <summary>
/// Asks for a reward ad; getFreeMoneySuccess then adds freeGold to the saved gold and sends
/// UpdateNums.
/// </summary>
public class FreeCoinDlg : BaseDlg {
    public int freeGold;

    public void onGetFreeMoney() {
        RiseSdk.Instance.ShowRewardAd((int)MsgFacade.MsgType.GetFreeMoneySuccess);
    }

    public void getFreeMoneySuccess() {
        LocalDB.updateGold(freeGold);
        MsgFacade.sendMsg(MsgFacade.MsgType.UpdateNums);
    }
}
