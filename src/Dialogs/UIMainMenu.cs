/*
 * Listens for messages from Awake until removeMsgListener. On UpdateNums it refreshes the driver
 * name, but only while shown; onPlay asks for the garage.
 */
using UnityEngine.UI;

public class UIMainMenu : BaseDlg, MsgMediator {
    private void Awake() {
        MsgFacade.registerMediator(this);
    }

    public override void show() {
        base.show();
        transform.Find("Name").GetComponent<Text>().text = LocalDB.getDriverName();
    }

    public void handleMsg(MsgFacade.MsgType msgId, object body, System.Action action) {
        if (msgId == MsgFacade.MsgType.UpdateNums && isShow)
            show();
    }

    public void onPlay() {
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowGarage);
    }

    public void removeMsgListener() {
        MsgFacade.removeMediator(this);
    }
}
