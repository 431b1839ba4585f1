#define DEBUG_LOG

using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.IO;
using MsgPack;


public class GameDataClass
{
    //セーブ時間
    public DateTime SaveTime = DateTime.MinValue;
    //サウンドミュート
    public bool SoundMute = false;//true ON false OFF
    //レビューカウンタ
    public int ZenmenAdCt;//4～6
    public int ReviewCt;
    //チュートリアルOFFフラグ
    public bool TutorialOFFFlg = false;
    //検索結果サムネイル削除用フラグ
    public bool KoukokuSakujyoFlg = false;
    //プレイヤーランク
    public int PlayerRank = 0;
    //ライセンスタイプ
    public EN_LICENSE_TYPE PlayerLicense;
    //通過したボス数（ライセンス別）
    public int LicenseBossNum = 0;
    //ミッションクリア済みフラグ
    public List<bool> MissionClearFlg;

    //周回数
    public int LapNum = 0;
    //ボスモード
    public EN_BossMode BossMode;
    //現在保持しているお金
    public double NowMoney = 0;
    public int NowMoneyKeta = 0;
    //いままで一度も更新したことのない値
    public double TenseiPoint = 0;
    //課金石
    public int KakinStone = 0;
    //パワーレベル
    public int PowerLv = 0;
    //エンジンサウンドレベル
    public int EngineLv = 0;
    //ECU
    public int EcuLv = 0;
    //ターボ
    public int TurboLv = 0;
    //トルクレベル
    public int TorqueLv = 0;
    //マフラー
    public int ExhaustLv = 0;
    //ギア比
    public int GearBoxLv = 0;
    //変速機
    public int TransmissionLv = 0;
    //グリップレベル
    public int GripLv = 0;
    //制動機構
    public int BrakeLv = 0;
    //タイヤ
    public int TireLv = 0;
    //サスペンション
    public int SuspensionLv = 0;
    //パワーレベルLock
    public int PowerLvLock = 0;
    //トルクレベルLock
    public int TorqLvLock = 0;
    //グリップレベルLock
    public int GripLvLock = 0;
    //NPCの番号別Lv
    public int[] NpcLv;
    //パーツの番号別Lv
    public int[] PartsLv;
    public bool[] PartsNewFlg;
    //ミッションの番号別Lv
    public int[] MissionLv;
    //全走行距離
    public double TotalRunLength = 0;
    public int TotalRunLengthKeta = 0;
    //総タップ回数
    public int TotalTapNum = 0;
    //最大所持金額
    public double MaxMoney = 0;
    public int MaxMoneyKeta = 0;
    //最大獲得ショップポイント
    public double MaxShopPoint = 0;
    public int MaxShopPointKeta = 0;
    //最大パワー
    public double MaxPower;
    public int MaxPowerKeta = 0;
    //最大トルク
    public double MaxTorque;
    public int MaxTorqueKeta = 0;
    //最大走行速度
    public double MaxSpeed;
    public int MaxSpeedKeta = 0;
    //最大走行速度PtS
    public double MaxPPS;
    public int MaxPPSKeta = 0;
    //レース勝利数
    public int RaceWinNum = 0;
    //バナーボーナス獲得回数
    public int GetBuonusNum = 0;
    //動画ボーナス獲得回数
    public int DougaBuonusNum = 0;
    //天聖回数
    public int TenseiNum = 0;
    //パワーアップ
    public DateTime PurchaserPowerTime;
    public float PurchaserPowerBai;
    //タップ限定
    public DateTime PurchaserTapTime;
    public float PurchaserTapBai;
    //連続照会
    public DateTime PurchaserAutoTime;
    public float PurchaserAutoNum = 0;
    //コイン獲得ボーナスＬｖ
    public float PurchaserCoinBaiLv;
    //タップ獲得ボーナスＬｖ
    public float PurchaserTapBaiLv;

    public EN_PowerUpNumMode MyCarUpNum;
    public EN_PowerUpNumMode CarShopUpNum;
}

//NPC番号別のスキル倍率
public class NPCSkillDataClass
{
    //プレイヤー車
    public float[] PlayerMaxSpeedBai;
    public float[] PlayerTorqueBai;
    public float[] PlayerGripBai;
    public float[] PlayerTruckPointBai;
    //その車種
    public float[] ThisCarMaxSpeedBai;
    public float[] ThisCarTruckPointBai;
    //NPC車
    public float[] NPCMaxSpeedBai;
    public float[] NPCTruckPointBai;
    //すべての車
    public float[] AllCarMaxSpeedBai;
    public float[] AllCarTruckPointBai;
    //ボス戦
    public float[] BossPointBai;
    //動画
    public float[] MoviePointBai;
    public float[] MovieAutoSpeedBai;
    public float[] MovieNPCSpeedBai;
    public int[] MovieActiveTimePlus;
    //オートタップ
    public float[] PlayerAutoSpeedBai;
    //クリティカル
    public float[] CriticalTorqueBai;
    public float[] CriticalKakurituPlus;
}

//パーツ番号別のスキル
public class PartsSkillDataClass
{
    public EN_PARTS_SKILL SkillType1;
    public double SkillParam1;
    public int SkillParam1Keta;
    public EN_PARTS_SKILL SkillType2;
    public double SkillParam2;
    public int SkillParam2Keta;
}

public class PlayerDataManagerScript : SingletonMonoBehaviour<PlayerDataManagerScript>
{

    /// <summary>グローバル変数---</summary>
    //セーブデータ
    [HideInInspector]
    public GameDataClass GameData;
    [HideInInspector]
    public bool DougaOK;
    [HideInInspector]
    public bool DougaClose;
    [HideInInspector]
    public bool ZenmenKoukouFlg;
    [HideInInspector]
    public bool KoukokuWaitFlg;
    [HideInInspector]
    public int KoukokuCt;
    [HideInInspector]
    public bool MyWebDialogFlg;

    //エクセルデータ取得用
    [HideInInspector]
    public Entity_CourceData ExCourceData = null;
    [HideInInspector]
    public Entity_CarStatusData ExCarStatusData = null;
    [HideInInspector]
    public Entity_CarStatusLockData ExCarStatusLockData = null;
    [HideInInspector]
    public Entity_LicenseData ExLicenseData = null;
    [HideInInspector]
    public Entity_NPCStatusData ExNPCStatusData = null;
    [HideInInspector]
    public Entity_ShopItemData ExShopItemData = null;
    [HideInInspector]
    public Entity_MissionData ExMissionData = null;
    [SerializeField]
    public bool DebugFlg = false;

    ///-----------共通データ
    //プレイヤーデータ初期化済みフラグ
    [HideInInspector]
    public bool PlayerDataOkFlg = false;
    //プレイヤーランク
    [SerializeField]
    public int PlayerRank = 0;
    //ライセンスタイプ
    [SerializeField]
    public EN_LICENSE_TYPE Playerlicense;
    //通過した周回数
    [SerializeField]
    public int LapNum = 0;
    //ボスモード
    [SerializeField]
    public EN_BossMode BossMode;
    //レース勝利フラグ
    [HideInInspector]
    public bool RaceWinFlg = false;
    //ランクアップフラグ
    [HideInInspector]
    public bool RankUpFlg = false;
    //天聖した
    [HideInInspector]
    public bool TenseiFlg = false;

    ///---------セーブ対象データ
    //最大所持金額
    [SerializeField]
    public double MaxMoney = 0;
    [SerializeField]
    public int MaxMoneyKeta = 0;
    //現在保持しているお金
    [SerializeField]
    public double NowMoney = 0;
    [SerializeField]
    public int NowMoneyKeta = 0;
    //いままで一度も更新したことのない値
    [SerializeField]
    public double TenseiPoint = 0;
    //課金石
    [SerializeField]
    public int KakinStone = 0;
    //パワーレベル
    [SerializeField]
    public int PowerLv = 0;
    //エンジンサウンドレベル
    [SerializeField]
    public int EngineLv = 0;
    //ECU
    [SerializeField]
    public int EcuLv = 0;
    //ターボ
    [SerializeField]
    public int TurboLv = 0;
    //トルクレベル
    [SerializeField]
    public int TorqueLv = 0;
    //マフラー
    [SerializeField]
    public int ExhaustLv = 0;
    //ギア比
    [SerializeField]
    public int GearBoxLv = 0;
    //変速機
    [SerializeField]
    public int TransmissionLv = 0;
    //グリップレベル
    [SerializeField]
    public int GripLv = 0;
    //制動機構
    [SerializeField]
    public int BrakeLv = 0;
    //タイヤ
    [SerializeField]
    public int TireLv = 0;
    //サスペンション
    [SerializeField]
    public int SuspensionLv = 0;
    //NPCのLv
    [SerializeField]
    public int[] NpcLv;
    [SerializeField]
    public int[] SkilLv;


    ///---------参照用ランタイムパラメータ
    //自分車パワー
    [HideInInspector]
    public double TotalPower;
    [HideInInspector]
    public int TotalPowerKeta = 0;
    //自分車トルク
    [HideInInspector]
    public double TotalTorque;
    [HideInInspector]
    public int TotalTorqueKeta = 0;
    //自分車グリップ＝＝ブレーキ
    [HideInInspector]
    public double TotalGrip;
    [HideInInspector]
    public int TotalGripKeta = 0;
    //自分車最大速度PtS
    [HideInInspector]
    public double TotalPps;
    [HideInInspector]
    public int TotalPpsKeta = 0;

    //NPCの平均速度
    [HideInInspector]
    public float[] NPCSpeed;
    //各車種にかかるスキル
    [HideInInspector]
    public NPCSkillDataClass NpcSkillData;
    //プレイヤー車の最大速度に関わるスキル
    [HideInInspector]
    public float NpcSkillPlayerSpeedBai;
    //プレイヤー車のトルクに関わるスキル
    [HideInInspector]
    public float NpcSkillPlayerTorqBai;
    //プレイヤー車のグリップに関わるスキル
    [HideInInspector]
    public float NpcSkillPlayerGripBai;
    //プレイヤー車のトラックボーナスに関わるスキル
    [HideInInspector]
    public float NpcSkillPlayerTruckPointBai;
    [HideInInspector]
    //NPCの最大速度に関わるスキル
    public float NpcSkillNpcSpeedBai;
    //NPCのトラックボーナスに関わるスキル
    [HideInInspector]
    public float NpcSkillNpcTruckPointBai;
    //動く車の最大速度に関わるスキル
    [HideInInspector]
    public float NpcSkillAllSpeedBai;
    //コース獲得ボーナスに関わるスキル
    [HideInInspector]
    public float NpcSkillAllTruckPointBai;
    //ボス戦獲得ボーナスに関わるスキル
    [HideInInspector]
    public float NpcSkillBossPointBai;
    //動画視聴時の獲得ボーナスに関わるスキル
    [HideInInspector]
    public float NpcSkillMoviePointBai;
    //芸能人の動画視聴時に感けるスキル
    [HideInInspector]
    public float NpcSkillMovieAutoSpeedBai;
    [HideInInspector]
    public float NpcSkillMovieNpcSpeedBai;
    [HideInInspector]
    public int NpcSkillMovieActiveTimePlus;
    [HideInInspector]
    public float NpcSkillPlayerAutoSpeedBai;
    [HideInInspector]
    public float NpcSkillCriticalTorqBai;
    [HideInInspector]
    public float NpcSkillCriticalKakurituPlus;


    //スキル発現NPCの一覧
    [HideInInspector]
    public int[] ListNpcNum;
    [HideInInspector]
    public float[] ListNpcSpeed;

    //パーツボーナス計算した結果
    [HideInInspector]
    public PartsSkillDataClass[] PartsSkillData;
    [HideInInspector]
    public double PartsSkillPlayerPow;//プレイヤーのパワー倍率
    [HideInInspector]
    public double PartsSkillPlayerTorq;//プレイヤーのトルク倍率
    [HideInInspector]
    public double PartsSkillNpcSpeed;//NPC車のトルク倍率
    [HideInInspector]
    public double PartsSkillPlayerLapCoin;//プレイヤーのコース獲得コイン倍率
    [HideInInspector]
    public double PartsSkillNpcLapCoin;//NPCのコース獲得コイン倍率
    [HideInInspector]
    public double PartsSkillEventCoin;//イベント時獲得コイン倍率
    [HideInInspector]
    public double PartsSkillBuonusCoin;//バニーボーナス獲得コイン倍率
    [HideInInspector]
    public double PartsSkillCriticalKaku;//パワーアップ時クリティカル確率
    [HideInInspector]
    public double PartsSkillCriticalBai;//パワーアップ時クリティカル時の倍率
    [HideInInspector]
    public int PartsSkillEventLap;
    [HideInInspector]
    public double PartsSkillBuonusKaku;//バニーボーナス発生確率
    [HideInInspector]
    public double PartsSkillShopPoint;

    /***ボーナス情報***/
    [HideInInspector]
    public bool BuonusCourceFlg;//コース獲得ボーナスの有効フラグ
    [HideInInspector]
    public float BuonusCourcePointBai;//コース獲得ボーナスの倍率
    [HideInInspector]
    public int BuonusCourceTime;//コース獲得ボーナスの有効時間
    [HideInInspector]
    public bool BuonusAutoFlg;//オート速度アップボーナスの有効フラグ
    [HideInInspector]
    public float BuonusAutoSpeedBai;//オート速度アップボーナスの倍率
    [HideInInspector]
    public int BuonusAutoTime;//オート速度アップボーナスの有効時間
    [HideInInspector]
    public bool BuonusNpcSpeedFlg;//NPCの速度アップボーナス
    [HideInInspector]
    public float BuonusNpcSpeedBai;//NPCの速度アップボーナス
    [HideInInspector]
    public int BuonusNpcSpeedTime;//NPCの速度アップボーナスの有効時間
    [HideInInspector]
    public int BuonusPointTime;
    [HideInInspector]
    public double BuonusPoint;
    [HideInInspector]
    public int BuonusPointKeta;
    /// <summary>グローバル変数---</summary>

    //webview表示フラグ（ボーナス取得画面などのため、広告がはみ出ないように）
    [HideInInspector]
    public bool WebViewFlg;
    [HideInInspector]
    public float BuonusCt;
    [HideInInspector]
    public bool BuonusModeFlg;
    [HideInInspector]
    public bool BuonusAreaFlg;

    //初期化---
    private AesCryptography AesClass = new AesCryptography();

    void Awake()
    {
        if (this != SingletonMonoBehaviour<PlayerDataManagerScript>.Instance)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this);

        ZenmenKoukouFlg = false;
        DougaOK = false;
        DougaClose = false;
        MyWebDialogFlg = false;
        KoukokuWaitFlg = false;
        RaceWinFlg = false;
        RankUpFlg = false;

        TenseiFlg = false;

        ExCourceData = (Entity_CourceData)Resources.Load("CourceData");
        ExCarStatusData = (Entity_CarStatusData)Resources.Load("CarStatusData");
        ExCarStatusLockData = (Entity_CarStatusLockData)Resources.Load("CarStatusLockData");
        ExLicenseData = (Entity_LicenseData)Resources.Load("LicenseData");
        ExNPCStatusData = (Entity_NPCStatusData)Resources.Load("NPCStatusData");
        ExShopItemData = (Entity_ShopItemData)Resources.Load("ShopItemData");
        ExMissionData = (Entity_MissionData)Resources.Load("MissionData");


#if DEBUG_LOG
        Debug.Log("エクセル作った");
#endif


        //---
        DataLoad();

        KoukokuCt = 0;

        NPCSpeed = new float[49];
        NpcSkillData = new NPCSkillDataClass();
        NpcSkillData.PlayerMaxSpeedBai = new float[49];
        NpcSkillData.PlayerTorqueBai = new float[49];
        NpcSkillData.PlayerGripBai = new float[49];
        NpcSkillData.PlayerTruckPointBai = new float[49];
        NpcSkillData.ThisCarMaxSpeedBai = new float[49];
        NpcSkillData.ThisCarTruckPointBai = new float[49];
        NpcSkillData.NPCMaxSpeedBai = new float[49];
        NpcSkillData.NPCTruckPointBai = new float[49];
        NpcSkillData.AllCarMaxSpeedBai = new float[49];
        NpcSkillData.AllCarTruckPointBai = new float[49];
        NpcSkillData.BossPointBai = new float[49];
        NpcSkillData.MoviePointBai = new float[49];
        NpcSkillData.MovieAutoSpeedBai = new float[49];
        NpcSkillData.MovieNPCSpeedBai = new float[49];
        NpcSkillData.MovieActiveTimePlus = new int[49];
        NpcSkillData.PlayerAutoSpeedBai = new float[49];
        NpcSkillData.CriticalTorqueBai = new float[49];
        NpcSkillData.CriticalKakurituPlus = new float[49];

        for (int i = 0; i < 49; i++)
        {
            NPCSpeed[i] = 0.0f;
            NpcSkillData.PlayerMaxSpeedBai[i] = 1.0f;
            NpcSkillData.PlayerTorqueBai[i] = 1.0f;
            NpcSkillData.PlayerGripBai[i] = 1.0f;
            NpcSkillData.PlayerTruckPointBai[i] = 1.0f;
            NpcSkillData.ThisCarMaxSpeedBai[i] = 1.0f;
            NpcSkillData.ThisCarTruckPointBai[i] = 1.0f;
            NpcSkillData.NPCMaxSpeedBai[i] = 1.0f;
            NpcSkillData.NPCTruckPointBai[i] = 1.0f;
            NpcSkillData.AllCarMaxSpeedBai[i] = 1.0f;
            NpcSkillData.AllCarTruckPointBai[i] = 1.0f;
            NpcSkillData.BossPointBai[i] = 1.0f;
            NpcSkillData.MoviePointBai[i] = 1.0f;
            NpcSkillData.MovieAutoSpeedBai[i] = 1.0f;
            NpcSkillData.MovieNPCSpeedBai[i] = 1.0f;
            NpcSkillData.MovieActiveTimePlus[i] = 0;
            NpcSkillData.PlayerAutoSpeedBai[i] = 0.0f;
            NpcSkillData.CriticalTorqueBai[i] = 1.0f;
            NpcSkillData.CriticalKakurituPlus[i] = 0.0f;
        }

        NpcSkillPlayerSpeedBai = 1.0f;
        NpcSkillPlayerTorqBai = 1.0f;
        NpcSkillPlayerGripBai = 1.0f;
        NpcSkillPlayerTruckPointBai = 1.0f;
        NpcSkillNpcSpeedBai = 1.0f;
        NpcSkillNpcTruckPointBai = 1.0f;
        NpcSkillAllSpeedBai = 1.0f;
        NpcSkillAllTruckPointBai = 1.0f;
        NpcSkillBossPointBai = 1.0f;
        NpcSkillMoviePointBai = 1.0f;
        NpcSkillMovieAutoSpeedBai = 1.0f;
        NpcSkillMovieNpcSpeedBai = 1.0f;
        NpcSkillMovieActiveTimePlus = 0;
        NpcSkillPlayerAutoSpeedBai = 0.0f;
        NpcSkillCriticalTorqBai = 1.0f;
        NpcSkillCriticalKakurituPlus = 0.0f;

        ListNpcNum = new int[] { -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        ListNpcSpeed = new float[9];

        PartsSkillData = new PartsSkillDataClass[20];
        for(int i=0; i < 20; i++)
        {
            PartsSkillData[i] = new PartsSkillDataClass();
            PartsSkillData[i].SkillType1 = EN_PARTS_SKILL.PARTS_SKILL_NON;
            PartsSkillData[i].SkillParam1 = 0;
            PartsSkillData[i].SkillParam1Keta = 0;
            PartsSkillData[i].SkillType2 = EN_PARTS_SKILL.PARTS_SKILL_NON;
            PartsSkillData[i].SkillParam2 = 0;
            PartsSkillData[i].SkillParam2Keta = 0;
        }
        PartsSkillPlayerPow = 1.0f;
        PartsSkillPlayerTorq = 1.0f;
        PartsSkillNpcSpeed = 1.0f;
        PartsSkillPlayerLapCoin = 1.0f;
        PartsSkillNpcLapCoin = 1.0f;
        PartsSkillEventCoin = 1.0f;
        PartsSkillBuonusCoin = 1.0f;
        PartsSkillCriticalKaku = 0.0f;
        PartsSkillCriticalBai = 1.0f;
        PartsSkillEventLap = 0;
        PartsSkillBuonusKaku = 1.0f;
        PartsSkillShopPoint = 1.0f;

        PlayerDataOkFlg = true;

        BuonusCourceFlg = false;
        BuonusCourcePointBai = 1.0f;
        BuonusCourceTime = 0;
        BuonusAutoFlg = false;
        BuonusAutoSpeedBai = 0.0f;
        BuonusAutoTime = 0;
        BuonusNpcSpeedFlg = false;
        BuonusNpcSpeedBai = 1.0f;
        BuonusNpcSpeedTime = 0;

        BuonusPointTime = 0;
        BuonusPoint = 0;
        BuonusPointKeta = 0;

        WebViewFlg = false;
        BuonusCt = 50;

        BuonusModeFlg = true;
        BuonusAreaFlg = false;
    }
    // Use this for initialization
    void Start()
    {
        if (DebugFlg)
        {
            GameData.PlayerRank = PlayerRank;
            GameData.PlayerLicense = Playerlicense;
            GameData.LapNum = LapNum;
            GameData.MaxMoney = MaxMoney;
            GameData.MaxMoneyKeta = MaxMoneyKeta;
            GameData.NowMoney = NowMoney;
            GameData.NowMoneyKeta = NowMoneyKeta;
            GameData.TenseiPoint = TenseiPoint;
            GameData.KakinStone = KakinStone;
            GameData.PowerLv = PowerLv;
            GameData.EngineLv = EngineLv;
            GameData.EcuLv = EcuLv;
            GameData.TurboLv = TurboLv;
            GameData.TorqueLv = TorqueLv;
            GameData.ExhaustLv = ExhaustLv;
            GameData.GearBoxLv = GearBoxLv;
            GameData.TransmissionLv = TransmissionLv;
            GameData.GripLv = GripLv;
            GameData.BrakeLv = BrakeLv;
            GameData.TireLv = TireLv;
            GameData.SuspensionLv = SuspensionLv;
            for (int i = 0; i < NpcLv.Length; i++)
            {
                GameData.NpcLv[i] = NpcLv[i];
            }
        }

        NPCSkillDataSet();


    }
    private string getDataFileName()
    {
        string path = Application.persistentDataPath;
        string fileName = string.Empty;
        fileName = string.Format("{0}/{1}", path, "PDATA.bin");
        return fileName;
    }
    public void DataInit()
    {
        GameData = new GameDataClass();

        GameData.SaveTime = DateTime.Now;
        GameData.SoundMute = false;
        GameData.ReviewCt = 20;
        GameData.ZenmenAdCt = 6;
        GameData.PlayerRank = 0;
        GameData.PlayerLicense = EN_LICENSE_TYPE.LICENCE_G5;
        GameData.LicenseBossNum = 0;
        GameData.MissionClearFlg = new List<bool>() { false, false, false, false, false };
        GameData.LapNum = 0;
        GameData.BossMode = EN_BossMode.Boss_Non;
        GameData.NowMoney = 0;
        GameData.NowMoneyKeta = 0;
        GameData.TenseiPoint = 0;
        GameData.KakinStone = 0;
        GameData.PowerLv = 0;
        GameData.EngineLv = 0;
        GameData.EcuLv = 0;
        GameData.TurboLv = 0;
        GameData.TorqueLv = 0;
        GameData.ExhaustLv = 0;
        GameData.GearBoxLv = 0;
        GameData.TransmissionLv = 0;
        GameData.GripLv = 0;
        GameData.BrakeLv = 0;
        GameData.TireLv = 0;
        GameData.SuspensionLv = 0;
        GameData.PowerLvLock = ExCarStatusLockData.param[0].PLockLevel;
        GameData.TorqLvLock = ExCarStatusLockData.param[0].TLockLevel;
        GameData.NpcLv = new int[49];
        for (int i = 0; i < 49; i++)
        {
            GameData.NpcLv[i] = 0;
        }
        GameData.PartsLv = new int[20];
        GameData.PartsNewFlg = new bool[20];
        for (int i = 0; i < 20; i++)
        {
            GameData.PartsLv[i] = 0;
            GameData.PartsNewFlg[i] = false;
        }
        GameData.MissionLv = new int[14];
        for (int i = 0; i < 14; i++)
        {
            GameData.MissionLv[i] = 0;
        }
        GameData.TotalRunLength = 0;
        GameData.TotalRunLengthKeta = 0;
        GameData.TotalTapNum = 0;
        GameData.MaxMoney = 0;
        GameData.MaxMoneyKeta = 0;
        GameData.MaxShopPoint = 0;
        GameData.MaxShopPointKeta = 0;
        GameData.MaxPower = 0;
        GameData.MaxPowerKeta = 0;
        GameData.MaxTorque = 0;
        GameData.MaxTorqueKeta = 0;
        GameData.MaxSpeed = 0;
        GameData.MaxSpeedKeta = 0;
        GameData.MaxPPS = 0;
        GameData.MaxPPSKeta = 0;
        GameData.RaceWinNum = 0;
        GameData.GetBuonusNum = 0;
        GameData.DougaBuonusNum = 0;
        GameData.TenseiNum = 0;
        GameData.PurchaserPowerTime = new DateTime(0);
        GameData.PurchaserPowerBai = 1.0f;
        GameData.PurchaserTapTime = new DateTime(0);
        GameData.PurchaserTapBai = 1.0f;
        GameData.PurchaserAutoTime = new DateTime(0);
        GameData.PurchaserAutoNum = 0;
        GameData.PurchaserCoinBaiLv = 1.0f;
        GameData.PurchaserTapBaiLv = 1.0f;

        GameData.MyCarUpNum = EN_PowerUpNumMode.PowerUpNum1;
        GameData.CarShopUpNum = EN_PowerUpNumMode.PowerUpNum1;

        SaveData();
    }

    public bool DataLoad()
    {
        string szFileName = getDataFileName();

        if (!File.Exists(szFileName))
        {
            DataInit();
            SetDebData();
            return false;
        }

        GameDataClass gdata = null;
        bool error = DeployPlayerData(szFileName, out gdata);
        if (error)
        {
            DataInit();
            SetDebData();
            return false;
        }

        GameData = gdata;

        SetDebData();

        return true;
    }
    void SetDebData()
    {
    }



    bool DeployPlayerData(string szFile, out GameDataClass gdata)
    {
        bool result = false;
        gdata = null;
        try
        {
            byte[] b = File.ReadAllBytes(szFile);
            byte[] decryptedBytesIn = AesClass.Decrypt(b);
            var packer = new ObjectPacker();
            gdata = packer.Unpack<GameDataClass>(decryptedBytesIn);
        }
        catch (IOException)
        {
            result = true;
        }
        catch (FormatException)
        {
            result = true;
        }
        // 壊れたファイルの復号エラーなども読めなかったものとして扱う
        catch (Exception)
        {
            result = true;
        }
        return result;
    }
    public void SaveData()
    {
        GameData.SaveTime = DateTime.Now;

        ObjectPacker packer = new ObjectPacker();

        byte[] b = packer.Pack(GameData);
        byte[] encDataByte = AesClass.Encrypt(b);

        string filename = getDataFileName();

        File.WriteAllBytes(filename, encDataByte);
    }


    void NPCSkillDataSet()
    {
        for (int k = 0; k < GameData.NpcLv.Length; k++)
        {
            for (int i = 0; i < ExNPCStatusData.param[0].NPCSkillLv.Length; i++)
            {
                if (GameData.NpcLv[k] >= ExNPCStatusData.param[k].NPCSkillLv[i])
                {
                    switch (ExNPCStatusData.param[k].NPCSkill[i])
                    {
                        case EN_NPC_SKILL.PLAYER_MAXSPEED_UP:    //プレイヤー車の最大速度
                            NpcSkillData.PlayerMaxSpeedBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.PLAYER_TORQ_UP:    //プレイヤー車のトルク＝加速度
                            NpcSkillData.PlayerTorqueBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.PLAYER_GRIP_UP:    //プレイヤー車のグリップ
                            NpcSkillData.PlayerGripBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.THIS_MAXSPEED_UP:    //その車種の速度
                            NpcSkillData.ThisCarMaxSpeedBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.NPC_MAXSPEED_UP:    //NPC車の速度
                            NpcSkillData.NPCMaxSpeedBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.ALL_MAXSPEED_UP:    //すべての車の速度
                            NpcSkillData.AllCarMaxSpeedBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.PLAYER_TRUCKPOINT_UP:    //プレイヤー車の獲得ボーナス
                            NpcSkillData.PlayerTruckPointBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.THIS_TRUCKPOINT_UP:    //その車種の車の獲得ボーナス
                            NpcSkillData.ThisCarTruckPointBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.NPC_TRUCKPOINT_UP:    //NPC車の獲得ボーナス
                            NpcSkillData.NPCTruckPointBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.ALL_TRUCKPOINT_UP:    //すべての車の獲得ボーナス
                            NpcSkillData.AllCarTruckPointBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.BOSS_POINT_UP:    //ボス戦の獲得ボーナス
                            NpcSkillData.BossPointBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.MOVIE_POINT_UP:    //動画視聴の獲得ボーナス
                            NpcSkillData.MoviePointBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.MOVIE_AUTOSPEED_UP:    //動画視聴文のオート速度
                            NpcSkillData.MovieAutoSpeedBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.MOVIE_NPCSPEED_UP:    //動画視聴文のNPCのスピードアップボーナス
                            NpcSkillData.MovieNPCSpeedBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.MOVIE_ACTIVETIME_UP:    //任意の動画のボーナス時間を延ばす
                            NpcSkillData.MovieActiveTimePlus[k] += (int)ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.PLAYER_AUTOSPEED_UP:    //プレイヤー車の常時速度
                            NpcSkillData.PlayerAutoSpeedBai[k] += ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.CRITICAL_TORQ_UP:    //プレイヤー車の離陸硬化上昇率をアップする
                            NpcSkillData.CriticalTorqueBai[k] *= ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;
                        case EN_NPC_SKILL.CRITICAL_KAKURITU_UP:    //プレイヤー車の離陸確立をアップさせる
                            NpcSkillData.CriticalKakurituPlus[k] += ExNPCStatusData.param[k].NPCSkillBai[i];
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        NpcSkillPlayerSpeedBai = 1.0f;
        NpcSkillPlayerTorqBai = 1.0f;
        NpcSkillPlayerGripBai = 1.0f;
        NpcSkillPlayerTruckPointBai = 1.0f;
        NpcSkillNpcSpeedBai = 1.0f;
        NpcSkillNpcTruckPointBai = 1.0f;
        NpcSkillAllSpeedBai = 1.0f;
        NpcSkillAllTruckPointBai = 1.0f;
        NpcSkillBossPointBai = 1.0f;
        NpcSkillMoviePointBai = 1.0f;
        NpcSkillMovieAutoSpeedBai = 1.0f;
        NpcSkillMovieNpcSpeedBai = 1.0f;
        NpcSkillMovieActiveTimePlus = 0;
        NpcSkillPlayerAutoSpeedBai = 0.0f;
        NpcSkillCriticalTorqBai = 1.0f;
        NpcSkillCriticalKakurituPlus = 0.0f;


        for (int k = 0; k < GameData.NpcLv.Length; k++)
        {
            NpcSkillPlayerSpeedBai *= NpcSkillData.PlayerMaxSpeedBai[k];
            NpcSkillPlayerTorqBai *= NpcSkillData.PlayerTorqueBai[k];
            NpcSkillPlayerGripBai *= NpcSkillData.PlayerGripBai[k];
            NpcSkillPlayerTruckPointBai *= NpcSkillData.PlayerTruckPointBai[k];
            NpcSkillNpcSpeedBai *= NpcSkillData.NPCMaxSpeedBai[k];
            NpcSkillNpcTruckPointBai *= NpcSkillData.NPCTruckPointBai[k];
            NpcSkillAllSpeedBai *= NpcSkillData.AllCarMaxSpeedBai[k];
            NpcSkillAllTruckPointBai *= NpcSkillData.AllCarTruckPointBai[k];
            NpcSkillBossPointBai *= NpcSkillData.BossPointBai[k];
            NpcSkillMoviePointBai *= NpcSkillData.MoviePointBai[k];
            NpcSkillMovieAutoSpeedBai *= NpcSkillData.MovieAutoSpeedBai[k];
            NpcSkillMovieNpcSpeedBai *= NpcSkillData.MovieNPCSpeedBai[k];
            NpcSkillMovieActiveTimePlus += NpcSkillData.MovieActiveTimePlus[k];
            NpcSkillPlayerAutoSpeedBai += NpcSkillData.PlayerAutoSpeedBai[k];
            NpcSkillCriticalTorqBai *= NpcSkillData.CriticalTorqueBai[k];
            NpcSkillCriticalKakurituPlus += NpcSkillData.CriticalKakurituPlus[k];
        }
    }
}
