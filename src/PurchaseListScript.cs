/*
 * Drives one shop entry. DataRedraw reads the player data singleton and decides whether the entry
 * is shown, whether the buy button or the running panel is active, and what the entry costs; for
 * the coin entry it also sets the amount text. Update reruns DataRedraw about once a second while
 * a timed boost runs, so the time-left label counts down. BuyBtnOn hands the cost and amount to
 * MainManagerScript's popup, gated by BuyBtnLockFlg and the manager's TapNGFlg. For the three
 * timed types, DataRedraw must run before Update first reads PDataMSc, since only DataRedraw
 * fetches it.
 */
using UnityEngine;
using TMPro;

public class PurchaseListScript : MonoBehaviour {

    [SerializeField]
    private EN_PURCHASE_TYPE PurchaseType;

    [SerializeField]
    private GameObject KounyuBtnObj, HatudouBackObj;

    [SerializeField]
    private TextMeshProUGUI SetumeiText, ZanTimeText;

    [SerializeField]
    private MainManagerScript MainMSc;

    private PlayerDataManagerScript PDataMSc;

    /// <summary>
    /// True blocks BuyBtnOn. It is set on the first DataRedraw and on every press, and cleared by
    /// the branches that show a buyable button; a running boost keeps it true.
    /// </summary>
    private bool BuyBtnLockFlg = false;

    private int Length = 0;

    /// <summary>
    /// Reused buffer filled by ToCharsNonAllocDouble; only the first Length characters are valid.
    /// </summary>
    private char[] StatusChars = new char[10];

    /// <summary>
    /// Coin amount and its digit value; both are zeroed on every redraw, so non-coin types pass
    /// zeros to the popup.
    /// </summary>
    private double Para1 = 0;
    private int Para1Keta = 0;
    private int Ketakoe = 0;

    private float Redrawtime = 0;

    private System.TimeSpan ZanTime;

    /// <summary>
    /// Cost passed to DiaUsePopupDraw; it is set only where the entry can be bought, so hidden or
    /// running entries keep the last value.
    /// </summary>
    private int UseDiaNum = 0;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Reloads to one second on reaching zero, so redraws happen about once a second, not every
        // frame.
        Redrawtime-=Time.deltaTime;
        if(Redrawtime <= 0) {
            Redrawtime = 1;
            // Only a running boost needs a periodic redraw; the entry still shown running gets one
            // more after its end time passes, which brings back the buy button.
            if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_POWERUP && (PDataMSc.GameData.PurchaserPowerTime > System.DateTime.Now || HatudouBackObj.activeSelf)) {

                DataRedraw();

            } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_TAPBAI && (PDataMSc.GameData.PurchaserTapTime > System.DateTime.Now || HatudouBackObj.activeSelf)) {

                DataRedraw();

            } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_AUTOTAP && (PDataMSc.GameData.PurchaserAutoTime > System.DateTime.Now || HatudouBackObj.activeSelf)) {

                DataRedraw();

            }
        }
	}


    /// <summary>
    /// Rebuilds the entry from current player data; restarting the timer here also pushes back
    /// Update's next redraw.
    /// </summary>
    public void DataRedraw() {

        Para1 = 0;
        Para1Keta = 0;

        Redrawtime = 1;
        // First call only: fetch the singleton and lock buying until a branch below unlocks it.
        if(PDataMSc == null) {

            PDataMSc = PlayerDataManagerScript.Instance;
            Length = 0;
            BuyBtnLockFlg = true;

        }

        // Reactivated first so the tier branches can hide it again; a hidden entry returns once
        // the stored level matches it.
        this.gameObject.SetActive(true);

        if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_GETCOIN) {

            // Rank BasePoint times laps plus one, then two skill multipliers: BasePoint 50, LapNum
            // 2, both multipliers 1 gives 50 × 3 = 150.
            Para1 = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePoint * (PDataMSc.GameData.LapNum+1);

            Para1 *= PDataMSc.NpcSkillPlayerTruckPointBai;

            Para1 *= PDataMSc.PartsSkillPlayerLapCoin;

            // Digit value starts at BasePointKeta plus three; KetaView receives both values by
            // reference before they become characters and are later passed to the popup.
            Para1Keta = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePointKeta;
            Para1Keta += 3;

            MainMSc.KetaView(ref Para1, ref Para1Keta);

            MainMSc.ToCharsNonAllocDouble(Para1, Para1Keta, ref StatusChars, ref Length, 0, 0);

            SetumeiText.SetText("コイン獲得 " + new string(StatusChars, 0, Length));

            // The coin entry has no timer, so this branch always unlocks it at cost 100.
            BuyBtnLockFlg = false;

            UseDiaNum = 100;

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_POWERUP) {

            if(PDataMSc.GameData.PurchaserPowerTime > System.DateTime.Now) {

                KounyuBtnObj.SetActive(false);
                HatudouBackObj.SetActive(true);

                ZanTime = PDataMSc.GameData.PurchaserPowerTime - System.DateTime.Now;

                // Hours come from TotalHours and do not wrap at a day: 1 day 2 h 5 min 9 s left
                // shows as 26:05:09.
                ZanTimeText.SetText(((int)ZanTime.TotalHours).ToString() + ":" + ZanTime.Minutes.ToString("00") + ":" + ZanTime.Seconds.ToString("00"));

                BuyBtnLockFlg = true;

            } else {

                // End time reached or never set: the buy button returns at cost 150.
                KounyuBtnObj.SetActive(true);
                HatudouBackObj.SetActive(false);

                BuyBtnLockFlg = false;

                UseDiaNum = 150;

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_TAPBAI) {

            if(PDataMSc.GameData.PurchaserTapTime > System.DateTime.Now) {

                KounyuBtnObj.SetActive(false);
                HatudouBackObj.SetActive(true);

                ZanTime = PDataMSc.GameData.PurchaserTapTime - System.DateTime.Now;

                ZanTimeText.SetText(((int)ZanTime.TotalHours).ToString() + ":" + ZanTime.Minutes.ToString("00") + ":" + ZanTime.Seconds.ToString("00"));

                BuyBtnLockFlg = true;

            } else {

                KounyuBtnObj.SetActive(true);
                HatudouBackObj.SetActive(false);

                BuyBtnLockFlg = false;

                UseDiaNum = 150;

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_AUTOTAP) {

            if(PDataMSc.GameData.PurchaserAutoTime > System.DateTime.Now) {

                KounyuBtnObj.SetActive(false);
                HatudouBackObj.SetActive(true);

                ZanTime = PDataMSc.GameData.PurchaserAutoTime - System.DateTime.Now;

                ZanTimeText.SetText(((int)ZanTime.TotalHours).ToString() + ":" + ZanTime.Minutes.ToString("00") + ":" + ZanTime.Seconds.ToString("00"));

                BuyBtnLockFlg = true;

            } else {

                KounyuBtnObj.SetActive(true);
                HatudouBackObj.SetActive(false);

                BuyBtnLockFlg = false;

                UseDiaNum = 150;

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_COINBAI15) {

            // Each tier entry is visible only while PurchaserCoinBaiLv equals one exact value,
            // stepping by 0.5 from 1 to 4.5 across eight tiers, with cost rising from 200 to 3000,
            // so at most one coin tier shows at a time.
            if(PDataMSc.GameData.PurchaserCoinBaiLv == 1) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 200;

            } else {

                // Hiding leaves BuyBtnLockFlg and UseDiaNum as they were; on the first call the
                // flag is still true.
                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_COINBAI20) {

            if(PDataMSc.GameData.PurchaserCoinBaiLv == 1.5f) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 300;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_COINBAI25) {

            if(PDataMSc.GameData.PurchaserCoinBaiLv == 2) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 500;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_COINBAI30) {

            if(PDataMSc.GameData.PurchaserCoinBaiLv == 2.5f) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 800;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_COINBAI35) {

            if(PDataMSc.GameData.PurchaserCoinBaiLv == 3) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 1200;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_COINBAI40) {

            if(PDataMSc.GameData.PurchaserCoinBaiLv == 3.5f) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 1700;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_COINBAI45) {

            if(PDataMSc.GameData.PurchaserCoinBaiLv == 4f) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 2300;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_COINBAI50) {

            if(PDataMSc.GameData.PurchaserCoinBaiLv == 4.5f) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 3000;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_TAPBAI15) {

            // Tap tiers mirror the coin tiers, keyed to PurchaserTapBaiLv with the same levels and
            // costs.
            if(PDataMSc.GameData.PurchaserTapBaiLv == 1) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 200;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_TAPBAI20) {

            if(PDataMSc.GameData.PurchaserTapBaiLv == 1.5f) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 300;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_TAPBAI25) {

            if(PDataMSc.GameData.PurchaserTapBaiLv == 2) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 500;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_TAPBAI30) {

            if(PDataMSc.GameData.PurchaserTapBaiLv == 2.5f) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 800;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_TAPBAI35) {

            if(PDataMSc.GameData.PurchaserTapBaiLv == 3) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 1200;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_TAPBAI40) {

            if(PDataMSc.GameData.PurchaserTapBaiLv == 3.5f) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 1700;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_TAPBAI45) {

            if(PDataMSc.GameData.PurchaserTapBaiLv == 4f) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 2300;

            } else {

                this.gameObject.SetActive(false);

            }

        } else if(PurchaseType == EN_PURCHASE_TYPE.PURCHASE_TAPBAI50) {

            if(PDataMSc.GameData.PurchaserTapBaiLv == 4.5f) {

                KounyuBtnObj.SetActive(true);
                BuyBtnLockFlg = false;

                UseDiaNum = 3000;

            } else {

                this.gameObject.SetActive(false);

            }

        } else {

            // Any other type only gets unlocked; UseDiaNum keeps its value.
            BuyBtnLockFlg = false;

        }

    }

    // ボタン
    public void BuyBtnOn() {

        if(BuyBtnLockFlg || MainMSc.TapNGFlg) {

            return;

        }

        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);

        // Both flags are set before the popup opens, so further presses are ignored; within this
        // class only DataRedraw clears BuyBtnLockFlg.
        MainMSc.TapNGFlg = true;

        BuyBtnLockFlg = true;

        // Only enum values below 20 open the popup, using the cost and coin values from the last
        // DataRedraw.
        if((int)PurchaseType < 20) {

            MainMSc.DiaUsePopupDraw(PurchaseType, UseDiaNum, Para1, Para1Keta);

        } else {

            return;

        }

    }

}
