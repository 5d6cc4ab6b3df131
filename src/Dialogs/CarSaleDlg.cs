using UnityEngine.UI;

public class CarSaleDlg : BaseDlg {
    public enum CarSaleFrom {
        LastLevel,
        SelectMatch,
        TestDrive,
    }

    public void updateContent(CarSaleFrom from, int carIdx) {
        if (carIdx >= 0)
            transform.Find("Name").GetComponent<Text>().text = XGameConfigs.instance.cars[carIdx].name;
    }
}
