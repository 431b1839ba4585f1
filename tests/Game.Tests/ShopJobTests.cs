/*
 * Tests of the power-up menu tabs, tuning, the power lock, teammate cars, parts and gem purchases,
 * and missions. Each test writes money, shop points, gems or license straight into GameData, then
 * calls Redraw so MainManagerScript refreshes the screen. It then presses rows by name and reads
 * texts under a row with T. Money rebuilds the plain coin amount from NowMoney and its keta, so
 * costs can be checked as exact subtractions.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// パワーアップメニューとショップ、ミッションを起動と同じシーンとコマンドで確かめる。
/// 長い遊びのかかる状態（お金、ショップポイント、課金石、ライセンス）はデータに置き、確かめる一歩はボタンとフレームで通す。
/// </summary>
public class ShopJobTests : GameTest
{
    // 道筋（"行/テキスト"）のテキスト。隠れていれば null
    static string T(string path) => GameObject.Find(path)?.GetComponent<TMPro.TMP_Text>()?.text;
    static double Money => Data.NowMoney * Math.Pow(10, Data.NowMoneyKeta);
    /// <summary>
    /// Setting StatusRedrawFlg and waiting 0.1 s lets the status refresh before any text is read.
    /// </summary>
    void Redraw() { Main.StatusRedrawFlg = true; Run("wait 0.1"); }

    [Fact]
    public void PowerUpMenuTabsShowListsStepsTotalsAndBadges()
    {
        ToMain();
        // A new save starts at power 30, torque 3 and a step of x1.
        Assert.Equal(("30", "3", "x1"), (Text("TotalPowTextParam"), Text("TotalTorqTextParam"), Text("UpNum")));
        // 1000 coins, license G4, 20 shop points and 300 gems make each shop badge appear.
        Data.NowMoney = 1000;
        Data.PlayerLicense = EN_LICENSE_TYPE.LICENCE_G4;
        Data.TenseiPoint = 20;
        Data.KakinStone = 300;
        Redraw();
        Assert.Equal("+1", T("PowerRow_TUNE_POWER/UpLvNumText"));
        Assert.Equal("CARSHOP!", Text("CarShopBadge"));
        Assert.Equal("PARTS!", Text("PartsShopBadge"));
        // x1 → x10 → x100（ロックの手前まで）→ x1
        Run("PowerUpMenu UpNumBtnOn", "wait 0.1");
        Assert.Equal(("x10", "+10"), (Text("UpNum"), T("PowerRow_TUNE_POWER/UpLvNumText")));
        Run("PowerUpMenu UpNumBtnOn", "wait 0.1");
        // At x100 the row offers +24 rather than +100. From level 0, only the levels up to the
        // lock at 24 can be bought.
        Assert.Equal(("x100", "+24"), (Text("UpNum"), T("PowerRow_TUNE_POWER/UpLvNumText")));
        Run("PowerUpMenu UpNumBtnOn", "wait 0.1");
        Assert.Equal(("x1", "+1"), (Text("UpNum"), T("PowerRow_TUNE_POWER/UpLvNumText")));
        Run("PowerUpMenu TorqueBtnOn", "wait 0.1");
        Assert.False(Shown("PowerRow_TUNE_POWER"));
        // Switching to the torque tab hides the power rows and shows torque as 3.45.
        Assert.Equal("3.45", Text("TotalTorqTextParam"));

        // カーショップ：車の行、PPS、自分の x1/x10
        Run("PowerUpMenu CarShopBtnOn", "wait 0.1");
        Assert.False(Shown("TotalPowTextParam"));
        // The car row offers the first teammate for 268 coins. With no cars owned, the coins per
        // second are 0.
        Assert.Equal(("0", "268", "+1"), (Text("TotalPPSTextParam"), T("CarRow_0/UseMoneyText"), T("CarRow_0/UpLvNumText")));
        Run("PowerUpMenu UpNumBtnOn", "wait 0.1");
        Assert.Equal(("x10", "+3", "+9.5"), (Text("UpNum"), T("CarRow_0/UpLvNumText"), T("CarRow_0/UpSpeedNumText"))); // 速度はどの段も 0.2 倍

        // パーツショップ：ショップポイントと次のパーツ
        Run("PowerUpMenu PartsShopBtnOn", "wait 0.1");
        Redraw();
        Assert.False(Shown("CarRow_0"));
        // The next part costs 10 of the 20 shop points held.
        Assert.Equal(("20", "10"), (Text("TotalShopPointTextParam"), T("PartsRow_BUY/UsePointText")));

        // 課金石ショップ：石の数、コイン、次の倍率の段だけ
        Run("PowerUpMenu PurchaseBtnOn", "wait 0.1");
        Redraw();
        Assert.Equal("300", Text("TotalKakinPointTextParam"));
        Assert.StartsWith("コイン獲得 ", T("PurchaseRow_PURCHASE_GETCOIN/SetumeiText"));
        // Only the next coin-multiplier tier is listed. COINBAI20 appears once COINBAI15 is
        // bought.
        Assert.True(Shown("PurchaseRow_PURCHASE_COINBAI15") && !Shown("PurchaseRow_PURCHASE_COINBAI20"));
    }

    [Fact]
    public void TuningPaysCoinsRaisesLevelsAndTheCarFollows()
    {
        ToMain();
        // 100 coins buy one power level and one torque level and leave 84, so the two cost 16
        // together.
        Data.NowMoney = 100;
        Redraw();
        Run("PowerRow_TUNE_POWER BuyBtnOn", "wait 0.1", "PowerRow_TUNE_TORQ BuyBtnOn", "wait 0.1");
        Assert.Equal((1, 1, 84.0), (Data.PowerLv, Data.TorqueLv, Money));
        // Rows show one above the stored level, so stored level 1 reads "2".
        Assert.Equal(("2", "2", "84"), (T("PowerRow_TUNE_POWER/LvNumText"), T("PowerRow_TUNE_TORQ/LvNumText"), Text("PointText")));
        // Power goes from 30 to 30.6 and torque from 3 to 3.06, each 2% up. The tap area's
        // MaxSpeed follows the total power.
        Assert.Equal(("30.6", "3.06"), (Text("TotalPowTextParam"), Text("TotalTorqTextParam")));
        Assert.Equal(30.6, (double)SceneKit.Get(Find<TapScript>("TapArea"), "MaxSpeed"), 6);
    }

    [Fact]
    public void PowerLockStopsTheCapUntilTheNamedEngineLevelIsBought()
    {
        ToMain();
        // Power is at 24 with a million coins, so money does not stop the purchase. Rows show one
        // above the stored level (EngineLv 3 reads "4"), so the lock's engine level 5 is met by
        // buying EngineLv 4.
        Data.PowerLv = 24;
        Data.EngineLv = 3;
        Data.NowMoney = 1;
        Data.NowMoneyKeta = 6;
        Redraw();
        Assert.Equal("エンジンレベル\n5で開放", T("PowerRow_TUNE_POWER/JyoukenText"));
        Run("PowerRow_TUNE_POWER BuyBtnOn", "wait 0.1");
        Assert.Equal(24, Data.PowerLv);
        string total = Text("TotalPowTextParam");
        Assert.Equal("4", T("PowerRow_TUNE_ENGINE/LvNumText"));
        Run("PowerRow_TUNE_ENGINE BuyBtnOn", "wait 0.1");
        Assert.Equal(4, Data.EngineLv);
        // The engine level also raises total power.
        Assert.NotEqual(total, Text("TotalPowTextParam"));
        Assert.Null(T("PowerRow_TUNE_POWER/JyoukenText"));
        Run("PowerRow_TUNE_POWER BuyBtnOn", "wait 0.1");
        Assert.Equal(25, Data.PowerLv);
    }

    [Fact]
    public void TeammateIsBoughtRacesGainsSkillsAndShowsItsInfo()
    {
        ToMain();
        Data.PlayerLicense = EN_LICENSE_TYPE.LICENCE_G4;
        Data.NowMoney = 1;
        Data.NowMoneyKeta = 6;
        Run("PowerUpMenu CarShopBtnOn", "wait 0.1");
        // A million coins buys the first teammate for 268, leaving 1e6 − 268, and its car appears
        // in the scene.
        Assert.Equal("268", T("CarRow_0/UseMoneyText"));
        Assert.False(Shown("NpcCar1"));
        Run("CarRow_0 BuyBtnOn", "wait 0.1");
        Assert.Equal((1, 1e6 - 268), (Data.NpcLv[0], Money));
        Assert.Equal("1", T("CarRow_0/LvNumText"));
        Assert.NotEqual("0", Text("TotalPPSTextParam"));
        Assert.True(Shown("NpcCar1"));
        Run("wait 1");
        // One second later the car's animator has a positive PlaySpeed.
        Assert.True(Find<Animator>("NpcCar1").GetFloat("PlaySpeed") > 0);

        // x10 で 11 へ：レベル 5 のスキル（自分のパワー x1.1）が開き、名前が出て効く
        Run("PowerUpMenu UpNumBtnOn", "wait 0.1", "CarRow_0 BuyBtnOn", "wait 0.1");
        // 1 + 10 from the x10 step gives level 11.
        Assert.Equal(11, Data.NpcLv[0]);
        Assert.Equal("プレイヤーパワー\nx1.1", T("CarRow_0/SkillNameText"));
        Assert.Equal(1.1, PData.NpcSkillPlayerSpeedBai, 5);
        // The tap area's MaxSpeed equals the new total power. Comparing against 30 × 1.09 leaves
        // room for float error under the 1.1 skill.
        Assert.Equal(PData.TotalPower, (double)SceneKit.Get(Find<TapScript>("TapArea"), "MaxSpeed"), 6);
        Assert.True(PData.TotalPower > 30 * 1.09);

        // 情報ポップアップ：レベル、速度、秒間コイン、スキル（5 は開放済み、15 は未開放）
        Run("CarRow_0 IconBtnOn");
        // Only this car is owned, so its coins per second match the shop total.
        Assert.Equal(("11", "70.2", Text("TotalPPSTextParam")), (T("NpcPopup/TextCarLv"), T("NpcPopup/TextCarSpeed"), T("NpcPopup/TextCarPPS")));
        Assert.Equal(("x1.10", "15"), (T("NpcPopup/TextSkillBairitu[0]"), T("NpcPopup/TextSkillLv[1]")));
        Assert.True(Shown("NpcPopup/KaihouCheckObj[0]") && !Shown("NpcPopup/KaihouCheckObj[1]"));
        Run("NpcPopup Button0", "PowerUpMenu MyCarBtnOn", "wait 0.1");
        Assert.Equal("37.9", Text("TotalPowTextParam"));

        // スキルを全部開いた後の購入では開放の表示は出ない
        Data.NpcLv[0] = 30;
        Data.NowMoneyKeta = 30;
        Run("PowerUpMenu CarShopBtnOn", "wait 6", "CarRow_0 BuyBtnOn", "wait 0.1");
        Assert.Equal(40, Data.NpcLv[0]);
        Assert.False(Shown("CarRow_0/SkillNameBkObj"));
    }

    [Fact]
    public void ShopPointsBuyTheNextPartAndItsLevels()
    {
        ToMain();
        Data.TenseiPoint = 100;
        Run("PowerUpMenu PartsShopBtnOn", "wait 0.1");
        // Part row 1 appears only after PartsRow_BUY buys the part for 10 points.
        Assert.False(Shown("PartsRow_1"));
        Run("PartsRow_BUY BuyBtnOn", "wait 0.1");
        Assert.Equal((1, 90.0), (Data.PartsLv[0], Data.TenseiPoint));
        Assert.Equal(("90", "1", "1"), (Text("TotalShopPointTextParam"), T("PartsRow_BUY/LvNumText"), T("PartsRow_1/LvNumText")));
        string cost = T("PartsRow_1/UsePointText");
        Assert.Equal("12", cost); // 次のレベル 2 の値段
        Run("PartsRow_1 BuyBtnOn", "wait 0.1");
        // Level 2 costs 12, leaving 78, and the two part levels raise total power to 36.3.
        Assert.Equal((2, 90 - double.Parse(cost)), (Data.PartsLv[0], Data.TenseiPoint));
        Assert.Equal("2", T("PartsRow_1/LvNumText"));
        Run("PowerUpMenu MyCarBtnOn", "wait 0.1");
        Assert.Equal("36.3", Text("TotalPowTextParam"));
    }

    [Fact]
    public void GemsBuyCoinsTimedBoostsAndTiersButNotWhenTooFew()
    {
        ToMain();
        Data.KakinStone = 1000;
        Run("PowerUpMenu PurchaseBtnOn", "wait 0.1");
        Run("PurchaseRow_PURCHASE_GETCOIN BuyBtnOn");
        // GETCOIN costs 100 gems and pays 10000 coins, which the point text shows as "10K".
        Assert.Equal("100", T("DiaUsePopup/DianumText"));
        Run("DiaUsePopup BuyBtnOn", "wait 0.1");
        Assert.Equal((900, 10000.0), (Data.KakinStone, Money));
        Assert.Equal(("900", "10K"), (Text("TotalKakinPointTextParam"), Text("PointText")));

        Run("PurchaseRow_PURCHASE_POWERUP BuyBtnOn", "DiaUsePopup BuyBtnOn", "wait 0.1");
        // POWERUP costs 150 (900 → 750) and doubles PurchaserPowerBai. The timer starts at 30
        // minutes, and the pattern allows the first seconds to pass as 29:5x.
        Assert.Equal((750, 2.0), (Data.KakinStone, Data.PurchaserPowerBai));
        Assert.Matches("^0:(29:5[0-9]|30:00)$", T("PurchaseRow_PURCHASE_POWERUP/HatudouBack/ZanTimeText"));
        // Moving the end time one second into the past makes the next redraw end the boost. The
        // multiplier drops to 1 and the buy button returns.
        Data.PurchaserPowerTime = DateTime.Now.AddSeconds(-1);
        Redraw();
        Assert.Equal(1.0, Data.PurchaserPowerBai);
        Assert.True(Shown("PurchaseRow_PURCHASE_POWERUP/KounyuBtnObj") && !Shown("PurchaseRow_PURCHASE_POWERUP/HatudouBack"));

        Run("PurchaseRow_PURCHASE_COINBAI15 BuyBtnOn", "DiaUsePopup BuyBtnOn", "wait 0.1");
        // COINBAI15 costs 200 (750 → 550) and sets the level to 1.5. The next tier, COINBAI20,
        // then takes its place.
        Assert.Equal((550, 1.5f), (Data.KakinStone, Data.PurchaserCoinBaiLv));
        Assert.True(!Shown("PurchaseRow_PURCHASE_COINBAI15") && Shown("PurchaseRow_PURCHASE_COINBAI20"));

        // With 50 gems the 100-gem purchase is refused. Gems and coins stay as they were, and a
        // message popup opens.
        Data.KakinStone = 50;
        Run("PurchaseRow_PURCHASE_GETCOIN BuyBtnOn", "DiaUsePopup BuyBtnOn", "wait 0.1");
        Assert.Equal((50, 10000.0), (Data.KakinStone, Money));
        Assert.Equal("ダイヤが足りません", T("MessagePopup/SetumeiLabel"));
    }

    [Fact]
    public void MissionRowsShowProgressAndAClearedOnePaysGemsAndMovesOn()
    {
        ToMain();
        // One tap from 99 reaches 100, the first target of the total-tap mission, which lights the
        // badge.
        Data.TotalTapNum = 99;
        Tap(1);
        Redraw();
        Assert.Equal("MISSION!", Text("MissionBadge"));
        Run("StatusView MissionBtnOn");
        const string row = "MissionRow_MISSION_TOTAL_TAP/";
        // The row shows 100 of 100 and a reward of 5 gems. A mission not yet met has no get
        // button.
        Assert.Equal(("100", "100", "5"), (T(row + "NowScoreText"), T(row + "ClearScoreText"), T(row + "HousyuNumText")));
        Assert.True(Shown(row + "GetButton"));
        Assert.False(Shown("MissionRow_MISSION_TOTAL_COIN/GetButton"));
        Run("MissionRow_MISSION_TOTAL_TAP HouSyuButonOn");
        // Claiming pays 5 gems from zero and raises MissionLv[1] to 1. The row moves on to the
        // next target, 500, with a reward of 10.
        Assert.Equal((5, 1), (Data.KakinStone, Data.MissionLv[1]));
        Assert.Equal(("500", "10"), (T(row + "ClearScoreText"), T(row + "HousyuNumText")));
        Assert.False(Shown(row + "GetButton"));
        // Once the popup is closed, the mission badge is gone.
        Run("MissionPopup Button0", "wait 0.1");
        Assert.Null(Text("MissionBadge"));
    }
}
