public class FreeCoinDlg : BaseDlg {
    public int freeGold;

    public void getFreeMoneySuccess() {
        LocalDB.updateGold(freeGold);
        MsgFacade.sendMsg(MsgFacade.MsgType.UpdateNums);
    }
}
