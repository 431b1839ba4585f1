/*
 * Checks the save file round trip. The first test packs GameData with MsgPack's ObjectPacker and
 * expects PDATA.bin to differ from those bytes yet decrypt to exactly them with AesCryptography.
 * The second test changes a few fields, saves, and starts the host again; the new manager must
 * carry the saved values, SaveTime and the mute included. It then cuts five bytes off the file and
 * expects a restart with default values and no errors.
 */
using System;
using System.IO;
using MsgPack;
using UnityEngine;
using Xunit;

/// <summary>
/// ジョブ 2：セーブデータ。初回起動で暗号化した PDATA.bin を書き、次の起動で保存したものを読み戻す。
/// </summary>
public class SaveDataTests : GameTest
{
    [Fact]
    public void FirstStartWritesAnEncryptedSave()
    {
        PlayerDataManagerScript pdm = PData;
        string file = Path.Combine(SaveFolder, "PDATA.bin");
        // No save call comes first here, so starting the host is what wrote the file.
        Assert.True(File.Exists(file));

        byte[] onDisk = File.ReadAllBytes(file);
        byte[] plain = new ObjectPacker().Pack(pdm.GameData);
        Assert.NotEqual(plain, onDisk);
        Assert.Equal(plain, new AesCryptography().Decrypt(onDisk));
    }

    [Fact]
    public void ALaterStartReadsBackWhatWasSaved()
    {
        PlayerDataManagerScript pdm = PData;
        Assert.Equal(0, pdm.GameData.NowMoney);
        pdm.GameData.NowMoney = 12345.5;
        pdm.GameData.PowerLv = 42;
        pdm.GameData.NpcLv[3] = 7;
        pdm.GameData.SoundMute = true;
        pdm.SaveData();
        DateTime savedAt = pdm.GameData.SaveTime;

        Host.Start();
        PlayerDataManagerScript again = PData;
        Assert.NotSame(pdm, again);
        Assert.Equal(12345.5, again.GameData.NowMoney);
        Assert.Equal(42, again.GameData.PowerLv);
        Assert.Equal(7, again.GameData.NpcLv[3]);
        Assert.True(again.GameData.SoundMute);
        Assert.Equal(savedAt, again.GameData.SaveTime);
        Assert.True(SoundManager.Instance.volume.Mute);

        // 途中で切れたセーブは新しいデータで始める
        string file = Path.Combine(SaveFolder, "PDATA.bin");
        // [..^5] drops the last five bytes, which leaves a truncated file for the next start.
        File.WriteAllBytes(file, File.ReadAllBytes(file)[..^5]);
        Host.Start();
        Assert.Empty(Engine.Errors);
        Assert.Equal((0.0, 0), (PData.GameData.NowMoney, PData.GameData.PowerLv));
    }
}
