/*
 * Draws one row of a parts shop and handles its buy button. DataRedraw either finds the next part
 * to buy (the PARTS_BUY row) or shows an owned part's level, two skill multipliers and next-level
 * cost. It locks the button when that cost exceeds TenseiPoint and stores BuyType and NextPoint
 * for the purchase. BuyBtnOn uses those stored values, so DataRedraw must have run first.
 * SkillDataSet copies skill types and next-level multipliers from the shop table into
 * PartsSkillData and passes them to MainMSc before LvUpBuy is called.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PartsListScript : MonoBehaviour {
    // ========================================
    // カスタム変数宣言
    // ========================================
    [SerializeField] private MainManagerScript MainMSc;
    
    [SerializeField] private EN_POWERUP_DATA_TYPE DataType;
    [SerializeField] private TextMeshProUGUI LvNumText;
    [SerializeField] private TextMeshProUGUI Skill1LvText;
    [SerializeField] private TextMeshProUGUI Skill2LvText;
    [SerializeField] private TextMeshProUGUI UsePointText;
    [SerializeField] private Image BtnImage;
    /// <summary>
    /// Sprite 0 is the locked look and sprite 1 the buyable look.
    /// </summary>
    [SerializeField] private Sprite[] BtnSpritePre;
    
    private PlayerDataManagerScript PDataMSc;

    /// <summary>
    /// Blocks BuyBtnOn; set on the first DataRedraw and on each purchase, and in this class cleared
    /// only when the cost fits in TenseiPoint.
    /// </summary>
    private bool BuyBtnLockFlg;
    /// <summary>
    /// Purchase target chosen by DataRedraw and read by BuyBtnOn and SkillDataSet.
    /// </summary>
    private EN_POWERUP_DATA_TYPE BuyType;

    private int Length;
    private double NowSkill1Param;
    private int NowSkill1ParamKeta;
    private double NowSkill2Param;
    private int NowSkill2ParamKeta;
    private double NextPoint;
    private int NextPointKeta;
    private double Para1;
    private int Para1Keta;
    private double ParaBai;
    private int Para1BaiKeta;

    //========================================
    // 内部変数
    //========================================
    private char[] StatusChars = new char[10];                  // 表示用文字列格納用変数

    //========================================
    // メソッド
    //========================================
    void Start() {
    }

    public void DataRedraw() {
        // The manager is fetched on the first redraw, which also starts the button locked.
        if (PDataMSc == null) {
            PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
            Length = 0;
            BuyBtnLockFlg = true;
        }
        if (DataType == EN_POWERUP_DATA_TYPE.PARTS_BUY) {
            // Takes the first part whose level is 0, offers it at its cost from row 0 and stops;
            // the number shown, i, is how many entries come before it.
            for (int i = 0; i < PDataMSc.ExShopItemData.param[0].LvCost.Length; i++) {
                if (PDataMSc.GameData.PartsLv[i] == 0) {
                    // Part i maps to the enum member i + 1 above PARTS_BUY, the inverse of the
                    // partsno formula below; e.g. i = 0 gives PARTS_BUY + 1.
                    BuyType = EN_POWERUP_DATA_TYPE.PARTS_BUY + i + 1;
                    LvNumText.SetText("{0}", i);

                    Para1 = PDataMSc.ExShopItemData.param[0].LvCost[i];
                    Para1Keta = 0;
                    MainMSc.KetaView(ref Para1, ref Para1Keta);
                    MainMSc.ToCharsNonAllocDouble(Para1, Para1Keta, ref StatusChars, ref Length);
                    // Only the chars before Length go into the string, so leftovers from a longer
                    // earlier value do not show.
                    UsePointText.SetText(new string(StatusChars, 0, Length));
                 
                    // ボタン
                    if (PDataMSc.ExShopItemData.param[0].LvCost[i] > PDataMSc.GameData.TenseiPoint) {
                        BtnImage.sprite = BtnSpritePre[0];
                        BuyBtnLockFlg = true;
                    } else {
                        BtnImage.sprite = BtnSpritePre[1];
                        BuyBtnLockFlg = false;
                    }
                
                    // This stored cost is what BuyBtnOn passes to LvUpBuy.
                    NextPoint = PDataMSc.ExShopItemData.param[0].LvCost[i];
                    NextPointKeta = 0;
                    break;
                }
            }
            // Once the last part has a level, the row shows the total part count and the buy
            // button is hidden.
            if (PDataMSc.GameData.PartsLv[PDataMSc.GameData.PartsLv.Length - 1] > 0) {
                LvNumText.SetText("{0}", PDataMSc.GameData.PartsLv.Length);
                BtnImage.gameObject.SetActive(false);
            }
        } else {
            BuyType = DataType;
            // For example, PARTS_BUY + 1 gives partsno 0.
            int partsno = (int)DataType - (int)EN_POWERUP_DATA_TYPE.PARTS_BUY - 1;
            // A part not yet bought hides its whole row.
            if (PDataMSc.GameData.PartsLv[partsno] == 0) {
                gameObject.SetActive(false);
            } else {
                gameObject.SetActive(true);
                LvNumText.SetText("{0}", PDataMSc.GameData.PartsLv[partsno]);
                
                // The multiplier rows are indexed by level minus 1, so level 1 reads row 0. The
                // cost is that of the next level, in the row at the current level.
                Para1 = PDataMSc.ExShopItemData.param[PDataMSc.GameData.PartsLv[partsno] - 1].Skill1Bai[partsno];
                Para1Keta = 0;
                MainMSc.KetaView(ref Para1, ref Para1Keta);
                MainMSc.ToCharsNonAllocDouble(Para1, Para1Keta, ref StatusChars, ref Length);
                Skill1LvText.SetText(new string(StatusChars, 0, Length));

                Para1 = PDataMSc.ExShopItemData.param[PDataMSc.GameData.PartsLv[partsno] - 1].Skill2Bai[partsno];
                Para1Keta = 0;
                MainMSc.KetaView(ref Para1, ref Para1Keta);
                MainMSc.ToCharsNonAllocDouble(Para1, Para1Keta, ref StatusChars, ref Length);
                Skill2LvText.SetText(new string(StatusChars, 0, Length));

                Para1 = PDataMSc.ExShopItemData.param[PDataMSc.GameData.PartsLv[partsno]].LvCost[partsno];
                Para1Keta = 0;
                MainMSc.KetaView(ref Para1, ref Para1Keta);
                MainMSc.ToCharsNonAllocDouble(Para1, Para1Keta, ref StatusChars, ref Length);
                UsePointText.SetText(new string(StatusChars, 0, Length));
                           
                // ボタン
                if (PDataMSc.ExShopItemData.param[PDataMSc.GameData.PartsLv[partsno]].LvCost[partsno] > PDataMSc.GameData.TenseiPoint) {
                    BtnImage.sprite = BtnSpritePre[0];
                    BuyBtnLockFlg = true;
                } else {
                    BtnImage.sprite = BtnSpritePre[1];
                    BuyBtnLockFlg = false;
                }
            
                NextPoint = PDataMSc.ExShopItemData.param[PDataMSc.GameData.PartsLv[partsno]].LvCost[partsno];
                NextPointKeta = 0;
            }
        }
    }
    
    /// <summary>
    /// A tap is ignored while either the row lock or the shared TapNGFlg is set, and this method
    /// sets both, so repeated taps do nothing.
    /// </summary>
    public void BuyBtnOn() {
        Debug.Log(BuyBtnLockFlg);
        Debug.Log(MainMSc.TapNGFlg);
        if (BuyBtnLockFlg || MainMSc.TapNGFlg) {
            return;
        }

        // 購入音発生
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_UPGRADE);
    
        // The flags and the locked sprite are set before the purchase work, so the row looks and
        // acts locked until the next DataRedraw.
        MainMSc.TapNGFlg = true;
        BuyBtnLockFlg = true;
        BtnImage.sprite = BtnSpritePre[0];
        // SkillDataSet runs before LvUpBuy, so it reads PartsLv as it stood before this purchase.
        SkillDataSet();
        MainMSc.LvUpBuy(BuyType, 1, NextPoint, NextPointKeta);
    }

    /// <summary>
    /// DataRedraw reads the Bai rows at level minus 1, so the row at the current level L holds the
    /// multipliers for level L + 1; a first purchase at level 0 reads row 0.
    /// </summary>
    private void SkillDataSet() {
        int partsno = (int)BuyType - (int)EN_POWERUP_DATA_TYPE.PARTS_BUY - 1;
        Debug.Log("BuyType = " + BuyType);
        Debug.Log("partsno = " + partsno);
        Debug.Log("Skill1 = " + PDataMSc.ExShopItemData.param[partsno].Skill1);
        Debug.Log("SkillType1 = " + PDataMSc.PartsSkillData[partsno].SkillType1);
        Debug.Log("Skill2 = " + PDataMSc.ExShopItemData.param[partsno].Skill2);
        Debug.Log("SkillType2 = " + PDataMSc.PartsSkillData[partsno].SkillType2);

        // Skill types come from row 0 whatever the level; only the multipliers change from row to
        // row.
        PDataMSc.PartsSkillData[partsno].SkillType1 = PDataMSc.ExShopItemData.param[0].Skill1[partsno];
        PDataMSc.PartsSkillData[partsno].SkillType2 = PDataMSc.ExShopItemData.param[0].Skill2[partsno];

        // パーツ１
        PDataMSc.PartsSkillData[partsno].SkillParam1 = PDataMSc.ExShopItemData.param[PDataMSc.GameData.PartsLv[partsno]].Skill1Bai[partsno];
        // Each skill's type and new multiplier go to MainMSc right after being stored.
        MainMSc.PartsSkillDataSet2(PDataMSc.PartsSkillData[partsno].SkillType1, PDataMSc.PartsSkillData[partsno].SkillParam1);

        // パーツ２
        PDataMSc.PartsSkillData[partsno].SkillParam2 = PDataMSc.ExShopItemData.param[PDataMSc.GameData.PartsLv[partsno]].Skill2Bai[partsno];
        MainMSc.PartsSkillDataSet2(PDataMSc.PartsSkillData[partsno].SkillType2, PDataMSc.PartsSkillData[partsno].SkillParam2);
    }
}
