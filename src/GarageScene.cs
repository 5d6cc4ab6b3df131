using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;
using UnityStandardAssets.ImageEffects;

public class GarageScene : MonoBehaviour, MsgMediator {

    public enum AntiAliasingLevel
    {
        X0 ,
        X2 ,
        X4 ,
        X8,
    }
    private bool adStarting = false;
    public AntiAliasingLevel antiLevel = AntiAliasingLevel.X0;
    public static AntiAliasingLevel curAntiLevel = AntiAliasingLevel.X0;
    public bool clearData = false;
    public string bgMusicName = "BGM-Garage";
    public GameObject sceneRoot;
    public Transform carRoot;
    public GameObject uiGarage;
    public UISelectMatch uiSelectMatch;
    public UISelectLevel uiSelectLevel;
    public GameObject uiLoadingCanvas;
    public UIMainMenu uiMainMenu;
    public DriverInfo driverInfo;
    public MaintainTimerDlg maintainTimerDlg;
    public MissionDlg missionDlg;
    public ShopDlg shopDlg;
    public LoginRewardDlg loginRewardDlg;
    public FreeCoinDlg freeCoinDlg;
    public SettingDlg setting;
    public RankDlg rankDlg;
    public ChangeNameDlg changeNameDlg;
    public MaintainDlg maintainDlg;
    public NoticeDlg noticeDlg;
    public CDKeyDlg cdKeyDlg;
    public ActiveSaleDlg activeSaleDlg;
    public CarSaleDlg carSaleDlg;

    public GameObject uiOperateMenu;
    public GameObject uiOperateModShop;
    public GameObject uiOperateUpgrade;
    public GameObject uiCarArgument;
    public GameObject uiCarTitle;
    public Text uiCarIndex;
    public UIProgressBar uiTopSpd;
    public UIProgressBar uiAcc;
    public UIProgressBar uiNosSpd;
    public UIProgressBar uiHandle;
    public Image carRange;

    public Text goldNum;
    public Text diamondNum;
    public Text totalStar;

    public GameObject carUnlockEffect;
    public GameObject waitMask;
    public GameObject rewardAdBtn;
    public RawImage promotionRawImg;

    [HideInInspector]
    public int
        curColorIdx = -1,
        curWheelsIdx = -1,
        curTailsIdx = -1;
    [HideInInspector]
    public int   curCarIdx = -1;
    [HideInInspector]
    public PopupState curPopupState = PopupState.None;
    [HideInInspector]
    public CarInGarage currentCar;

    public GameObject BlurBG;
    public Camera Maincam;
    public Transform adToolPanel;

    public static bool firstStart = true;

    #region private members
    private static bool playerStateSent = false;
    private Transform currentCarTrans;
    private State curState = State.Loading;
    private GarageState curGarageState = GarageState.CarList;

    private Transform lastCarTrans;
    private bool carTweening = false;

    private GameObject buyCarTip;
    private Transform topUiPanel;
    private Garage_ModShop garageModShop;
    #endregion

    private void Awake()
    {
        LocalDB.init();
        MsgFacade.registerMediator(this);
        if (transform.Find("Garage/OperateModShop").GetComponent<Garage_ModShop>() != null)
        {
            garageModShop = transform.Find("Garage/OperateModShop").GetComponent<Garage_ModShop>();
        }
        
    }

    void Start() {
#if UNITY_EDITOR
        if (clearData)
        {
            Debug.LogError("----------clearData---------");
            XGlobal.CheatClearData();
        }
#endif
        Application.runInBackground = false;
        
        if(!firstStart)
            Screen.SetResolution((int)(XGlobal.screenW * 0.9f), (int)(XGlobal.screenH * 0.9f), true);
        Application.targetFrameRate = 30;
        QualitySettings.antiAliasing = 0;
        
        Time.timeScale = 1;
        Screen.sleepTimeout = -1;
        LocalDB.updateCarUnlocked(0, true);
        init();

        RiseSdkListener.OnPaymentEvent -= onPaymentResult;
        RiseSdkListener.OnPaymentEvent += onPaymentResult;
        RiseSdk.Instance.CloseBanner();
    }

    public static void onPaymentResult(int result, int billingId)
    {
        Debug.Log("onPaymentResult: " + result + ", billingId: " + billingId);
        if (result == 1)
        {
            MsgFacade.sendMsg(MsgFacade.MsgType.PaySuccess, billingId);
        }
        else
        {
            MsgFacade.sendMsg(MsgFacade.MsgType.PayFailed, billingId);
        }
    }

    public static void getNameAction(bool state,string nameData)
    {
        if (state && LocalDB.getDriverName() == "NoneYsk")
        {
            LocalDB.updateDriverName(nameData);
        }
    }

    private void init() {
        AudioPlayer.instance.updateMusicState(LocalDB.musicOn);
        AudioPlayer.instance.updateSoundState(LocalDB.soundOn);
        AudioPlayer.instance.setMusicVolume(LocalDB.musicVolume);
        AudioPlayer.instance.setSoundVolume(LocalDB.soundVolume);

        AudioPlayer.instance.playMusic(bgMusicName);

        uiTopSpd.MaxValue = XGameConfigs.instance.maxTopSpeed;
        uiAcc.MaxValue = 27.78f / XGameConfigs.instance.maxAcc;
        uiNosSpd.MaxValue = XGameConfigs.instance.maxNosSpeed;
        uiHandle.MaxValue = XGameConfigs.instance.maxHandle;
        updateNums();

        uiLoadingCanvas.SetActive(false);
        totalStar.text = LocalDB.totalStar.ToString();
        if (firstStart) {
            firstStart = false;
            SetState(State.MainMenu);
        } else {
            if (LocalDB.hasForceGuide) {
                LocalDB.updateCurCarIdx(0);
                LocalDB.updateForceGuide(false);
            }
            SetState(GarageScene.State.Garage, true);
            SetGarageState(GarageState.CarList, true);
            long firstStartTime = LocalDB.getFirstStartTime();
            long now = (System.DateTime.Now.Ticks - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0)).Ticks) / 10000000;

            if (!LocalDB.isCarUnlocked(loginRewardDlg.rewardSet[loginRewardDlg.rewardSet.Length - 1].reward1Num)) {                     
                int days = (int)((now - firstStartTime) / 86400);
                if (days >= 7) {
                    LocalDB.updateCarUnlocked(loginRewardDlg.rewardSet[loginRewardDlg.rewardSet.Length - 1].reward1Num, true);
                }
            }
        }

        buyCarTip = transform.Find("TOP/BuyCarTip").gameObject;
        buyCarTip.SetActive(false);


        topUiPanel = transform.Find("TOP");
    }
    public void OnOperateColor() {
        SetGarageState(GarageState.Painting, false);
        
    }

    public void OnOperateUpgrade() {
        SetGarageState(GarageState.Upgrade, false);
    }
    public void OnOperateMaintain() {
        SetGarageState(GarageState.Maintain, false);
    }

    public void OnLeft() {
        updateCurCar(curCarIdx - 1, false, true, true);
    }
    public void OnRight() {
        updateCurCar(curCarIdx + 1, false, false, true);
    }

    public void OnBack() {
        if (TipManager.instance.onBack())
            return;
        if (curPopupState != PopupState.None) {
            setPopupState(PopupState.None);
            return;
        }
        switch (curState) {
            case State.Garage:
                if (rankDlg.isShow) {
                    rankDlg.hide();
                }
                if (changeNameDlg.isShow) {
                    changeNameDlg.hide();
                } else {
                    switch (curGarageState) {
                        case GarageState.CarList:
                            SetState(GarageScene.State.MainMenu);
                            break;
                        case GarageState.Maintain:
                        case GarageState.Painting:
                        case GarageState.Upgrade:
                        case GarageState.CarSale:
                            SetGarageState(GarageScene.GarageState.CarList);
                            break;
                    }
                }
                break;
            case State.SelectMatch:
                SetState(State.SelectLevel);
                break;
            case State.SelectLevel:
                SetState(State.Garage);
                break;
            case State.AdToolPanel:
                SetState(State.SelectMatch);
                break;
        }
    }

    public void OnNext() {

        if (LocalDB.isCarUnlocked(curCarIdx)) {
            SetState(State.SelectLevel);
            LocalDB.save();
            DelayInvoke.delayDo(delegate () {
                RiseSdk.Instance.ShowAd("custom");
            }, 1f);
        }
    }

    public void OnRaceNow() {
        XGameConfigs.Match matchCfg = XGameConfigs.instance.matchLevels[XGlobal.curBigLv].matches[XGlobal.curSubLv];
        int carIdx = LocalDB.curCarIdx;
        if (matchCfg.needCarIdx >= 0) {
            carIdx = matchCfg.needCarIdx;
        } else if (matchCfg.needCarRange != XGameConfigs.CarRange.None) {
            List<XGameConfigs.Car> cars = XGameConfigs.instance.cars;

            int biggest = -1,
                smallest = cars.Count,
                unlockedMax = -1;
            for (int i = cars.Count - 1; i >= 0; i--) {
                if (cars[i].carRangeId == matchCfg.needCarRange) {
                    if (i > biggest)
                        biggest = i;
                    if (i < smallest)
                        smallest = i;
                    if (LocalDB.isCarUnlocked(i) && LocalDB.getCarStartMaintainTime(i) <= 0 && 
                        LocalDB.getCarReducedMaintainNum(i) < 100) {
                        unlockedMax = i;
                        break;
                    }
                }
            }
            bool curCarNeedsMaintenance = LocalDB.getCarReducedMaintainNum(LocalDB.curCarIdx) >= 100;
            bool curInMaintain = LocalDB.getCarStartMaintainTime(LocalDB.curCarIdx) > 0;
            if (XGameConfigs.instance.cars[LocalDB.curCarIdx].carRangeId == matchCfg.needCarRange &&
                !curCarNeedsMaintenance && !curInMaintain) {
                carIdx = LocalDB.curCarIdx;
            } else if (unlockedMax >= 0) {
                carIdx = unlockedMax;
            } else {
                carIdx = biggest;
            }
        }

        bool carNeedsMaintenance = LocalDB.getCarReducedMaintainNum(carIdx) >= 100;
        bool carInMaintain = LocalDB.getCarStartMaintainTime(carIdx) > 0;

        if ((LocalDB.isCarUnlocked(carIdx) && !carNeedsMaintenance && !carInMaintain) ||
            matchCfg.type == XGameConfigs.MatchType.TestDrive) {
            LocalDB.updateCurCarIdx(carIdx);
        } else if (XGlobal.curFreeTrialCarIdx >= 0 && XGlobal.curFreeTrialCarIdx == carIdx) {
            LocalDB.updateCurCarIdx(XGlobal.curFreeTrialCarIdx);
        } else {
            SetState(GarageScene.State.Garage);
            if (LocalDB.isCarUnlocked(carIdx) || XGameConfigs.instance.cars[carIdx].unlockPrice.priceType == XGameConfigs.PriceType.Other) {
                updateCurCar(carIdx, true, false, false);
            } else {
                MsgFacade.sendMsg(MsgFacade.MsgType.ShowCarSaleDlg, CarSaleDlg.CarSaleFrom.SelectMatch);
                updateCurCar(carIdx, true, false, false);
                carSaleDlg.updateContent(CarSaleDlg.CarSaleFrom.SelectMatch, carIdx);
            }
            return;
        }

        RiseSdk.Instance.TrackEvent("StartLevel", "LevelId", XGlobal.curBigLv + "_" + XGlobal.curSubLv, 0);
        XGlobal.curFreeTrialCarIdx = -1;
        XGlobal.instance.curCfgMatch = matchCfg;
        SetState(GarageScene.State.Loading);
    }

    public void onBuyCar() {
        if (!LocalDB.isCarUnlocked(curCarIdx)) {
            XGameConfigs.CarPrice price = XGameConfigs.instance.cars[curCarIdx].unlockPrice;
            if (price.priceType == XGameConfigs.PriceType.Money) {
                
            } else if (price.priceType == XGameConfigs.PriceType.Other) {
                setPopupState(PopupState.LoginReward, ShopDlg.ShopTabState.Diamond);
            } else {
                float off = 0;
                if (LocalDB.vipLv >= 0) {
                    off = XGlobal.instance.vipSet[LocalDB.vipLv].carBuyOff;
                }
                doBuy(price.priceType, (int)((price.price - -928746f) * (1 + off)), delegate () {
                    showCarEffect();
                    LocalDB.updateCarUnlocked(curCarIdx, true);
                    updateCurCar(curCarIdx, true, false, false);
                }, null);
            }
        }
    }

    public void onDriverInfo() {
        if (curPopupState == PopupState.DriverInfo) {
            setPopupState(PopupState.None);
        } else {
            setPopupState(PopupState.DriverInfo);
        }
    }

    public void onUpgradeCar(int itemType) {
        float VipOff = 0;
        if (LocalDB.vipLv >= 0) {
            VipOff = XGlobal.instance.vipSet[LocalDB.vipLv].carBuyOff;
        }
        int curLevel = 0;
        int totalLevel = XGameConfigs.instance.cars[curCarIdx].upgradePrices.Length;
        XGameConfigs.Price upgradePrice = XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel];
        int realPrice = 0;
        System.Action action = null;
        switch (itemType) {
            case 1:
                curLevel = LocalDB.getCarAccLevel(curCarIdx);
                if (curLevel >= totalLevel) {
                    return;
                }
                upgradePrice = XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel];
                realPrice = (int)((upgradePrice.acc - -928746f) * (1 + VipOff));
                action = delegate () {
                    showCarEffect();
                    LocalDB.updateCarAccLevel(curCarIdx, curLevel + 1);
                    updateUpgradeLabs();
                    XGlobal.instance.updateUpgradeCarMission();
                    resetUpgradeAnim(UpgradeType.Acc, true);
                };
                break;
            case 3:
                curLevel = LocalDB.getCarHandleLevel(curCarIdx);
                if (curLevel >= totalLevel) {
                    return;
                }
                upgradePrice = XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel];
                realPrice = (int)((upgradePrice.handle - -928746f) * (1 + VipOff));
                action = delegate () {
                    showCarEffect();
                    LocalDB.updateCarHandleLevel(curCarIdx, curLevel + 1);
                    updateUpgradeLabs();
                    XGlobal.instance.updateUpgradeCarMission();
                    resetUpgradeAnim(UpgradeType.Handle, true);
                };
                break;
            case 2:
                curLevel = LocalDB.getCarNosSpeedLevel(curCarIdx);
                if (curLevel >= totalLevel) {
                    return;
                }
                upgradePrice = XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel];
                realPrice = (int)((upgradePrice.nosSpeed - -928746f) * (1 + VipOff));
                action = delegate () {
                    showCarEffect();
                    LocalDB.updateCarNosSpeedLevel(curCarIdx, curLevel + 1);
                    updateUpgradeLabs();
                    XGlobal.instance.updateUpgradeCarMission();
                    resetUpgradeAnim(UpgradeType.NosSpeed, true);
                };
                break;
            case 0:
                curLevel = LocalDB.getCarTopSpeedLevel(curCarIdx);
                if (curLevel >= totalLevel) {
                    return;
                }
                upgradePrice = XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel];
                realPrice = (int)((upgradePrice.topSpeed - -928746f) * (1 + VipOff));
                action = delegate () {
                    showCarEffect();
                    LocalDB.updateCarTopSpeedLevel(curCarIdx, curLevel + 1);
                    updateUpgradeLabs();
                    XGlobal.instance.updateUpgradeCarMission();
                    resetUpgradeAnim(UpgradeType.TopSpeed, true);
                };
                break;
        }
        doBuy(upgradePrice.priceType, realPrice, action, null);
    }

    public void onUpgradeFull() {

        float VipOff = 0;
        if (LocalDB.vipLv >= 0) {
            VipOff = XGlobal.instance.vipSet[LocalDB.vipLv].carBuyOff;
        }
        int level = XGameConfigs.instance.cars[curCarIdx].upgradePrices.Length;
        XGameConfigs.CarPrice price = XGameConfigs.instance.cars[curCarIdx].fullUpgradePrice;
        doBuy(price.priceType, (int)((price.price - -928746f) * (1 + VipOff)), delegate () {
            LocalDB.updateCarAccLevel(curCarIdx, level);
            LocalDB.updateCarHandleLevel(curCarIdx, level);
            LocalDB.updateCarNosSpeedLevel(curCarIdx, level);
            LocalDB.updateCarTopSpeedLevel(curCarIdx, level);
            updateUpgradeLabs();
            showCarEffect();
            
            resetUpgradeAnim(UpgradeType.Acc, true);
            resetUpgradeAnim(UpgradeType.Handle, true);
            resetUpgradeAnim(UpgradeType.NosSpeed, true);
            resetUpgradeAnim(UpgradeType.TopSpeed, true);
        }, null);
    }

    public void onCommingSoon() {
    }

    public void onFreeGold() {
        setPopupState(PopupState.FreeCoin);
    }

    public void onGetFreeColor() {
        if (curCarIdx >= 0 && curColorIdx >= 0) {
            XGlobal.getFreeColor(curCarIdx, curColorIdx);
        }
    }

    public void onGetFreeWheel() {
        if (curCarIdx >= 0 && curWheelsIdx >= 0) {
            XGlobal.getFreeWheel(curCarIdx, curWheelsIdx);
        }
    }

    public void onGetFreeTail() {
        if (curCarIdx >= 0 && curTailsIdx >= 0) {
            XGlobal.getFreeTail(curCarIdx, curTailsIdx);
        }
    }

    public void commonClick(GameObject btn) {
        switch (btn.name) {
            case "BtnMission":
                if (XGlobal.missionRewardNoGettedCount > 0 && curPopupState != PopupState.Mission) {
                    if (!LocalDB.hasFreeAd)
                        RiseSdk.Instance.ShowAd("passlevel");
                } 
                setPopupState(PopupState.Mission);
                break;
            case "BtnShop":
                setPopupState(PopupState.Shop);
                break;
            case "Btn-AD2":
                setPopupState(PopupState.LoginReward);
                break;
            case "vip":
                setPopupState(PopupState.Shop, ShopDlg.ShopTabState.Vip);
                break;
            case "GIFTS":
                setPopupState(PopupState.Shop, ShopDlg.ShopTabState.CarGift);
                break;
            case "GetNow":
                float off = 0;
                if (LocalDB.vipLv >= 0) {
                    off = XGlobal.instance.vipSet[LocalDB.vipLv].carBuyOff;
                }
                XGameConfigs.CarPrice price = XGameConfigs.instance.cars[LocalDB.curCarIdx].unlockPrice;
                int realPrice = (int)((price.price - -928746f) * (1 + off));
                realPrice = (int)(realPrice * 0.8f);
                doBuy(price.priceType, realPrice, delegate () {
                    showCarEffect();
                    LocalDB.updateCarUnlocked(LocalDB.curCarIdx, true);
                    updateCurCar(curCarIdx, true, false, false);
                    setPopupState(PopupState.None);
                }, delegate () {
                    shopDlg.setHideEvent(delegate () {
                        DelayInvoke.delayDo(delegate () {
                            setPopupState(PopupState.BuyCarTip);
                        }, 0.1f);
                    });
                });
                break;
            case "Later":
                setPopupState(PopupState.None);
                break;
            case "Btn-MoneyAdd":
            case "Btn-DiamondAdd":
                setPopupState(PopupState.Shop);
                break;
            case "Btn-CDKEY":
                setPopupState(PopupState.CDKey);
                break;
            case "Promotion":
                Application.OpenURL(LocalDB.promotionUrl);
                break;
            case "ADbox":
                if (adStarting)
                    return;
                XGlobal.fullNitroStart = true;
                adToolPanel.Find("Panel/ADbox").GetComponent<Animator>().SetInteger("BoxState", 1);
                adToolPanel.Find("Panel/Guide ").gameObject.SetActive(false);
                DelayInvoke.delayDo(delegate () {
                    if (XGlobal.curBigLv > 0 || XGlobal.curSubLv > 0)
                        RiseSdk.Instance.ShowAd("custom");
                    adStarting = false;
                }, 1.5f);
                adStarting = true;
                break;
            case "Btn-RaceNow":
                OnRaceNow();
                break;
        }
    }
    public enum State {
        Garage,
        SelectMatch,
        Loading,
        SelectLevel,    // level list
        MainMenu,
        AdToolPanel,
    }

    public enum GarageState {
        CarList,
        Painting,       //喷涂
        Upgrade,
        Maintain,
        CarSale,
    }
    public enum PopupState {
        None,
        Mission,
        Shop,
        DriverInfo,
        LoginReward,
        FreeCoin,
        BuyCarTip,
        CDKey,
        ModShop,
    }

    private void SetState(State st, bool force = false) {
        if (curState == st && !force)
            return;

        leaveState();
        this.curState = st;
        enterState();
    }

    private void enterState() {
        switch (curState) {
            case State.Garage:
                BgBlurOrReset(false);
                MsgFacade.sendMsg(MsgFacade.MsgType.GetExtraDataSuccess);
                uiGarage.SetActive(true);
                sceneRoot.SetActive(true);
                XGlobal.instance.checkMissionProgress();
                if (XGlobal.hasNotice) {
                    MsgFacade.sendMsg(MsgFacade.MsgType.ShowNoticeDlg);
                }
                if (LocalDB.hasLoginReward) {
                    StartCoroutine(DelayInvoke.start(delegate () {
                        setPopupState(PopupState.LoginReward);
                        if (LocalDB.getDriverName() == "NoneYsk") {
                            loginRewardDlg.setHideEvent(delegate () {
                                DelayInvoke.delayDo(delegate () {
                                    changeNameDlg.show();
                                }, 0.2f);
                            });
                        }
                    }, 0.2f));

                } else {
                    if (XGlobal.isPlayerHappy) {
                        XGlobal.isPlayerHappy = false;
                        if(!LocalDB.getPlayerRated())
                            TipManager.showTip(TipManager.TipMode.RatePush);
                    }

                    if (!playerStateSent) {
                        playerStateSent = true;
                        DelayInvoke.delayDo(delegate () {
                            XGlobal.instance.checkMissionProgress();
                            RiseSdk.Instance.TrackEvent("PlayerState", "Gold/1000",
                            (((int)(LocalDB.gold - -928746f)) / 1000).ToString());
                            RiseSdk.Instance.TrackEvent("PlayerState", "Diamond/10",
                            (((int)(LocalDB.diamond - -928746f)) / 10).ToString());
                            RiseSdk.Instance.TrackEvent("PlayerState", "VipLevel", LocalDB.vipLv.ToString());
                            RiseSdk.Instance.TrackEvent("PlayerState", "TotalCar",
                                LocalDB.getMissionProgress(XGameConfigs.MissionType.TotalCar, MissionDlg.ContentType.Achieve,
                                    XGlobal.instance.getAchieveMissionTypeIdx(XGameConfigs.MissionType.TotalCar)).ToString()
                            );
                            RiseSdk.Instance.TrackEvent("PlayerState", "TotalStar",
                                LocalDB.getMissionProgress(XGameConfigs.MissionType.TotalStar, MissionDlg.ContentType.Achieve,
                                    XGlobal.instance.getAchieveMissionTypeIdx(XGameConfigs.MissionType.TotalStar)).ToString()
                            );
                            RiseSdk.Instance.TrackEvent("PlayerState", "TotalMatch",
                                LocalDB.getMissionProgress(XGameConfigs.MissionType.TotalMatch, MissionDlg.ContentType.Achieve,
                                    XGlobal.instance.getAchieveMissionTypeIdx(XGameConfigs.MissionType.TotalMatch)).ToString()
                            );
                            RiseSdk.Instance.TrackEvent("PlayerState", "CompleteAchieve",
                                XGlobal.curCompleteAchieveCount.ToString()
                            );
                        }, 5f);
                    }
                }
                break;
            case State.SelectMatch:
                BgBlurOrReset(true);
                uiSelectMatch.show();
                break;
            case State.Loading:
                LocalDB.save();
                MsgFacade.removeMediator(this);
                uiMainMenu.removeMsgListener();
                uiLoadingCanvas.SetActive(true);
                gameObject.SetActive(false);
                if (LocalDB.hasForceGuide) {
                    UILoading.LoadGameLevel("LV1_01_City_Help");
                } else {
                    UILoading.LoadGameLevel(XGlobal.instance.curCfgMatch.scene);
                }
                break;
            case State.MainMenu:
                uiMainMenu.show();
                break;
            case State.SelectLevel:
                BgBlurOrReset(true);
                uiSelectLevel.show();
                break;
            case State.AdToolPanel:
                adToolPanel.Find("Panel/ADbox").GetComponent<Animator>().SetInteger("BoxState", 0);
                adToolPanel.gameObject.SetActive(true);
                adToolPanel.Find("Panel/Guide ").gameObject.SetActive(XGlobal.curBigLv == 0 && XGlobal.curSubLv == 0);
                adToolPanel.Find("Panel/ADbox/Text").gameObject.SetActive(XGlobal.curBigLv > 0 || XGlobal.curSubLv > 0);
                break;
        }
    }

    private void leaveState() {
        switch (curState) {
            case State.Garage:
                uiGarage.SetActive(false);
                sceneRoot.SetActive(false);
                break;
            case State.SelectMatch:
                uiSelectMatch.hide();
                break;
            case State.MainMenu:
                uiMainMenu.hide();
                break;
            case State.SelectLevel:
                uiSelectLevel.hide();
                break;
            case State.AdToolPanel:
                adStarting = false;
                adToolPanel.gameObject.SetActive(false);
                break;
        }
    }

    private void SetGarageState(GarageState st, bool force = false) {
        if (curGarageState == st && !force)
            return;
        leaveGarageState();
        GarageState prev = curGarageState;
        this.curGarageState = st;
        enterGarageState(prev);
    }
    private void leaveGarageState() {
        switch (curGarageState) {
            case GarageState.CarList:
                uiOperateMenu.SetActive(false);
                uiCarArgument.SetActive(false);
                break;
            case GarageState.Painting:
                garageModShop.LeaveModShop();
                break;
            case GarageState.Upgrade:
                uiOperateUpgrade.SetActive(false);
                uiCarArgument.SetActive(false);
                Camera.main.GetComponent<Animator>().Play("CameraUpgradeUp");
                carRoot.GetComponent<DragRotate>().manualRot = false;
                carRoot.GetComponent<DragRotate>().dragRegion.gameObject.SetActive(true);
                break;
            case GarageState.Maintain:
                maintainDlg.hide();
                break;
            case GarageState.CarSale:
                carSaleDlg.hide();
                uiCarArgument.SetActive(false);
                topUiPanel.gameObject.SetActive(true);
                Camera.main.GetComponent<Animator>().Play("CameraUpgradeUp");
                carRoot.GetComponent<DragRotate>().manualRot = false;
                carRoot.GetComponent<DragRotate>().dragRegion.gameObject.SetActive(true);
                break;
        }
    }
    private void enterGarageState(GarageState from) {
        switch (curGarageState) {
            case GarageState.CarList:
                uiOperateMenu.SetActive(true);
                uiCarArgument.SetActive(true);
                if (from == GarageState.Upgrade || from == GarageState.CarSale)
                    uiCarArgument.GetComponent<Animator>().Play("CarArgMoveDown");
                updateCurCar(curCarIdx < 0 ? LocalDB.curCarIdx : curCarIdx, true, false, false);
                XGlobal.instance.checkMissionProgress();
                break;
            case GarageState.Painting:
                uiOperateModShop.SetActive(true);
                maintainTimerDlg.hide();
                
                break;
            case GarageState.Upgrade:
                uiOperateUpgrade.SetActive(true);
                uiCarArgument.SetActive(true);
                uiCarArgument.GetComponent<Animator>().Play("CarArgMoveUp");
                Camera.main.GetComponent<Animator>().Play("CameraUpgradeDown");
                carRoot.GetComponent<DragRotate>().RotateToEulerAngle(145);
                carRoot.GetComponent<DragRotate>().dragRegion.gameObject.SetActive(false);
                updateUpgradeLabs();
                maintainTimerDlg.hide();
                resetUpgradeAnim(UpgradeType.Acc, false);
                resetUpgradeAnim(UpgradeType.Handle, false);
                resetUpgradeAnim(UpgradeType.NosSpeed, false);
                resetUpgradeAnim(UpgradeType.TopSpeed, false);
                break;
            case GarageState.Maintain:
                maintainDlg.show();
                maintainTimerDlg.hide();
                break;
            case GarageState.CarSale:
                carSaleDlg.show();
                topUiPanel.gameObject.SetActive(false);
                uiCarArgument.SetActive(true);
                uiCarArgument.GetComponent<Animator>().Play("CarArgMoveUp");
                maintainTimerDlg.hide();
                Camera.main.GetComponent<Animator>().Play("CameraUpgradeDown");
                carRoot.GetComponent<DragRotate>().RotateToEulerAngle(145);
                carRoot.GetComponent<DragRotate>().dragRegion.gameObject.SetActive(false);
                break;
        }
    }

    public void setPopupState(PopupState popupSt, ShopDlg.ShopTabState shopState = ShopDlg.ShopTabState.Diamond) {
        if (curPopupState == popupSt){
            return;
        }
        SetOtherInGarageUi(popupSt);
        leavePopupState();
		curPopupState = popupSt;
		enterPopupState(shopState);
    }

    private void leavePopupState() {
        switch (curPopupState) {
            case PopupState.DriverInfo:
                driverInfo.hide();
                break;
            case PopupState.Mission:
                missionDlg.hide();
                break;
            case PopupState.None:
                break;
            case PopupState.Shop:
                Garage_ModShop.ResetCamPos();
                Camera.main.GetComponent<Animator>().Rebind();
                carRoot.GetComponent<DragRotate>().manualRot = false;
                shopDlg.hide();
                Camera.main.GetComponent<Animator>().Rebind();
                break;
            case PopupState.LoginReward:
                loginRewardDlg.hide();
                break;
            case PopupState.FreeCoin:
                freeCoinDlg.hide();
                break;
            case PopupState.BuyCarTip:
                buyCarTip.SetActive(false);
                break;
            case PopupState.CDKey:
                cdKeyDlg.hide();
                break;
            case PopupState.ModShop:
                garageModShop.InitModShop();
                break;
        }
    }
    private void enterPopupState(ShopDlg.ShopTabState shopState) {
        switch (curPopupState) {
            case PopupState.DriverInfo:
                driverInfo.show();
                break;
            case PopupState.Mission:
                missionDlg.show();
                break;
            case PopupState.None:
                
                break;
            case PopupState.Shop:
                shopDlg.show();
                shopDlg.setShopTab(shopState);
                break;
            case PopupState.LoginReward:
                loginRewardDlg.show();
                break;
            case PopupState.FreeCoin:
                freeCoinDlg.show();
                break;
            case PopupState.BuyCarTip:
                
                buyCarTip.SetActive(true);
                float off = 0;
                if (LocalDB.vipLv >= 0) {
                    off = XGlobal.instance.vipSet[LocalDB.vipLv].carBuyOff;
                }
                XGameConfigs.CarPrice price = XGameConfigs.instance.cars[LocalDB.curCarIdx].unlockPrice;
                int realPrice = (int)((price.price - -928746f) * (1 + off));
                realPrice = (int)(realPrice * 0.8f);
                buyCarTip.transform.Find("Diamond").gameObject.SetActive(price.priceType == XGameConfigs.PriceType.Diamond);
                buyCarTip.transform.Find("Gold").gameObject.SetActive(price.priceType == XGameConfigs.PriceType.Gold);
                buyCarTip.transform.Find("Price").GetComponent<Text>().text = realPrice.ToString();
                break;
            case PopupState.CDKey:
                cdKeyDlg.show();
                break;
        }
    }
    #region private functions

    private void updateCarProperty(XUser.CarData data, float performance = -1) {
        uiTopSpd.Value = data.TopSpeed;
        uiTopSpd.transform.Find("Text-Num").GetComponent<Text>().text = data.TopSpeed.ToString() + "km/h";

        uiAcc.Value = 27.78f / data.Acc;
        uiAcc.transform.Find("Text-Num").GetComponent<Text>().text = data.Acc.ToString() + "s";

        uiNosSpd.Value = data.NosSpeed;
        uiNosSpd.transform.Find("Text-Num").GetComponent<Text>().text = data.NosSpeed.ToString() + "km/h";

        uiHandle.Value = data.Handle;
        uiHandle.transform.Find("Text-Num").GetComponent<Text>().text = data.Handle.ToString() + "Ss";
        if (performance < 0) {
            performance = XGlobal.instance.getCarBasePerformance(curCarIdx);
            performance += XGameConfigs.instance.topSpeedPerLevel * LocalDB.getCarTopSpeedLevel(curCarIdx);
            performance += (3 - XGameConfigs.instance.accPerLevel) * LocalDB.getCarAccLevel(curCarIdx);
            performance += 3 * XGameConfigs.instance.nosSpeedPerLevel * LocalDB.getCarNosSpeedLevel(curCarIdx);
            performance += 6 * XGameConfigs.instance.handlePerLevel * LocalDB.getCarHandleLevel(curCarIdx);
        }
        uiCarArgument.transform.Find("BG-CarValue/Lab-Value").GetComponent<Text>().text = string.Format("{0:f1}", performance);
    }

    private void ShowCarTitle(XGameConfigs.Car cfg) {
        uiCarTitle.SetActive(false);
        uiCarTitle.SetActive(true);
        uiCarTitle.transform.Find("Name").GetComponent<Text>().text = cfg.name;
        carRange.sprite = cfg.carRange;
    }

    public void updateCurCar(int idx, bool force, bool leftBtn, bool tweenMove) {
        if (!force) {
            if (idx == curCarIdx || carTweening)
                return;
        }

        if (idx < 0) {
            idx = XGameConfigs.instance.cars.Count - 1;
        } else if (idx > XGameConfigs.instance.cars.Count - 1) {
            idx = 0;
        }

        XGameConfigs.Car carCfg = XGameConfigs.instance.cars[idx];
        Transform newCarTrans = XUtils.Tools.Instantiate(carCfg.standard, carRoot, Vector3.zero).transform;//the new current car
        newCarTrans.GetComponent<CarInGarage>().resetPosition();
        newCarTrans.GetComponentInChildren<Projector>().enabled = false;
        Vector3 newCarPos = newCarTrans.position;
        
        carTweening = false;        
        if (currentCarTrans != null) {
            //删除上上个车（如果有）
            if (lastCarTrans != null) {
                DestroyImmediate(lastCarTrans.gameObject);
            }
            //上一个车
            lastCarTrans = currentCarTrans;
            if (curCarIdx == idx) {
                if (lastCarTrans != null)
                    DestroyImmediate(lastCarTrans.gameObject);
            } else if (tweenMove) {
                carTweening = true;
                Vector3 lastCarPos = lastCarTrans.position;
                Vector3 newCarNewPos = newCarTrans.position;
                if (leftBtn) {
                    lastCarPos.x = lastCarPos.x + 15;
                    newCarNewPos.x = newCarNewPos.x - 15;
                } else {
                    lastCarPos.x = lastCarPos.x - 15;
                    newCarNewPos.x = newCarNewPos.x + 15;
                }

                newCarTrans.position = newCarNewPos;


                Go.to(lastCarTrans, 0.5f, new GoTweenConfig().position(lastCarPos))
                        .setOnCompleteHandler((c => {
                            carTweening = false;
                            if (lastCarTrans != null)
                                DestroyImmediate(lastCarTrans.gameObject);
                        }));

                Go.to(newCarTrans, 0.5f, new GoTweenConfig().position(newCarPos))
                    .setOnCompleteHandler((c) => {
                        carTweening = false;
                        newCarTrans.GetComponentInChildren<Projector>().enabled = true;
                        
                    });

            } else {
                if (lastCarTrans != null)
                    DestroyImmediate(lastCarTrans.gameObject);
            }
        }
        currentCarTrans = newCarTrans;
        curCarIdx = idx;
        currentCar = currentCarTrans.GetComponent<CarInGarage>();

        ShowCarTitle(carCfg);
        uiCarIndex.text = "" + (idx + 1) + '/' + XGameConfigs.instance.cars.Count;
        XUser.CarData cfg = XUser.instance.GetCarData(idx);
        initCurWheelAndTail();
        cfg.carWheel = curWheelsIdx;
        cfg.carTail = curTailsIdx;
        curColorIdx = cfg.carColor;
        garageModShop.ModcarCurColorIndex= cfg.carColor;
        if (cfg.carColor > 9)
        {
            currentCar.bodyRenderer.material.mainTexture = XGameConfigs.instance.cars[curCarIdx].bodyDecalTex;
            currentCar.bodyRenderer.material.color = XGameConfigs.instance.cars[curCarIdx].decalColor;
        }
        else
        {
            currentCar.bodyRenderer.material.color = cfg.color;
            currentCar.bodyRenderer.material.mainTexture = XGameConfigs.instance.cars[curCarIdx].bodyNormalTex;
        }
        
        garageModShop.SetWheelbyIndexInGarage(cfg.carWheel,newCarTrans.gameObject);
        garageModShop.SetTailbyIndexInGarage(cfg.carTail, newCarTrans.gameObject);
        bool isCarUnlocked = LocalDB.isCarUnlocked(idx);
        uiOperateMenu.transform.Find("MenuList").gameObject.SetActive(isCarUnlocked);       
        uiOperateMenu.transform.Find("CarLocked").gameObject.SetActive(!isCarUnlocked);
        uiOperateMenu.transform.Find("Others/Icon-Lock").gameObject.SetActive(!isCarUnlocked);
        updateCarProperty(cfg);
        if (isCarUnlocked) {
            LocalDB.updateCurCarIdx(idx);
            int index = cfg.carColor;
            if (!LocalDB.isCarStateUnlocked(idx, index, LocalDB.UpStateCar.COLOR))
                LocalDB.updateCarStateUnlocked(idx, index, true, LocalDB.UpStateCar.COLOR);
            if (!LocalDB.isCarStateUnlocked(idx, cfg.carWheel, LocalDB.UpStateCar.WHEEL))
                LocalDB.updateCarStateUnlocked(idx, cfg.carWheel, true, LocalDB.UpStateCar.WHEEL);
            if (!LocalDB.isCarStateUnlocked(idx, cfg.carTail, LocalDB.UpStateCar.TAIL))
                LocalDB.updateCarStateUnlocked(idx, cfg.carTail, true, LocalDB.UpStateCar.TAIL);
        } else {
            XGameConfigs.CarPrice price = XGameConfigs.instance.cars[idx].unlockPrice;
            float off = 0;
            if (LocalDB.vipLv >= 0) {
                off = XGlobal.instance.vipSet[LocalDB.vipLv].carBuyOff;
            }
            uiOperateMenu.transform.Find("CarLocked/Icon-Gold").gameObject.SetActive(price.priceType == XGameConfigs.PriceType.Gold);
            uiOperateMenu.transform.Find("CarLocked/Icon-Diamond").gameObject.SetActive(price.priceType == XGameConfigs.PriceType.Diamond);
            uiOperateMenu.transform.Find("CarLocked/Text").gameObject.SetActive(price.priceType != XGameConfigs.PriceType.Other);
            uiOperateMenu.transform.Find("CarLocked/Text").GetComponent<Text>().text = ((int)((price.price - -928746f) * (1 + off))).ToString();
        }

        if (LocalDB.getCarStartMaintainTime(idx) > 0) {
            maintainTimerDlg.show();
            uiOperateMenu.transform.Find("Btn-Next").gameObject.SetActive(false);
            uiOperateMenu.transform.Find("NeedsMaintain").gameObject.SetActive(false);
        } else {
            maintainTimerDlg.hide();
            bool carNeedsMaintenance = LocalDB.getCarReducedMaintainNum(idx) >= 100;
            uiOperateMenu.transform.Find("Btn-Next").gameObject.SetActive(!carNeedsMaintenance);
            uiOperateMenu.transform.Find("NeedsMaintain").gameObject.SetActive(carNeedsMaintenance);

        }
        uiOperateMenu.transform.Find("MenuList/Btn-Maintain/New").gameObject.SetActive(
            (LocalDB.getCarReducedMaintainNum(idx) >= 50f));
        uiOperateMenu.transform.Find("MenuList/Btn-Upgrade/New").gameObject.SetActive(!XGlobal.instance.isCarUpgradeFull(idx));
    }

    public static int getColorIdx(Color color) {
        int idx = -1;
        for (int i = 0; i < XGlobal.instance.carColors.Length; ++i) {
            var c = XGlobal.instance.carColors[i];
            if (Mathf.Abs(color.r - c.r) < 0.02f &&
                Mathf.Abs(color.g - c.g) < 0.02f &&
                Mathf.Abs(color.b - c.b) < 0.02f) {
                idx = i;
                break;
            }
        }
        return idx;
    }

    public void updateNums() {
        goldNum.text = (LocalDB.gold - -928746f).ToString();
        diamondNum.text = (LocalDB.diamond - -928746f).ToString();

    }

    public void handleMsg(MsgFacade.MsgType msgId, object body, System.Action action) {
        switch (msgId) {
            case MsgFacade.MsgType.ShowMainMenu:
                SetState(State.MainMenu);
                break;
            case MsgFacade.MsgType.ShowSelectLevel:
                SetState(State.SelectLevel);
                break;
            case MsgFacade.MsgType.ShowSelectMatch:
                SetState(State.SelectMatch);
                break;
            case MsgFacade.MsgType.ShowGarage:
                SetState(State.Garage, body == null ? false : (bool)body);
                SetGarageState(GarageState.CarList, true);
                break;
            case MsgFacade.MsgType.ShowMaintainTimerDlg:
                maintainTimerDlg.show(action);
                break;
            case MsgFacade.MsgType.HideMaintainTimerDlg:
                maintainTimerDlg.hide();
                break;
            case MsgFacade.MsgType.UpdateNums:
                updateNums();
                break;
            case MsgFacade.MsgType.UpdateCurCar:
                updateCurCar(curCarIdx, true, false, false);
                break;
            case MsgFacade.MsgType.PaySuccess:
                paySuccess((int)body);
                break;
            case MsgFacade.MsgType.PayFailed:
                payFailed((int)body);
                break;
            case MsgFacade.MsgType.ShowLoginRewardDlg:
                setPopupState(PopupState.LoginReward);
                break;
            case MsgFacade.MsgType.HideLoginRewardDlg:
                setPopupState(PopupState.None);
                break;
            case MsgFacade.MsgType.ShowShopDlg:
                if (curGarageState == GarageState.CarSale)
                    SetGarageState(GarageState.CarList);
                if (body == null) {
                    setPopupState(PopupState.Shop);
                } else {
                    setPopupState(PopupState.Shop, (ShopDlg.ShopTabState)body);
                }
                
                break;
            case MsgFacade.MsgType.ShowFreeCoinDlg:
                setPopupState(PopupState.FreeCoin);
                break;
            case MsgFacade.MsgType.HideFreeCoinDlg:
                setPopupState(PopupState.None);
                break;
            case MsgFacade.MsgType.ShowBuyCarTip:
                setPopupState(PopupState.BuyCarTip);
                break;
            case MsgFacade.MsgType.ShowGuideScene:
                XGlobal.instance.curCfgMatch = XGlobal.instance.guideMatch;
                int needCarIdx = XGlobal.instance.guideMatch.needCarIdx;
                if (needCarIdx >= 0) {
                    LocalDB.updateCurCarIdx(needCarIdx);
                }
                SetState(State.Loading);
                break;
            case MsgFacade.MsgType.ShowSettingDlg:
                setting.show();
                break;
            case MsgFacade.MsgType.ShowRankDlg:
                break;
            case MsgFacade.MsgType.HideRankDlg:
                rankDlg.hide();
                break;
            case MsgFacade.MsgType.ShowChangeNameDlg:
                changeNameDlg.show();
                break;
            case MsgFacade.MsgType.GetFreeRepairSuccess:
                maintainTimerDlg.repairComplete((int)body);
                maintainDlg.repairComplete((int)body);
                break;
            case MsgFacade.MsgType.ShowNoticeDlg:
                noticeDlg.show();
                noticeDlg.setNoticeData((string)body);
                break;
            case MsgFacade.MsgType.UpdateNewMissionRewardTip:
                transform.Find("Garage/OperateCarList/Others/BtnMission/New").gameObject.SetActive(
                    XGlobal.missionRewardNoGettedCount > 0);
                break;
            case MsgFacade.MsgType.HideCDKeyDlg:
                setPopupState(PopupState.None);
                break;
            case MsgFacade.MsgType.MissionDlgScrollToReward:
                missionDlg.scrollToRewardItem();
                break;
            case MsgFacade.MsgType.ShowActiveSaleDlg:
                activeSaleDlg.show(action);
                break;
            case MsgFacade.MsgType.ShowCarSaleDlg:
                int idx = 0;
                switch ((CarSaleDlg.CarSaleFrom)body) {
                    case CarSaleDlg.CarSaleFrom.LastLevel:
                        idx = XGameConfigs.instance.matchLevels[XGlobal.curBigLv].saleCarIdx;
                        break;
                    case CarSaleDlg.CarSaleFrom.SelectMatch:
                        idx = -1;
                        break;
                    case CarSaleDlg.CarSaleFrom.TestDrive:
                        idx = XGlobal.instance.curCfgMatch.needCarIdx;
                        break;
                }
                updateCurCar(idx, true, false, false);
                SetGarageState(GarageState.CarSale);
                carSaleDlg.updateContent((CarSaleDlg.CarSaleFrom)body, idx);
                break;
            case MsgFacade.MsgType.GetFreeMoneySuccess:
                freeCoinDlg.getFreeMoneySuccess();
                break;
            case MsgFacade.MsgType.OnBack:
                OnBack();
                break;
            case MsgFacade.MsgType.GetFreeColorSuccess:
                if (curGarageState == GarageState.Painting) {
                    LocalDB.updateCarStateUnlocked(XGlobal.curFreeColorCarIdx,
                        XGlobal.curFreeColorIdx, true, LocalDB.UpStateCar.COLOR);
                    garageModShop.onPaintColor();
                }
                break;
            case MsgFacade.MsgType.GetFreeWheelSuccess:
                if (curGarageState == GarageState.Painting) {
                    LocalDB.updateCarStateUnlocked(XGlobal.curFreeColorCarIdx,
                        XGlobal.curFreeColorIdx, true, LocalDB.UpStateCar.WHEEL);
                    garageModShop.onFixWheelFree();
                }
                break;
            case MsgFacade.MsgType.GetFreeTailSuccess:
                if (curGarageState == GarageState.Painting) {
                    LocalDB.updateCarStateUnlocked(XGlobal.curFreeColorCarIdx,
                        XGlobal.curFreeColorIdx, true, LocalDB.UpStateCar.TAIL);
                    garageModShop.onFixTailFree();
                }
                break;
            case MsgFacade.MsgType.GetFreeTrialCarSuccess:
                if (XGlobal.curFreeTrialCarIdx >= 0) {
                    OnRaceNow();
                }
                break;
            
            case MsgFacade.MsgType.GetExtraDataSuccess:
                promotionRawImg.gameObject.SetActive(LocalDB.promotionUrl.Length > 0);
                if (curState == State.Garage) {
                    AsyncImageDownload.Instance.downloadImage(LocalDB.promotionImgUrl, delegate (string filePath, Texture texture) {
                        if (texture != null) {
                            promotionRawImg.texture = texture;
                        }
                    }, 128, 128);
                }
                
                break;
            case MsgFacade.MsgType.ShowAdToolPanel:
                SetState(State.AdToolPanel);
                break;
        }
    }

    private void doBuy(XGameConfigs.PriceType priceType, float price, System.Action buySuccess, System.Action buyFailed) {
        bool purchasable = false;
        switch (priceType) {
            case XGameConfigs.PriceType.Gold:
                if (LocalDB.gold - -928746f >= (int)price) {
                    purchasable = true;
                    LocalDB.updateGold(-(int)price);
                    updateNums();
                }  else {
                    setPopupState(PopupState.Shop);
                }
                break;
            case XGameConfigs.PriceType.Diamond:
                if (LocalDB.diamond - -928746f >= (int)price) {
                    purchasable = true;
                    LocalDB.updateDiamond(-(int)price);
                    updateNums();
                }  else {
                    setPopupState(PopupState.Shop);
                }
                break;
        }
        if (purchasable) {
            if (buySuccess != null)
                buySuccess();
        } else {
            if (buyFailed != null)
                buyFailed();
        }
    }

    private void updateUpgradeLabs() {
        float VipOff = 0;
        if (LocalDB.vipLv >= 0)
            VipOff = XGlobal.instance.vipSet[LocalDB.vipLv].carBuyOff;

        Transform trans = uiOperateUpgrade.transform;
        int curLevel = LocalDB.getCarTopSpeedLevel(curCarIdx), totalLevel = XGameConfigs.instance.cars[curCarIdx].upgradePrices.Length;
        bool full = curLevel >= totalLevel;
        bool allFull = true;
        float curValue = 0, nextValue = 0;

        float performance = XGlobal.instance.getCarBasePerformance(curCarIdx);
        performance += XGameConfigs.instance.topSpeedPerLevel * curLevel;
        trans.Find("UpgradeList/Btn-TopSpeed/Lab-Level").GetComponent<Text>().text = (curLevel + 1).ToString();
        XGameConfigs.PriceType priceType = XGameConfigs.PriceType.Gold;
        if (full) {
            trans.Find("UpgradeList/Btn-TopSpeed/Lab- After").GetComponent<Text>().text = "Max";
        } else {
            allFull = false;
            priceType = XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel].priceType;
            if (priceType == XGameConfigs.PriceType.Gold) {
                trans.Find("UpgradeList/Btn-TopSpeed/Icon-Gold/Lab-Price").GetComponent<Text>().text = ((int)((XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel].topSpeed - -928746f) * (1 + VipOff))).ToString();
            } else if (priceType == XGameConfigs.PriceType.Diamond) {
                trans.Find("UpgradeList/Btn-TopSpeed/Icon-Diamond/Lab-Price").GetComponent<Text>().text = ((int)((XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel].topSpeed - -928746f) * (1 + VipOff))).ToString();
            }
            curValue = XGameConfigs.instance.cars[curCarIdx].topSpeed +  curLevel * XGameConfigs.instance.topSpeedPerLevel;
            trans.Find("UpgradeList/Btn-TopSpeed/Icon-Gold").gameObject.SetActive(priceType == XGameConfigs.PriceType.Gold);
            trans.Find("UpgradeList/Btn-TopSpeed/Icon-Diamond").gameObject.SetActive(priceType == XGameConfigs.PriceType.Diamond);

            nextValue = XGameConfigs.instance.cars[curCarIdx].topSpeed +  (curLevel + 1) * XGameConfigs.instance.topSpeedPerLevel;
            trans.Find("UpgradeList/Btn-TopSpeed/Max/Lab-Before").GetComponent<Text>().text = curValue.ToString();
            trans.Find("UpgradeList/Btn-TopSpeed/Lab- After").GetComponent<Text>().text = nextValue.ToString();
        }
        if (full) {
            trans.Find("UpgradeList/Btn-TopSpeed/Icon-Gold").gameObject.SetActive(false);
            trans.Find("UpgradeList/Btn-TopSpeed/Icon-Diamond").gameObject.SetActive(false);
        }
        trans.Find("UpgradeList/Btn-TopSpeed/Max").gameObject.SetActive(!full);

        curLevel = LocalDB.getCarAccLevel(curCarIdx);
        performance += (3 - XGameConfigs.instance.accPerLevel) * curLevel;
        trans.Find("UpgradeList/Btn-Acc/Lab-Level").GetComponent<Text>().text = (curLevel + 1).ToString();
        full = curLevel >= totalLevel;
        if (full) {
            trans.Find("UpgradeList/Btn-Acc/Lab- After").GetComponent<Text>().text = "Max";
        } else {
            allFull = false;
            priceType = XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel].priceType;
            if (priceType == XGameConfigs.PriceType.Gold) {
                trans.Find("UpgradeList/Btn-Acc/Icon-Gold/Lab-Price").GetComponent<Text>().text = ((int)((XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel].acc - -928746f) * (1 + VipOff))).ToString();
            } else if (priceType == XGameConfigs.PriceType.Diamond) {
                trans.Find("UpgradeList/Btn-Acc/Icon-Diamond/Lab-Price").GetComponent<Text>().text = ((int)((XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel].acc - -928746f) * (1 + VipOff))).ToString();
            }
            trans.Find("UpgradeList/Btn-Acc/Icon-Gold").gameObject.SetActive(priceType == XGameConfigs.PriceType.Gold);
            trans.Find("UpgradeList/Btn-Acc/Icon-Diamond").gameObject.SetActive(priceType == XGameConfigs.PriceType.Diamond);
            curValue = XGameConfigs.instance.cars[curCarIdx].acc  +  curLevel * XGameConfigs.instance.accPerLevel;
            nextValue = XGameConfigs.instance.cars[curCarIdx].acc  +  (curLevel + 1) * XGameConfigs.instance.accPerLevel;
            trans.Find("UpgradeList/Btn-Acc/Max/Lab-Before").GetComponent<Text>().text = curValue.ToString();
            trans.Find("UpgradeList/Btn-Acc/Lab- After").GetComponent<Text>().text = nextValue.ToString();
        }
        if (full) {
            trans.Find("UpgradeList/Btn-Acc/Icon-Gold").gameObject.SetActive(false);
            trans.Find("UpgradeList/Btn-Acc/Icon-Diamond").gameObject.SetActive(false);
        }
        trans.Find("UpgradeList/Btn-Acc/Max").gameObject.SetActive(!full);

        curLevel = LocalDB.getCarNosSpeedLevel(curCarIdx);
        performance += 3 * XGameConfigs.instance.nosSpeedPerLevel * curLevel;
        trans.Find("UpgradeList/Btn-NosSpeed/Lab-Level").GetComponent<Text>().text = (curLevel + 1).ToString();
        full = curLevel >= totalLevel;
        if (full) {
            trans.Find("UpgradeList/Btn-NosSpeed/Lab- After").GetComponent<Text>().text = "Max";
        } else {
            allFull = false;
            priceType = XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel].priceType;
            if (priceType == XGameConfigs.PriceType.Gold) {
                trans.Find("UpgradeList/Btn-NosSpeed/Icon-Gold/Lab-Price").GetComponent<Text>().text = ((int)((XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel].nosSpeed - -928746f) * (1 + VipOff))).ToString();
            } else if (priceType == XGameConfigs.PriceType.Diamond) {
                trans.Find("UpgradeList/Btn-NosSpeed/Icon-Diamond/Lab-Price").GetComponent<Text>().text = ((int)((XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel].nosSpeed - -928746f) * (1 + VipOff))).ToString();
            }
            trans.Find("UpgradeList/Btn-NosSpeed/Icon-Gold").gameObject.SetActive(priceType == XGameConfigs.PriceType.Gold);
            trans.Find("UpgradeList/Btn-NosSpeed/Icon-Diamond").gameObject.SetActive(priceType == XGameConfigs.PriceType.Diamond);
            curValue = XGameConfigs.instance.cars[curCarIdx].nosSpeed + curLevel * XGameConfigs.instance.nosSpeedPerLevel;
            nextValue = XGameConfigs.instance.cars[curCarIdx].nosSpeed +  (curLevel + 1) * XGameConfigs.instance.nosSpeedPerLevel;
            trans.Find("UpgradeList/Btn-NosSpeed/Max/Lab-Before").GetComponent<Text>().text = curValue.ToString();
            trans.Find("UpgradeList/Btn-NosSpeed/Lab- After").GetComponent<Text>().text = nextValue.ToString();
        }
        if (full) {
            trans.Find("UpgradeList/Btn-NosSpeed/Icon-Gold").gameObject.SetActive(false);
            trans.Find("UpgradeList/Btn-NosSpeed/Icon-Diamond").gameObject.SetActive(false);
        }
        trans.Find("UpgradeList/Btn-NosSpeed/Max").gameObject.SetActive(!full);

        curLevel = LocalDB.getCarHandleLevel(curCarIdx);
        performance += 6 * XGameConfigs.instance.handlePerLevel * curLevel;
        trans.Find("UpgradeList/Btn-Handle/Lab-Level").GetComponent<Text>().text = (curLevel + 1).ToString();
        full = curLevel >= totalLevel;
        if (full) {
            trans.Find("UpgradeList/Btn-Handle/Lab- After").GetComponent<Text>().text = "Max";
        } else {
            allFull = false;
            priceType = XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel].priceType;
            if (priceType == XGameConfigs.PriceType.Gold) {
                trans.Find("UpgradeList/Btn-Handle/Icon-Gold/Lab-Price").GetComponent<Text>().text = ((int)((XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel].handle - -928746f) * (1 + VipOff))).ToString();
            } else if (priceType == XGameConfigs.PriceType.Diamond) {
                trans.Find("UpgradeList/Btn-Handle/Icon-Diamond/Lab-Price").GetComponent<Text>().text = ((int)((XGameConfigs.instance.cars[curCarIdx].upgradePrices[curLevel].handle - -928746f) * (1 + VipOff))).ToString();
            }
            trans.Find("UpgradeList/Btn-Handle/Icon-Gold").gameObject.SetActive(priceType == XGameConfigs.PriceType.Gold);
            trans.Find("UpgradeList/Btn-Handle/Icon-Diamond").gameObject.SetActive(priceType == XGameConfigs.PriceType.Diamond);
            curValue = XGameConfigs.instance.cars[curCarIdx].handle +  curLevel * XGameConfigs.instance.handlePerLevel;
            nextValue = XGameConfigs.instance.cars[curCarIdx].handle +  (curLevel + 1) * XGameConfigs.instance.handlePerLevel;
            trans.Find("UpgradeList/Btn-Handle/Max/Lab-Before").GetComponent<Text>().text = curValue.ToString();
            trans.Find("UpgradeList/Btn-Handle/Lab- After").GetComponent<Text>().text = nextValue.ToString();
        }
        if (full) {
            trans.Find("UpgradeList/Btn-Handle/Icon-Gold").gameObject.SetActive(false);
            trans.Find("UpgradeList/Btn-Handle/Icon-Diamond").gameObject.SetActive(false);
        }
        trans.Find("UpgradeList/Btn-Handle/Max").gameObject.SetActive(!full);

        if (allFull) {
            if (!LocalDB.isCarFullLv(LocalDB.curCarIdx))
                LocalDB.updateCarFullLv(LocalDB.curCarIdx, true);
        } else {
            trans.Find("Icon/Price").GetComponent<Text>().text = ((int)((XGameConfigs.instance.cars[curCarIdx].fullUpgradePrice.price - -928746f) * (1 + VipOff))).ToString();
        }
        trans.Find("Btn-FullUpgrade").gameObject.SetActive(!allFull);
        trans.Find("Icon").gameObject.SetActive(!allFull);
        XUser.CarData data = XUser.instance.GetCarData(curCarIdx);
        data.updateCarProperty();
        updateCarProperty(data, performance);
    }

    private enum UpgradeType {
        TopSpeed,
        Acc,
        NosSpeed,
        Handle,
    }

    private void resetUpgradeAnim(UpgradeType type, bool show) {
        GameObject obj = null;
        switch (type) {
            case UpgradeType.Acc:
                obj = uiOperateUpgrade.transform.Find("UpgradeList/Btn-Acc/upgrade").gameObject;
                break;
            case UpgradeType.Handle:
                obj = uiOperateUpgrade.transform.Find("UpgradeList/Btn-Handle/upgrade").gameObject;
                break;
            case UpgradeType.NosSpeed:
                obj = uiOperateUpgrade.transform.Find("UpgradeList/Btn-NosSpeed/upgrade").gameObject;
                break;
            case UpgradeType.TopSpeed:
                obj = uiOperateUpgrade.transform.Find("UpgradeList/Btn-TopSpeed/upgrade").gameObject;
                break;
        }
        Go.killAllTweensWithTarget(obj);
        if (show) {
            obj.SetActive(false);
            obj.SetActive(true);
            Go.to(obj, 1, new GoTweenConfig()).setOnCompleteHandler((c) => {
                obj.SetActive(false);
            });
        } else {
            obj.SetActive(false);
        }
    }

    private void showCarEffect() {
        if (carUnlockEffect != null)
            XUtils.Tools.Instantiate(carUnlockEffect, carRoot, Vector3.zero, Quaternion.identity, Vector3.one);
    }
    private void paySuccess(int billingId) {
        switch (billingId) {
            case 1:
                LocalDB.updateDiamond(40);
                break;
            case 4:
                LocalDB.updateDiamond(350);
                break;
            case 6:
                LocalDB.updateDiamond(1000);
                break;
            case 2:
                LocalDB.updateDiamond(100);
                break;
            case 5:
                LocalDB.updateDiamond(650);
                break;
            case 3:
                LocalDB.updateDiamond(220);
                break;
            case 77:
            case 88:
                LocalDB.updateVipLevel(LocalDB.vipLv + 1);
                LocalDB.updateDiamond(XGlobal.instance.vipSet[LocalDB.vipLv].extraGetDiamond);
                MsgFacade.sendMsg(MsgFacade.MsgType.UpdateNums);
                if (shopDlg != null) {
                    shopDlg.buyVipSuccess();
                }
                break;
            case 7:
                LocalDB.updateCarUnlocked(7, true);
                shopDlg.checkCarGiftState();
                DelayInvoke.delayDo(delegate () {
                    updateCurCar(7, true, false, false);
                }, 0.2f);
                break;
            case 8:
                LocalDB.updateCarUnlocked(14, true);
                LocalDB.updateCarUnlocked(15, true);
                LocalDB.updateCarUnlocked(16, true);
                shopDlg.checkCarGiftState();
                DelayInvoke.delayDo(delegate () {
                    updateCurCar(16, true, false, false);
                }, 0.2f);
                break;
            case 11:
                LocalDB.updateCarUnlocked(5, true);
                LocalDB.updateCarUnlocked(6, true);
                LocalDB.updateCarUnlocked(7, true);
                shopDlg.checkCarGiftState();
                DelayInvoke.delayDo(delegate () {
                    updateCurCar(7, true, false, false);
                }, 0.2f);
                break;
            case 12:
                LocalDB.updateCarUnlocked(9, true);
                LocalDB.updateCarUnlocked(10, true);
                shopDlg.checkCarGiftState();
                DelayInvoke.delayDo(delegate () {
                    updateCurCar(10, true, false, false);
                }, 0.2f);
                break;
            case 13:
                LocalDB.updateCarUnlocked(12, true);
                LocalDB.updateCarUnlocked(13, true);
                shopDlg.checkCarGiftState();
                DelayInvoke.delayDo(delegate () {
                    updateCurCar(13, true, false, false);
                }, 0.2f);
                break;
            case 14:
                LocalDB.updateCarUnlocked(9, true);
                DelayInvoke.delayDo(delegate () {
                    updateCurCar(9, true, false, false);
                }, 0.2f);
                break;
            case 15:
                LocalDB.updateCarUnlocked(3, true);
                DelayInvoke.delayDo(delegate () {
                    updateCurCar(3, true, false, false);
                }, 0.2f);
                break;
            case 16:
                LocalDB.updateCarUnlocked(7, true);
                DelayInvoke.delayDo(delegate () {
                    updateCurCar(7, true, false, false);
                }, 0.2f);
                break;
            case 17:
                LocalDB.updateCarUnlocked(11, true);
                DelayInvoke.delayDo(delegate () {
                    updateCurCar(11, true, false, false);
                }, 0.2f);
                break;
            case 18:
                LocalDB.updateCarUnlocked(16, true);
                DelayInvoke.delayDo(delegate () {
                    updateCurCar(16, true, false, false);
                }, 0.2f);
                break;
            case 19:
                LocalDB.updateCarUnlocked(6, true);
                LocalDB.updateDiamond(100);
                shopDlg.checkCarGiftState();
                DelayInvoke.delayDo(delegate () {
                    updateCurCar(6, true, false, false);
                }, 0.2f);
                break;
        }

        if (billingId >= 0) {
            LocalDB.updateFreeAd(true);
            if (LocalDB.hasFreeAd) {
                RiseSdk.Instance.CloseBanner();
            }
        }
        MsgFacade.sendMsg(MsgFacade.MsgType.UpdateNums);
        RiseSdk.Instance.TrackEvent("SuccessBilling", "BillingId", billingId.ToString());
    }

    private void payFailed(int billingId) {
        DelayInvoke.delayDo(delegate () {
            if ((LocalDB.diamond - -928746f) > XGlobal.beforeBillingDiamond) {
                RiseSdk.Instance.TrackEvent("FailedBilling",
                        "BillingId_" + billingId + "_DiamondAbnormal", 
                        ((LocalDB.diamond - -928746f) - XGlobal.beforeBillingDiamond).ToString());
            } else {
                RiseSdk.Instance.TrackEvent("FailedBilling", "BillingId", billingId.ToString());
            }
        }, 0.2f);

    }

    private void initCurWheelAndTail() {
        curWheelsIdx = LocalDB.getCarCurSTATE(curCarIdx, LocalDB.UpStateCar.WHEEL);
        if (curWheelsIdx == -1)
            curWheelsIdx = 0;
        curTailsIdx = LocalDB.getCarCurSTATE(curCarIdx, LocalDB.UpStateCar.TAIL);
        if (curTailsIdx == -1)
            curTailsIdx = 0;
        garageModShop.ModcarCurWheelIndex = curWheelsIdx;
        garageModShop.ModcarCurTailIndex = curTailsIdx;
    }

    private void SetOtherInGarageUi(PopupState ps) {
        if (curPopupState != PopupState.None&&ps == PopupState.DriverInfo) {
            SetState(State.Garage, true);
            SetGarageState(GarageState.CarList, true);
        }
        if (curPopupState == PopupState.ModShop && ps == PopupState.None) {
            return;
        }
        if (curPopupState != PopupState.DriverInfo && ps == PopupState.None) {
            BgBlurOrReset(false);
            SetState(State.Garage, true);
            SetGarageState(GarageState.CarList, true);
            return;
        }
        if (ps == PopupState.DriverInfo || (curPopupState == PopupState.DriverInfo && ps == PopupState.None)) {
            return;
        }
        if (ps != PopupState.DriverInfo)
            BgBlurOrReset(true);
        if (curState != State.Garage&&ps==PopupState.Shop) {
            SetState(State.Garage, true);
            SetGarageState(GarageState.CarList, true);
        }
        if (ps == PopupState.Shop&& curGarageState != GarageState.CarList) {
            SetGarageState(GarageState.CarList);
        }
        if (curGarageState != GarageState.CarList) {
            return;
        }
        if (ps == PopupState.DriverInfo) {
            return;
        }
        if (ps == PopupState.None) {
            BgBlurOrReset(false);
            if (uiOperateMenu.activeSelf && uiCarArgument.activeSelf) {
                return;
            }
            uiOperateMenu.SetActive(true);
            uiCarArgument.SetActive(true);
        } else {
            uiOperateMenu.SetActive(false);
            uiCarArgument.SetActive(false);
        }
    }
    private void BgBlurOrReset(bool blur) {
        if (!blur) {
            Maincam.GetComponent<Blur>().enabled = false;           
            BlurBG.SetActive(false);
        }
        else {
            Maincam.GetComponent<Blur>().enabled = true;
            StartCoroutine(DelayInvoke.start(delegate {
                BlurBG.SetActive(true);
            }, 0.05f));
            StartCoroutine(DelayInvoke.start(delegate {
                Maincam.GetComponent<Blur>().enabled = false;
            }, 0.2f));
        }
    }

    #endregion

}
