/*
 * Settings dialog. On start it applies the saved mute setting to the SoundManager without saving
 * it again, then ReDraw sets the sound label and shows the ad-removal purchase button only while
 * the removal flag is false. The sound button toggles the mute based on the SoundManager's current
 * state, then applies and saves the new value. Other buttons play a sound and open external pages,
 * and closing destroys the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SettingDialogScript : MonoBehaviour {

    [SerializeField]
    private GameObject KounyuBtnObj;    // 広告購入ボタン
    [SerializeField]
    private TMPro.TextMeshProUGUI KakakuText;
    public TMPro.TextMeshProUGUI SoundLabel;
    
    // 初期化
	void Start () {

        // サウンドボタンの状態をロードする
        SetSoundData(SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute);
        // Runs after the mute setting is applied, so the label matches the saved value.
        ReDraw();
    }

    // 再描画
    public void ReDraw()
    {
        // サウンド
        if (SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute)
        {
            SoundLabel.text = "SOUND   OFF";
        }
        else
        {
            SoundLabel.text = "SOUND   ON";
        }

        // 広告削除ボタン
        if (SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.KoukokuSakujyoFlg == false)
        {
            // The purchase button stays visible only while the ad-removal flag is false.
            KounyuBtnObj.SetActive(true);
        }
        else
        {
            KounyuBtnObj.SetActive(false);
        }
    }

    // ダイアログ削除
    public void CloseDialog()
    {
        // SE
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
        // The dialog is destroyed rather than hidden, so showing it again needs a new instance.
        Destroy(gameObject);
    }


    // サウンドボタンオン
    public void SoundButtonOn()
    {
        // ミュートならオフに
        if (SingletonMonoBehaviour<SoundManager>.Instance.volume.Mute)
        {
            SetSoundData(false, true);
            SoundLabel.text = "SOUND   ON";
        }
        // ミュートじゃないならオンに
        else
        {
            SetSoundData(true, true);
            SoundLabel.text = "SOUND   OFF";
        }
        // The confirm sound plays only after the new mute state has been applied.
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false); // サウンドはここに置く

    }
    // 音のオンオフのセット
    private void SetSoundData(bool mflg, bool saveflg = false)
    {
        // The mute is always applied. It is written to GameData and saved only when saveflg is
        // true; Start passes false because its value was just read from the save.
        SingletonMonoBehaviour<SoundManager>.Instance.SoundMute(mflg);
        // 選んだ状態をセーブする
        if (saveflg)
        {
            SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute = mflg;
            SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.SaveData();
        }
    }
    
    // ツイッターリンク
    public void TwitterButtonOn()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
        Application.OpenURL("https://twitter.com/example_studio");
    }

    // プライバシーポリシーリンク
    public void HttpJumpButtonOn()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
        Application.OpenURL("http://studio.example/privacy_policy.html");
    }

}
