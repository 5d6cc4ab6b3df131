// The host's part of the engine: builds the garage scene that the two scripts expect, reads the data file
// into its components as the inspector would, makes blank placeholder art and activates the scene.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds the scene in code, in a fixed order: Start loads the data file and the global objects,
/// then LoadScene builds the garage. Fill, and every Add through it, reads data, which only Start
/// sets, so LoadScene must not run before Start.
/// </summary>
public static class GarageLoader {
    /// <summary>
    /// The camera, world and UI roots of the current garage. LoadScene destroys them before
    /// building new ones, and the screen printout walks them. Empty at first, so the first load
    /// destroys nothing.
    /// </summary>
    public static GameObject[] sceneRoots = new GameObject[0];
    /// <summary>
    /// Root of GarageData.json; each top-level property is named after a component type and holds
    /// that component's field values.
    /// </summary>
    private static JsonElement data;

    /// <summary>Starts as a new process: saved data from saveDir, the global object, then the garage scene.</summary>
    public static GarageScene Start(string saveDir, bool firstStart = true) {
        // Clears engine state and the registered message mediators, so a second Start keeps no
        // listeners or objects from the earlier run.
        Engine.Reset();
        MsgFacade.mediators.Clear();
        // saveDir becomes persistentDataPath, which AsyncImageDownload also uses for its image
        // cache.
        Application.persistentDataPath = saveDir;
        GarageScene.firstStart = firstStart;
        // Level and match start at 0, and no free-trial car is chosen (-1, the same value
        // CarSaleDlg starts with).
        XGlobal.curBigLv = XGlobal.curSubLv = 0;
        XGlobal.curFreeTrialCarIdx = -1;
        // The data file is read from the program's own folder, not from saveDir.
        data = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GarageData.json"))).RootElement;
        // Global is built first, so its configs, prefabs and audio exist before the scene is
        // activated.
        BuildGlobal();
        return LoadScene();
    }

    /// <summary>Loads the garage scene again, as the game does when a race ends.</summary>
    public static GarageScene LoadScene() {
        // DestroyImmediate removes the old roots at once, so they never sit beside new roots of
        // the same names.
        foreach (GameObject old in sceneRoots)
            UnityEngine.Object.DestroyImmediate(old);
        // Program checks loadingScene after each line to detect a scene switch; clearing it here
        // stops the same switch from being seen again.
        Engine.loadingScene = null;
        // Roots start inactive (see Root); the camera and UI roots are switched on only at the
        // end, after every field is wired.
        GameObject cam = Root("Main Camera"), world = Root("SceneRoot"), root = Root("GarageScene");
        cam.AddComponent<Camera>();
        cam.AddComponent<Animator>();
        cam.AddComponent<Blur>();
        cam.transform.localPosition = new Vector3(0, 1.55f, -4.46f);
        DragRotate drag = Add<DragRotate>(world, "CarRoot");
        drag.dragRegion = Node(world, "DragRegion").transform;

        GarageScene scene = root.AddComponent<GarageScene>();
        scene.sceneRoot = world;
        scene.carRoot = drag.transform;
        scene.Maincam = cam.GetComponent<Camera>();
        scene.uiGarage = Node(root, "Garage");
        scene.uiGarage.SetActive(false);
        scene.uiOperateMenu = Node(root, "Garage/OperateCarList");
        foreach (string path in new[] { "MenuList/Btn-Maintain/New", "MenuList/Btn-Upgrade/New", "CarLocked/Icon-Gold", "CarLocked/Icon-Diamond",
            "Others/Icon-Lock", "Others/BtnMission/New", "Others/BtnShop", "Others/Btn-AD2", "Others/vip", "Others/GIFTS", "Others/Btn-CDKEY", "Btn-Next", "NeedsMaintain" })
            Node(scene.uiOperateMenu, path);
        Add<Text>(scene.uiOperateMenu, "CarLocked/Text");
        scene.uiOperateUpgrade = Node(root, "Garage/OperateUpgrade");
        // Each of the four upgrade buttons gets the same five labels and a hidden upgrade node,
        // e.g. UpgradeList/Btn-Acc/Icon-Gold/Lab-Price.
        foreach (string stat in new[] { "TopSpeed", "Acc", "NosSpeed", "Handle" }) {
            GameObject btn = Node(scene.uiOperateUpgrade, "UpgradeList/Btn-" + stat);
            foreach (string text in new[] { "Lab-Level", "Lab- After", "Icon-Gold/Lab-Price", "Icon-Diamond/Lab-Price", "Max/Lab-Before" })
                Add<Text>(btn, text);
            Node(btn, "upgrade").SetActive(false);
        }
        Node(scene.uiOperateUpgrade, "Btn-FullUpgrade");
        Add<Text>(scene.uiOperateUpgrade, "Icon/Price");
        scene.uiOperateUpgrade.SetActive(false);
        scene.uiOperateModShop = Node(root, "Garage/OperateModShop");
        scene.uiOperateModShop.SetActive(false);
        scene.uiOperateModShop.AddComponent<Garage_ModShop>();
        // The painting, wheels and spoiler panels share one layout: a layout-group node, an ads
        // node, a price label and a confirm button with its text.
        foreach (string panel in new[] { "OperatePainting", "OperateWheels", "OperateSpoiler" }) {
            GameObject p = Node(scene.uiOperateModShop, panel);
            Node(p, "HorzLayoutGroup");
            Node(p, "ads");
            Add<Text>(p, "Icon/Price");
            Add<Button>(p, "Btn-Confirm");
            Add<Text>(p, "Btn-Confirm/Text");
        }
        Node(scene.uiOperateModShop, "ModTab");
        scene.uiCarArgument = Node(root, "Garage/CarArgument");
        scene.uiCarArgument.AddComponent<Animator>();
        Add<Text>(scene.uiCarArgument, "BG-CarValue/Lab-Value");
        scene.uiTopSpd = Bar(scene.uiCarArgument, "TopSpd");
        scene.uiAcc = Bar(scene.uiCarArgument, "Acc");
        scene.uiNosSpd = Bar(scene.uiCarArgument, "NosSpd");
        scene.uiHandle = Bar(scene.uiCarArgument, "Handle");
        scene.uiCarTitle = Node(root, "Garage/CarTitle");
        Add<Text>(scene.uiCarTitle, "Name");
        scene.uiCarIndex = Add<Text>(root, "Garage/CarIndex");
        scene.carRange = Add<Image>(root, "Garage/CarRange");
        scene.promotionRawImg = Add<RawImage>(root, "Garage/Promotion");

        GameObject top = Node(root, "TOP");
        scene.goldNum = Add<Text>(top, "Gold");
        scene.diamondNum = Add<Text>(top, "Diamond");
        scene.totalStar = Add<Text>(top, "Star");
        Node(top, "Btn-MoneyAdd");
        Node(top, "Btn-DiamondAdd");
        foreach (string path in new[] { "BuyCarTip/Diamond", "BuyCarTip/Gold", "BuyCarTip/GetNow", "BuyCarTip/Later" })
            Node(top, path);
        Add<Text>(top, "BuyCarTip/Price");
        scene.uiLoadingCanvas = Node(root, "Loading");
        scene.BlurBG = Node(root, "BlurBG");
        scene.BlurBG.SetActive(false);
        scene.adToolPanel = Node(root, "AdToolPanel").transform;
        Add<Animator>(root, "AdToolPanel/Panel/ADbox");
        foreach (string path in new[] { "AdToolPanel/Panel/ADbox/Text", "AdToolPanel/Panel/Guide ", "AdToolPanel/Panel/Btn-RaceNow" })
            Node(root, path);
        scene.adToolPanel.gameObject.SetActive(false);

        // Each dialog sits at GarageScene/UI/<name> and starts hidden; some also get a named Text
        // child that the dialog fills itself, e.g. MainMenu/Name.
        scene.uiMainMenu = Dlg<UIMainMenu>(root, "MainMenu", "Name");
        scene.uiSelectLevel = Dlg<UISelectLevel>(root, "SelectLevel");
        scene.uiSelectMatch = Dlg<UISelectMatch>(root, "SelectMatch");
        scene.driverInfo = Dlg<DriverInfo>(root, "DriverInfo");
        scene.maintainTimerDlg = Dlg<MaintainTimerDlg>(root, "MaintainTimer");
        scene.missionDlg = Dlg<MissionDlg>(root, "Mission", "List");
        scene.shopDlg = Dlg<ShopDlg>(root, "Shop", "Vip/Level");
        Node(scene.shopDlg.gameObject, "Diamond");
        Node(scene.shopDlg.gameObject, "CarGift");
        // carGifts exists only after Fill ran inside Dlg, so the CarGift/<billingId> nodes that
        // checkCarGiftState looks up are made afterwards, one per gift.
        foreach (ShopDlg.CarGift gift in scene.shopDlg.carGifts)
            Node(scene.shopDlg.gameObject, "CarGift/" + gift.billingId);
        scene.loginRewardDlg = Dlg<LoginRewardDlg>(root, "LoginReward");
        scene.freeCoinDlg = Dlg<FreeCoinDlg>(root, "FreeCoin");
        scene.setting = Dlg<SettingDlg>(root, "Setting");
        scene.rankDlg = Dlg<RankDlg>(root, "Rank");
        scene.changeNameDlg = Dlg<ChangeNameDlg>(root, "ChangeName");
        scene.maintainDlg = Dlg<MaintainDlg>(root, "Maintain", "Wear");
        scene.noticeDlg = Dlg<NoticeDlg>(root, "Notice", "Text");
        scene.cdKeyDlg = Dlg<CDKeyDlg>(root, "CDKey");
        scene.activeSaleDlg = Dlg<ActiveSaleDlg>(root, "ActiveSale");
        scene.carSaleDlg = Dlg<CarSaleDlg>(root, "CarSale", "Name");

        // sceneRoots is updated before activation; then the camera and UI roots are switched on
        // and one Engine.Step runs before the scene is returned.
        sceneRoots = new[] { cam, world, root };
        cam.SetActive(true);
        root.SetActive(true);
        Engine.Step();
        return scene;
    }

    /// <summary>
    /// Builds the Global root and an inactive Prefabs root that holds car models and list-item
    /// templates; Prefabs is never activated here.
    /// </summary>
    private static void BuildGlobal() {
        GameObject global = Root("Global"), prefabs = Root("Prefabs");
        // Both are filled from the data file by type name, so configs.cars is set before the loop
        // below.
        XGameConfigs configs = Fill(global.AddComponent<XGameConfigs>());
        XGlobal xGlobal = Fill(global.AddComponent<XGlobal>());
        global.AddComponent<XUser>();
        XGamePrefabs items = global.AddComponent<XGamePrefabs>();
        items.uiPaintListItem = Item(prefabs, "uiPaintListItem");
        items.uiWheelListItem = Item(prefabs, "uiWheelListItem");
        items.uiTailListItem = Item(prefabs, "uiTailListItem");
        // Eleven sprites each, named Wheel0 to Wheel10 and Spoiler0 to Spoiler10.
        xGlobal.carWheelImgs = Art<Sprite>("Wheel", 11);
        xGlobal.carSpoilerImgs = Art<Sprite>("Spoiler", 11);
        // Every configured car gets blank art named after it, e.g. a car named Rx gets RxBody and
        // RxBodyDecal, plus a model under Prefabs.
        foreach (XGameConfigs.Car car in configs.cars) {
            car.carRange = new Sprite { name = "Range" + car.carRangeId };
            car.decalSprite = new Sprite { name = car.name + "Decal" };
            car.bodyNormalTex = new Texture { name = car.name + "Body" };
            car.bodyDecalTex = new Texture { name = car.name + "BodyDecal" };
            car.standard = CarModel(prefabs, car);
        }
        AudioPlayer audio = global.AddComponent<AudioPlayer>();
        audio.music = Add<AudioSource>(global, "Music");
        audio.sound = Add<AudioSource>(global, "Sound");
        audio.musicClips = new[] { new AudioClip { name = "BGM-Garage" } };
        TipManager tips = global.AddComponent<TipManager>();
        tips.tip = Add<Text>(global, "Tip").gameObject;
        tips.tip.SetActive(false);
        // Global is activated last, after every component and field on it is set.
        global.SetActive(true);
    }

    /// <summary>
    /// A car model: a renderer whose texture starts as the car's body texture, a shadow projector,
    /// and under Wheels and Tails one active base part plus ten hidden ones (Wheel1 to Wheel10,
    /// Tail1 to Tail10).
    /// </summary>
    private static GameObject CarModel(GameObject prefabs, XGameConfigs.Car car) {
        GameObject model = Node(prefabs, car.name);
        CarInGarage inGarage = model.AddComponent<CarInGarage>();
        inGarage.bodyRenderer = model.AddComponent<Renderer>();
        inGarage.bodyRenderer.material.mainTexture = car.bodyNormalTex;
        Add<Projector>(model, "Shadow");
        Node(model, "Wheels/Wheel");
        Node(model, "Tails/Tail");
        for (int i = 1; i <= 10; i++) {
            Node(model, "Wheels/Wheel" + i).SetActive(false);
            Node(model, "Tails/Tail" + i).SetActive(false);
        }
        return model;
    }

    /// <summary>
    /// A list-item template with an Image, a UIButton, and Icon-Lock and Image children.
    /// </summary>
    private static GameObject Item(GameObject prefabs, string name) {
        GameObject item = Node(prefabs, name);
        item.AddComponent<Image>();
        item.AddComponent<UIButton>();
        Node(item, "Icon-Lock");
        Node(item, "Image");
        return item;
    }

    /// <summary>
    /// Makes count blank objects named by index from 0, e.g. Art("Wheel", 3) gives Wheel0, Wheel1,
    /// Wheel2.
    /// </summary>
    private static T[] Art<T>(string name, int count) where T : UnityEngine.Object, new() {
        T[] art = new T[count];
        for (int i = 0; i < count; i++)
            art[i] = new T { name = name + i };
        return art;
    }

    /// <summary>
    /// New roots start inactive, so they are switched on only once fully built.
    /// </summary>
    private static GameObject Root(string name) {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Walks a slash path one name at a time, reusing each child that exists and creating missing
    /// ones, so the same path always returns the same object; e.g. "Garage/CarTitle" reuses Garage
    /// and adds CarTitle.
    /// </summary>
    private static GameObject Node(GameObject parent, string path) {
        Transform cur = parent.transform;
        foreach (string part in path.Split('/')) {
            Transform next = cur.Find(part);
            if (next == null) {
                next = new GameObject(part).transform;
                next.SetParent(cur);
            }
            cur = next;
        }
        return cur.gameObject;
    }

    /// <summary>
    /// Every component added this way is filled from the data file, so each Text, Image or dialog
    /// takes the values stored under its type name.
    /// </summary>
    private static T Add<T>(GameObject parent, string path) where T : Component, new() {
        return Fill(Node(parent, path).AddComponent<T>());
    }

    /// <summary>
    /// Looks up the type's short name, e.g. "Text". If it is absent, the component is left as it
    /// is; FromJsonOverwrite changes only the fields the JSON names.
    /// </summary>
    private static T Fill<T>(T component) where T : Component {
        if (data.TryGetProperty(typeof(T).Name, out JsonElement values))
            JsonUtility.FromJsonOverwrite(values.GetRawText(), component);
        return component;
    }

    private static UIProgressBar Bar(GameObject parent, string path) {
        Add<Image>(parent, path);
        Add<Text>(parent, path + "/Text-Num");
        return Add<UIProgressBar>(parent, path);
    }

    private static T Dlg<T>(GameObject root, string name, string text = null) where T : BaseDlg, new() {
        T dlg = Add<T>(root, "UI/" + name);
        if (text != null)
            Add<Text>(dlg.gameObject, text);
        dlg.gameObject.SetActive(false);
        return dlg;
    }
}
