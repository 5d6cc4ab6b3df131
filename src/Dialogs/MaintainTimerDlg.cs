/// <summary>
/// Closes itself when a repair completes, if it is open.
/// </summary>
public class MaintainTimerDlg : BaseDlg {
    public void repairComplete(int carIdx) {
        if (isShow)
            hide();
    }
}
