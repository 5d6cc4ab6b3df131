/// <summary>
/// Pays one login reward per day and does nothing once it is taken. The index is whole days since
/// first start, modulo the reward count: e.g. 10 days with 7 rewards gives 3, which pays gold. The
/// last index unlocks car reward1Num instead.
/// </summary>
public class LoginRewardDlg : BaseDlg {
    public class RewardSet {
        public int reward1Num;
    }

    public RewardSet[] rewardSet;

    public void onGetReward() {
        if (!LocalDB.hasLoginReward)
            return;
        int day = (int)((LocalDB.now() - LocalDB.getFirstStartTime()) / 86400 % rewardSet.Length);
        if (day == rewardSet.Length - 1) {
            LocalDB.updateCarUnlocked(rewardSet[day].reward1Num, true);
        } else {
            LocalDB.updateGold(rewardSet[day].reward1Num);
        }
        LocalDB.updateLoginReward();
        MsgFacade.sendMsg(MsgFacade.MsgType.UpdateNums);
        MsgFacade.sendMsg(MsgFacade.MsgType.HideLoginRewardDlg);
    }
}
