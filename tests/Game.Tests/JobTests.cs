/*
 * Two end-to-end jobs: the title screen's fade, tap lock and switch to MainScene, and the main
 * loop where taps raise speed and finished laps pay coins. Both tests read results from screen
 * text and GameData.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// ゲームの仕事ごとに 1 つ、起動と同じシーンとコマンドで確かめる。
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void TitleFadesInThenStartLoadsMainScene()
    {
        TitleManagerScript title = Find<TitleManagerScript>("TitleManager");
        // The start button stays locked while the opening fade plays.
        Assert.True(title.ButtonLock);
        Run("TitleManager StartTap", "wait 1"); // フェード中のタップは受けない
        Assert.False(title.ButtonLock);
        Assert.Null(GameObject.Find("Fade"));
        Run("TitleManager StartTap", "TitleManager StartTap", "wait 0.4");
        // Skip(3) leaves only the sound-effect sources. Exactly one playing shows that the second
        // StartTap played no sound.
        Assert.Equal(1, SoundManager.Instance.GetComponents<AudioSource>().Skip(3).Count(a => a.isPlaying)); // 二度目のタップも受けない
        Assert.True(Object.FindObjectOfType<CanvasGroup>().alpha > 0.5f);
        Assert.Equal("TitleScene", Engine.ActiveScene);
        Run("wait 1");
        Assert.Equal("MainScene", Engine.ActiveScene);
        Assert.NotNull(Main);
    }

    [Fact]
    public void TapsDriveTheCarAndLapsPayCoins()
    {
        ToMain();
        Assert.Equal("0", Text("PointText"));
        Tap(20);
        Assert.NotEqual("0", Text("SpeedNumText"));
        // Twenty seconds of game time lets at least one lap finish after the speed is raised.
        Run("wait 20");
        Assert.True(Data.LapNum > 0);
        Assert.True(Data.NowMoney > 0);
        Assert.Equal(Data.LapNum.ToString(), Text("StageLapNowText"));
    }
}
