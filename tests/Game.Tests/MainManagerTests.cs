/*
 * Unit checks for MainManagerScript's number handling and purchase rules. Amounts are kept as a
 * mantissa plus a keta power of ten, and V rebuilds the plain number so asserts compare real
 * amounts; for example, V(1.5, 3) = 1500. The number helpers run on a bare component created on a
 * new GameObject. The money, level, skill, mission and shop methods need the booted MainScene, so
 * those tests call Boot and then write GameData and PlayerDataManagerScript fields directly before
 * the call.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// MainManagerScript の決まりごと：桁付きの数値、お金、レベル購入、パーツスキル、ミッション、課金石ショップ。
/// お金やショップは例と同じシーンビルダーでメインシーンを組み、準備が済んでから呼ぶ。
/// </summary>
public class MainManagerTests : GameTest
{
    static double V(double num, int keta) => num * Math.Pow(10, keta);
    /// <summary>
    /// This is used only by the number-helper tests, which call methods that need no booted scene.
    /// </summary>
    static MainManagerScript Bare() => new GameObject("Main").AddComponent<MainManagerScript>();
    static PlayerDataManagerScript P => PData;
    static GameDataClass G => Data;

    // タイトルからメインシーンへ、TAPSTATUS_OK まで回す
    MainManagerScript Boot()
    {
        ToMain();
        return Main;
    }

    /// <summary>
    /// The flag tells which side had the larger keta: 1 for the first, −1 for the second, 0 for
    /// equal. Both sides end at that larger keta.
    /// </summary>
    [Theory]
    [InlineData(5, 3, 200, 1, 1, 5, 2)]       // 前が大きい：後ろを 10 で 2 回割る
    [InlineData(200, 1, 5, 3, -1, 2, 5)]      // 後ろが大きい：前を割る
    [InlineData(7, 2, 9, 2, 0, 7, 9)]         // 同じ：そのまま
    public void KetaAwaseBringsBothToTheLargerKeta(double a, int ak, double b, int bk, int flg, double a2, double b2)
    {
        // f starts at 99, so the test proves the flag is written in every case, including 0.
        int f = 99, big = Math.Max(ak, bk);
        Bare().KetaAwase(ref a, ref ak, ref b, ref bk, ref f);
        Assert.Equal((flg, big, big), (f, ak, bk));
        Assert.Equal(a2, a, 9);
        Assert.Equal(b2, b, 9);
    }

    /// <summary>
    /// The expected pairs keep num × 10^keta equal while moving keta to a multiple of 3 with the
    /// mantissa below 1000. For example, 1234567 at 0 becomes 1.234567 at 6, 12 at 1 becomes 120 at
    /// 0, and −2500 keeps its sign as −2.5 at 3. A negative keta is raised to 0 rather than kept,
    /// so 0.5 at −3 becomes 0.0005 at 0.
    /// </summary>
    [Theory]
    [InlineData(1234567, 0, 1.234567, 6)]
    [InlineData(0.5, 3, 500, 0)]
    [InlineData(12, 1, 120, 0)]
    [InlineData(-2500, 0, -2.5, 3)]
    [InlineData(0.25, 0, 0.25, 0)]            // 1 未満は桁 0 のまま
    [InlineData(0.5, -3, 0.0005, 0)]
    public void KetaViewNormalisesWithoutChangingTheValue(double num, int keta, double num2, int keta2)
    {
        Bare().KetaView(ref num, ref keta);
        Assert.Equal(keta2, keta);
        Assert.Equal(num2, num, 9);
    }

    [Fact]
    public void KetaViewCutsMoneyToWholeUnitsOnlyAtKeta0()
    {
        MainManagerScript m = Bare();
        double n = 12.7; int k = 0;
        // The third argument, true, cuts a keta 0 value to whole units, so 12.7 becomes 12. At
        // 1234.5 the value moves to keta 3 as 1.2345 and keeps its fraction. The last assert
        // rounds to 9 places only to absorb floating error.
        m.KetaView(ref n, ref k, true);
        Assert.Equal(12, n);
        n = 12.7; k = 0;
        m.KetaView(ref n, ref k);
        Assert.Equal(12.7, n);
        n = 1234.5; k = 0;
        m.KetaView(ref n, ref k, true);
        Assert.Equal((1.2345, 3), (Math.Round(n, 9), k));
    }

    /// <summary>
    /// The cases show the rules. Three significant digits are kept: 123.456 gives "123" and 12.345
    /// gives "12.3". There is one unit per three ketas: keta 6 gives M, 12 gives T, 15 gives aa,
    /// and 93 gives ba, which is 26 steps after aa. Mode 1 adds a "+" prefix, and mode 2 adds "x"
    /// with two decimals.
    /// </summary>
    [Theory]
    [InlineData(123.456, 0, 0, "123")]
    [InlineData(12.345, 0, 0, "12.3")]
    [InlineData(1.5, 0, 0, "1.5")]
    [InlineData(1234567, 0, 0, "1.23M")]
    [InlineData(45, 12, 0, "45T")]
    [InlineData(2, 15, 0, "2aa")]
    [InlineData(2, 93, 0, "2ba")]
    [InlineData(5, 3, 1, "+5K")]
    [InlineData(1.5, 0, 2, "x1.50")]
    [InlineData((double)1.15f, 0, 2, "x1.15")]   // float の誤差で 1.14 にしない
    [InlineData(-42, 0, 0, "-42")]
    public void ToCharsNonAllocDoubleWritesThreeDigitsAndTheUnit(double num, int keta, int mode, string text)
    {
        // The buffer is prefilled with '#', and length starts at −1. The later checks therefore
        // prove that the method set the length and wrote the terminating '\0' itself.
        char[] chars = "##########".ToCharArray();
        int length = -1;
        Bare().ToCharsNonAllocDouble(num, keta, ref chars, ref length, mode, 0);
        Assert.Equal(text, new string(chars, 0, length));
        Assert.Equal('\0', chars[length]);
    }

    [Fact]
    public void ToCharsNonAllocIntUsesUnitsModesAndStart()
    {
        MainManagerScript m = Bare();
        char[] chars = new char[10];
        int length = 0;
        m.ToCharsNonAllocInt(1234, ref chars, ref length);
        Assert.Equal("1.23K", new string(chars, 0, length));
        // Mode 1 with start 2 writes "+7" at index 2 and a '\0' after it. The returned length of 4
        // counts from the start of the buffer, not from the start index.
        m.ToCharsNonAllocInt(7, ref chars, ref length, 1, 2);
        Assert.Equal((4, "+7\0"), (length, new string(chars, 2, 3)));
    }

    [Fact]
    public void GetMoneyPaysEachKindWithItsMultipliers()
    {
        MainManagerScript main = Boot();
        // Zeroing both money totals and their ketas first makes the expected totals plain
        // products.
        G.NowMoney = 0; G.NowMoneyKeta = 0; G.MaxMoney = 0; G.MaxMoneyKeta = 0;
        G.PurchaserCoinBaiLv = 1.5f; G.PurchaserPowerBai = 2; P.PartsSkillBuonusCoin = 3;
        // The base is 10 at keta 3, which is 10000. With the flag false the payout is 30000, a
        // factor of 3. With the flag true it adds 90000, nine times the base, which is all three
        // multipliers 1.5 × 2 × 3. That brings the total to 120000.
        main.GetMoney(10, 3, false, 0);
        Assert.Equal(30000, V(G.NowMoney, G.NowMoneyKeta), 6);
        main.GetMoney(10, 3, true, 0);
        Assert.Equal(120000, V(G.NowMoney, G.NowMoneyKeta), 6);
        Assert.Equal(120000, V(G.MaxMoney, G.MaxMoneyKeta), 6);
        Assert.True(main.StatusRedrawFlg);

        // Kind 1 puts 500 into both TenseiPoint and the shop-point maximum, and kind 2 adds 7 to
        // KakinStone. Neither kind touches coins, which stay at 120000.
        G.TenseiPoint = 0;
        main.GetMoney(5, 2, true, 1);
        Assert.Equal((500d, 500d), (G.TenseiPoint, V(G.MaxShopPoint, G.MaxShopPointKeta)));
        int stone = G.KakinStone;
        main.GetMoney(7, 0, true, 2);
        Assert.Equal(stone + 7, G.KakinStone);
        Assert.Equal(120000, V(G.NowMoney, G.NowMoneyKeta), 6);
    }

    [Fact]
    public void LvUpBuyPaysCoinsOrShopPointsAndRaisesThatLevel()
    {
        MainManagerScript main = Boot();
        // 1 at keta 6 is one million coins. The purchase costs 300 at keta 3, so 300000 is taken
        // and 700000 remains, while TenseiPoint is untouched.
        G.NowMoney = 1; G.NowMoneyKeta = 6; G.TenseiPoint = 100;
        // TapNGFlg is set beforehand so the test shows that a purchase clears it.
        main.TapNGFlg = true;
        main.LvUpBuy(EN_POWERUP_DATA_TYPE.TUNE_SUPERCHARGER, 2, 300, 3);
        Assert.Equal((2, 0, 0), (G.GearBoxLv, G.TransmissionLv, G.ExhaustLv));
        Assert.Equal(700000, V(G.NowMoney, G.NowMoneyKeta), 6);
        Assert.Equal(100, G.TenseiPoint);
        Assert.False(main.TapNGFlg);
        Assert.True(main.SaveFlg);

        // PARTS_3 is paid from TenseiPoint (100 − 40 = 60), sets PartsLv[2] and leaves coins
        // alone.
        main.LvUpBuy(EN_POWERUP_DATA_TYPE.PARTS_3, 1, 40, 0);
        Assert.Equal((1, 0, 60d), (G.PartsLv[2], G.PartsLv[3], G.TenseiPoint));
        Assert.Equal(700000, V(G.NowMoney, G.NowMoneyKeta), 6);

        // CAR_G4 raises NpcLv[1]. A cost of 0 goes through without errors.
        main.LvUpBuy(EN_POWERUP_DATA_TYPE.CAR_G4, 1, 0, 0);
        Assert.Equal((0, 1), (G.NpcLv[0], G.NpcLv[1]));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PartsSkillDataSet2AddsChanceAndLapsAndMultipliesTheRest()
    {
        MainManagerScript main = Boot();
        // The starting values make the two rules give different results for 3. Critical chance and
        // event laps add (1 + 3 = 4). Player power and shop points multiply (2 × 3 = 6).
        // PARTS_SKILL_NON changes none of the four.
        P.PartsSkillCriticalKaku = 1; P.PartsSkillEventLap = 1; P.PartsSkillPlayerPow = 2; P.PartsSkillShopPoint = 2;
        main.PartsSkillDataSet2(EN_PARTS_SKILL.PARTS_SKILL_CRITICAL_KAKURITU, 3);
        main.PartsSkillDataSet2(EN_PARTS_SKILL.PARTS_SKILL_EVENT_LAP, 3);
        main.PartsSkillDataSet2(EN_PARTS_SKILL.PARTS_SKILL_PLAYER_POW, 3);
        main.PartsSkillDataSet2(EN_PARTS_SKILL.PARTS_SKILL_SHOPPOINT, 3);
        main.PartsSkillDataSet2(EN_PARTS_SKILL.PARTS_SKILL_NON, 3);
        Assert.Equal((4d, 4, 6d, 6d), (P.PartsSkillCriticalKaku, P.PartsSkillEventLap, P.PartsSkillPlayerPow, P.PartsSkillShopPoint));
    }

    [Fact]
    public void MissionClearCheckGives0Then1Then2()
    {
        MainManagerScript main = Boot();
        // MissionLv[1] is the level read for the total-tap mission, and target0 is its first
        // step's target as a plain number.
        Entity_MissionData.Param tap = P.ExMissionData.param[(int)EN_MISSION_DATA_TYPE.MISSION_TOTAL_TAP];
        double target0 = V(tap.MissionScore[0], tap.MissionScoreKeta[0]);
        float bar = -1; int clear = -1, nk = 0, tk = 0; double now = 0, target = 0;
        G.MissionLv[1] = 0;
        // A quarter of the target gives clear 0, now equal to the tap total, and a bar near 0.25.
        // Reaching the target gives clear 1 with a full bar. A level equal to the number of steps
        // gives 2.
        G.TotalTapNum = (int)(target0 / 4);
        main.MissionClearCheck(EN_MISSION_DATA_TYPE.MISSION_TOTAL_TAP, ref bar, ref clear, ref now, ref nk, ref target, ref tk);
        Assert.Equal((0, (double)G.TotalTapNum, target0), (clear, now, V(target, tk)));
        Assert.Equal(G.TotalTapNum / target0, bar, 4);
        G.TotalTapNum = (int)target0;
        main.MissionClearCheck(EN_MISSION_DATA_TYPE.MISSION_TOTAL_TAP, ref bar, ref clear, ref now, ref nk, ref target, ref tk);
        Assert.Equal((1, 1f), (clear, bar));
        G.MissionLv[1] = tap.MissionScore.Length;
        main.MissionClearCheck(EN_MISSION_DATA_TYPE.MISSION_TOTAL_TAP, ref bar, ref clear, ref now, ref nk, ref target, ref tk);
        Assert.Equal(2, clear);

        // ライセンス：now は目標のライセンス番号、判定は PlayerLicense >= 目標
        double license = P.ExMissionData.param[(int)EN_MISSION_DATA_TYPE.MISSION_LICENSE].MissionScore[0];
        G.PlayerLicense = (EN_LICENSE_TYPE)(license - 1);
        main.MissionClearCheck(EN_MISSION_DATA_TYPE.MISSION_LICENSE, ref bar, ref clear, ref now, ref nk, ref target, ref tk);
        Assert.Equal((0, license), (clear, now));
        G.PlayerLicense = (EN_LICENSE_TYPE)license;
        main.MissionClearCheck(EN_MISSION_DATA_TYPE.MISSION_LICENSE, ref bar, ref clear, ref now, ref nk, ref target, ref tk);
        Assert.Equal((1, license), (clear, now));
    }

    [Fact]
    public void GemShopRefusesWithTooFewGemsAndSpendsWithEnough()
    {
        MainManagerScript main = Boot();
        // COINBAI20 is asked for at 300 gems. With 100 nothing is spent, and the level stays 1
        // while a popup holds the game. With 500, 200 is left and the level becomes 2, and taps
        // are freed.
        G.KakinStone = 100;
        main.DiaUsePopupCallBack(EN_PURCHASE_TYPE.PURCHASE_COINBAI20, 300, 0, 0);
        Assert.Equal((100, 1f), (G.KakinStone, G.PurchaserCoinBaiLv));
        Assert.True(main.PopUpFlg && main.TapNGFlg);      // 足りない旨のポップアップ

        G.KakinStone = 500;
        main.DiaUsePopupCallBack(EN_PURCHASE_TYPE.PURCHASE_COINBAI20, 300, 0, 0);
        Assert.Equal((200, 2f), (G.KakinStone, G.PurchaserCoinBaiLv));
        Assert.False(main.TapNGFlg);
    }
}
