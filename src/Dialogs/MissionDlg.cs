/*
 * Lists missions from a start index, one line each: content, type, and saved progress over target.
 */
using UnityEngine.UI;

public class MissionDlg : BaseDlg {
    public enum ContentType {
        Task,
        Achieve,
    }

    public override void show() {
        base.show();
        showList(0);
    }

    /// <summary>
    /// Starts at the first complete mission, or at the last one if none is complete; e.g. with 5
    /// missions where only index 2 is complete, it lists 2 to 4. With no missions the list is
    /// empty.
    /// </summary>
    public void scrollToRewardItem() {
        int first = 0;
        while (first < XGameConfigs.instance.missions.Length - 1 && !XGlobal.instance.isMissionComplete(first))
            first++;
        showList(first);
    }

    private void showList(int first) {
        string list = "";
        for (int i = first; i < XGameConfigs.instance.missions.Length; i++) {
            XGameConfigs.Mission m = XGameConfigs.instance.missions[i];
            list += m.content + " " + m.type + " " + LocalDB.getMissionProgress(m.type, m.content, i) + "/" + m.target + "\n";
        }
        transform.Find("List").GetComponent<Text>().text = list;
    }
}
