/*
 * Checks shop purchases answered by the SDK: paid diamonds, VIP and car gifts are granted and
 * tracked, and an unpaid answer changes nothing. Pay sets the SDK to answer paid, buys, then runs
 * frames so the answer arrives.
 */
using UnityEngine;
using Xunit;

public class PaymentTests : GarageTest {
    private void Pay(int billingId) {
        RiseSdk.Instance.answerPaid = true;
        scene.shopDlg.buy(billingId);
        Run();
    }

    [Fact]
    public void PaidDiamondsAreGrantedAndTheBannerCloses() {
        Returning(0, 10);
        Engine.log.Clear();
        Pay(2);
        // Billing 2 adds 100 diamonds to the 10.
        Assert.Equal(110, Diamonds());
        Assert.Equal("110", Text("GarageScene/TOP/Diamond"));
        Assert.True(LocalDB.hasFreeAd);
        Assert.Contains("SDK CloseBanner", Engine.log);
        Assert.Contains("SDK TrackEvent SuccessBilling BillingId 2", Engine.log);
    }

    [Fact]
    public void PaidVipRaisesTheLevelAndGivesItsDiamonds() {
        Returning();
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowShopDlg, ShopDlg.ShopTabState.Vip);
        Pay(77);
        // vipLv 0 is shown as VIP 1.
        Assert.Equal(0, LocalDB.vipLv);
        Assert.Equal(50, Diamonds());
        Assert.Equal("VIP 1", Text("GarageScene/UI/Shop/Vip/Level"));
    }

    [Fact]
    public void PaidCarGiftUnlocksItsCarsAndShowsTheLast() {
        Returning();
        MsgFacade.sendMsg(MsgFacade.MsgType.ShowShopDlg, ShopDlg.ShopTabState.CarGift);
        Pay(8);
        Assert.True(LocalDB.isCarUnlocked(14) && LocalDB.isCarUnlocked(15) && LocalDB.isCarUnlocked(16));
        Assert.False(Shown("GarageScene/UI/Shop/CarGift/8"));
        Assert.True(Shown("GarageScene/UI/Shop/CarGift/7"));
        // The last of the gift's cars becomes the current car.
        Assert.Equal(16, scene.curCarIdx);
    }

    [Fact]
    public void UnpaidAnswerChangesNothingAndIsTrackedAsFailed() {
        Returning(0, 10);
        scene.shopDlg.buy(6);
        Run();
        Assert.Equal(10, Diamonds());
        Assert.False(LocalDB.hasFreeAd);
        Assert.Contains("SDK TrackEvent FailedBilling BillingId 6", Engine.log);

        // Diamonds change between buy and the answer that comes in Run(), and the tracked failure
        // names the 1000 present when the answer arrives.
        LocalDB.updateDiamond(5);
        scene.shopDlg.buy(6);
        LocalDB.updateDiamond(1000);
        Run();
        Assert.Contains("SDK TrackEvent FailedBilling BillingId_6_DiamondAbnormal 1000", Engine.log);
    }
}
