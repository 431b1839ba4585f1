/*
 * Sets up each test: a fresh temp folder named with a new GUID, the GAME_DATA_PATH environment
 * variable pointed at it, quiet debug output, Unity's random generator seeded with 1, and the host
 * started. Because xUnit builds a new instance per test, every test starts this way. Tests drive
 * the game only through Run, which passes text commands to Host.Command and fails if Engine.Errors
 * holds anything afterwards. Dispose resets the engine, puts back the previous environment value
 * and deletes the folder with everything the game wrote there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// ゲームを起動の通り（Host とシーンビルダー）に立ち上げる土台：セーブは空の一時フォルダー、
/// コマンドは Host に渡し、スクリプトの例外があれば失敗にする。
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// The "N" format gives 32 hex digits without dashes, so each test instance saves into its own
    /// folder.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Field initialisers run before the constructor body, so this captures the value before it is
    /// overwritten, null included, for Dispose to restore.
    /// </summary>
    readonly string oldPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH");

    protected GameTest()
    {
        Directory.CreateDirectory(dir);
        // This is set before Host.Start, so the started game writes its save (PDATA.bin) into the
        // temp folder.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        UnityEngine.Debug.Quiet = true;
        // The fixed seed makes random draws repeat from run to run. A test that needs one
        // particular draw reseeds right before the call that draws.
        UnityEngine.Random.InitState(1);
        Host.Start();
    }

    public void Dispose()
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", oldPath);
        Directory.Delete(dir, true);
    }

    protected string SaveFolder => dir;
    protected static PlayerDataManagerScript PData => PlayerDataManagerScript.Instance;
    protected static GameDataClass Data => PData.GameData;
    protected static MainManagerScript Main => UnityEngine.Object.FindObjectOfType<MainManagerScript>();
    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    // コマンドを順に渡す（起動と同じ）。出力を返し、スクリプトの例外は失敗
    protected List<string> Run(params string[] commands)
    {
        List<string> output = new List<string>();
        foreach (string c in commands) output.AddRange(Host.Command(c));
        // Errors are checked once, after the whole batch. On failure the assert throws, so the
        // collected output is not returned.
        Assert.Empty(Engine.Errors);
        return output;
    }

    // 画面に出ているか（"親/子" の道筋も可）
    protected static bool Shown(string path) => GameObject.Find(path) != null;

    // 画面のテキスト（name: text）
    protected static List<string> Screen => Host.Show();
    protected static string Text(string name) =>
        Host.Show().Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).FirstOrDefault();

    // タイトルから MainScene の準備完了まで
    protected void ToMain()
    {
        // Taps during the title fade are ignored, so the first wait lets the fade finish. The
        // second wait covers the scene load.
        Run("wait 1", "TitleManager StartTap", "wait 2");
        Assert.Equal(EN_GAME_STATE.TAPSTATUS_OK, Main.GameStatus);
    }

    // n 回タップする（0.1 秒ずつ）
    protected void Tap(int n)
    {
        // Each tap is a press and a release on TapArea followed by a 0.05 s wait. Run checks
        // errors after every tap, so a failure stops at the tap that caused it.
        for (int i = 0; i < n; i++) Run("TapArea PushDown", "TapArea PushUp", "wait 0.05");
    }
}
