/*
 * Broadcasts game-wide messages. Any object implementing MsgMediator registers in one shared
 * static list. sendMsg then hands the message id, an optional body and an optional callback to
 * each mediator that was registered when the send started. The facade does no filtering or
 * routing, so each mediator decides which ids to act on.
 */
using System;
using System.Collections.Generic;

public interface MsgMediator {
    /// <summary>
    /// Called for every message sent, whatever its id, so implementations must ignore ids they
    /// don't handle; body and action may be null.
    /// </summary>
    void handleMsg(MsgFacade.MsgType msgId, object body, Action action);
}

public static class MsgFacade {
    public enum MsgType {
        ShowMainMenu,
        ShowSelectLevel,
        ShowSelectMatch,
        ShowGarage,
        ShowAdToolPanel,
        ShowGuideScene,
        ShowMaintainTimerDlg,
        HideMaintainTimerDlg,
        UpdateNums,
        UpdateCurCar,
        PaySuccess,
        PayFailed,
        ShowLoginRewardDlg,
        HideLoginRewardDlg,
        ShowShopDlg,
        ShowFreeCoinDlg,
        HideFreeCoinDlg,
        ShowBuyCarTip,
        ShowSettingDlg,
        ShowRankDlg,
        HideRankDlg,
        ShowChangeNameDlg,
        ShowNoticeDlg,
        HideCDKeyDlg,
        ShowActiveSaleDlg,
        ShowCarSaleDlg,
        UpdateNewMissionRewardTip,
        MissionDlgScrollToReward,
        GetFreeRepairSuccess,
        GetFreeMoneySuccess,
        GetFreeColorSuccess,
        GetFreeWheelSuccess,
        GetFreeTailSuccess,
        GetFreeTrialCarSuccess,
        GetExtraDataSuccess,
        OnBack,
    }

    /// <summary>
    /// Registration order is dispatch order. Nothing prevents duplicates: a mediator added twice
    /// gets each message twice, and one removeMediator call drops only one of its entries.
    /// </summary>
    public static readonly List<MsgMediator> mediators = new List<MsgMediator>();

    public static void registerMediator(MsgMediator mediator) {
        mediators.Add(mediator);
    }

    public static void removeMediator(MsgMediator mediator) {
        mediators.Remove(mediator);
    }

    public static void sendMsg(MsgType msgId, object body = null, Action action = null) {
        // Iterates over a copy, so a handler may register or remove mediators during dispatch. A
        // mediator removed mid-dispatch still gets the current message if it is later in the copy;
        // one added mid-dispatch gets only later messages.
        foreach (MsgMediator mediator in mediators.ToArray()) {
            mediator.handleMsg(msgId, body, action);
        }
    }
}
