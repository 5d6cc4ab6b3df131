/*
 * Shows the given text in its Text child.
 */
using UnityEngine.UI;

public class NoticeDlg : BaseDlg {
    public void setNoticeData(string data) {
        transform.Find("Text").GetComponent<Text>().text = data;
    }
}
