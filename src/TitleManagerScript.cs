/*
 * Runs the title screen. Start plays music, caps the frame rate at 30, applies the saved mute
 * setting and runs FadeOut, with buttons locked until the fade callback unlocks them. A start tap
 * locks the buttons again, fades to black, frees memory and loads the main scene asynchronously,
 * then activates it once loading is nearly done.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;


public class TitleManagerScript : MonoBehaviour
{
    //ボタンを押せるか
    [HideInInspector]
    public bool ButtonLock = false;
    //遷移する非同期クラスの宣言
    AsyncOperation Async;
    [SerializeField]
    FadeCanvasScript FadeSc;

    //--------------------------------------------
    // Use this for initialization

    void Start()
    {

        SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM(EN_BGM_KIND.BGM_NORMAL);

        Application.targetFrameRate = 30;

        FadeSc.gameObject.SetActive(true);
        FadeSc.FadeOut(FadeOutEnd);

        // saveflg is left false, so the stored mute setting is applied without being saved back.
        SetSoundData(SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute);
        // Stays locked until FadeOutEnd clears it, so taps during the opening fade are ignored.
        ButtonLock = true;

    }

    //              タップ関連

    //スタートボタンを押した
    public void StartTap()
    {
        // フェード中と二度目のタップは受けない
        if (CheckButton())
        {
            return;
        }
        // Locking before the coroutine starts means a second tap cannot start another load.
        ButtonLock = true;

        //SE
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_START_GO, false);

        //次のゲームへ
        StartCoroutine(ChangeGameGamen("MainScene"));

    }
    void FadeOutEnd(int ti)
    {
        ButtonLock = false;
        FadeSc.gameObject.SetActive(false);

    }
    void SetSoundData(bool mflg, bool saveflg = false)
    {
        //SEサウンド
        SingletonMonoBehaviour<SoundManager>.Instance.SoundMute(mflg);

        //全部ミュート
        if (saveflg)
        {
            SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute = mflg;
            SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.SaveData();
        }
    }

    //          ゲームスタートボタン

    bool CheckButton()
    {
        return ButtonLock;
    }
    IEnumerator ChangeGameGamen(string scene_name)
    {
        FadeSc.gameObject.SetActive(true);
        FadeSc.FadeBlack(FadeBlackCallBack);

        //メモリ開放を行い 次の非同期のメモリ状況を軽くする
        Resources.UnloadUnusedAssets();

        //強制的にGCを呼び出してクリーンナップを行う
        //ガベージコレクションを走らせる
        System.GC.Collect();
        //ガベージコレクションが回収しきるのを待つ
        System.GC.WaitForPendingFinalizers();
        //もう一度ガベージコレクションを走らせる
        //1度目は回収しきれないことがあるため、完全に回収させる
        System.GC.Collect();

        //非同期で指定シーンに遷移する
        Async = SceneManager.LoadSceneAsync(scene_name);

        //シーン遷移をしないようにする
        Async.allowSceneActivation = false;

        //シーン読み込みが終わるまで待つ
        while (Async.progress < 0.899f)
        {
            // With activation held back, Unity stops load progress at 0.9, so the loop yields each
            // frame until that point is reached.
            yield return new WaitForSeconds(0.0f);

        }

        //シーン遷移を許可する
        Async.allowSceneActivation = true;

    }

    /// <summary>
    /// This callback does nothing; scene activation depends only on load progress, not on the fade
    /// finishing.
    /// </summary>
    void FadeBlackCallBack(int fout)
    {
    }
}
