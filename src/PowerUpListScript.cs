/*
 * Drives one row of the car upgrade list. For its DataType the row reads the player's levels,
 * money, and the car status and lock tables, works out how many levels the current purchase-count
 * mode can buy, and fills the row's texts, icons and button sprites. DataRedraw is the entry
 * point: it clears the accumulators and calls StatusRedraw, which returns a status code (1 short
 * of money, 2 locked by a part condition, 3 at max, 4 hidden, 5 TUNE_TENSEI available, 0
 * otherwise) and leaves Uplv, PayPoint and PayStatus for display. CheckPoint and CheckPointBai add
 * one level at a time against a running copy of the money. BuyBtnOn and TenseiBtnOn act on those
 * results, so DataRedraw must have run before either tap is handled.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;
//リストのパワー・トルク
public class PowerUpListScript : MonoBehaviour {
    /// <summary>
    /// Selects which branch of StatusRedraw fills this row and what BuyBtnOn and CheckLockLv pass
    /// on. Types up to TUNE_MISSION in enum order take their purchase count from MyCarUpNum; later
    /// ones take it from CarShopUpNum.
    /// </summary>
    [SerializeField]
    EN_POWERUP_DATA_TYPE DataType;
    /// <summary>
    /// Player data singleton, fetched in Start and again in StatusRedraw if it is still null, so a
    /// DataRedraw that arrives before Start still finds it.
    /// </summary>
    PlayerDataManagerScript PDataMSc;

    [SerializeField]
    Image IconImage;
    [SerializeField]
    TextMeshProUGUI TitleText;
    [SerializeField]
    TextMeshProUGUI LvNumText;
    [SerializeField]
    TextMeshProUGUI ParamNumText;
    [SerializeField]
    TextMeshProUGUI UseMoneyText;
    [SerializeField]
    TextMeshProUGUI UpLvNumText;
    [SerializeField]
    TextMeshProUGUI UpParamNumText;
    [SerializeField]
    Image BtnImage;
    [SerializeField]
    GameObject ListBkGrayObj;
    /// <summary>
    /// Its string is written by StatusRedraw only when it returns 2, and DataRedraw shows it only
    /// in that case.
    /// </summary>
    [SerializeField]
    TextMeshProUGUI JyoukenText;
    [SerializeField]
    GameObject JyoukenBkObj;
    [SerializeField]
    GameObject CoinIconObj;
    [SerializeField]
    GameObject UpLvObj;

    /// <summary>
    /// Supplies the number helpers (KetaView, KetaAwase, ToCharsNonAllocInt/Double), the shared
    /// TapNGFlg tap guard, and the LvUpBuy and TenseiPopupDraw calls.
    /// </summary>
    [SerializeField]
    MainManagerScript MainMSc;
    /// <summary>
    /// Optional; BuyBtnOn toggles it off and on only when it is assigned.
    /// </summary>
    [SerializeField]
    GameObject LvUpAnimationObj;

    /// <summary>
    /// Only index 1 of IconSpritePre and TitleName is read here. BtnSpritePre uses 0 for the greyed
    /// button (short of money, locked, or just tapped) and 1 for the active one.
    /// </summary>
    [SerializeField]
    Sprite[] IconSpritePre;
    [SerializeField]
    Sprite[] BtnSpritePre;
    [SerializeField]
    string[] TitleName;

    /// <summary>
    /// Cleared only for statuses 0, 1 and 2, and set back to true on each redraw and each tap.
    /// </summary>
    private bool IconBtnLockFlg;
    /// <summary>
    /// Gate checked by BuyBtnOn and TenseiBtnOn. DataRedraw clears it only for status 0 or 5, and
    /// both tap handlers set it again.
    /// </summary>
    [HideInInspector]
    public bool BuyBtnLockFlg;

    /// <summary>
    /// Levels to try per purchase: 1, 10, 100, or 10000 for any other mode value.
    /// </summary>
    private int DataUpNum;
    /// <summary>
    /// Written by the ToCharsNonAlloc helpers; each SetCharArray passes Length + 1 as the character
    /// count.
    /// </summary>
    private int Length;

    /// <summary>
    /// Stored level of this row plus one, as shown in LvNumText. CheckLockLv adds Uplv to this to
    /// get the level after purchase.
    /// </summary>
    private int NowLv;
    /// <summary>
    /// Count of levels accumulated so far. It also offsets the table index, so each step reads
    /// entry level + Uplv + 1.
    /// </summary>
    private int Uplv;
    /// <summary>
    /// Working copy of the saved money. CheckPoint subtracts each step's cost from this copy, so
    /// GameData.NowMoney itself is not changed here.
    /// </summary>
    private double HavePoint;
    private int HavePointKeta;
    /// <summary>
    /// Current stat of this row. For the power and torque rows it already includes the skill and
    /// license multipliers.
    /// </summary>
    private double NowStatus;
    private int NowStatusKeta;
    /// <summary>
    /// Running total cost of the accumulated levels, later sent to LvUpBuy by BuyBtnOn.
    /// </summary>
    private double PayPoint;
    private int PayPointKeta;
    /// <summary>
    /// Stat gain from the current level to the last accumulated level, not a per-level sum.
    /// </summary>
    private double PayStatus;
    private int PayStatusKeta;

    /// <summary>
    /// Shared buffer for every number on the row. Each conversion overwrites the previous one, so
    /// each SetCharArray must follow its own conversion.
    /// </summary>
    private char[] StatusChars = new char[10];

    /// <summary>
    /// Cost and stat of the level being tried in the current step, reloaded before every CheckPoint
    /// call.
    /// </summary>
    private double LvPoint;
    private int LvPointKeta;
    private double LvStatus;
    private int LvStatusKeta;

    /// <summary>
    /// True only when every one of the DataUpNum steps fitted; set false whenever the loop stops
    /// early.
    /// </summary>
    private bool MaxBuyFlg;

    private int MaeLv;
    /// <summary>
    /// Set to PayPoint only when all DataUpNum steps fitted.
    /// </summary>
    private double MaeNextPoint;
    private int MaeNextPointKeta;

    // Use this for initialization
    void Start () {
        // Both buttons stay locked until the first DataRedraw works out the row's status.
        PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
        Length = 0;
        BuyBtnLockFlg = true;
        IconBtnLockFlg = true;

        MaeLv = -1;
        MaeNextPoint = 0;
        MaeNextPointKeta = 0;
        MaxBuyFlg = false;
    }

    public void DataRedraw()
    {
        // Every accumulator is zeroed first because StatusRedraw adds into PayPoint and indexes
        // the tables with Uplv; without the reset, a second call would continue from the previous
        // totals and offsets.
        DataUpNum = 0;

        Uplv = 0;
        HavePoint = 0;
        HavePointKeta = 0;
        NowStatus = 0f;
        NowStatusKeta = 0;
        PayPoint = 0f;
        PayPointKeta = 0;
        PayStatus = 0;
        PayStatusKeta = 0;
        LvPoint = 0;
        LvPointKeta = 0;
        LvStatus = 0f;
        LvStatusKeta = 0;


        // Statuses 2, 3 and 5 hide these objects, so they are switched back on before the new
        // status is known.
        CoinIconObj.SetActive(true);
        UpLvObj.SetActive(true);
        // 最大レベルで消したボタンは、レベルが戻れば出す
        BtnImage.gameObject.SetActive(true);

        // Locked again on every redraw; further down, only statuses 0 and 5 unlock the buy button.
        BuyBtnLockFlg = true;
        IconBtnLockFlg = true;

        // StatusRedraw also writes LvNumText, ParamNumText and JyoukenText as it runs, so only the
        // remaining widgets are set below.
        int _status=StatusRedraw();

        if (_status == 4)
        {//条件を満たしていないのでオブジェクトごと消す
            // Status 4 means the row is below its unlock level, or the TUNE_TENSEI condition
            // fails, so the whole row is deactivated.
            this.gameObject.SetActive(false);
        }
        else if (_status == 5)
        {//転生ボタン

            this.gameObject.SetActive(true);

            // Status 5 shows the TUNE_TENSEI action instead of level and stat numbers.
            IconImage.sprite = IconSpritePre[1];
            BtnImage.sprite = BtnSpritePre[1];
            TitleText.text = TitleName[1];
            LvNumText.gameObject.SetActive(false);
            ParamNumText.gameObject.SetActive(false);
            CoinIconObj.SetActive(false);
            UpLvObj.SetActive(false);
            UpLvNumText.SetText("新たな始まり");
            UpParamNumText.gameObject.SetActive(false);
            ListBkGrayObj.SetActive(false);
            JyoukenBkObj.SetActive(false);
            JyoukenText.gameObject.SetActive(false);

            // Clearing the lock lets TenseiBtnOn pass its guard; IconBtnLockFlg stays true for
            // this status.
            BuyBtnLockFlg = false;
        }
        else
        {

            this.gameObject.SetActive(true);
            LvNumText.gameObject.SetActive(true);

            if (_status == 3)
            {//表示アップグレードの為の機能がもう上がりません

                // Status 3 means there is no further level. The button and cost widgets are
                // hidden, and the icon stays locked.
                IconImage.sprite = IconSpritePre[1];
                BtnImage.sprite = BtnSpritePre[1];
                BtnImage.gameObject.SetActive(false);
                TitleText.text = TitleName[1];
                ListBkGrayObj.SetActive(false);
                ParamNumText.gameObject.SetActive(true);

                LvNumText.SetText("最大");

                UseMoneyText.gameObject.SetActive(false);
                UpLvNumText.gameObject.SetActive(false);
                UpParamNumText.gameObject.SetActive(false);
                
                JyoukenText.gameObject.SetActive(false);
                JyoukenBkObj.SetActive(false);

                CoinIconObj.SetActive(false);
            }
            else
            {


                //iconは押せるようにする
                IconBtnLockFlg = false;            

                // Shared by statuses 0, 1 and 2: the row shows its level and current stat.
                IconImage.sprite = IconSpritePre[1];
                TitleText.text = TitleName[1];
                ListBkGrayObj.SetActive(false);
                ParamNumText.gameObject.SetActive(true);

                if (_status == 2)
                {//条件を満たしていない状態

                    // Status 2 means a part-level condition blocks the next level; JyoukenText
                    // already holds the message that StatusRedraw built.
                    BtnImage.sprite = BtnSpritePre[0];
                    UseMoneyText.gameObject.SetActive(false);
                    UpLvNumText.gameObject.SetActive(false);
                    UpParamNumText.gameObject.SetActive(false);

                    JyoukenText.gameObject.SetActive(true);
                    JyoukenBkObj.SetActive(true);

                    CoinIconObj.SetActive(false);
                    UpLvObj.SetActive(false);

                }
                else
                {
                    // Statuses 0 and 1 show the accumulated cost, level count and gain. For status
                    // 1, Uplv is 1 and PayPoint is the first level's cost, because the first step
                    // is always accumulated even when money is short.
                    UseMoneyText.gameObject.SetActive(true);

                    // KetaView takes the pair by ref, so the PayPoint and PayPointKeta that
                    // BuyBtnOn later sends are the values left by this call.
                    MainMSc.KetaView(ref PayPoint,ref PayPointKeta,true);
                    MainMSc.ToCharsNonAllocDouble(PayPoint, PayPointKeta, ref StatusChars, ref Length,0,0);
                    UseMoneyText.SetCharArray(StatusChars,0, Length + 1);

                    UpLvNumText.gameObject.SetActive(true);

                    //+Lv
                    MainMSc.ToCharsNonAllocInt(Uplv, ref StatusChars, ref Length, 1,0);
                    UpLvNumText.SetCharArray(StatusChars, 0, Length + 1);
                    
                    UpParamNumText.gameObject.SetActive(true);
                    
                    // PayStatus is likewise changed in place before it is converted.
                    MainMSc.KetaView(ref PayStatus, ref PayStatusKeta, false);
                    MainMSc.ToCharsNonAllocDouble(PayStatus, PayStatusKeta, ref StatusChars, ref Length,1,0);
                    UpParamNumText.SetCharArray(StatusChars, 0, Length + 1);

                    JyoukenText.gameObject.SetActive(false);
                    JyoukenBkObj.SetActive(false);

                    if (_status == 1)
                    {//お金が足りていない状態(buyのみ)

                        // The buy button keeps its lock here, so a tap on it does nothing.
                        BtnImage.sprite = BtnSpritePre[0];
                    }
                    else
                    {

                        // Status 0 means at least the first level fits within the money.
                        BuyBtnLockFlg = false;

                        BtnImage.sprite = BtnSpritePre[1];
                    }
                    IconBtnLockFlg = false;
                }
            }
        }
    }

    //ステータスの再描画の実処理
    int StatusRedraw()
    {
        // Return codes: 1 when the first level is unaffordable, 2 when a part condition locks it,
        // 3 when there is no next level, 4 to hide the row, 5 when TUNE_TENSEI is available, and 0
        // when the loop ends without another code. Along the way the method fills LvNumText and
        // ParamNumText and leaves Uplv, PayPoint and PayStatus for DataRedraw.
        int _rt = 0;

        // Covers a call that arrives here before Start has assigned the singleton.
        if (PDataMSc == null)
        {
            PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
        }

        // Money is read fresh on each redraw, then consumed step by step in CheckPoint.
        HavePoint = PDataMSc.GameData.NowMoney;
        HavePointKeta = PDataMSc.GameData.NowMoneyKeta;

        // Relies on enum order: every type up to TUNE_MISSION uses the car setting, and the rest
        // use the shop setting.
        if (DataType <= EN_POWERUP_DATA_TYPE.TUNE_MISSION)
        {
            if (PDataMSc.GameData.MyCarUpNum == EN_PowerUpNumMode.PowerUpNum1)
            {
                DataUpNum = 1;
            }
            else if (PDataMSc.GameData.MyCarUpNum == EN_PowerUpNumMode.PowerUpNum10)
            {
                DataUpNum = 10;
            }
            else if (PDataMSc.GameData.MyCarUpNum == EN_PowerUpNumMode.PowerUpNum100)
            {
                DataUpNum = 100;
            }
            else
            {
                // Any mode other than the three listed tries up to 10000 levels, stopping earlier
                // at money, the table end or a lock.
                DataUpNum = 10000;
            }
        }
        else
        {
            if (PDataMSc.GameData.CarShopUpNum == EN_PowerUpNumMode.PowerUpNum1)
            {
                DataUpNum = 1;
            }
            else if (PDataMSc.GameData.CarShopUpNum == EN_PowerUpNumMode.PowerUpNum10)
            {
                DataUpNum = 10;
            }
            else if (PDataMSc.GameData.CarShopUpNum == EN_PowerUpNumMode.PowerUpNum100)
            {
                DataUpNum = 100;
            }
            else
            {
                DataUpNum = 10000;
            }
        }

        if (DataType == EN_POWERUP_DATA_TYPE.TUNE_POWER)
        {
            // Stored levels are zero-based table indexes; the level shown is one more.
            MainMSc.ToCharsNonAllocInt(PDataMSc.GameData.PowerLv + 1, ref StatusChars, ref Length,0,0);
            LvNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowLv = PDataMSc.GameData.PowerLv + 1;
            // Current power is the table value times the two NPC skill rates, the part skill rate
            // and the license rate. The license also adds to the Keta value.
            NowStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv].Power;
            NowStatus *= PDataMSc.NpcSkillPlayerSpeedBai;   //ＮＰＣスキル
            NowStatus *= PDataMSc.NpcSkillAllSpeedBai;      //ＮＰＣスキル（レース全体に関わるもの）
            NowStatus *= PDataMSc.PartsSkillPlayerPow;      //部品スキル
            NowStatus *= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePower; //ライセンスの速度倍率
            NowStatusKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv].PowerKeta;
            NowStatusKeta += PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePowerKeta;   //ライセンスによって、スピードの桁数も変わる

            // KetaView changes NowStatus in place, and that changed pair is what CheckPoint later
            // aligns LvStatus against.
            MainMSc.KetaView(ref NowStatus, ref NowStatusKeta, false);

            MainMSc.ToCharsNonAllocDouble(NowStatus, NowStatusKeta, ref StatusChars, ref Length, 0,0);
            ParamNumText.SetCharArray(StatusChars, 0, Length + 1);

            // Tries up to DataUpNum levels. The first pass decides codes 3, 2 and 1; later passes
            // only stop the accumulation and return 0.
            for (int _lv = PDataMSc.GameData.PowerLv; _lv < PDataMSc.GameData.PowerLv + DataUpNum; _lv++)
            {
                if (_lv == PDataMSc.GameData.PowerLv)
                {
                    // A cost of -1 in the next entry marks the end of the table for this stat.
                    if (PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv + 1].PowerPoint == -1)
                    {//数値がマイナスなら不可

                        return 3;
                    }
                    else
                    {
                        // Power cannot pass PowerLvLock. For example, with PowerLvLock 50, stored
                        // PowerLv 49 (shown as 50) is already blocked.
                        if (PDataMSc.GameData.PowerLvLock <= PDataMSc.GameData.PowerLv + 1)
                        {
                            // Searches only the first 100 lock entries for the first one whose
                            // PLockLevel is at or above the current PowerLv, and builds the
                            // message from its part number and required part level.
                            for(int i=0;i<100;i++)
                            {
                                if(PDataMSc.GameData.PowerLv <= PDataMSc.ExCarStatusLockData.param[i].PLockLevel)
                                {
                                    if(PDataMSc.ExCarStatusLockData.param[i].PPartsNum==0)
                                    {
                                        JyoukenText.text = "エンジンレベル\n" + PDataMSc.ExCarStatusLockData.param[i].PPartsLv + "で開放";
                                    }
                                    else if (PDataMSc.ExCarStatusLockData.param[i].PPartsNum == 1)
                                    {
                                        JyoukenText.text = "ECUレベル\n" + PDataMSc.ExCarStatusLockData.param[i].PPartsLv + "で開放";
                                    }
                                    else if (PDataMSc.ExCarStatusLockData.param[i].PPartsNum == 2)
                                    {
                                        JyoukenText.text = "ターボチャージャーレベル\n" + PDataMSc.ExCarStatusLockData.param[i].PPartsLv + "で開放";
                                    }

                                    return 2;
                                }
                            }
                        }
                        else
                        {

                            // Next level's cost and stat, with the same multipliers as NowStatus,
                            // so the gain compares like with like.
                            LvPoint = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv + 1].PowerPoint;
                            LvPointKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv + 1].PowerPointKeta;
                            LvStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv + 1].Power;
                            LvStatus *= PDataMSc.NpcSkillPlayerSpeedBai;  //NPCスキル
                            LvStatus *= PDataMSc.NpcSkillAllSpeedBai;   //NPCスキル（レース全体に関わるもの）
                            LvStatus *= PDataMSc.PartsSkillPlayerPow;    //部品スキル

                            LvStatus *= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePower; //ライセンスの速度倍率
                            LvStatusKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv + 1].PowerKeta;
                            LvStatusKeta += PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePowerKeta;   //ライセンスによって、スピードの桁数も変わる

                            // With lv1flg true, this level is accumulated even if it is
                            // unaffordable, so status 1 can still show its cost.
                            _rt = CheckPoint(true);

                            if (_rt == 1)
                            {
                                MaxBuyFlg = false;
                                return 1;
                            }

                        }
                    }
                }
                else
                {
                    // Later steps stop at the table end or at PowerLvLock, so one purchase never
                    // crosses a lock. The levels accumulated so far are kept, and 0 is returned.
                    if (PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv + Uplv + 1].PowerPoint == -1 || PDataMSc.GameData.PowerLvLock <= PDataMSc.GameData.PowerLv + Uplv + 1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }

                    // Uplv already counts the accumulated levels, so this reads the entry one past
                    // the last accumulated level.
                    LvPoint = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv + Uplv + 1].PowerPoint;
                    LvPointKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv + Uplv + 1].PowerPointKeta;
                    LvStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv + Uplv + 1].Power;
                    LvStatus *= PDataMSc.NpcSkillPlayerSpeedBai;  //NPCスキル
                    LvStatus *= PDataMSc.NpcSkillAllSpeedBai;
                    LvStatus *= PDataMSc.PartsSkillPlayerPow;    //部品スキル

                    LvStatus *= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePower; //ライセンスの速度倍率
                    LvStatusKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv + Uplv + 1].PowerKeta;
                    LvStatusKeta += PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePowerKeta;   //ライセンスによって、スピードの桁数も変わる

                    // An unaffordable later level is not accumulated. For example, with money 100
                    // and costs 30, 40 and 50 at equal Keta, the steps leave 70 and 30, and the
                    // third would leave -20, so Uplv ends at 2 and PayPoint at 70.
                    _rt = CheckPoint(false);

                    if (_rt == 1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }
                }
            }

            // Reached only when all DataUpNum levels fitted.
            MaxBuyFlg = true;
            //一つ前のポイントを代入
            MaeNextPoint = PayPoint;
            MaeNextPointKeta = PayPointKeta;
            return 0;
        }
        else if (DataType == EN_POWERUP_DATA_TYPE.TUNE_ENGINE)
        {

            // The engine row stays hidden until the shown power level reaches lock entry 0's
            // PLockLevel; ECU and turbo use entries 1 and 2.
            if (PDataMSc.GameData.PowerLv + 1 < PDataMSc.ExCarStatusLockData.param[0].PLockLevel)
            {
                return 4;
            }

            MainMSc.ToCharsNonAllocInt(PDataMSc.GameData.EngineLv + 1, ref StatusChars, ref Length,0,0);
            LvNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowLv = PDataMSc.GameData.EngineLv + 1;

            // Part rows show their rate from the current entry with Keta 0 and no skill or license
            // multipliers.
            MainMSc.ToCharsNonAllocDouble(PDataMSc.ExCarStatusData.param[PDataMSc.GameData.EngineLv].PPartsBai1, 0, ref StatusChars, ref Length,2,0);
            ParamNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.EngineLv].PPartsBai1;
            NowStatusKeta = 0;

            for (int _lv = PDataMSc.GameData.EngineLv; _lv < PDataMSc.GameData.EngineLv + DataUpNum; _lv++)
            {
                // Unlike the power row, the next entry is read before the first-pass check, and
                // part rows have no lock check of their own.
                LvPoint = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.EngineLv + Uplv + 1].PPartsPoint1;
                LvPointKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.EngineLv + Uplv + 1].PPartsPoint1Keta;
                LvStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.EngineLv + Uplv + 1].PPartsBai1;
                LvStatusKeta = 0;

                if (_lv == PDataMSc.GameData.EngineLv)
                {
                    // The same -1 end marker as the power row gives code 3 on the first pass and
                    // code 0 on later passes.
                    if (LvPoint == -1)
                    {

                        return 3;
                    }
                    else
                    {
                        // CheckPointBai runs the same steps as CheckPoint.
                        _rt = CheckPointBai(true);

                        if (_rt == 1)
                        {
                            MaxBuyFlg = false;
                            return 1;
                        }
                    }
                }
                else
                {
                    
                    if (LvPoint == -1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }

                    _rt = CheckPointBai(false);

                    if (_rt == 1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }
                }
            }

            MaxBuyFlg = true;
            //一つ前のポイントを代入
            MaeNextPoint = PayPoint;
            MaeNextPointKeta = PayPointKeta;
            return 0;
        }
        else if (DataType == EN_POWERUP_DATA_TYPE.TUNE_ECU)
        {
            // Same flow as the engine row, using EcuLv and the second P part columns.
            if (PDataMSc.GameData.PowerLv + 1 < PDataMSc.ExCarStatusLockData.param[1].PLockLevel)
            {
                return 4;
            }

            MainMSc.ToCharsNonAllocInt(PDataMSc.GameData.EcuLv + 1, ref StatusChars, ref Length,0,0);
            LvNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowLv = PDataMSc.GameData.EcuLv + 1;

            MainMSc.ToCharsNonAllocDouble(PDataMSc.ExCarStatusData.param[PDataMSc.GameData.EcuLv].PPartsBai2, 0, ref StatusChars, ref Length,2,0);
            ParamNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.EcuLv].PPartsBai2;
            NowStatusKeta = 0;

            for (int _lv = PDataMSc.GameData.EcuLv; _lv < PDataMSc.GameData.EcuLv + DataUpNum; _lv++)
            {
                LvPoint = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.EcuLv + Uplv + 1].PPartsPoint2;
                LvPointKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.EcuLv + Uplv + 1].PPartsPoint2Keta;
                LvStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.EcuLv + Uplv + 1].PPartsBai2;
                LvStatusKeta = 0;

                if (_lv == PDataMSc.GameData.EcuLv)
                {
                    if (LvPoint == -1)
                    {

                        return 3;
                    }
                    else
                    {
                        _rt = CheckPointBai(true);

                        if (_rt == 1)
                        {
                            MaxBuyFlg = false;
                            return 1;
                        }
                    }
                }
                else
                {
                    if (LvPoint == -1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }
                    _rt = CheckPointBai(false);

                    if (_rt == 1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }
                }
            }
            MaxBuyFlg = true;
            //一つ前のポイントを代入
            MaeNextPoint = PayPoint;
            MaeNextPointKeta = PayPointKeta;
            return 0;
        }
        else if (DataType == EN_POWERUP_DATA_TYPE.TUNE_TURBO)
        {

            // Same flow as the engine row, using TurboLv and the third P part columns.
            if (PDataMSc.GameData.PowerLv + 1 < PDataMSc.ExCarStatusLockData.param[2].PLockLevel)
            {
                return 4;
            }

            MainMSc.ToCharsNonAllocInt(PDataMSc.GameData.TurboLv + 1, ref StatusChars, ref Length,0,0);
            LvNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowLv = PDataMSc.GameData.TurboLv + 1;

            MainMSc.ToCharsNonAllocDouble(PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TurboLv].PPartsBai3, 0, ref StatusChars, ref Length,2,0);
            ParamNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TurboLv].PPartsBai3;
            NowStatusKeta = 0;

            for (int _lv = PDataMSc.GameData.TurboLv; _lv < PDataMSc.GameData.TurboLv + DataUpNum; _lv++)
            {
                LvPoint = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TurboLv + Uplv + 1].PPartsPoint3;
                LvPointKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TurboLv + Uplv + 1].PPartsPoint3Keta;
                LvStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TurboLv + Uplv + 1].PPartsBai3;
                LvStatusKeta = 0;

                if (_lv == PDataMSc.GameData.TurboLv)
                {
                    if (LvPoint == -1)
                    {

                        return 3;
                    }
                    else
                    {
                        _rt = CheckPointBai(true);

                        if (_rt == 1)
                        {
                            MaxBuyFlg = false;
                            return 1;
                        }
                    }
                }
                else
                {
                    if (LvPoint == -1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }
                    _rt = CheckPointBai(false);

                    if (_rt == 1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }
                }
            }
            MaxBuyFlg = true;
            //一つ前のポイントを代入
            MaeNextPoint = PayPoint;
            MaeNextPointKeta = PayPointKeta;
            return 0;
        }
        else if (DataType == EN_POWERUP_DATA_TYPE.TUNE_TORQ)
        {

            // Same flow as the power row, using TorqueLv, TorqLvLock, the torque skill rates and
            // the T lock columns. The license rate applied is still LicensePower.
            MainMSc.ToCharsNonAllocInt(PDataMSc.GameData.TorqueLv + 1, ref StatusChars, ref Length,0,0);
            LvNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowLv = PDataMSc.GameData.TorqueLv + 1;
            NowStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv].Torque;
            NowStatus *= PDataMSc.NpcSkillPlayerTorqBai;    //ＮＰＣスキル
            NowStatus *= PDataMSc.PartsSkillPlayerTorq;      //部品スキル

            NowStatus *= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePower; //ライセンスの速度倍率
            NowStatusKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv].TorqueKeta;
            NowStatusKeta += PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePowerKeta;   //ライセンスによって、スピードの桁数も変わる

            MainMSc.KetaView(ref NowStatus, ref NowStatusKeta,false);

            MainMSc.ToCharsNonAllocDouble(NowStatus, NowStatusKeta, ref StatusChars, ref Length,0,0);
            ParamNumText.SetCharArray(StatusChars, 0, Length + 1);

            for (int _lv = PDataMSc.GameData.TorqueLv; _lv < PDataMSc.GameData.TorqueLv + DataUpNum; _lv++)
            {
                if (_lv == PDataMSc.GameData.TorqueLv)
                {
                    if (PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv + 1].TorquePoint == -1)
                    {
                        return 3;
                    }
                    else
                    {
                        // Torque is capped by TorqLvLock in the same way that PowerLvLock caps
                        // power.
                        if (PDataMSc.GameData.TorqLvLock <= PDataMSc.GameData.TorqueLv + 1)
                        {
                            for (int i = 0; i < 100; i++)
                            {
                                if (PDataMSc.GameData.TorqueLv <= PDataMSc.ExCarStatusLockData.param[i].TLockLevel)
                                {
                                    if (PDataMSc.ExCarStatusLockData.param[i].TPartsNum == 0)
                                    {
                                        JyoukenText.text = "エキゾーストレベル\n" + PDataMSc.ExCarStatusLockData.param[i].TPartsLv + "で開放";
                                    }
                                    else if (PDataMSc.ExCarStatusLockData.param[i].TPartsNum == 1)
                                    {
                                        JyoukenText.text = "スーパーチャージャーレベル\n" + PDataMSc.ExCarStatusLockData.param[i].TPartsLv + "で開放";
                                    }
                                    else if (PDataMSc.ExCarStatusLockData.param[i].TPartsNum == 2)
                                    {
                                        JyoukenText.text = "トランスミッションレベル\n" + PDataMSc.ExCarStatusLockData.param[i].TPartsLv + "で開放";
                                    }

                                    return 2;
                                }
                            }
                        }
                        else
                        {

                            LvPoint = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv + 1].TorquePoint;
                            LvPointKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv + 1].TorquePointKeta;
                            LvStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv + 1].Torque;

                            LvStatus *= PDataMSc.NpcSkillPlayerTorqBai;  //NPCスキル
                            LvStatus *= PDataMSc.PartsSkillPlayerTorq;    //部品スキル


                            LvStatus *= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePower; //ライセンスの速度倍率
                            LvStatusKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv + 1].TorqueKeta;
                            LvStatusKeta += PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePowerKeta;   //ライセンスによって、スピードの桁数も変わる


                            _rt = CheckPoint(true);

                            if (_rt == 1)
                            {
                                MaxBuyFlg = false;
                                return 1;
                            }
                        }
                    }
                }
                else
                {
                    // As with power, a later step stops at the table end or at TorqLvLock, keeping
                    // the levels already accumulated.
                    if (PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv + Uplv + 1].TorquePoint == -1 || PDataMSc.GameData.TorqLvLock <= PDataMSc.GameData.TorqueLv + Uplv + 1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }

                    LvPoint = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv + Uplv + 1].TorquePoint;
                    LvPointKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv + Uplv + 1].TorquePointKeta;
                    LvStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv + Uplv + 1].Torque;

                    LvStatus *= PDataMSc.NpcSkillPlayerTorqBai;  //NPCスキル
                    LvStatus *= PDataMSc.PartsSkillPlayerTorq;    //部品スキル

                    LvStatus *= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePower; //ライセンスの速度倍率
                    LvStatusKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv + Uplv + 1].TorqueKeta;
                    LvStatusKeta += PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePowerKeta;   //ライセンスによって、スピードの桁数も変わる

                    _rt = CheckPoint(false);

                    if (_rt == 1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }
                }
            }

            MaxBuyFlg = true;
            //一つ前のポイントを代入
            MaeNextPoint = PayPoint;
            MaeNextPointKeta = PayPointKeta;
            return 0;
        }
        else if (DataType == EN_POWERUP_DATA_TYPE.TUNE_EXTHOST)
        {

            // The exhaust row stays hidden until the shown torque level reaches lock entry 0's
            // TLockLevel.
            if (PDataMSc.GameData.TorqueLv + 1 < PDataMSc.ExCarStatusLockData.param[0].TLockLevel)
            {
                return 4;
            }

            MainMSc.ToCharsNonAllocInt(PDataMSc.GameData.ExhaustLv + 1, ref StatusChars, ref Length,0,0);
            LvNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowLv = PDataMSc.GameData.ExhaustLv + 1;

            MainMSc.ToCharsNonAllocDouble(PDataMSc.ExCarStatusData.param[PDataMSc.GameData.ExhaustLv].TPartsBai1, 0, ref StatusChars, ref Length,2,0);
            ParamNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.ExhaustLv].TPartsBai1;
            NowStatusKeta = 0;

            for (int _lv = PDataMSc.GameData.ExhaustLv; _lv < PDataMSc.GameData.ExhaustLv + DataUpNum; _lv++)
            {
                LvPoint = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.ExhaustLv + Uplv + 1].TPartsPoint1;
                LvPointKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.ExhaustLv + Uplv + 1].TPartsPoint1Keta;
                LvStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.ExhaustLv + Uplv + 1].TPartsBai1;
                LvStatusKeta = 0;

                if (_lv == PDataMSc.GameData.ExhaustLv)
                {
                    if (LvPoint == -1)
                    {

                        return 3;
                    }
                    else
                    {
                        _rt = CheckPointBai(true);

                        if (_rt == 1)
                        {
                            MaxBuyFlg = false;
                            return 1;
                        }
                    }
                }
                else
                {
                    if (LvPoint == -1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }
                    _rt = CheckPointBai(false);

                    if (_rt == 1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }
                }
            }
            MaxBuyFlg = true;
            //一つ前のポイントを代入
            MaeNextPoint = PayPoint;
            MaeNextPointKeta = PayPointKeta;
            return 0;
        }
        else if (DataType == EN_POWERUP_DATA_TYPE.TUNE_SUPERCHARGER)
        {

            // Reads GearBoxLv and the second T part columns; the row stays hidden until the shown
            // torque level reaches lock entry 1's TLockLevel.
            if (PDataMSc.GameData.TorqueLv + 1 < PDataMSc.ExCarStatusLockData.param[1].TLockLevel)
            {
                return 4;
            }

            MainMSc.ToCharsNonAllocInt(PDataMSc.GameData.GearBoxLv + 1, ref StatusChars, ref Length,0,0);
            LvNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowLv = PDataMSc.GameData.GearBoxLv + 1;

            MainMSc.ToCharsNonAllocDouble(PDataMSc.ExCarStatusData.param[PDataMSc.GameData.GearBoxLv].TPartsBai2, 0, ref StatusChars, ref Length,2,0);
            ParamNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.GearBoxLv].TPartsBai2;
            NowStatusKeta = 0;

            for (int _lv = PDataMSc.GameData.GearBoxLv; _lv < PDataMSc.GameData.GearBoxLv + DataUpNum; _lv++)
            {
                LvPoint = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.GearBoxLv + Uplv + 1].TPartsPoint2;
                LvPointKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.GearBoxLv + Uplv + 1].TPartsPoint2Keta;
                LvStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.GearBoxLv + Uplv + 1].TPartsBai2;
                LvStatusKeta = 0;

                if (_lv == PDataMSc.GameData.GearBoxLv)
                {
                    if (LvPoint == -1)
                    {

                        return 3;
                    }
                    else
                    {
                        _rt = CheckPointBai(true);

                        if (_rt == 1)
                        {
                            MaxBuyFlg = false;
                            return 1;
                        }
                    }
                }
                else
                {
                    if (LvPoint == -1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }
                    _rt = CheckPointBai(false);

                    if (_rt == 1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }
                }
            }
            MaxBuyFlg = true;
            //一つ前のポイントを代入
            MaeNextPoint = PayPoint;
            MaeNextPointKeta = PayPointKeta;
            return 0;
        }
        else if (DataType == EN_POWERUP_DATA_TYPE.TUNE_MISSION)
        {
            // Reads TransmissionLv and the third T part columns; the row stays hidden until the
            // shown torque level reaches lock entry 2's TLockLevel.
            if (PDataMSc.GameData.TorqueLv + 1 < PDataMSc.ExCarStatusLockData.param[2].TLockLevel)
            {
                return 4;
            }

            MainMSc.ToCharsNonAllocInt(PDataMSc.GameData.TransmissionLv + 1, ref StatusChars, ref Length,0,0);
            LvNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowLv = PDataMSc.GameData.TransmissionLv + 1;

            MainMSc.ToCharsNonAllocDouble(PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TransmissionLv].TPartsBai3, 0, ref StatusChars, ref Length,2,0);
            ParamNumText.SetCharArray(StatusChars, 0, Length + 1);
            NowStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TransmissionLv].TPartsBai3;
            NowStatusKeta = 0;

            for (int _lv = PDataMSc.GameData.TransmissionLv; _lv < PDataMSc.GameData.TransmissionLv + DataUpNum; _lv++)
            {
                LvPoint = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TransmissionLv + Uplv + 1].TPartsPoint3;
                LvPointKeta = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TransmissionLv + Uplv + 1].TPartsPoint3Keta;
                LvStatus = PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TransmissionLv + Uplv + 1].TPartsBai3;
                LvStatusKeta = 0;

                if (_lv == PDataMSc.GameData.TransmissionLv)
                {
                    if (LvPoint == -1)
                    {

                        return 3;
                    }
                    else
                    {
                        _rt = CheckPointBai(true);

                        if (_rt == 1)
                        {
                            MaxBuyFlg = false;
                            return 1;
                        }
                    }
                }
                else
                {
                    if (LvPoint == -1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }

                    _rt = CheckPointBai(false);

                    if (_rt == 1)
                    {
                        MaxBuyFlg = false;
                        return 0;
                    }
                }
            }
            MaxBuyFlg = true;
            //一つ前のポイントを代入
            MaeNextPoint = PayPoint;
            MaeNextPointKeta = PayPointKeta;
            return 0;
        }
        else if (DataType == EN_POWERUP_DATA_TYPE.TUNE_TENSEI)
        {

            // Available only when both stored power and torque levels are at least 499 and the
            // TenseiPoint for the player's rank is positive; otherwise the row is hidden.
            if (PDataMSc.GameData.PowerLv >= 499 && PDataMSc.GameData.TorqueLv >= 499 && PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].TenseiPoint>0)
                {
                    return 5;
                }
                else
                {

                    return 4;
                }
                
        }

        // Reached only when DataType matches none of the branches, in which case _rt is still 0.
        return _rt;
    }

    /// <summary>
    /// Tries to add the level held in LvPoint and LvStatus to the purchase. Its cost is taken from
    /// the running HavePoint after KetaAwase aligns the two pairs, and the level is counted when
    /// money stays non-negative or when lv1flg is set. Returns 1 whenever money went negative, even
    /// if lv1flg forced the level in, so the caller stops.
    /// </summary>
    private int CheckPoint(bool lv1flg)
    {
        int _rt = 0;//0:通過可能   1:お金不足通過不可能

        // Copies, so that aligning against HavePoint leaves LvPoint and LvPointKeta unchanged for
        // the PayPoint alignment below.
        double _nowPoint = LvPoint;
        int _nowPointKeta = LvPointKeta;
        int _ketaflg = 0;

        //①まずは桁数を合わせる
        MainMSc.KetaAwase(ref HavePoint, ref HavePointKeta, ref _nowPoint, ref _nowPointKeta, ref _ketaflg);

        // HavePoint keeps falling across steps, so each check is against the money left after the
        // earlier levels.
        HavePoint -= _nowPoint;

        if (HavePoint >= 0 || lv1flg)
        {//②合わせた状態でレベル１を確認する時点でポイントが0未満だと買えない
            // Incrementing here moves the caller's table index forward by one for its next step.
            Uplv++;
            MainMSc.KetaAwase(ref PayPoint, ref PayPointKeta, ref LvPoint, ref LvPointKeta, ref _ketaflg);
            PayPoint += LvPoint;
            MainMSc.KetaAwase(ref NowStatus, ref NowStatusKeta, ref LvStatus, ref LvStatusKeta, ref _ketaflg);
            // A difference, not a sum. NowStatus is fixed for the redraw, so with NowStatus 120
            // and the third level's stat 150, the gain is 30.
            PayStatus = LvStatus - NowStatus;
            PayStatusKeta = LvStatusKeta;
        }

        // Once HavePoint is negative it stays negative for this redraw, and every caller returns
        // on this result.
        if (HavePoint < 0)
        {
            _rt = 1;
        }

        return _rt;
    }

    /// <summary>
    /// Runs the same steps as CheckPoint; it is used by the six part rows.
    /// </summary>
    private int CheckPointBai(bool lv1flg)
    {
        int _rt = 0;//0:通過可能   1:お金不足通過不可能

        double _nowPoint = LvPoint;
        int _nowPointKeta = LvPointKeta;
        int _ketaflg = 0;

        //①まずは桁数を合わせる
        MainMSc.KetaAwase(ref HavePoint, ref HavePointKeta, ref _nowPoint, ref _nowPointKeta, ref _ketaflg);

        HavePoint -= _nowPoint;

        if (HavePoint >= 0 || lv1flg)
        {//②合わせた状態でレベル１を確認する時点でポイントが0未満だと買えない
            Uplv++;
            MainMSc.KetaAwase(ref PayPoint, ref PayPointKeta, ref LvPoint, ref LvPointKeta, ref _ketaflg);
            PayPoint += LvPoint;
            MainMSc.KetaAwase(ref NowStatus, ref NowStatusKeta, ref LvStatus, ref LvStatusKeta, ref _ketaflg);
            PayStatus = LvStatus - NowStatus;
            PayStatusKeta = LvStatusKeta;
        }

        if (HavePoint < 0)
        {
            _rt = 1;
        }

        return _rt;
    }

    /// <summary>
    /// Handles a tap on the buy button. It ignores the tap while this row is locked or
    /// MainMSc.TapNGFlg is set. Otherwise it plays the sound, restarts the level-up effect, sets
    /// TapNGFlg, locks this row, greys the button, moves the lock levels for the new part level,
    /// and passes Uplv and the PayPoint pair to LvUpBuy. These values come from the last
    /// DataRedraw, so a redraw must follow any change to money or levels before the next tap.
    /// </summary>
    public void BuyBtnOn()
    {
        if (BuyBtnLockFlg || MainMSc.TapNGFlg)
        {
            return;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_UPGRADE, false);

        if(LvUpAnimationObj!=null)
        {
            // Deactivating first makes the activation take effect even if the effect object is
            // still active from an earlier tap.
            LvUpAnimationObj.SetActive(false);
            LvUpAnimationObj.SetActive(true);
        }

        // TapNGFlg lives on MainMSc, so it also blocks any other handler that checks it there, not
        // just this row.
        MainMSc.TapNGFlg = true;
        IconBtnLockFlg = true;
        BuyBtnLockFlg = true;

        BtnImage.sprite = BtnSpritePre[0];


        // Uses NowLv + Uplv, the level this purchase reaches, to decide whether a lock level
        // moves.
        CheckLockLv();
        MainMSc.LvUpBuy(DataType,Uplv, PayPoint, PayPointKeta);

    }

    /// <summary>
    /// Handles a tap on the TUNE_TENSEI button. It applies the same guard and locks as BuyBtnOn,
    /// then hands this row to TenseiPopupDraw instead of buying. The row stays locked until the
    /// next DataRedraw.
    /// </summary>
    public void TenseiBtnOn()
    {


        Debug.Log("TenseiBtnOn: ");
        Debug.Log("BuyBtnLockFlg = " + BuyBtnLockFlg);
        Debug.Log("TapNGFlg = " + MainMSc.TapNGFlg);

        if (BuyBtnLockFlg || MainMSc.TapNGFlg)
        {
            return;
        }

        MainMSc.TapNGFlg = true;
        IconBtnLockFlg = true;
        BuyBtnLockFlg = true;


        MainMSc.TenseiPopupDraw(this);
        
    }

    /// <summary>
    /// Raises PowerLvLock or TorqLvLock when the part bought through this row reaches the part
    /// level that a lock entry asks for. Power-side parts (TUNE_ENGINE, TUNE_ECU, TUNE_TURBO) look
    /// only at the first matching entry whose PLockLevel is at or above PowerLvLock. Torque-side
    /// parts keep scanning and may raise TorqLvLock several times in one call. For TUNE_POWER,
    /// TUNE_TORQ and TUNE_TENSEI, no branch matches and nothing changes.
    /// </summary>
    private void CheckLockLv()
    {
        // Level shown after the purchase. For example, stored EngineLv 9 shows as 10, and buying 5
        // levels gives 15.
        int _nowLv = NowLv + Uplv;


        for (int i = 0; i < PDataMSc.ExCarStatusLockData.param.Count; i++)
        {
            if ((DataType == EN_POWERUP_DATA_TYPE.TUNE_ENGINE && PDataMSc.ExCarStatusLockData.param[i].PPartsNum == 0) ||
                    (DataType == EN_POWERUP_DATA_TYPE.TUNE_ECU && PDataMSc.ExCarStatusLockData.param[i].PPartsNum == 1) ||
                    (DataType == EN_POWERUP_DATA_TYPE.TUNE_TURBO && PDataMSc.ExCarStatusLockData.param[i].PPartsNum == 2))
            {
                if (PDataMSc.GameData.PowerLvLock <= PDataMSc.ExCarStatusLockData.param[i].PLockLevel)
                {
                    // For example, with this entry's PPartsLv at 15 and the next entry's
                    // PLockLevel at 100, reaching engine level 15 sets PowerLvLock to 99.
                    if (PDataMSc.ExCarStatusLockData.param[i].PPartsLv <= _nowLv)
                    {
                        PDataMSc.GameData.PowerLvLock = PDataMSc.ExCarStatusLockData.param[i + 1].PLockLevel - 1;
                    }

                    // Stops at the first entry for this part at or above the current lock, whether
                    // or not its part level was met.
                    break;
                }
            }
            else if ((DataType == EN_POWERUP_DATA_TYPE.TUNE_EXTHOST && PDataMSc.ExCarStatusLockData.param[i].TPartsNum == 0) ||
                    (DataType == EN_POWERUP_DATA_TYPE.TUNE_SUPERCHARGER && PDataMSc.ExCarStatusLockData.param[i].TPartsNum == 1) ||
                    (DataType == EN_POWERUP_DATA_TYPE.TUNE_MISSION && PDataMSc.ExCarStatusLockData.param[i].TPartsNum == 2))
            {
                if (PDataMSc.GameData.TorqLvLock <= PDataMSc.ExCarStatusLockData.param[i].TLockLevel)
                {

                    if (PDataMSc.ExCarStatusLockData.param[i].TPartsLv <= _nowLv)
                    {
                        // Unlike the power side, the new lock is the next TLockLevel without
                        // subtracting one, and the loop does not break, so later entries for this
                        // part are checked against the raised lock.
                        PDataMSc.GameData.TorqLvLock = PDataMSc.ExCarStatusLockData.param[i + 1].TLockLevel;
                    }
                    else
                    {//やらなければいづれ自動的にループが終わる
                        break;
                    }
                }
            }

        }

    }
    

}
