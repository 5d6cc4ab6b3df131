// Stand-in for the RiseSdk ads, analytics and billing SDK. Ads play nothing and are logged, events are logged,
// a rewarded video reports its reward at once, and billing always answers unpaid: only a test's own call
// (answerPaid, visible to the tests alone) makes it answer paid.
using System;
using UnityEngine;

public static class RiseSdkListener {
    public static Action<int, int> OnPaymentEvent;
    public static Action<bool, int> OnReceiveReward;
}

public class RiseSdk {
    public static readonly RiseSdk Instance = new RiseSdk();
    internal bool answerPaid;

    public void CloseBanner() { Engine.Log("SDK CloseBanner"); }

    public void ShowAd(string tag) { Engine.Log("SDK ShowAd " + tag); }

    public void ShowRewardAd(int rewardId) {
        Engine.Log("SDK ShowRewardAd " + rewardId);
        if (RiseSdkListener.OnReceiveReward != null)
            RiseSdkListener.OnReceiveReward(true, rewardId);
    }

    public void TrackEvent(string category, string action, string label) {
        Engine.Log("SDK TrackEvent " + category + " " + action + " " + label);
    }

    public void TrackEvent(string category, string action, string label, int value) {
        Engine.Log("SDK TrackEvent " + category + " " + action + " " + label + " " + value);
    }

    public void Pay(int billingId) {
        Engine.Log("SDK Pay " + billingId + (answerPaid ? " paid" : " unpaid"));
        if (RiseSdkListener.OnPaymentEvent != null)
            RiseSdkListener.OnPaymentEvent(answerPaid ? 1 : 0, billingId);
    }
}
