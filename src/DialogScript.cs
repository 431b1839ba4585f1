/*
 * Drives an overlay dialog that DialogView switches between three modes. Mode 0 shows a countdown
 * over a transparent background and switches itself off 3.5 seconds later. Mode 1 shows the home,
 * restart and start buttons. Modes 2 and 3 show the result, raise an ad counter and start a
 * 2-second timer. When that timer runs out in Update, ResultAction reveals the buttons and score
 * and then either advances a review countdown or handles the interstitial ad. The restart and
 * start buttons set Time.timeScale back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class DialogScript : MonoBehaviour
{
    // アニメーション用スコア
    public TMPro.TextMeshProUGUI RedScoreText;
    public TMPro.TextMeshProUGUI BlueScoreText;

    [SerializeField]
    private GameObject BackObj;        // 背景オブジェクト
    [SerializeField]
    private GameObject HomeBtnObj;   // ホームボタン
    [SerializeField]
    private GameObject RestartBtnObj;    // リスタートボタン
    [SerializeField]
    private GameObject StartBtnObj;      // スタートボタン
    [SerializeField]
    private Animator[] CountAnimator;     // カウントアニメーション
    [SerializeField]
    private GameObject ResultObj;        // リザルトオブジェ
    [SerializeField]
    private GameObject MainGameObj;      // メインゲームオブジェ
    [SerializeField]
    private GameObject ScoreObj;         // スコアオブジェ

    // 広告マネージャーインスタンス
    private AdManager AdManagerSc;
    /// <summary>
    /// A positive value means the result timer is running, and Update counts it down.
    /// </summary>
    private float ResultBtnTime;    // リザルトボタン可変タイム

    // カウントアニメーションフラグ
    bool Count3Flg;   // カウント３フラグ
    bool Count2Flg;   // カウント２フラグ
    bool Count1Flg;   // カウント１フラグ
    bool CountStartFlg;  // カウント開始フラグ

	void Start () {
        // 初期化
        ResultBtnTime = 0.0f;
        // Found by object name at start, so the scene must contain an object named "AdManager"
        // that has this component, or the call fails.
        AdManagerSc = GameObject.Find("AdManager").GetComponent<AdManager>();
        // フラグ
        Count3Flg = false;
        Count2Flg = false;
        Count1Flg = false;
        CountStartFlg = false;
    }
	
	void Update () {
		if(ResultBtnTime > 0.0f)
        {
            ResultBtnTime -= Time.deltaTime;
            // Once the timer reaches zero or below it is no longer positive, so ResultAction runs
            // only once each time the timer is set.
            if(ResultBtnTime <= 0.0f)
            {
                // 表示
                ResultAction();
            }
        }
	}

    // 表示モード
    public void DialogView(int mode)
    {
        BackObj.SetActive(true);
        // Any mode other than 0 to 3 only turns the background on.
        if (mode == 0)
        {
            // カウント開始
            // オブジェクトオン＆アニメーション開始
            BackObj.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            CountAnimator[0].gameObject.SetActive(true);
            CountAnimator[1].gameObject.SetActive(true);
            HomeBtnObj.SetActive(false);
            RestartBtnObj.SetActive(false);
            StartBtnObj.SetActive(false);
            StartCoroutine(CountStart());
        }
        else if (mode == 1)
        {
            BackObj.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            // ボタンモード
            HomeBtnObj.SetActive(true);
            RestartBtnObj.SetActive(true);
            StartBtnObj.SetActive(true);
            RestartBtnObj.transform.localPosition = new Vector3(0, 0, 0);
        }
        else if (mode == 2 || mode == 3)
        {
            ResultObj.SetActive(true);
            BackObj.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            // ＷＩＮ or 負け
            if (mode == 2)
            {

            }
            else
            {
                // Mode 3 turns the result object upside down, while mode 2 leaves its rotation as
                // it is.
                ResultObj.transform.localRotation = Quaternion.Euler(0, 0, 180);
            }
            HomeBtnObj.SetActive(false);
            RestartBtnObj.SetActive(false);
            StartBtnObj.SetActive(false);
            // 広告表示カウント
            PlayerDataManagerScript.Instance.KoukokuCt++;           
            // After 2 seconds Update calls ResultAction.
            ResultBtnTime = 2.0f;
        }
    }


    // カウント開始　リスタートなどの表記
    IEnumerator CountStart()
    {
        // The background is hidden at 2.5 seconds, and the animators and the dialog itself are
        // switched off at 3.5 seconds.
        yield return new WaitForSeconds(2.5f);
        BackObj.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        CountAnimator[0].gameObject.SetActive(false);
        CountAnimator[1].gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void Count3()
    {
        // Each Count method sets its flag to true once, and further calls change nothing.
        if(Count3Flg == false)
        {
            Count3Flg = true;
        }
    }

    public void Count2()
    {
        if (Count2Flg == false)
        {
            Count2Flg = true;
        }
    }

    public void Count1()
    {
        if (Count1Flg == false)
        {
            Count1Flg = true;
        }
    }

    public void StartCount()
    {
        if (CountStartFlg == false)
        {
            CountStartFlg = true;
        }
    }

    // リザルト画面遷移演出
    private void ResultAction()
    {

        HomeBtnObj.SetActive(true);
        RestartBtnObj.SetActive(true);
        // Moves the restart button sideways to 160, where mode 1 centres it at 0.
        RestartBtnObj.transform.localPosition = new Vector3(160f, 0f, 0f);
        ScoreObj.SetActive(true);

        // レビューカウントが0よりおおきければ1を引く
        if (PlayerDataManagerScript.Instance.GameData.ReviewCt > 0)
        {
            PlayerDataManagerScript.Instance.GameData.ReviewCt -= 1;
            if (PlayerDataManagerScript.Instance.GameData.ReviewCt > 0)
            {
                PlayerDataManagerScript.Instance.SaveData();
            }

        }

        // レビューカウントが0だったら-1にする
        if (PlayerDataManagerScript.Instance.GameData.ReviewCt == 0)
        {
            PlayerDataManagerScript.Instance.GameData.ReviewCt -= 1;
            PlayerDataManagerScript.Instance.SaveData();
        }
        else if (PlayerDataManagerScript.Instance.KoukokuCt >= 2)
        {
            PlayerDataManagerScript.Instance.KoukokuCt = 0;
        }
        else
        {
            // インタースティシャル広告表示
            AdManagerSc.ShowInterstitial();
        }
    }

    // ホームボタン押下時
    public void HomeBtnOn()
    {
        // SE
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
    }

    // リスタートボタン押下時
    public void RestartBtnOn()
    {
        // Time.timeScale is global and carries across scene loads, so it is set back to 1 before
        // the current scene is reloaded by its name.
        Time.timeScale = 1.0f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    // スタートボタン押下時
    public void StartBtnOn()
    {
        // ダイアログ消して再開
        gameObject.SetActive(false);
        // Resumes normal time after the dialog hides itself.
        Time.timeScale = 1.0f;
    }



}
