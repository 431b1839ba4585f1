using System;
using System.IO;
using MsgPack;
using UnityEngine;
using Xunit;

/// <summary>
/// ジョブ 2：セーブデータ。初回起動で暗号化した PDATA.bin を書き、次の起動で保存したものを読み戻す。
/// </summary>
public class SaveDataTests
{
    // ゲームと同じくシーンに PlayerDataManager を置いて起動する（Awake がロードとセーブをする）
    static PlayerDataManagerScript Boot()
    {
        Engine.Reset();
        Engine.RegisterScene("T", () => new GameObject("PlayerDataManager").AddComponent<PlayerDataManagerScript>());
        Engine.LoadScene("T");
        Assert.Empty(Engine.Errors);
        return SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
    }

    static void InFreshFolder(Action<string> test)
    {
        string old = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
        string dir = Path.Combine(Path.GetTempPath(), "savedata-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        try { test(dir); }
        finally
        {
            Engine.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", old);
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void FirstStartWritesAnEncryptedSave() => InFreshFolder(dir =>
    {
        PlayerDataManagerScript pdm = Boot();
        string file = Path.Combine(dir, "PDATA.bin");
        Assert.True(File.Exists(file));

        byte[] onDisk = File.ReadAllBytes(file);
        byte[] plain = new ObjectPacker().Pack(pdm.GameData);
        Assert.NotEqual(plain, onDisk);
        Assert.Equal(plain, new AesCryptography().Decrypt(onDisk));
    });

    [Fact]
    public void ALaterStartReadsBackWhatWasSaved() => InFreshFolder(dir =>
    {
        PlayerDataManagerScript pdm = Boot();
        Assert.Equal(0, pdm.GameData.NowMoney);
        pdm.GameData.NowMoney = 12345.5;
        pdm.GameData.PowerLv = 42;
        pdm.GameData.NpcLv[3] = 7;
        pdm.GameData.SoundMute = true;
        pdm.SaveData();
        DateTime savedAt = pdm.GameData.SaveTime;

        PlayerDataManagerScript again = Boot();
        Assert.NotSame(pdm, again);
        Assert.Equal(12345.5, again.GameData.NowMoney);
        Assert.Equal(42, again.GameData.PowerLv);
        Assert.Equal(7, again.GameData.NpcLv[3]);
        Assert.True(again.GameData.SoundMute);
        Assert.Equal(savedAt, again.GameData.SaveTime);
    });
}
