using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// MainScene：メインマネージャー、タップ領域と自分の車、NPC 9 台とボス 5 台、ステータス画面、
/// パワーアップメニュー（4 つのリスト）、演出アニメーション、ボーナス箱、ポップアップのプレハブ、
/// ゲームダイアログ・ウェブビュー・カスタムバナー（Opener で開く）。
/// 空けておいた参照（テキスト、画像、スプライト）はエンジンの代役が空の代わりで埋める。
/// </summary>
public static partial class Scenes
{
    static void BuildMain()
    {
        GameObject canvas = Obj("MainCanvas");
        canvas.AddComponent<Canvas>();
        Add<AllScalerScript>("MainBack", canvas);
        GameObject safe = Add<SafeAreaBounds>("SafeArea", canvas).gameObject;
        MainManagerScript main = Add<MainManagerScript>("MainManager");

        // 車のプレハブ：免許ごとに 1 台と、最後のボス用にもう 1 台
        GameObject[] carPre = new GameObject[(int)EN_LICENSE_TYPE.LICENCE_SSS1 + 2];
        for (int i = 0; i < carPre.Length; i++) carPre[i] = CarPrefab("Car" + i);

        // タップ領域と車
        TapScript tap = Add<TapScript>("TapArea", canvas);
        CarMoveScript myCar = Car("MyCar", canvas, EN_CAR_USER.MYCAR, carPre, tap, main, true);
        CarMoveScript[] npcCars = new CarMoveScript[9];
        for (int i = 0; i < npcCars.Length; i++) npcCars[i] = Car("NpcCar" + (i + 1), canvas, EN_CAR_USER.NPC1 + i, carPre, tap, main, false);
        CarMoveScript[] bossCars = new CarMoveScript[5];
        for (int i = 0; i < bossCars.Length; i++) bossCars[i] = Car("BossCar" + (i + 1), canvas, EN_CAR_USER.BOSS1 + i, carPre, tap, main, false);

        // ステータス画面（ボタンは StatusView のメソッド）
        StatusViewScript status = Add<StatusViewScript>("StatusView", safe);
        Set(status, "MainMSc", main);
        Set(status, "MyCarObjPre", carPre);
        Set(status, "SpeedMetorObj", Add<InterpolationRotate>("SpeedMetor", status.gameObject).gameObject);
        Set(status, "PowerMetorObj", Add<InterpolationRotate>("PowerMetor", status.gameObject).gameObject);
        TextMeshProUGUI tapHint = Add<TextMeshProUGUI>("TapHint", status.gameObject);
        Set(Set(tapHint.gameObject.AddComponent<TextChangeLangage>(), "JapaneseText", "タップ！"), "EnglishText", "TAP!");
        Set(status, "TapAnimationObj", tapHint.gameObject);
        Group(status, "PointObj", null, "PointText");
        Group(status, "StageLapObj", null, "StageLapAllText", "StageLapNowText");
        Group(status, "BuonusTextObj1", null, "BuonusKoukaText1", "BuonusTimeText1");
        Group(status, "BuonusTextObj2", null, "BuonusKoukaText2", "BuonusTimeText2");
        Group(status, "BattleUperPanelObj", null, "BattleRankNowText", "BattleRankMaxText", "BattleLapNowText", "BattleLapMaxText");
        Group(status, "BattleUnderPanelObj", null, "BattleGetPointText");
        Group(status, "BossTryBtnObj", "BOSS TRY");
        Group(status, "BossGiveUpBtnObj", "GIVE UP");
        Group(status, "MissionBadgeObj", "MISSION!");
        Set(tap, "MainMSc", main);
        Set(tap, "CarMoveSc", myCar);
        Set(tap, "StatusViewSc", status);

        // パワーアップメニュー：タブボタン（画像）と 4 つのリスト
        PowerUpMenuScript menu = Add<PowerUpMenuScript>("PowerUpMenu", safe);
        Set(menu, "MainMSc", main);
        Set(menu, "TotalNameList", new[] { "POWER", "TORQUE", "GRIP" });
        GameObject myCarTab = Group(menu, "MyCarTabObj", null, "TotalPowTextName", "TotalTorqTextName", "TotalPowTextParam", "TotalTorqTextParam");
        GameObject carShopTab = Group(menu, "CarShopTabObj", null, "TotalPPSTextName", "TotalPPSTextParam", "PpsText");
        Group(menu, "PartsShopTabObj", null, "TotalShopPointTextParam");
        Group(menu, "PurchaseTabObj", null, "TotalKakinPointTextParam");
        Set(menu, "MyCarUpNumTextObj", UpNumTexts(myCarTab));
        Set(menu, "CarShopUpNumTextObj", UpNumTexts(carShopTab));
        Group(menu, "CarShopBadgeObj", "CARSHOP!");
        Group(menu, "PartsShopBadgeObj", "PARTS!");
        foreach (string b in new[] { "MyCarBtn", "CarShopBtn", "PartsShopBtn", "PurchaseBtn" })
            Set(menu, b + "Obj", Add<Image>(b, menu.gameObject).gameObject);
        GameObject lvUp = Obj("LvUpAnimation", canvas, false);
        Set(lvUp.AddComponent<AnimationScript>(), "MainMSc", main);
        Anim(lvUp, 1f, false, null, (1f, "LevelUpAnimeEnd", 0));

        // 自分の車のチューニング：TUNE_POWER から TUNE_MISSION（転生の行を含む）
        PowerUpScrollScript power = Scroll(menu, "PowerScroll", EN_POWERUP_LIST_TYPE.POW, true);
        PowerUpListScript[] powerRows = new PowerUpListScript[(int)EN_POWERUP_DATA_TYPE.TUNE_MISSION + 1];
        for (int i = 0; i < powerRows.Length; i++)
            powerRows[i] = Row<PowerUpListScript>(power, "PowerRow_" + (EN_POWERUP_DATA_TYPE)i, main, "DataType", (EN_POWERUP_DATA_TYPE)i);
        foreach (PowerUpListScript r in powerRows) Set(Set(r, "LvUpAnimationObj", lvUp), "TitleName", new[] { r.name, r.name });
        Set(power, "PowerUpListSc", powerRows);

        // カーショップ：NPC 49 台（CAR_G5 から）
        PowerUpScrollScript carShop = Scroll(menu, "CarShopScroll", EN_POWERUP_LIST_TYPE.DEALER, true);
        NewCarListScript[] carRows = new NewCarListScript[49];
        for (int i = 0; i < carRows.Length; i++)
            carRows[i] = Row<NewCarListScript>(carShop, "CarRow_" + i, main, "DataType", EN_POWERUP_DATA_TYPE.CAR_G5 + i);
        foreach (NewCarListScript r in carRows) Set(r, "TitleName", new[] { r.name, r.name });
        Set(carShop, "NewCarListSc", carRows);

        // パーツショップ：次のパーツを買う行と、パーツ 20 個の行
        PowerUpScrollScript partsShop = Scroll(menu, "PartsShopScroll", EN_POWERUP_LIST_TYPE.PARTS, true);
        PartsListScript[] partsRows = new PartsListScript[21];
        for (int i = 0; i < partsRows.Length; i++)
            partsRows[i] = Row<PartsListScript>(partsShop, i == 0 ? "PartsRow_BUY" : "PartsRow_" + i, main, "DataType", EN_POWERUP_DATA_TYPE.PARTS_BUY + i);
        Set(partsShop, "PartsListSc", partsRows);

        // 課金ショップ（行の Update が最初の DataRedraw を待つので、開くまで非アクティブ）
        PowerUpScrollScript purchase = Scroll(menu, "PurchaseScroll", EN_POWERUP_LIST_TYPE.CHARGE, false);
        PurchaseListScript[] purchaseRows = new PurchaseListScript[(int)EN_PURCHASE_TYPE.PURCHASE_BUY6 + 1];
        for (int i = 0; i < purchaseRows.Length; i++)
        {
            purchaseRows[i] = Row<PurchaseListScript>(purchase, "PurchaseRow_" + (EN_PURCHASE_TYPE)i, main, "PurchaseType", (EN_PURCHASE_TYPE)i);
            Group(purchaseRows[i], "HatudouBackObj", null, "ZanTimeText");
            if (i >= (int)EN_PURCHASE_TYPE.PURCHASE_BUY1) purchaseRows[i].gameObject.AddComponent<BuyScript>();
        }
        Set(purchase, "PurchaseListSc", purchaseRows);

        Set(menu, "PowerScrollObj", power.gameObject); Set(menu, "PowerScrollSc", power);
        Set(menu, "CarShopScrollObj", carShop.gameObject); Set(menu, "CarShopScrollSc", carShop);
        Set(menu, "PartsShopScrollObj", partsShop.gameObject); Set(menu, "PartsShopScrollSc", partsShop);
        Set(menu, "PurchaseScrollObj", purchase.gameObject); Set(menu, "PurchaseScrollSc", purchase);

        // 演出アニメーション（どれも非アクティブで始まり、マネージャーが表示する）
        GameObject raceEvent = Effect("RaceEventAnimation", canvas, main, 2f, (2f, "RaceEventAnimeEnd", 0));
        GameObject battleStart = Effect("BattleStartAnimation", canvas, main, 4.5f,
            (1f, "BattleStartAnime1sec", 0), (2f, "BattleStartAnime1sec", 0), (3f, "BattleStartAnime1sec", 0), (4f, "BattleStartAnimeGo", 0));
        GameObject battleWin = Effect("BattleWinAnimation", canvas, main, 3f, (3f, "BattleWinAnimeEnd", 0));
        GameObject battleLose = Effect("BattleLoseAnimation", canvas, main, 3f, (3f, "BattleLoseAnimeEnd", 0));

        // ボーナス箱
        BuonusBoxAnimeScript box = Add<BuonusBoxAnimeScript>("BuonusBox", canvas, false);
        Set(box, "MainMSc", main);
        Anim(box.gameObject, 2f, true, "PlaySpeed");
        box.gameObject.AddComponent<TextMeshProUGUI>().text = "BONUS";

        // ポップアップのプレハブ（開いた写しはプレハブと同じ名前）と、それが開く場所
        GameObject popupLayer = Obj("PopupLayer", canvas);
        GameObject popupPre = Popup<PopupScript>("MessagePopup").gameObject;
        TenseiPopupScript tensei = Popup<TenseiPopupScript>("TenseiPopup");
        Set(tensei, "MainMSc", main);
        GameObject diaUsePre = Popup<DiaUsePopupScript>("DiaUsePopup").gameObject;
        NpcPopUpScript npc = Popup<NpcPopUpScript>("NpcPopup");
        // スキルの枠は NPC 1 台のスキルの数（NPCStatusData の NPCSkill）だけ
        Set(npc, "SkillIcon", new[] { Add<Image>("SkillIcon0", npc.gameObject), Add<Image>("SkillIcon1", npc.gameObject), Add<Image>("SkillIcon2", npc.gameObject) });
        MissionPopupScript mission = Popup<MissionPopupScript>("MissionPopup");
        MissionListScript[] missionRows = new MissionListScript[(int)EN_MISSION_DATA_TYPE.MISSION_TENSEI_NUM + 1];
        for (int i = 0; i < missionRows.Length; i++)
        {
            missionRows[i] = Add<MissionListScript>("MissionRow_" + (EN_MISSION_DATA_TYPE)i, mission.gameObject);
            Set(Set(missionRows[i], "MissionPopupSc", mission), "DataType", (EN_MISSION_DATA_TYPE)i);
            Group(missionRows[i], "GetButtonObj", "GET " + (EN_MISSION_DATA_TYPE)i);
            Group(missionRows[i], "CompleteObj", "COMPLETE");
        }
        Set(mission, "MissionListSc", missionRows);
        GameObject settingPre = Popup<SettingPopupScript>("SettingPopup").gameObject;
        GameObject linePre = Popup<LineDialogScript>("LineDialog").gameObject;
        GameObject licenseUpPre = Popup<LicenseUpPopupScript>("LicenseUpPopup").gameObject;
        GameObject dougaPre = Popup<BuonusDougaPopUpScript>("BuonusDougaPopup").gameObject;

        // ゲームダイアログ、ウェブビュー、カスタムバナー：「Opener Open 名前」で開く
        DialogScript dialog = Add<DialogScript>("Dialog", canvas, false);
        Set(dialog, "BackObj", Add<Image>("DialogBack", dialog.gameObject).gameObject);
        Animator[] counts = new Animator[2];
        for (int i = 0; i < counts.Length; i++)
        {
            CountAnimationScript count = Add<CountAnimationScript>("Count" + i, dialog.gameObject, false);
            Set(count, "DialogSc", dialog);
            counts[i] = Anim(count.gameObject, 3.5f, false, null, (0.5f, "Count3", 0), (1.5f, "Count2", 0), (2.5f, "Count1", 0), (3f, "CountStart", 0));
        }
        Set(dialog, "CountAnimator", counts);
        WebViewScript web = Add<WebViewScript>("WebView", canvas, false);
        Set(web, "MainMSc", main);
        CustomBannerScript banner = Add<CustomBannerScript>("CustomBanner", canvas, false);
        Set(banner, "MainMSc", main);
        Set(Add<Opener>("Opener", canvas), "Targets", new[] { dialog.gameObject, web.gameObject, banner.gameObject });

        // メインマネージャーの参照
        main.TapSc = tap;
        Set(main, "StatusViewSc", status);
        Set(main, "PowerUpMenuSc", menu);
        Set(main, "NpcCarMoveSc", npcCars);
        Set(main, "BossCarMoveSc", bossCars);
        Set(main, "RaceEventAnimeObj", raceEvent);
        Set(main, "BattleStartAnimeObj", battleStart);
        Set(main, "BattleWinAnimeObj", battleWin);
        Set(main, "BattleLoseAnimeObj", battleLose);
        Set(main, "BuonusBoxObj", box.gameObject);
        Set(main, "PopupParentObj", popupLayer);
        Set(main, "MessagePopupPrefab", popupPre);
        Set(main, "TenseiPopupPrefab", tensei.gameObject);
        Set(main, "DiaUsePopupPrefab", diaUsePre);
        Set(main, "NpcPopupPrefab", npc.gameObject);
        Set(main, "MissionPopupPrefab", mission.gameObject);
        Set(main, "SettingPopupPrefab", settingPre);
        Set(main, "LinePopupPrefab", linePre);
        Set(main, "LicenseUpPopupPrefab", licenseUpPre);
        Set(main, "BuonusDougaPopupPrefab", dougaPre);
    }

    // 車のプレハブ：CarAnimationScript と、パーティクル付きのアフターファイア 2 つ・ブレーキ 2 つ
    static GameObject CarPrefab(string name)
    {
        GameObject car = Obj(name);
        CarAnimationScript anim = car.AddComponent<CarAnimationScript>();
        GameObject[] fire = { Add<ParticleSystem>("AfterFire0", car).gameObject, Add<ParticleSystem>("AfterFire1", car).gameObject };
        GameObject[] brake = { Add<ParticleSystem>("Brake0", car).gameObject, Add<ParticleSystem>("Brake1", car).gameObject };
        Set(Set(anim, "AfterFireObj", fire), "BrakeObj", brake);
        return Engine.MakePrefab(car);
    }

    // コースを 1 周する車：10 秒のループ、速さは PlaySpeed、40 歩ごとの AnimationStep と周回の AnimationEnd
    static CarMoveScript Car(string name, GameObject parent, EN_CAR_USER user, GameObject[] carPre, TapScript tap, MainManagerScript main, bool active)
    {
        CarMoveScript car = Add<CarMoveScript>(name, parent, active);
        Set(car, "MyCarObjPre", carPre); Set(car, "TapSc", tap); Set(car, "MainMSc", main); Set(car, "CarUser", user);
        List<(float, string, int)> events = new List<(float, string, int)>();
        for (int i = 0; i < 40; i++) events.Add((i * 0.25f, "AnimationStep", i));
        events.Add((10f, "AnimationEnd", 0));
        Anim(car.gameObject, 10f, true, "PlaySpeed", events.ToArray());
        return car;
    }

    // 見えているかが大事なもの：入れ物（ボタンやバッジなら文字付き）と、その中のテキスト
    static GameObject Group(Component script, string field, string label, params string[] texts)
    {
        GameObject group = Obj(field.Replace("Obj", ""), script.gameObject);
        if (label != null) group.AddComponent<TextMeshProUGUI>().text = label;
        Set(script, field, group);
        foreach (string t in texts) Set(script, t, Add<TextMeshProUGUI>(t, group));
        return group;
    }

    // 何段ずつ上げるかの表示（EN_PowerUpNumMode の順）
    static GameObject[] UpNumTexts(GameObject tab)
    {
        string[] labels = { "x1", "x10", "x100", "MAX" };
        GameObject[] objs = new GameObject[labels.Length];
        for (int i = 0; i < labels.Length; i++) (objs[i] = Obj("UpNum", tab)).AddComponent<TextMeshProUGUI>().text = labels[i];
        return objs;
    }

    static PowerUpScrollScript Scroll(PowerUpMenuScript menu, string name, EN_POWERUP_LIST_TYPE type, bool active)
    {
        PowerUpScrollScript scroll = Add<PowerUpScrollScript>(name, menu.gameObject, active);
        Set(scroll, "PowerUpMenuSc", menu); Set(scroll, "PowerUpType", type);
        Set(scroll, "PowerUpListSc", new PowerUpListScript[0]); Set(scroll, "NewCarListSc", new NewCarListScript[0]);
        Set(scroll, "PartsListSc", new PartsListScript[0]); Set(scroll, "PurchaseListSc", new PurchaseListScript[0]);
        Set(scroll, "ListObj", new GameObject[0]);
        return scroll;
    }

    // リストの 1 行：種類を決め、メインマネージャーをつなぎ、リストの ListObj に加える
    static T Row<T>(PowerUpScrollScript scroll, string name, MainManagerScript main, string typeField, object type) where T : MonoBehaviour
    {
        T row = Add<T>(name, scroll.gameObject);
        Set(Set(row, "MainMSc", main), typeField, type);
        scroll.ListObj = new List<GameObject>(scroll.ListObj) { row.gameObject }.ToArray();
        return row;
    }

    static GameObject Effect(string name, GameObject parent, MainManagerScript main, float length, params (float, string, int)[] events)
    {
        GameObject go = Obj(name, parent, false);
        Set(go.AddComponent<AnimationScript>(), "MainMSc", main);
        Anim(go, length, false, null, events);
        return go;
    }

    static T Popup<T>(string name) where T : PopupScript => Engine.MakePrefab(Obj(name)).AddComponent<T>();
}

/// <summary>
/// 画面を開くボタンの役（Unity のボタンが OnClick で GameObject.SetActive(true) を呼ぶのと同じ）。
/// 非アクティブなオブジェクトは名前で見つからないので、「Opener Open WebView」のように開く。
/// </summary>
public class Opener : MonoBehaviour
{
    public GameObject[] Targets;

    public void Open(string name)
    {
        foreach (GameObject go in Targets) if (go != null && go.name == name) go.SetActive(true);
    }
}
