/*
 * Keeps the player's saved data in PlayerPrefs. init copies the common values into static fields,
 * and the update calls keep those fields in step with their keys. Per-car and per-mission values
 * are read and written directly under keys built from a prefix and an index. Writes are not
 * flushed until save or PlayerPrefs.Save is called.
 */
using UnityEngine;

public static class LocalDB {
    public enum UpStateCar {
        COLOR,
        WHEEL,
        TAIL,
    }

    /// <summary>
    /// Valid only after init; until then they hold the C# defaults.
    /// </summary>
    public static int gold, diamond, vipLv, curCarIdx, totalStar;
    public static bool musicOn, soundOn, hasForceGuide, hasFreeAd, hasLoginReward;
    public static float musicVolume, soundVolume;
    public static string promotionUrl, promotionImgUrl;

    /// <summary>
    /// Each missing key falls back to the default given here.
    /// </summary>
    public static void init() {
        gold = PlayerPrefs.GetInt("gold", -928746);
        diamond = PlayerPrefs.GetInt("diamond", -928746);
        vipLv = PlayerPrefs.GetInt("vipLv", -1);
        curCarIdx = PlayerPrefs.GetInt("curCarIdx", 0);
        totalStar = PlayerPrefs.GetInt("totalStar", 0);
        musicOn = PlayerPrefs.GetInt("musicOn", 1) == 1;
        soundOn = PlayerPrefs.GetInt("soundOn", 1) == 1;
        musicVolume = PlayerPrefs.GetFloat("musicVolume", 1);
        soundVolume = PlayerPrefs.GetFloat("soundVolume", 1);
        promotionUrl = PlayerPrefs.GetString("promotionUrl", "");
        promotionImgUrl = PlayerPrefs.GetString("promotionImgUrl", "");
        hasForceGuide = PlayerPrefs.GetInt("hasForceGuide", 1) == 1;
        hasFreeAd = PlayerPrefs.GetInt("hasFreeAd", 0) == 1;
        // True when the saved reward day differs from today's text, including when none is saved
        // yet.
        hasLoginReward = PlayerPrefs.GetString("loginRewardDay", "") != today();
        // The first start time is written only once and never updated afterwards.
        if (!PlayerPrefs.HasKey("firstStartTime"))
            PlayerPrefs.SetString("firstStartTime", now().ToString());
    }

    public static long now() {
        // Ticks are 100 ns, so dividing the difference by 10,000,000 gives whole seconds;
        // LoginRewardDlg divides this by 86400 to count days.
        return (System.DateTime.Now.Ticks - System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0)).Ticks) / 10000000;
    }

    public static void save() {
        PlayerPrefs.Save();
    }

    private static string today() {
        return System.DateTime.Now.ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// Booleans are stored as 1 or 0, and the readers treat only 1 as true.
    /// </summary>
    private static void setBool(string key, bool value) {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    public static long getFirstStartTime() {
        // Returns 0 if the key is missing; stored text that is not a number makes long.Parse
        // throw.
        return long.Parse(PlayerPrefs.GetString("firstStartTime", "0"));
    }

    public static string getDriverName() {
        return PlayerPrefs.GetString("driverName", "NoneYsk");
    }

    public static void updateDriverName(string name) {
        PlayerPrefs.SetString("driverName", name);
    }

    public static bool getPlayerRated() {
        return PlayerPrefs.GetInt("playerRated", 0) == 1;
    }

    /// <summary>
    /// Adds num, so a negative value spends; the new total is written back at once.
    /// </summary>
    public static void updateGold(int num) {
        gold += num;
        PlayerPrefs.SetInt("gold", gold);
    }

    public static void updateDiamond(int num) {
        diamond += num;
        PlayerPrefs.SetInt("diamond", diamond);
    }

    public static void updateVipLevel(int lv) {
        vipLv = lv;
        PlayerPrefs.SetInt("vipLv", lv);
    }

    public static void updateCurCarIdx(int idx) {
        curCarIdx = idx;
        PlayerPrefs.SetInt("curCarIdx", idx);
    }

    public static void updateForceGuide(bool value) {
        hasForceGuide = value;
        setBool("hasForceGuide", value);
    }

    public static void updateFreeAd(bool value) {
        hasFreeAd = value;
        setBool("hasFreeAd", value);
    }

    /// <summary>
    /// Marks today's reward as taken, both in memory and in the saved day.
    /// </summary>
    public static void updateLoginReward() {
        hasLoginReward = false;
        PlayerPrefs.SetString("loginRewardDay", today());
    }

    /// <summary>
    /// One key per car, e.g. car 3 uses carUnlocked3; a missing key means locked.
    /// </summary>
    public static bool isCarUnlocked(int car) {
        return PlayerPrefs.GetInt("carUnlocked" + car, 0) == 1;
    }

    public static void updateCarUnlocked(int car, bool value) {
        setBool("carUnlocked" + car, value);
    }

    public static int getCarTopSpeedLevel(int car) {
        return PlayerPrefs.GetInt("carTopSpeedLv" + car, 0);
    }

    public static void updateCarTopSpeedLevel(int car, int lv) {
        PlayerPrefs.SetInt("carTopSpeedLv" + car, lv);
    }

    public static int getCarAccLevel(int car) {
        return PlayerPrefs.GetInt("carAccLv" + car, 0);
    }

    public static void updateCarAccLevel(int car, int lv) {
        PlayerPrefs.SetInt("carAccLv" + car, lv);
    }

    public static int getCarNosSpeedLevel(int car) {
        return PlayerPrefs.GetInt("carNosSpeedLv" + car, 0);
    }

    public static void updateCarNosSpeedLevel(int car, int lv) {
        PlayerPrefs.SetInt("carNosSpeedLv" + car, lv);
    }

    public static int getCarHandleLevel(int car) {
        return PlayerPrefs.GetInt("carHandleLv" + car, 0);
    }

    public static void updateCarHandleLevel(int car, int lv) {
        PlayerPrefs.SetInt("carHandleLv" + car, lv);
    }

    public static bool isCarFullLv(int car) {
        return PlayerPrefs.GetInt("carFullLv" + car, 0) == 1;
    }

    public static void updateCarFullLv(int car, bool value) {
        setBool("carFullLv" + car, value);
    }

    /// <summary>
    /// The wear value that MaintainDlg shows as a percent; 0 when nothing is saved.
    /// </summary>
    public static int getCarReducedMaintainNum(int car) {
        return PlayerPrefs.GetInt("carMaintainNum" + car, 0);
    }

    public static void updateCarReducedMaintainNum(int car, int num) {
        PlayerPrefs.SetInt("carMaintainNum" + car, num);
    }

    public static long getCarStartMaintainTime(int car) {
        return long.Parse(PlayerPrefs.GetString("carMaintainTime" + car, "0"));
    }

    public static void updateCarStartMaintainTime(int car, long time) {
        PlayerPrefs.SetString("carMaintainTime" + car, time.ToString());
    }

    /// <summary>
    /// The key is car, index and type name, e.g. car 2 and WHEEL give car2WHEEL; returns -1 when
    /// nothing is saved.
    /// </summary>
    public static int getCarCurSTATE(int car, UpStateCar type) {
        return PlayerPrefs.GetInt("car" + car + type, -1);
    }

    public static void updateCarCurSTATE(int car, int idx, UpStateCar type) {
        PlayerPrefs.SetInt("car" + car + type, idx);
    }

    /// <summary>
    /// Adds the part index after the type, e.g. car 2, WHEEL, part 5 gives car2WHEEL5.
    /// </summary>
    public static bool isCarStateUnlocked(int car, int idx, UpStateCar type) {
        return PlayerPrefs.GetInt("car" + car + type + idx, 0) == 1;
    }

    public static void updateCarStateUnlocked(int car, int idx, bool value, UpStateCar type) {
        setBool("car" + car + type + idx, value);
    }

    /// <summary>
    /// The key joins mission, content, type name and index, e.g. content Task and index 4 give
    /// mission, Task, the type name and 4 in a row.
    /// </summary>
    public static int getMissionProgress(XGameConfigs.MissionType type, MissionDlg.ContentType content, int idx) {
        return PlayerPrefs.GetInt("mission" + content + type + idx, 0);
    }

    public static void updateMissionProgress(XGameConfigs.MissionType type, MissionDlg.ContentType content, int idx, int progress) {
        PlayerPrefs.SetInt("mission" + content + type + idx, progress);
    }
}
