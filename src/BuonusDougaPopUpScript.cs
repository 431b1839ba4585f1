/*
 * Fills in the bonus popup for one of five popup kinds. Each kind turns on one of the two buttons
 * and writes a title and a description. The three timed bonuses show a duration and a multiplier.
 * The two coin popups show an amount that arrives as a character array.
 */
using UnityEngine;
using TMPro;

public class BuonusDougaPopUpScript : PopupScript
{

    [SerializeField]
    public GameObject DougaBtn1;

    [SerializeField]
    public GameObject DougaBtn2;

    // メインマネージャ
    [HideInInspector]
    public MainManagerScript MainMSc;

    // プレイヤーデータ
    [HideInInspector]
    public PlayerDataManagerScript PDataMSc;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Only the arguments for the chosen type are read: time and bai for the three timed bonuses,
    /// and pointChar for the two coin popups, where it must not be null. Any other type leaves the
    /// buttons and labels unchanged.
    /// </summary>
    public void BuonusDougaPopupDraw(EN_POPUP_TYPE type,char[] pointChar, float time = 0.0f, float bai = 0.0f, int num = 0)
    {
        // コインアップボーナス
        if (type == EN_POPUP_TYPE.POPUP_DOUGA_COURCEPOINT_SET)
        {


            // ボタン1有効化
            DougaBtn1.SetActive(true);

            TitleLabel.text = "コースコインUPボーナス";
            // TextMeshPro's SetText prints {1:1} with one decimal place, so a bai of 1.5 reads as
            // 1.5 and 2 reads as 2.0.
            SetumeiLabel.SetText("{0}秒間\nコース獲得コイン{1:1}倍！", time, bai);
        }
        // 自動タップ
        else if (type == EN_POPUP_TYPE.POPUP_DOUGA_AUTOTAP_SET)
        {
            // ボタン1有効化
            DougaBtn1.SetActive(true);

            TitleLabel.SetText("自動タップボーナス");
            SetumeiLabel.SetText("{0}秒間\n1秒に{1:1}回自動でタップ！", time, bai);
        }
        // npc速度up
        else if (type == EN_POPUP_TYPE.POPUP_DOUGA_NPCSPEED_SET)
        {
            // ボタン1有効化
            DougaBtn1.SetActive(true);

            TitleLabel.SetText("NPC速度UPボーナス");
            SetumeiLabel.SetText("{0}秒間\nNPC速度{1:1}倍！",time, bai);
        }

        else if (type == EN_POPUP_TYPE.POPUP_DOUGA_POINTGET_SET)
        {
            // ボタン1有効化
            DougaBtn1.SetActive(true);

            TitleLabel.SetText("ボーナスコイン");

            SetumeiLabel.SetText("獲得コイン："+new string(pointChar));
        }

        else if (type == EN_POPUP_TYPE.POPUP_DOUGA_BACKGROUNDPOINT_SET)
        {
            // ボタン2有効化
            DougaBtn2.SetActive(true);

            TitleLabel.SetText("おかえりなさい");

            SetumeiLabel.SetText("NPCが集めたコイン\n" + new string(pointChar));
        }
    }
}
