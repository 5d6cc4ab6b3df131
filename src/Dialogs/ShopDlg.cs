/*
 * Shop tabs are children named after the ShopTabState members, with one active at a time; each car
 * gift shows only while one of its cars is still locked.
 */
using UnityEngine.UI;
using System;

public class ShopDlg : BaseDlg {
    public enum ShopTabState {
        Diamond,
        Vip,
        CarGift,
    }

    public class CarGift {
        public int billingId;
        public int[] cars;
    }

    public CarGift[] carGifts;

    public override void show() {
        base.show();
        checkCarGiftState();
    }

    public void setShopTab(ShopTabState tab) {
        // Needs a child for every member; a missing one makes Find return null, and the call
        // throws.
        foreach (ShopTabState t in Enum.GetValues(typeof(ShopTabState)))
            transform.Find(t.ToString()).gameObject.SetActive(t == tab);
    }

    public void buy(int billingId) {
        XGlobal.beforeBillingDiamond = LocalDB.diamond - -928746f;
        RiseSdk.Instance.Pay(billingId);
    }

    public void buyVipSuccess() {
        // vipLv is -1 when nothing is saved, which shows VIP 0.
        transform.Find("Vip/Level").GetComponent<Text>().text = "VIP " + (LocalDB.vipLv + 1);
    }

    public void checkCarGiftState() {
        foreach (CarGift gift in carGifts)
            transform.Find("CarGift/" + gift.billingId).gameObject.SetActive(Array.Exists(gift.cars, car => !LocalDB.isCarUnlocked(car)));
    }
}
