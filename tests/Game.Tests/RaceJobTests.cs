/*
 * Scenario tests for stage progress: finishing the last lap, boss battles won, lost or abandoned,
 * rebirth, bonus boxes, and coins earned while away. ToMainWith waits on the title, runs a setup
 * action that writes GameData, and only then taps start, so MainScene loads from that data.
 * ToBossWaiting uses it to place the player at a boss with power and torque at level 24. Each test
 * then drives buttons, taps and waits through commands and checks screen text, visibility and
 * GameData.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// ステージクリア、ボスバトル、転生、ボーナス箱と動画、放置コインを
/// 起動と同じコマンドで確かめる。長いプレイの代わりにデータだけ先に置き、確かめる操作はボタンとフレームで行う。
/// </summary>
public class RaceJobTests : GameTest
{
    // タイトルの間にデータを置いてから MainScene へ
    void ToMainWith(Action setup)
    {
        // Setup runs after the title has settled but before StartTap, so the values it writes are
        // what MainScene reads when it loads.
        Run("wait 1");
        setup();
        Run("TitleManager StartTap", "wait 2");
        Assert.Equal(EN_GAME_STATE.TAPSTATUS_OK, Main.GameStatus);
    }

    // ボス待ち（ボス 5 台に勝てるだけ育てた車）
    void ToBossWaiting(int rank) => ToMainWith(() =>
    {
        // LicenseBossNum is rank % 5, so rank 4 meets the fifth boss of its license, and winning
        // that battle promotes the player.
        Data.PlayerRank = rank; Data.LicenseBossNum = rank % 5; Data.BossMode = EN_BossMode.Boss_Stay;
        Data.PowerLv = Data.TorqueLv = 24;
    });

    /// <summary>
    /// Counts how many of the five LicenseStar images show the LicenseStarPre[1] sprite.
    /// </summary>
    static int Stars => Enumerable.Range(0, 5).Count(i => GameObject.Find($"LicenseStar[{i}]").GetComponent<Image>().sprite.name == "LicenseStarPre[1]");

    [Fact]
    public void LastLapPlaysRaceEventThenShowsBossTry()
    {
        ToMain();
        // The needed lap count comes from the first license row. Starting one lap short makes the
        // next finished lap the last one.
        int laps = PData.ExLicenseData.param[0].Lap;
        Data.LapNum = laps - 1;
        Tap(20);
        // This polls in half-second steps for up to 30 s instead of using one fixed wait.
        for (int i = 0; i < 60 && Data.LapNum < laps; i++) Run("wait 0.5");
        Assert.Equal(laps, Data.LapNum);
        Assert.True(Shown("RaceEventAnimation"));
        Assert.True(Main.TapNGFlg);
        Run("wait 2.5");
        Assert.False(Shown("RaceEventAnimation"));
        Assert.Equal(EN_BossMode.Boss_Stay, Data.BossMode);
        Assert.Equal("BOSS TRY", Text("BossTryBtn"));
        // During Boss_Stay the lap counter is not shown, so Text finds no line and returns null.
        Assert.Null(Text("StageLapNowText"));
        Assert.False(Main.TapNGFlg);
    }

    [Theory]
    [InlineData(2, false)]
    [InlineData(4, true)] // 免許の最後のボス：昇格
    public void BossWinPaysAddsStarAndAdvancesRank(int rank, bool promotion)
    {
        ToBossWaiting(rank);
        // The battle starts at rank 6 over 3 laps. The prize shown now is kept to compare with the
        // coins paid at the end.
        Run("StatusView BossTryOn", "wait 1");
        Assert.Equal("GIVE UP", Text("BossGiveUpBtn"));
        Assert.Equal("6", Text("BattleRankNowText"));
        Assert.Equal("3", Text("BattleLapMaxText"));
        Assert.True(Shown("BattleStartAnimation") && Shown("BossCar5") && Main.TapNGFlg);
        string pay = Text("BattleGetPointText");
        // Taps stay blocked through the start animation and are freed after 3.6 s.
        Run("wait 3.6");
        Assert.False(Main.TapNGFlg);
        // Taps go two at a time until the win animation appears, for at most 60 rounds. Level 24
        // power and torque are enough to finish first.
        for (int i = 0; i < 60 && !Shown("BattleWinAnimation"); i++) Tap(2);
        Assert.True(Shown("BattleWinAnimation"));
        Assert.Equal("1", Text("BattleRankNowText"));
        Assert.Equal("3", Text("BattleLapNowText"));
        Run("wait 3.2");
        // Coins start at 0, so after the win the point text equals the prize read at the start.
        Assert.Equal(pay, Text("PointText"));
        Assert.Equal(1, Data.RaceWinNum);
        Assert.Equal(rank + 1, Data.PlayerRank);
        Assert.Equal(EN_BossMode.Boss_Non, Data.BossMode);
        Assert.Equal("0", Text("StageLapNowText"));
        Assert.Null(Text("BossGiveUpBtn"));
        Assert.True(Shown("LicenseBtnObj") && Shown("LicenseStarObj") && Shown("SettingBtnObj")); // バトル中に消えたボタンが戻る
        // Without promotion the stars count rank + 1, so rank 2 gives 3 stars. On promotion the
        // stars reset to 0 and the license moves from G5 to G4.
        Assert.Equal(promotion ? 0 : rank + 1, Stars);
        Assert.Equal(promotion ? EN_LICENSE_TYPE.LICENCE_G4 : EN_LICENSE_TYPE.LICENCE_G5, Data.PlayerLicense);
        Assert.Equal(promotion, Shown("LicenseUpPopup"));
        if (promotion)
        {
            Assert.NotNull(Text("NewPowerText"));
            Run("LicenseUpPopup Button0", "wait 0.2");
            Assert.False(Main.TapNGFlg);
        }
    }

    [Theory]
    [InlineData(false)] // ボスが先に 3 周
    [InlineData(true)]  // 諦めるボタン
    public void BossLossOrGiveUpGoesBackToBossWaiting(bool giveUp)
    {
        ToBossWaiting(0);
        // After 5 s the battle is under way. One path presses give up; the other waits for the
        // bosses to finish their three laps.
        Run("StatusView BossTryOn", "wait 5");
        if (giveUp) Run("StatusView BossGiveUpOn", "wait 0.5");
        else
        {
            for (int i = 0; i < 60 && !Shown("BattleLoseAnimation"); i++) Run("wait 0.5");
            Assert.True(Shown("BattleLoseAnimation"));
            Assert.Equal("0", Text("BattleLapNowText"));
            Run("wait 3.5");
        }
        Assert.Equal(EN_BossMode.Boss_Stay, Data.BossMode);
        Assert.Equal("BOSS TRY", Text("BossTryBtn"));
        Assert.Null(Text("BossGiveUpBtn"));
        Assert.True(Shown("LicenseBtnObj") && Shown("LineBtnObj") && Shown("SpecialBtnObj"));
        Assert.False(Shown("BossCar1"));
        // Neither path pays anything or changes the rank.
        Assert.Equal("0", Text("PointText"));
        Assert.Equal(0, Data.PlayerRank);
        Assert.False(Main.TapNGFlg);
    }

    [Fact]
    public void RebirthRowAtLevel499GivesShopPointsAndResetsTheCar()
    {
        // Rank 25 with power and torque at 499 brings up the rebirth row. The 5000 coins make the
        // reset back to 0 visible.
        ToMainWith(() => { Data.PlayerRank = 25; Data.PowerLv = Data.TorqueLv = 499; Data.NowMoney = 5000; });
        Assert.Contains("UpLvNumText: 新たな始まり", Screen);
        Assert.False(Shown("PowerRow_TUNE_POWER/BtnImage")); // 最大レベル
        Run("PowerRow_TUNE_TENSEI TenseiBtnOn", "wait 0.1");
        Assert.Equal("26", Text("StageText"));
        // The popup offers the next stage, 26, and a shop-point reward starting with 10. Button1
        // accepts it.
        Assert.StartsWith("10", Text("ShopPointText"));
        Run("TenseiPopup Button1", "wait 0.2");
        Assert.False(Shown("TenseiPopup"));
        // Rebirth pays 10 shop points, counts one rebirth, resets levels and coins, and returns
        // total power to 30. PlayerRank stays at 25.
        Assert.Equal(10, Data.TenseiPoint);
        Assert.Equal(1, Data.TenseiNum);
        Assert.Equal((0, 0), (Data.PowerLv, Data.TorqueLv));
        Assert.Equal("0", Text("PointText"));
        Assert.Equal("30", Text("TotalPowTextParam"));
        Assert.False(Shown("PowerRow_TUNE_TENSEI"));
        Assert.True(Shown("PowerRow_TUNE_POWER/BtnImage"));
        Assert.Equal(25, Data.PlayerRank);
        Tap(30); // 車も新車に戻り、最高速は 30 まで
        Assert.InRange(double.Parse(Text("SpeedNumText")), 1, 30);
    }

    [Fact]
    public void BonusBoxVideoGrantsTheBonusAndItsTimerCountsDown()
    {
        ToMain();
        Assert.False(Shown("BuonusBox"));
        // With BuonusCt set to 1, the bonus box appears within the next 1.2 s.
        PData.BuonusCt = 1;
        Run("wait 1.2");
        Assert.Equal("BONUS", Text("BuonusBox"));
        // Frames run since start may have drawn from the generator, so the seed is set again right
        // before the press that makes the draw.
        UnityEngine.Random.InitState(1); // コースコイン UP を引く
        Run("BuonusBox BuonusButtonOn");
        Assert.False(Shown("BuonusBox"));
        Assert.Equal("コースコインUPボーナス", Text("TitleLabel"));
        Assert.Equal("60秒間\nコース獲得コイン2.0倍！", Text("SetumeiLabel"));
        // Button1 takes the video offer. Afterwards the course multiplier is 2 and one video bonus
        // is counted.
        Run("BuonusDougaPopup Button1", "wait 1.1");
        Assert.False(Shown("BuonusDougaPopup"));
        Assert.True(PData.BuonusCourceFlg);
        Assert.Equal(2f, PData.BuonusCourcePointBai);
        Assert.Equal(1, Data.DougaBuonusNum);
        Assert.Equal("コース獲得ポイント2.0倍", Text("BuonusKoukaText1"));
        string t0 = Text("BuonusTimeText1");
        Run("wait 2");
        // The timer text is a number in parentheses. After 2 s it must read exactly 2 less; for
        // example, "(59)" becomes "(57)".
        Assert.Equal(int.Parse(t0.Trim('(', ')')) - 2, int.Parse(Text("BuonusTimeText1").Trim('(', ')')));
    }

    [Fact]
    public void CoinsWhileAwayOfferedAfterAMinuteAndGrantedAfterVideo()
    {
        // NpcLv[0] = 1 gives the player a car that earns coins per second, so the away offer is
        // above zero.
        ToMainWith(() => Data.NpcLv[0] = 1);
        Run("pause", "resume");
        Assert.Null(Text("TitleLabel")); // 1 分未満は何も出ない
        // Moving SaveTime two minutes back makes the next resume count two minutes away.
        Data.SaveTime = DateTime.Now.AddMinutes(-2);
        Run("resume");
        Assert.Equal("おかえりなさい", Text("TitleLabel"));
        double offered = double.Parse(Text("SetumeiLabel").Split('\n')[1]);
        // Two minutes is 120 s, so the offer is about 120 × TotalPps. The 119–121 band allows for
        // rounding and for time taken by the commands.
        Assert.InRange(offered, PData.TotalPps * 119, PData.TotalPps * 121);
        double before = Data.NowMoney;
        Run("BuonusDougaPopup Button2", "wait 0.1");
        Assert.False(Shown("BuonusDougaPopup"));
        // The coins added match the offered amount exactly.
        Assert.Equal(offered, Data.NowMoney - before);
        Assert.False(Main.TapNGFlg);
    }
}
