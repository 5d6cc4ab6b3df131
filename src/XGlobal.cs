/*
 * Keeps global game state and helpers: screen size, current level and pending free-reward choices
 * in static fields, plus car colors, VIP settings and match data set on the scene object. It
 * requests rewarded ads through RiseSdk. When the SDK reports a successful reward, it turns the
 * reward id back into a MsgFacade message. Its mission helpers add progress in LocalDB to each
 * configured mission of a given type and content, and recount the finished ones.
 */
using UnityEngine;

public class XGlobal : MonoBehaviour {
    public class VipSet {
        public float carBuyOff;
        public bool paintForFree;
        public int extraGetDiamond;
    }

    public static XGlobal instance;

    public static int screenW, screenH;
    public static int curBigLv, curSubLv;
    public static int curFreeTrialCarIdx = -1;
    /// <summary>
    /// Shared by colors, wheels and tails: showFreeVideo stores whichever car and item index was
    /// requested last.
    /// </summary>
    public static int curFreeColorCarIdx, curFreeColorIdx;
    public static bool fullNitroStart, hasNotice, isPlayerHappy;
    public static int missionRewardNoGettedCount, curCompleteAchieveCount;
    public static float beforeBillingDiamond;

    public Color[] carColors;
    public Sprite[] carWheelImgs;
    public Sprite[] carSpoilerImgs;
    public VipSet[] vipSet;
    public XGameConfigs.Match guideMatch;
    [HideInInspector]
    public XGameConfigs.Match curCfgMatch;

    private void Awake() {
        instance = this;
        screenW = Screen.width;
        screenH = Screen.height;
        // Subscribes in Awake; from then on the handler receives each rewarded-ad result the SDK
        // reports.
        RiseSdkListener.OnReceiveReward += onReceiveReward;
    }

    private void onReceiveReward(bool success, int rewardId) {
        if (success) {
            // The reward id is the MsgType ordinal that showFreeVideo passed, so it casts straight
            // back: getFreeWheel sends (int)GetFreeWheelSuccess and gets that message. Only
            // GetFreeRepairSuccess carries a body, the current car index. The others send null, so
            // the chosen car and item live in the static fields. A failed reward sends nothing.
            MsgFacade.sendMsg((MsgFacade.MsgType)rewardId, rewardId == (int)MsgFacade.MsgType.GetFreeRepairSuccess ? (object)LocalDB.curCarIdx : null);
        }
    }

    public static void getFreeColor(int carIdx, int colorIdx) {
        showFreeVideo(carIdx, colorIdx, MsgFacade.MsgType.GetFreeColorSuccess);
    }

    public static void getFreeWheel(int carIdx, int wheelIdx) {
        showFreeVideo(carIdx, wheelIdx, MsgFacade.MsgType.GetFreeWheelSuccess);
    }

    public static void getFreeTail(int carIdx, int tailIdx) {
        showFreeVideo(carIdx, tailIdx, MsgFacade.MsgType.GetFreeTailSuccess);
    }

    private static void showFreeVideo(int carIdx, int idx, MsgFacade.MsgType reward) {
        // The choice is stored before the ad is requested, so it is already in place whenever the
        // reward result arrives.
        curFreeColorCarIdx = carIdx;
        curFreeColorIdx = idx;
        RiseSdk.Instance.ShowRewardAd((int)reward);
    }

    public bool isCarUpgradeFull(int carIdx) {
        // Full only when all four stored levels reach the number of upgrade price entries; with 5
        // entries, levels 5, 5, 5 and 4 give false.
        int total = XGameConfigs.instance.cars[carIdx].upgradePrices.Length;
        return LocalDB.getCarTopSpeedLevel(carIdx) >= total && LocalDB.getCarAccLevel(carIdx) >= total &&
            LocalDB.getCarNosSpeedLevel(carIdx) >= total && LocalDB.getCarHandleLevel(carIdx) >= total;
    }

    public float getCarBasePerformance(int carIdx) {
        XGameConfigs.Car car = XGameConfigs.instance.cars[carIdx];
        // Weighted sum of base stats in which a lower acc scores higher; topSpeed 200, acc 2.5,
        // nosSpeed 1 and handle 0.5 give 200 + 0.5 + 3 + 3 = 206.5.
        return car.topSpeed + (3 - car.acc) + 3 * car.nosSpeed + 6 * car.handle;
    }

    public void updateTask(XGameConfigs.MissionType type, int num) {
        updateMission(type, MissionDlg.ContentType.Task, num);
    }

    public void updateAchieve(XGameConfigs.MissionType type, int num) {
        updateMission(type, MissionDlg.ContentType.Achieve, num);
    }

    private void updateMission(XGameConfigs.MissionType type, MissionDlg.ContentType content, int num) {
        XGameConfigs.Mission[] missions = XGameConfigs.instance.missions;
        for (int i = 0; i < missions.Length; i++) {
            // Every mission matching both type and content advances, each under its own index; two
            // UpgradeCar tasks at 2 and 7 become 3 and 8 with num 1.
            if (missions[i].type == type && missions[i].content == content) {
                LocalDB.updateMissionProgress(type, content, i, LocalDB.getMissionProgress(type, content, i) + num);
            }
        }
    }

    public void updateUpgradeCarMission() {
        // One upgrade counts toward both the task and the achievement missions of that type.
        updateTask(XGameConfigs.MissionType.UpgradeCar, 1);
        updateAchieve(XGameConfigs.MissionType.UpgradeCar, 1);
    }

    public bool isMissionComplete(int idx) {
        XGameConfigs.Mission m = XGameConfigs.instance.missions[idx];
        // Complete once stored progress reaches the target; progress beyond the target still
        // counts as complete.
        return LocalDB.getMissionProgress(m.type, m.content, idx) >= m.target;
    }

    public void checkMissionProgress() {
        // Both counters are reset first, so repeated checks recount instead of adding to the
        // previous totals.
        missionRewardNoGettedCount = 0;
        curCompleteAchieveCount = 0;
        for (int i = 0; i < XGameConfigs.instance.missions.Length; i++) {
            if (isMissionComplete(i)) {
                missionRewardNoGettedCount++;
                if (XGameConfigs.instance.missions[i].content == MissionDlg.ContentType.Achieve)
                    curCompleteAchieveCount++;
            }
        }
        // Sent with no body after both counts are final, so handlers can read the static counters.
        MsgFacade.sendMsg(MsgFacade.MsgType.UpdateNewMissionRewardTip);
    }

    public int getAchieveMissionTypeIdx(XGameConfigs.MissionType type) {
        XGameConfigs.Mission[] missions = XGameConfigs.instance.missions;
        for (int i = 0; i < missions.Length; i++) {
            if (missions[i].type == type && missions[i].content == MissionDlg.ContentType.Achieve)
                return i;
        }
        // Gives the first matching achievement index, or -1 when no achievement mission has this
        // type.
        return -1;
    }

    public static void CheatClearData() {
        // Every PlayerPrefs key is deleted before LocalDB.init runs again.
        PlayerPrefs.DeleteAll();
        LocalDB.init();
    }
}
