/// <summary>
/// Stores the chosen match and asks for the ad tool panel.
/// </summary>
public class UISelectMatch : BaseDlg {
    public void onSelectMatch(int subLv) {
        XGlobal.curSubLv = subLv;
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowAdToolPanel);
    }
}
