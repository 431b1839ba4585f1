/*
 * Fills an NPC car's info popup with its picture, name, level, displayed speed, per-second money
 * and one row per skill. NPCPopupDraw turns the car type into an index into the car arrays. Each
 * number is formatted by MainMSc helpers into the shared StatusChars buffer and Length, then
 * handed to a text field. Speed and money are table base values multiplied by the multipliers held
 * on PDataMSc, and the money is then scaled by speed relative to course length. SkillListSet draws
 * one skill slot and relies on npcnum having been set by NPCPopupDraw.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class NpcPopUpScript : PopupScript {
    // ========================================
    // カスタム変数宣言
    // ========================================
    [SerializeField] private Image CarIcon;
    [SerializeField] private TextMeshProUGUI TextCarName;
    [SerializeField] private TextMeshProUGUI TextCarLv;
    [SerializeField] private TextMeshProUGUI TextCarSpeed;
    [SerializeField] private TextMeshProUGUI TextCarPPS;
    
    /// <summary>
    /// These arrays are parallel: index i in each is skill slot i, and NPCPopupDraw loops over
    /// SkillIcon.Length, so the others need at least that many entries.
    /// </summary>
    [SerializeField] private Image[] SkillBack;
    [SerializeField] private Image[] SkillIcon;
    [SerializeField] private TextMeshProUGUI[] TextSkillName;
    [SerializeField] private TextMeshProUGUI[] TextSkillBairitu;
    [SerializeField] private TextMeshProUGUI[] TextSkillLv;
    [SerializeField] private GameObject[] KaihouLvObj;
    [SerializeField] private GameObject[] KaihouLvNumObj;
    [SerializeField] private GameObject[] KaihouCheckObj;
    
    /// <summary>
    /// Car entries are indexed by npcnum; skill entries by the skill enum value minus 1, so skill
    /// value 1 uses entry 0.
    /// </summary>
    [SerializeField] private Sprite[] CarIconSpritePre;
    [SerializeField] private Sprite[] SkillIconSpritePre;
    [SerializeField] private Sprite SkillIconLockSpritePre;
    [SerializeField] private string[] CarNameStringPre;
    [SerializeField] private string[] SkillNameStringPre;

    /// <summary>
    /// Both managers are used without null checks, so they have to be assigned before NPCPopupDraw
    /// is called.
    /// </summary>
    [HideInInspector] public PlayerDataManagerScript PDataMSc;
    [HideInInspector] public MainManagerScript MainMSc;
    
    private int Length;
    private int npcnum;
    
    /// <summary>
    /// Every formatted number goes into this buffer, with its length in Length, and is read by the
    /// next SetCharArray; the buffer is reused, so each result must be consumed before the next
    /// format call.
    /// </summary>
    private char[] StatusChars = new char[10];                  // 表示用文字列格納用変数
    private Color ColorGray = new Color(0.62f, 0.62f, 0.62f);   // 灰色
    private Color ColorBlack = new Color(0.20f, 0.20f, 0.20f);  // 黒色

    // ========================================
    // メソッド
    // ========================================
    public void NPCPopupDraw(EN_POWERUP_DATA_TYPE CarType) {
        // 変数宣言
        double StatusParam1;
        int StatusParam1Keta;
        double StatusParam2;
        double StatusParam3;
        int StatusParam3Keta;
        
        // 車番号算出
        npcnum = (int)CarType - (int)EN_POWERUP_DATA_TYPE.CAR_G5;
        
        // 車外見
        CarIcon.sprite = CarIconSpritePre[npcnum];
        
        // 車名
        TextCarName.text = CarNameStringPre[npcnum];

        // レベル
        MainMSc.ToCharsNonAllocInt(PDataMSc.GameData.NpcLv[npcnum], ref StatusChars, ref Length, 0, 0);
        TextCarLv.SetCharArray(StatusChars, 0, Length + 1);
        
        // LVが0の場合は表記しない
        if (PDataMSc.GameData.NpcLv[npcnum] == 0) {
            // 速度
            MainMSc.ToCharsNonAllocInt(0, ref StatusChars, ref Length, 0, 0);
            TextCarSpeed.SetCharArray(StatusChars, 0, Length + 1);
        } else {
            // 速度
            StatusParam1 = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[npcnum]].LvSpeed[npcnum];
            StatusParam1Keta = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[npcnum]].LvSpeedKeta[npcnum];
            
            // 最大速度補正
            StatusParam1 *= PDataMSc.NpcSkillData.ThisCarMaxSpeedBai[npcnum];
            // 速度コイン補正
            StatusParam1 *= PDataMSc.NpcSkillNpcSpeedBai;
            // コインスキル補正
            StatusParam1 *= PDataMSc.NpcSkillAllSpeedBai;
            // パーツスキル補正
            StatusParam1 *= PDataMSc.PartsSkillNpcSpeed;
            
            // The speed pair as left by KetaView is passed again to KetaAwase below.
            MainMSc.KetaView(ref StatusParam1, ref StatusParam1Keta, false);
            MainMSc.ToCharsNonAllocDouble(StatusParam1, StatusParam1Keta, ref StatusChars, ref Length);
            TextCarSpeed.SetCharArray(StatusChars, 0, Length + 1);

            // 秒間獲得金額
            StatusParam2 = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePoint * (PDataMSc.GameData.LapNum + 1);

            // 獲得金額放出量コイン補正
            StatusParam2 *= PDataMSc.NpcSkillData.ThisCarTruckPointBai[npcnum];
            // 獲得金額放出量コイン補正
            StatusParam2 *= PDataMSc.NpcSkillNpcTruckPointBai;
            // コインスキル補正
            StatusParam2 *= PDataMSc.NpcSkillAllTruckPointBai;
            // パーツスキル補正
            StatusParam2 *= PDataMSc.PartsSkillNpcLapCoin;
            // レースをしていない為、獲得金額放出量を下方補正
            StatusParam2 *= 0.5d;
            
            // コース距離取得
            StatusParam3 = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLength;
            StatusParam3Keta = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLengthKeta;
            
            int keta = 0;
            MainMSc.KetaAwase(ref StatusParam1, ref StatusParam1Keta, ref StatusParam3, ref StatusParam3Keta, ref keta);
            
            // 距離補正
            double val;
            // KetaAwase reports through keta which case applies: at 1 the money is used unscaled,
            // otherwise it is scaled by speed over course length, e.g. speed 50, length 200 and
            // money 10 give 2.5.
            if (keta == 1) {
                val = StatusParam2;
            } else {
                val = (StatusParam1 / StatusParam3) * StatusParam2;
            }
            
            int basePointKeta = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePointKeta;
            MainMSc.KetaView(ref val, ref basePointKeta, false);
            MainMSc.ToCharsNonAllocDouble(val, basePointKeta, ref StatusChars, ref Length);
        }

        // 秒間獲得金額
        TextCarPPS.SetCharArray(StatusChars, 0, Length + 1);

        // スキルリスト
        for (int i = 0; i < SkillIcon.Length; i++) {
            // Skills come from the table row at the car index, unlike speed, which uses the row at
            // the car level.
            SkillListSet(i, PDataMSc.ExNPCStatusData.param[npcnum].NPCSkill[i]);
        }
    }

    /// <summary>
    /// Always sets the name and multiplier, then either the locked look with the required level or
    /// the unlocked icon with a check mark.
    /// </summary>
    private void SkillListSet(int objno, EN_NPC_SKILL npcskill) {
        TextSkillName[objno].text = SkillNameStringPre[(int)npcskill - 1];

        MainMSc.ToCharsNonAllocDouble(PDataMSc.ExNPCStatusData.param[npcnum].NPCSkillBai[objno], 0, ref StatusChars, ref Length, 2, 0);
        TextSkillBairitu[objno].SetCharArray(StatusChars, 0, Length + 1);

        // Locked while the car level is below the slot's required level; reaching that level
        // exactly unlocks it.
        if (PDataMSc.GameData.NpcLv[npcnum] < PDataMSc.ExNPCStatusData.param[npcnum].NPCSkillLv[objno]) {            
            KaihouLvObj[objno].SetActive(true);
            KaihouLvNumObj[objno].SetActive(true);
            MainMSc.ToCharsNonAllocInt(PDataMSc.ExNPCStatusData.param[npcnum].NPCSkillLv[objno], ref StatusChars, ref Length, 0, 0);
            TextSkillLv[objno].SetCharArray(StatusChars, 0, Length + 1);
            
            SkillIcon[objno].sprite = SkillIconLockSpritePre;
            TextSkillName[objno].color = ColorGray;
            
            KaihouCheckObj[objno].SetActive(false);
        } else {
            KaihouLvObj[objno].SetActive(false);
            KaihouLvNumObj[objno].SetActive(false);
            SkillIcon[objno].sprite = SkillIconSpritePre[(int)npcskill - 1];
            TextSkillName[objno].color = ColorBlack;
            
            KaihouCheckObj[objno].SetActive(true);
        }
    }
}
