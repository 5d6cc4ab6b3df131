/// <summary>
/// Stores the chosen level and asks for the match list.
/// </summary>
public class UISelectLevel : BaseDlg {
    public void onSelectLevel(int bigLv) {
        XGlobal.curBigLv = bigLv;
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowSelectMatch);
    }
}
