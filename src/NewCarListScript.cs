/*
 * Draws one shop row for a companion car and handles buying its levels. DataRedraw reads the car's
 * level and the player's money, then StatusRedraw fills the level, speed and per-lap coin texts,
 * sums the cost of as many levels as the shop step allows (through CheckPoint), and returns a
 * state code that DataRedraw turns into visibility, sprites and button locks. A buy advances the
 * level, may announce a newly reached skill and rebuild the skill multipliers on
 * PlayerDataManagerScript, then hands the purchase to MainManagerScript.LvUpBuy. Large numbers
 * travel as a double plus a paired Keta int, and KetaAwase is called to line up two pairs before
 * they are compared or combined.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// One shop row for a companion car, chosen by DataType. Its slot index is always (int)DataType -
/// (int)EN_POWERUP_DATA_TYPE.CAR_G5, used for NpcLv and the per-car skill arrays, so the enum
/// values for these cars must sit at CAR_G5 (13) and upward.
/// </summary>
public class NewCarListScript : MonoBehaviour
{
    [SerializeField] private MainManagerScript MainMSc;
    [SerializeField] private EN_POWERUP_DATA_TYPE DataType;
    [SerializeField] private Image IconImage;
    [SerializeField] private TextMeshProUGUI TitleText;
    [SerializeField] private TextMeshProUGUI LvNumText;
    [SerializeField] private TextMeshProUGUI SpeedNumText;
    [SerializeField] private TextMeshProUGUI PpsNumText;
    [SerializeField] private TextMeshProUGUI UseMoneyText;
    [SerializeField] private GameObject UpLvObj;
    [SerializeField] private TextMeshProUGUI UpLvNumText;
    [SerializeField] private TextMeshProUGUI UpSpeedNumText;
    [SerializeField] private Image BtnImage;
    [SerializeField] private GameObject ListBkGrayObj;
    [SerializeField] private TextMeshProUGUI JyoukenText;
    [SerializeField] private GameObject JyoukenBkObj;
    [SerializeField] private GameObject CoinIconObj;

    [SerializeField] private GameObject SkillNameBkObj;
    [SerializeField] private TextMeshProUGUI SkillNameText;

    [SerializeField] private Image[] SkillIcon;
    [SerializeField] private TextMeshProUGUI[] SkillLvText;

    [SerializeField] private Sprite[] IconSpritePre;
    [SerializeField] private Sprite[] BtnSpritePre;
    [SerializeField] private string[] TitleName;

    [SerializeField] private Sprite[] SkillIconSpritePre;
    [SerializeField] private Sprite SkillIconLockSpritePre;


    private PlayerDataManagerScript PDataMSc;

    private bool BuyBtnLockFlg;
    private bool IconBtnLockFlg;
    /// <summary>
    /// One shared character buffer for every number shown in this row. Each ToCharsNonAlloc call
    /// overwrites it and sets Length, so each SetCharArray has to follow its own fill before the
    /// next number is written.
    /// </summary>
    private char[] StatusChars = new char[10];
    private int Length;
    /// <summary>
    /// How many levels one press tries to buy: 1, 10 or 100 from the shop mode, and 10000 for any
    /// other mode. StatusRedraw sets it.
    /// </summary>
    private int DataUpNum;
    private int NowLv;
    /// <summary>
    /// Levels the current press would buy, counted up by CheckPoint. It is at least 1 whenever a
    /// cost is shown, because the first level is always counted.
    /// </summary>
    private int Uplv;
    /// <summary>
    /// Running balance during StatusRedraw: DataRedraw reloads it from NowMoney, and CheckPoint
    /// then subtracts each level's cost from it in turn.
    /// </summary>
    private double HavePoint;
    private int HavePointKeta;
    private double NowStatus;
    private int NowStatusKeta;
    /// <summary>
    /// Total cost of the Uplv levels, built up in CheckPoint and passed to LvUpBuy.
    /// </summary>
    private double PayPoint;
    private int PayPointKeta;
    /// <summary>
    /// Speed gained over the current speed by buying Uplv levels.
    /// </summary>
    private double PayStatus;
    private int PayStatusKeta;
    /// <summary>
    /// Cost of the level being checked in the current loop step.
    /// </summary>
    private double LvPoint;
    private int LvPointKeta;
    /// <summary>
    /// Speed at the level after the one being checked, already scaled by the skill and parts
    /// multipliers.
    /// </summary>
    private double LvStatus;
    private int LvStatusKeta;
    /// <summary>
    /// Cache flag. It is true only when the last StatusRedraw found every one of the DataUpNum
    /// levels affordable. DataRedraw then skips the full recompute while the level is unchanged and
    /// the money still covers MaeNextPoint.
    /// </summary>
    private bool MaxBuyFlg;

    /// <summary>
    /// Level seen by the last full redraw. The value -1 never matches a real level, so the first
    /// DataRedraw cannot take the cached path.
    /// </summary>
    private int MaeLv;
    private double MaeNextPoint;
    private int MaeNextPointKeta;

    /// <summary>
    /// Level of the first skill still locked, or int.MaxValue when none is locked. BuyBtnOn
    /// compares against it to decide whether to announce an unlock.
    /// </summary>
    private int NextSkillLv;

    /// <summary>
    /// Together with SkillViewCt, these keep the skill name panel on screen for a countdown in
    /// seconds; Update hides the panel when the countdown runs out.
    /// </summary>
    private bool SkillViewFlg;
    private float SkillViewCt;

    void Start()
    {
        // Both buttons start locked until a DataRedraw decides the row's state.
        PDataMSc = PlayerDataManagerScript.Instance;

        Length = 0;

        BuyBtnLockFlg = true;
        IconBtnLockFlg = true;

        MaeLv = -1;
        MaeNextPoint=0;
        MaeNextPointKeta=0;
        NextSkillLv=0;
        MaxBuyFlg = false;

        SkillViewFlg = false;
        SkillViewCt = 0;
        SkillNameBkObj.SetActive(false);
    }

    private void Update()
    {
        // Counts down the seconds set by SkillNameView, which is 5, and hides the panel once the
        // count reaches 0 or below.
        if(SkillViewFlg) {
            SkillViewCt -= Time.deltaTime;
            if(SkillViewCt<=0) {
                SkillViewFlg = false;
                SkillNameBkObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rebuilds the row from current save data. When the level is unchanged and the cached
    /// full-step total is still affordable, it only re-enables the buy button. Otherwise it resets
    /// the accumulators, runs StatusRedraw and applies that method's state code.
    /// </summary>
    public void DataRedraw() {

        // DataRedraw can run before Start has set PDataMSc; in that case it performs the same
        // initialization here.
        if(PDataMSc == null) {
            PDataMSc = PlayerDataManagerScript.Instance;

            Length = 0;

            BuyBtnLockFlg = true;
            IconBtnLockFlg = true;

            MaeLv = -1;
            MaeNextPoint = 0;
            MaeNextPointKeta = 0;
            NextSkillLv = 0;
            MaxBuyFlg = false;
        }

        int ketaflg;

        ketaflg = 0;

        NowLv = PDataMSc.GameData.NpcLv[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5];
        HavePoint = PDataMSc.GameData.NowMoney;
        HavePointKeta = PDataMSc.GameData.NowMoneyKeta;

        // Cached path. For example, if the last redraw found all 10 levels affordable for a total
        // of 500 and the money is now 520, only the button is unlocked, and the shown cost and
        // gain stay as they were.
        if (NowLv == MaeLv && MaxBuyFlg) {
            // Brings the money pair and the cached total pair into line before comparing them;
            // this only happens when their Keta values differ.
            if(HavePointKeta != MaeNextPointKeta) {
                MainMSc.KetaAwase(ref HavePoint, ref HavePointKeta, ref MaeNextPoint, ref MaeNextPointKeta, ref ketaflg);
            }
            if (HavePoint >= MaeNextPoint) {
                BuyBtnLockFlg = false;
                IconBtnLockFlg= false;
                BtnImage.sprite = BtnSpritePre[1];
                return;
            }
        }

        // From here on, the full recompute runs. The accumulators must start at zero because
        // CheckPoint adds to PayPoint and counts up Uplv.
        MaeLv = NowLv;

        DataUpNum = 0;
        Uplv = 0;

        NowStatus = 0;
        NowStatusKeta = 0;

        PayPoint = 0;
        PayPointKeta = 0;

        PayStatus = 0;
        PayStatusKeta = 0;

        LvPoint = 0;
        LvPointKeta = 0;

        LvStatus = 0;
        LvStatusKeta = 0;

        CoinIconObj.SetActive(true);
        UpLvObj.SetActive(true);

        BuyBtnLockFlg = true;
        IconBtnLockFlg = true;

        // State codes from StatusRedraw: 4 = beyond the license, so the row is hidden; 3 = the car
        // at the license limit, shown greyed with its condition text; 2 = level cap reached; 1 =
        // not even one level is affordable; 0 = at least one level can be bought.
        int SFlg = StatusRedraw();

        if(SFlg == 4) {
            this.gameObject.SetActive(false);
            return;
        }
        
        this.gameObject.SetActive(true);

        LvNumText.gameObject.SetActive(true);

        // Locked row: it uses the first icon, title and button sprite, and shows the condition
        // text in place of prices. Both buttons stay locked.
        if (SFlg == 3) {
            IconImage.sprite = IconSpritePre[0];
            BtnImage.sprite = BtnSpritePre[0];
            TitleText.text = TitleName[0];
            ListBkGrayObj.SetActive(true);
            SpeedNumText.gameObject.SetActive(false);
            PpsNumText.gameObject.SetActive(false);
            UseMoneyText.gameObject.SetActive(false);
            UpLvNumText.gameObject.SetActive(false);
            UpSpeedNumText.gameObject.SetActive(false);
            JyoukenText.gameObject.SetActive(true);
            JyoukenBkObj.SetActive(true);
        } else {
            // From here the car is owned, so the icon button opens its popup in every remaining
            // state.
            IconBtnLockFlg = false;
            IconImage.sprite = IconSpritePre[1];
            TitleText.text = TitleName[1];
            ListBkGrayObj.SetActive(false);
            SpeedNumText.gameObject.SetActive(true);
            PpsNumText.gameObject.SetActive(true);
           
            // Level cap: the cost, level-up and speed-up texts and the coin icon are hidden, and
            // the buy button stays locked.
            if (SFlg == 2) {
                BtnImage.sprite = BtnSpritePre[0];
                UseMoneyText.gameObject.SetActive(false);
                UpLvNumText.gameObject.SetActive(false);
                UpSpeedNumText.gameObject.SetActive(false);
                JyoukenText.gameObject.SetActive(true);
                JyoukenBkObj.SetActive(true);
                CoinIconObj.SetActive(false);
                UpLvObj.SetActive(false);
            } else {
                // States 1 and 0 both show the cost, the level count and the speed gain for Uplv
                // levels. They differ only in whether the buy button unlocks.
                UseMoneyText.gameObject.SetActive(true);

                // KetaView runs on the pair before it is turned into characters. The boolean and
                // the last two ToCharsNonAlloc arguments differ from one text to another.
                MainMSc.KetaView(ref PayPoint, ref PayPointKeta, true);
                MainMSc.ToCharsNonAllocDouble(PayPoint, PayPointKeta, ref StatusChars, ref Length, 0, 0);
                UseMoneyText.SetCharArray(StatusChars, 0, Length + 1);


                UpLvNumText.gameObject.SetActive(true);

                MainMSc.ToCharsNonAllocInt(Uplv, ref StatusChars, ref Length, 1,0);
                UpLvNumText.SetCharArray(StatusChars, 0, Length + 1);

                UpSpeedNumText.gameObject.SetActive(true);

                MainMSc.KetaView(ref PayStatus, ref PayStatusKeta, false);

                MainMSc.ToCharsNonAllocDouble(PayStatus, PayStatusKeta, ref StatusChars, ref Length, 1, 0);
                UpSpeedNumText.SetCharArray(StatusChars, 0, Length + 1);

                JyoukenText.gameObject.SetActive(false);
                JyoukenBkObj.SetActive(false);

                // State 1 still shows the one-level price, because CheckPoint counts the first
                // level even when it cannot be afforded, but the button keeps the locked sprite.
                if (SFlg == 1) {
                    BtnImage.sprite = BtnSpritePre[0];
                } else {
                    BuyBtnLockFlg = false;
                    BtnImage.sprite = BtnSpritePre[1];
                }

                IconBtnLockFlg = false;
            }
        }
    }

    /// <summary>
    /// Fills the level, speed and per-lap coin texts, shows the skill icons, and walks up to
    /// DataUpNum levels summing costs. Returns the state code that DataRedraw reads.
    /// ExNPCStatusData.param is indexed by level for LvSpeed and LvPoint, with this car's slot as
    /// the inner index, but by car slot for the NPCSkill arrays.
    /// </summary>
    private int StatusRedraw() {

        int PayFlg;
        int StatusKeta;

        double Status;

        double BasePoint;
        int WorkKetaPoint;

        double EndPoint;
        double LengthPoint;
        int WorkKetaLenpoint;
        int Lengthflg;

        PayFlg = 0;

        StatusKeta = 0;

        Status = 0;

        BasePoint = 0;

        Lengthflg = 0;

        int DataNum = (int)DataType - (int)EN_POWERUP_DATA_TYPE.CAR_G5;

        if (PDataMSc.GameData.CarShopUpNum == EN_PowerUpNumMode.PowerUpNum1) {
            DataUpNum = 1;
        } else if (PDataMSc.GameData.CarShopUpNum == EN_PowerUpNumMode.PowerUpNum10) {
            DataUpNum = 10;
        } else if (PDataMSc.GameData.CarShopUpNum == EN_PowerUpNumMode.PowerUpNum100) {
            DataUpNum = 100;
        } else {
            DataUpNum = 10000;
        }

        // Slots above PlayerLicense are not available yet. For example, with license 2, slots 0
        // and 1 are buyable, slot 2 is shown locked and slots 3 and up are hidden.
        if (DataNum > (int) PDataMSc.GameData.PlayerLicense) {
            return 4;
        }

        MainMSc.ToCharsNonAllocInt(PDataMSc.GameData.NpcLv[DataNum], ref StatusChars, ref Length,0,0);
        LvNumText.SetCharArray(StatusChars, 0, Length + 1);

        // At level 0 the speed and per-lap coin texts both show 0, and NowStatus stays 0, so the
        // first level's gain equals its full speed.
        if (NowLv == 0) {
            MainMSc.ToCharsNonAllocInt(0, ref StatusChars, ref Length,0,0);
            SpeedNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowStatus = 0;
            NowStatusKeta = 0;
        } else {
            if (PDataMSc.GameData.NpcLv[DataNum] - 1 >= 0) {
                // Table speed for the current level, multiplied by the NPC-wide, all-car, this-car
                // and parts multipliers, then by 0.2. The same chain is repeated for LvStatus
                // further down, so both sides of the gain use the same scaling.
                Status = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[DataNum]].LvSpeed[DataNum];
                StatusKeta = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[DataNum]].LvSpeedKeta[DataNum];

                Status *= PDataMSc.NpcSkillNpcSpeedBai;
                Status *= PDataMSc.NpcSkillAllSpeedBai;
                Status *= PDataMSc.NpcSkillData.ThisCarMaxSpeedBai[DataNum];
                Status *= PDataMSc.PartsSkillNpcSpeed;
                Status *= 0.2f;
            }
            MainMSc.KetaView(ref Status, ref StatusKeta, false);

            MainMSc.ToCharsNonAllocDouble(Status,StatusKeta, ref StatusChars, ref Length,0,0);
            SpeedNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowStatus = Status;
            NowStatusKeta = StatusKeta;
        }

        if (NowLv == 0) {
            MainMSc.ToCharsNonAllocInt(0, ref StatusChars, ref Length, 0,0);
        } else {
            // Per-lap coins come from the license table row for PlayerRank: half of BasePoint
            // times the coin multipliers, scaled by this car's speed over the course length.
            BasePoint = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePoint;
            BasePoint *= 0.5d;
            BasePoint *= PDataMSc.NpcSkillNpcTruckPointBai;
            BasePoint *= PDataMSc.NpcSkillAllTruckPointBai;
            BasePoint *= PDataMSc.NpcSkillData.ThisCarTruckPointBai[DataNum];
            BasePoint *= PDataMSc.PartsSkillNpcLapCoin;

            LengthPoint = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLength;
            WorkKetaLenpoint = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLengthKeta;
            Lengthflg = 0;

            // Lines up the speed pair and the course length pair before dividing. KetaAwase may
            // rewrite Status and StatusKeta here.
            if (StatusKeta != WorkKetaLenpoint) {
                MainMSc.KetaAwase(ref Status, ref StatusKeta, ref LengthPoint , ref WorkKetaLenpoint, ref Lengthflg);
            }


            // When KetaAwase sets the flag to 1, the speed/length ratio is skipped and the scaled
            // base value is used as the per-lap coins.
            if (Lengthflg == 1) {
                EndPoint = BasePoint;
            } else {
                EndPoint = (Status / LengthPoint) * BasePoint;
            }

            WorkKetaPoint = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePointKeta;

            MainMSc.KetaView(ref EndPoint, ref WorkKetaPoint, false);

                MainMSc.ToCharsNonAllocDouble(EndPoint, WorkKetaPoint,ref StatusChars, ref Length,0,0);
        }

        // Shows whichever number the branch above left in StatusChars: 0 at level 0, otherwise the
        // per-lap coins.
        PpsNumText.SetCharArray(StatusChars, 0, Length + 1);

        // The car at the license limit gets its stats drawn but no skills or prices; DataRedraw
        // greys it out.
        if (DataNum == (int) PDataMSc.GameData.PlayerLicense) {
            return 3;
        }

        bool NextFlg = false;
        // 未開放のスキルが残っていなければ開放の表示は出さない
        NextSkillLv = int.MaxValue;

        // Unlocked skills show their icon, with the sprite index being the skill enum value minus
        // 1. The first locked skill shows the lock sprite and its level text and records
        // NextSkillLv. Any later locked skills are hidden, so only the next unlock is previewed.
        for (int i = 0; i < PDataMSc.ExNPCStatusData.param[DataNum].NPCSkillLv.Length; i++) {
            if (PDataMSc.ExNPCStatusData.param[DataNum].NPCSkillLv[i] <= NowLv) {
                SkillIcon[i].gameObject.SetActive(true);
                SkillIcon[i].sprite = SkillIconSpritePre[(int) PDataMSc.ExNPCStatusData.param[DataNum].NPCSkill[i] - 1];
                SkillLvText[i].gameObject.SetActive(false);
            } else {
                if(NextFlg) {
                    SkillIcon[i].gameObject.SetActive(false);
                } else {
                    SkillIcon[i].gameObject.SetActive(true);
                    SkillIcon[i].sprite = SkillIconLockSpritePre;
                    SkillLvText[i].gameObject.SetActive(true);
                    NextSkillLv= PDataMSc.ExNPCStatusData.param[DataNum].NPCSkillLv[i];
                    NextFlg = true;
                }
            }
        }

        // A negative cost at the current level marks the cap, and that is returned before any
        // price is summed.
        if (PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[DataNum]].LvPoint[DataNum] < 0) {
            Debug.Log("レベル上限");
            return 2;
        }

        // Tries up to DataUpNum levels starting from the current one. For example, at level 5 with
        // a step of 10, the first pass prices level 5 and the speed at 6. Each later pass uses
        // level 5 + Uplv, and it stops at the cap or when the money runs out.
        for (int i = PDataMSc.GameData.NpcLv[DataNum]; i < (PDataMSc.GameData.NpcLv[DataNum] + DataUpNum); i++) {
            if (i == PDataMSc.GameData.NpcLv[DataNum]) {
                LvPoint = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[DataNum]].LvPoint[DataNum];
                LvPointKeta = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[DataNum]].LvPointKeta[DataNum];

                LvStatus = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[DataNum] + 1].LvSpeed[DataNum];
                LvStatus *= PDataMSc.NpcSkillNpcSpeedBai;
                LvStatus *= PDataMSc.NpcSkillAllSpeedBai;
                LvStatus *= PDataMSc.NpcSkillData.ThisCarMaxSpeedBai[DataNum];
                LvStatus *= PDataMSc.PartsSkillNpcSpeed;
                LvStatus *= 0.2f;

                LvStatusKeta = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[DataNum] + 1].LvSpeedKeta[DataNum];

                // The first level is always counted (lv1flg true), so a price can be shown. If it
                // is unaffordable, the row reports state 1 and the cache is cleared.
                PayFlg = CheckPoint(true);

                if (PayFlg == 1) {
                    MaxBuyFlg = false;
                    return 1;
                }
            } else {
                // A cap inside the step ends the walk with the levels summed so far. This path
                // returns without setting MaxBuyFlg or MaeNextPoint.
                if (PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[DataNum] + Uplv].LvPoint[DataNum] == -1) {
                    //レベル上限時　
                    return 0;
                }

                LvPoint = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[DataNum] + Uplv].LvPoint[DataNum];
                LvPointKeta = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[DataNum] + Uplv].LvPointKeta[DataNum];

                LvStatus = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[DataNum] + Uplv + 1].LvSpeed[DataNum];
                LvStatus *= PDataMSc.NpcSkillNpcSpeedBai;
                LvStatus *= PDataMSc.NpcSkillAllSpeedBai;
                LvStatus *= PDataMSc.NpcSkillData.ThisCarMaxSpeedBai[DataNum];
                LvStatus *= PDataMSc.PartsSkillNpcSpeed;
                LvStatus *= 0.2f;

                LvStatusKeta = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[DataNum] + Uplv + 1].LvSpeedKeta[DataNum];

                PayFlg = CheckPoint(false);

                // Money ran out partway: the levels before this one stay in Uplv and PayPoint, and
                // the cache is cleared.
                if (PayFlg == 1) {
                    MaxBuyFlg = false;
                    return 0;
                }
            }
        }

        // Every level in the step was affordable, so the total is cached. DataRedraw can then skip
        // this work while the level stays the same.
        MaxBuyFlg = true;

        MaeNextPoint = PayPoint;
        MaeNextPointKeta = PayPointKeta;

        return 0;
    }

    /// <summary>
    /// Clears the cache so the next DataRedraw does the full recompute.
    /// </summary>
    public void MaxBuyFlgReset() {
        MaxBuyFlg = false;
    }

    /// <summary>
    /// Charges one level against the running balance. If the balance stays at or above zero, or if
    /// this is the first level, it adds the level to Uplv and PayPoint and sets the gain to
    /// LvStatus minus NowStatus. Returns 1 when the balance went negative. Example: money 100 with
    /// costs 30, 40 and 50 gives balances 70, 30 and -20, so Uplv is 2, PayPoint is 70, and the
    /// third call returns 1.
    /// </summary>
    private int CheckPoint(bool lv1flg) {

        int NowFlg = 0;

        int JisanCoinKeta;
        int JisanKetaflg2;

        double JisanCoin;

        JisanCoin = LvPoint;
        JisanCoinKeta = LvPointKeta;

        JisanKetaflg2 = 0;

        // The cost goes into a local pair, so lining it up with the money does not change LvPoint
        // itself.
        if (HavePointKeta != JisanCoinKeta) {
            MainMSc.KetaAwase(ref HavePoint, ref HavePointKeta, ref JisanCoin, ref JisanCoinKeta, ref JisanKetaflg2);
        }

        HavePoint -= JisanCoin;

        if (HavePoint >= 0 || lv1flg) {
            Uplv++;
            // Here LvPoint itself is lined up with the total before being added, and the same flag
            // variable is reused.
            if(PayPointKeta != LvPointKeta) {
                MainMSc.KetaAwase(ref PayPoint, ref PayPointKeta, ref LvPoint, ref LvPointKeta, ref JisanKetaflg2);
            }

            PayPoint += LvPoint;

            if (NowStatusKeta != LvStatusKeta) {
                MainMSc.KetaAwase(ref NowStatus, ref NowStatusKeta, ref LvStatus, ref LvStatusKeta, ref JisanKetaflg2);
            }
            // The gain is measured from the current speed, not from the previous loop step, so it
            // grows with each added level.
            PayStatus = LvStatus - NowStatus;
            PayStatusKeta = LvStatusKeta;
        }

        if (HavePoint < 0) {
            NowFlg = 1;
        }

        return NowFlg;
    }

    /// <summary>
    /// Charges a level the same way CheckPoint does, but sets PayStatus to the full LvStatus rather
    /// than the gain, and checks PayPointKeta against the local copy's Keta.
    /// </summary>
    private int CheckPointBai(bool lv1flg) {
        int NowFlg = 0;

        int JisanCoinKeta;
        int JisanKetaflg2;

        double JisanCoin;

        JisanCoin = LvPoint;
        JisanCoinKeta = LvPointKeta;

        JisanKetaflg2 = 0;

        if (HavePointKeta != JisanCoinKeta) {
            MainMSc.KetaAwase(ref HavePoint, ref HavePointKeta, ref JisanCoin, ref JisanCoinKeta, ref JisanKetaflg2);
        }

        HavePoint -= JisanCoin;

        if (HavePoint >= 0 || lv1flg) {
            Uplv++;
            if(PayPointKeta != JisanCoinKeta) {
                MainMSc.KetaAwase(ref PayPoint, ref PayPointKeta, ref LvPoint, ref LvPointKeta, ref JisanKetaflg2);
            }

            PayPoint += LvPoint;

            if (NowStatusKeta != LvStatusKeta) {
                MainMSc.KetaAwase(ref NowStatus, ref NowStatusKeta, ref LvStatus, ref LvStatusKeta, ref JisanKetaflg2);
            }

            PayStatus = LvStatus;
            PayStatusKeta = LvStatusKeta;
        }

        if (HavePoint < 0) {
            NowFlg = 1;
        }

        return NowFlg;
    }

    public void IconBtnOn() {
        // Both buttons are ignored while this row has them locked or while MainManagerScript has
        // its TapNGFlg set.
        if (IconBtnLockFlg) {
            return;
        }

        if(MainMSc.TapNGFlg) {
            return;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);

        MainMSc.NPCPopupDraw(DataType);
    }

    public void BuyBtnOn() {
        if (BuyBtnLockFlg) {
            return;
        }

        if(MainMSc.TapNGFlg) {
            return;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_UPGRADE, false);

        // Sets the shared tap lock and locks this row's buttons, so a second press cannot buy
        // again before the row is redrawn. MaxBuyFlg is cleared so that the redraw recomputes.
        MainMSc.TapNGFlg = true;

        BuyBtnLockFlg = true;
        IconBtnLockFlg = true;

        MaxBuyFlg = false;

        BtnImage.sprite = BtnSpritePre[0];

        // Only the local level is advanced here. SkillDataSet below reads this NowLv, so it sees
        // the post-purchase level before LvUpBuy runs.
        NowLv += Uplv;

        // NextSkillLv comes from the last StatusRedraw. When no locked skill remains it is
        // int.MaxValue, so no unlock is announced.
        if (NowLv >= NextSkillLv) {
            // The announcement comes before SkillDataSet, which recomputes the multipliers from
            // all skills at or below the new level. If a single buy passes several unlock levels,
            // only the skill at NextSkillLv is named, but all of them are applied.
            SkillNameView();
            SkillDataSet();
        }

        // Passes the level count and the summed cost from the last full StatusRedraw to
        // MainManagerScript.
        MainMSc.LvUpBuy(DataType, Uplv, PayPoint, PayPointKeta);
    }

    /// <summary>
    /// Finds the skill whose unlock level equals NextSkillLv and shows its label followed by "x"
    /// and its multiplier for 5 seconds. If several entries share that level, the last one wins. If
    /// no entry matches, the kind stays NPC_SKILL_NON, no branch sets the text, and the panel opens
    /// with its previous text.
    /// </summary>
    private void SkillNameView() {
        int DataNum = (int)DataType - (int)EN_POWERUP_DATA_TYPE.CAR_G5;
        EN_NPC_SKILL Skill= EN_NPC_SKILL.NPC_SKILL_NON;
        float SkillBai=1;

        SkillNameBkObj.SetActive(true);

        for (int i = 0; i < PDataMSc.ExNPCStatusData.param[DataNum].NPCSkillLv.Length; i++) {
            if (PDataMSc.ExNPCStatusData.param[DataNum].NPCSkillLv[i] == NextSkillLv) {
                Skill = PDataMSc.ExNPCStatusData.param[DataNum].NPCSkill[i];
                SkillBai = PDataMSc.ExNPCStatusData.param[DataNum].NPCSkillBai[i];
            }
        }

        // Each recognised skill kind has its own label, followed by a newline and "x" plus
        // SkillBai.
        if (Skill == EN_NPC_SKILL.PLAYER_MAXSPEED_UP) {
            SkillNameText.SetText("プレイヤーパワー"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.PLAYER_TORQ_UP) {
            SkillNameText.SetText("プレイヤートルク"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.PLAYER_GRIP_UP) {
            SkillNameText.SetText("プレイヤーグリップ"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.THIS_MAXSPEED_UP) {
            SkillNameText.SetText("この車の速度"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.NPC_MAXSPEED_UP) {
            SkillNameText.SetText("NPCの速度"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.ALL_MAXSPEED_UP) {
            SkillNameText.SetText("全ての速度"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.PLAYER_TRUCKPOINT_UP) {
            SkillNameText.SetText("プレイヤーコースコイン"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.THIS_TRUCKPOINT_UP) {
            SkillNameText.SetText("この車のコースコイン"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.NPC_TRUCKPOINT_UP) {
            SkillNameText.SetText("NPCコースコイン"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.ALL_TRUCKPOINT_UP) {
            SkillNameText.SetText("全てのコースコイン"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.BOSS_POINT_UP) {
            SkillNameText.SetText("レースでの獲得コイン"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.MOVIE_POINT_UP) {
            SkillNameText.SetText("ギフト獲得コイン"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.MOVIE_AUTOSPEED_UP) {
            SkillNameText.SetText("ギフト上昇自動速度"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.MOVIE_NPCSPEED_UP) {
            SkillNameText.SetText("ギフト上昇NPC速度"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.MOVIE_ACTIVETIME_UP) {
            SkillNameText.SetText("ギフト効果時間"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.PLAYER_AUTOSPEED_UP) {
            SkillNameText.SetText("プレイヤー自動タップ倍率"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.CRITICAL_TORQ_UP) {
            SkillNameText.SetText("クリティカルトルク"
                                + "\n" + "x" + SkillBai);
        } else if (Skill == EN_NPC_SKILL.CRITICAL_KAKURITU_UP) {
            SkillNameText.SetText("クリティカル発生率"
                                + "\n" + "x" + SkillBai);
        }

        // Update counts this down and then hides the panel.
        SkillViewFlg = true;
        SkillViewCt = 5;
    }

    /// <summary>
    /// Rebuilds this car's slot in NpcSkillData from every skill at or below NowLv, then recomputes
    /// the combined totals on PlayerDataManagerScript over all slots. The slot is first reset to
    /// neutral values, 1 for multipliers and 0 for additive entries, so repeated calls do not
    /// compound.
    /// </summary>
    private void SkillDataSet() {
        PDataMSc.NpcSkillData.PlayerMaxSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.PlayerTorqueBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.PlayerGripBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.PlayerTruckPointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] =1;
        PDataMSc.NpcSkillData.ThisCarMaxSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.ThisCarTruckPointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.NPCMaxSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.NPCTruckPointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.AllCarMaxSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.AllCarTruckPointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.BossPointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.MoviePointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.MovieAutoSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.MovieNPCSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.MovieActiveTimePlus[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 0;
        PDataMSc.NpcSkillData.PlayerAutoSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 0;
        PDataMSc.NpcSkillData.CriticalTorqueBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.CriticalKakurituPlus[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 0;


        PDataMSc.NpcSkillData.ThisCarMaxSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;
        PDataMSc.NpcSkillData.ThisCarTruckPointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] = 1;

        // Multiplicative skills multiply into the slot, while active time, auto speed and critical
        // chance add. Example: two this-car speed skills of 1.5 and 2 give 3 for
        // ThisCarMaxSpeedBai. For MOVIE_ACTIVETIME_UP the value is cast to int, so any fraction is
        // dropped before it is added.
        for (int i = 0; i < PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillLv.Length; i++) {
            if (PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillLv[i] <= NowLv) {
                switch (PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkill[i]) {
                    case EN_NPC_SKILL.PLAYER_MAXSPEED_UP:
                        PDataMSc.NpcSkillData.PlayerMaxSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.PLAYER_TORQ_UP:
                        PDataMSc.NpcSkillData.PlayerTorqueBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.PLAYER_GRIP_UP:
                        PDataMSc.NpcSkillData.PlayerGripBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.THIS_MAXSPEED_UP:
                        PDataMSc.NpcSkillData.ThisCarMaxSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.NPC_MAXSPEED_UP:
                        PDataMSc.NpcSkillData.NPCMaxSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.ALL_MAXSPEED_UP:
                        PDataMSc.NpcSkillData.AllCarMaxSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.PLAYER_TRUCKPOINT_UP:
                        PDataMSc.NpcSkillData.PlayerTruckPointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.THIS_TRUCKPOINT_UP:
                        PDataMSc.NpcSkillData.ThisCarTruckPointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.NPC_TRUCKPOINT_UP:
                        PDataMSc.NpcSkillData.NPCTruckPointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.ALL_TRUCKPOINT_UP:
                        PDataMSc.NpcSkillData.AllCarTruckPointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.BOSS_POINT_UP:
                        PDataMSc.NpcSkillData.BossPointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.MOVIE_POINT_UP:
                        PDataMSc.NpcSkillData.MoviePointBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.MOVIE_AUTOSPEED_UP:
                        PDataMSc.NpcSkillData.MovieAutoSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.MOVIE_NPCSPEED_UP:
                        PDataMSc.NpcSkillData.MovieNPCSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.MOVIE_ACTIVETIME_UP:
                        PDataMSc.NpcSkillData.MovieActiveTimePlus[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] += (int)PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.PLAYER_AUTOSPEED_UP:
                        PDataMSc.NpcSkillData.PlayerAutoSpeedBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] += PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.CRITICAL_TORQ_UP:
                        PDataMSc.NpcSkillData.CriticalTorqueBai[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] *= PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    case EN_NPC_SKILL.CRITICAL_KAKURITU_UP:
                        PDataMSc.NpcSkillData.CriticalKakurituPlus[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5] += PDataMSc.ExNPCStatusData.param[(int)(DataType) - (int)EN_POWERUP_DATA_TYPE.CAR_G5].NPCSkillBai[i];
                        break;
                    default:
                        break;
                }
            }
        }

        // The combined totals start from neutral again, because the loop below folds every slot
        // back in.
        PDataMSc.NpcSkillPlayerSpeedBai = 1;
        PDataMSc.NpcSkillPlayerTorqBai = 1;
        PDataMSc.NpcSkillPlayerGripBai = 1;
        PDataMSc.NpcSkillPlayerTruckPointBai = 1;
        PDataMSc.NpcSkillNpcSpeedBai = 1;
        PDataMSc.NpcSkillNpcTruckPointBai = 1;
        PDataMSc.NpcSkillAllSpeedBai = 1;
        PDataMSc.NpcSkillAllTruckPointBai = 1;
        PDataMSc.NpcSkillBossPointBai = 1;
        PDataMSc.NpcSkillMoviePointBai = 1;
        PDataMSc.NpcSkillMovieAutoSpeedBai = 1;
        PDataMSc.NpcSkillMovieNpcSpeedBai = 1;
        PDataMSc.NpcSkillMovieActiveTimePlus = 0;
        PDataMSc.NpcSkillPlayerAutoSpeedBai = 0;
        PDataMSc.NpcSkillCriticalTorqBai = 1;
        PDataMSc.NpcSkillCriticalKakurituPlus = 0;

        // Combines the slots up to NpcLv.Length by product or sum. Example: slot 0 with an NPC
        // speed of 1.5 and slot 1 with 2 give NpcSkillNpcSpeedBai = 3. StatusRedraw reads these
        // totals when it scales speeds and coins.
        for (int i = 0; i < PDataMSc.GameData.NpcLv.Length; i++) {
            PDataMSc.NpcSkillPlayerSpeedBai *= PDataMSc.NpcSkillData.PlayerMaxSpeedBai[i];
            PDataMSc.NpcSkillPlayerTorqBai *= PDataMSc.NpcSkillData.PlayerTorqueBai[i];
            PDataMSc.NpcSkillPlayerGripBai *= PDataMSc.NpcSkillData.PlayerGripBai[i];
            PDataMSc.NpcSkillPlayerTruckPointBai *= PDataMSc.NpcSkillData.PlayerTruckPointBai[i];
            PDataMSc.NpcSkillNpcSpeedBai *= PDataMSc.NpcSkillData.NPCMaxSpeedBai[i];
            PDataMSc.NpcSkillNpcTruckPointBai *= PDataMSc.NpcSkillData.NPCTruckPointBai[i];
            PDataMSc.NpcSkillAllSpeedBai *= PDataMSc.NpcSkillData.AllCarMaxSpeedBai[i];
            PDataMSc.NpcSkillAllTruckPointBai *= PDataMSc.NpcSkillData.AllCarTruckPointBai[i];
            PDataMSc.NpcSkillBossPointBai *= PDataMSc.NpcSkillData.BossPointBai[i];
            PDataMSc.NpcSkillMoviePointBai *= PDataMSc.NpcSkillData.MoviePointBai[i];
            PDataMSc.NpcSkillMovieAutoSpeedBai *= PDataMSc.NpcSkillData.MovieAutoSpeedBai[i];
            PDataMSc.NpcSkillMovieNpcSpeedBai *= PDataMSc.NpcSkillData.MovieNPCSpeedBai[i];
            PDataMSc.NpcSkillMovieActiveTimePlus += PDataMSc.NpcSkillData.MovieActiveTimePlus[i];
            PDataMSc.NpcSkillPlayerAutoSpeedBai += PDataMSc.NpcSkillData.PlayerAutoSpeedBai[i];
            PDataMSc.NpcSkillCriticalTorqBai *= PDataMSc.NpcSkillData.CriticalTorqueBai[i];
            PDataMSc.NpcSkillCriticalKakurituPlus += PDataMSc.NpcSkillData.CriticalKakurituPlus[i];
        }
    }
}
