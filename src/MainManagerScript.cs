using UnityEngine;
using System.Collections;

/// <summary>
/// メインシーンの管理。準備の順番（GameStatus）、桁付きの数値、お金、ショップ、ポップアップ、ボーナスを受け持つ。
/// 数値は値 x 10^Keta で持つ。
/// </summary>
public class MainManagerScript : MonoBehaviour
{
    //ゲームの状態
    [HideInInspector]
    public EN_GAME_STATE GameStatus;
    //タップ・ボタン不可
    [HideInInspector]
    public bool TapNGFlg;
    //画面切り替え中（周回・コースのイベント無効）
    [HideInInspector]
    public bool ChangeGamenFlg;
    //次のフレームでセーブ
    [HideInInspector]
    public bool SaveFlg;
    //次のフレームでメニューとお金を再描画
    [HideInInspector]
    public bool StatusRedrawFlg;
    //ポップアップ表示中
    [HideInInspector]
    public bool PopUpFlg;
    //自分で開いたページのためにアプリが裏に回った
    [HideInInspector]
    public bool WebViewDrawFlg;

    public TapScript TapSc;
    [SerializeField]
    private StatusViewScript StatusViewSc;
    [SerializeField]
    private PowerUpMenuScript PowerUpMenuSc;
    [SerializeField]
    private CarMoveScript[] NpcCarMoveSc;
    [SerializeField]
    private CarMoveScript[] BossCarMoveSc;
    //アニメーション
    [SerializeField]
    private GameObject RaceEventAnimeObj;
    [SerializeField]
    private GameObject BattleStartAnimeObj;
    [SerializeField]
    private GameObject BattleWinAnimeObj;
    [SerializeField]
    private GameObject BattleLoseAnimeObj;
    //ボーナスボックス
    [SerializeField]
    private GameObject BuonusBoxObj;
    //ポップアップ
    [SerializeField]
    private GameObject PopupParentObj;
    [SerializeField]
    private GameObject MessagePopupPrefab;
    [SerializeField]
    private GameObject TenseiPopupPrefab;
    [SerializeField]
    private GameObject DiaUsePopupPrefab;
    [SerializeField]
    private GameObject NpcPopupPrefab;
    [SerializeField]
    private GameObject MissionPopupPrefab;
    [SerializeField]
    private GameObject SettingPopupPrefab;
    [SerializeField]
    private GameObject LinePopupPrefab;
    [SerializeField]
    private GameObject LicenseUpPopupPrefab;
    [SerializeField]
    private GameObject BuonusDougaPopupPrefab;

    private PlayerDataManagerScript PDataMSc;
    //初回の放置コイン
    private bool HoutiFirstFlg;
    private char[] PointChars = new char[10];
    private int Length;

    void Start()
    {
        PDataMSc = PlayerDataManagerScript.Instance;
        GameStatus = EN_GAME_STATE.INIT;
        TapNGFlg = false;
        ChangeGamenFlg = false;
        SaveFlg = false;
        StatusRedrawFlg = false;
        PopUpFlg = false;
        WebViewDrawFlg = false;
        HoutiFirstFlg = true;

        SoundManager.Instance.PlayBGM(EN_BGM_KIND.BGM_NORMAL);
        PDataMSc.RankUpFlg = LicenseRow().RankUpFlg;

        //パーツスキルは買った時と同じ順に持っているLvから作り直す（二重に数えない）
        PDataMSc.PartsSkillPlayerPow = 1;
        PDataMSc.PartsSkillPlayerTorq = 1;
        PDataMSc.PartsSkillNpcSpeed = 1;
        PDataMSc.PartsSkillPlayerLapCoin = 1;
        PDataMSc.PartsSkillNpcLapCoin = 1;
        PDataMSc.PartsSkillEventCoin = 1;
        PDataMSc.PartsSkillBuonusCoin = 1;
        PDataMSc.PartsSkillCriticalKaku = 0;
        PDataMSc.PartsSkillCriticalBai = 1;
        PDataMSc.PartsSkillEventLap = 0;
        PDataMSc.PartsSkillBuonusKaku = 1;
        PDataMSc.PartsSkillShopPoint = 1;
        for (int i = 0; i < PDataMSc.GameData.PartsLv.Length; i++)
        {
            PartsSkillDataClass parts = PDataMSc.PartsSkillData[i];
            for (int lv = 0; lv < PDataMSc.GameData.PartsLv[i]; lv++)
            {
                parts.SkillType1 = PDataMSc.ExShopItemData.param[0].Skill1[i];
                parts.SkillType2 = PDataMSc.ExShopItemData.param[0].Skill2[i];
                parts.SkillParam1 = PDataMSc.ExShopItemData.param[lv].Skill1Bai[i];
                parts.SkillParam2 = PDataMSc.ExShopItemData.param[lv].Skill2Bai[i];
                PartsSkillDataSet2(parts.SkillType1, parts.SkillParam1);
                PartsSkillDataSet2(parts.SkillType2, parts.SkillParam2);
            }
        }
    }

    void Update()
    {
        //準備は1フレームに1段ずつ
        if (GameStatus == EN_GAME_STATE.INIT && PDataMSc.PlayerDataOkFlg)
        {
            GameStatus = EN_GAME_STATE.PLAYER_DATA_OK;
        }
        else if (GameStatus == EN_GAME_STATE.PLAYER_DATA_OK && StatusViewSc.StatusViewOkFlg)
        {
            GameStatus = EN_GAME_STATE.STATUSVIEW_OK;
        }
        else if (GameStatus == EN_GAME_STATE.STATUSVIEW_OK && PowerUpMenuSc.PowerUpMenuOkFlg)
        {
            GameStatus = EN_GAME_STATE.POWERUPMENU_OK;
        }
        else if (GameStatus == EN_GAME_STATE.POWERUPMENU_OK && TapSc.TapStatusOkFlg)
        {
            GameStatus = EN_GAME_STATE.TAPSTATUS_OK;
            TapStatusStart();
        }
        if (GameStatus < EN_GAME_STATE.TAPSTATUS_OK)
        {
            return;
        }

        if (SaveFlg)
        {
            SaveFlg = false;
            PDataMSc.SaveData();
        }
        if (StatusRedrawFlg)
        {
            StatusRedrawFlg = false;
            PowerUpMenuSc.MenuRedraw();
            StatusViewSc.PointRedraw();
            MissionBadgeRedraw();
        }

        //時間切れの課金効果を戻す
        GameDataClass g = PDataMSc.GameData;
        System.DateTime now = System.DateTime.Now;
        if (g.PurchaserPowerTime <= now)
        {
            g.PurchaserPowerBai = 1;
        }
        if (g.PurchaserTapTime <= now)
        {
            g.PurchaserTapBai = 1;
        }
        if (g.PurchaserAutoTime <= now)
        {
            g.PurchaserAutoNum = 0;
        }

        //ボーナスボックス
        if (g.BossMode != EN_BossMode.Boss_Battle && !PopUpFlg)
        {
            PDataMSc.BuonusCt -= Time.deltaTime * (float)PDataMSc.PartsSkillBuonusKaku;
            if (PDataMSc.BuonusCt <= 0)
            {
                BuonusBoxObj.SetActive(true);
                PDataMSc.BuonusCt = 50;
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (GameStatus < EN_GAME_STATE.TAPSTATUS_OK)
        {
            return;
        }
        if (pauseStatus)
        {
            PDataMSc.SaveData();
        }
        else if (WebViewDrawFlg)
        {
            WebViewDrawFlg = false;
        }
        else
        {
            HoutiPointCheck();
        }
    }

    //ステージの準備が整った
    private void TapStatusStart()
    {
        StatusViewSc.PointRedraw();
        StatusViewSc.TapAnimeOnOff(true);
        ChangeGamenFlg = false;
        bool battleflg = PDataMSc.GameData.BossMode == EN_BossMode.Boss_Battle;
        if (battleflg)
        {
            for (int i = 0; i < NpcCarMoveSc.Length; i++)
            {
                NpcCarMoveSc[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < BossCarMoveSc.Length; i++)
            {
                BossCarMoveSc[i].gameObject.SetActive(true);
                BossCarMoveSc[i].SetBossMoveData(i);
            }
            AnimeStart(BattleStartAnimeObj);
        }
        else
        {
            BossCarHide();
        }
        //バトルはスタートの合図まで、ポップアップは閉じるまでタップ不可
        TapNGFlg = battleflg || PopUpFlg;

        if (HoutiFirstFlg)
        {
            HoutiFirstFlg = false;
            HoutiPointCheck();
        }
    }

    //ステージを作り直す
    public void StageChange()
    {
        TapNGFlg = true;
        ChangeGamenFlg = true;
        if (PDataMSc.GameData.BossMode != EN_BossMode.Boss_Battle)
        {
            BossCarHide();
        }
        StatusViewSc.StatusViewOkFlg = false;
        PowerUpMenuSc.PowerUpMenuOkFlg = false;
        TapSc.TapStatusOkFlg = false;
        PDataMSc.RankUpFlg = LicenseRow().RankUpFlg;
        if (PDataMSc.GameData.BossMode == EN_BossMode.Boss_Battle)
        {
            SoundManager.Instance.PlayBGM(EN_BGM_KIND.BGM_EVENT);
        }
        else
        {
            SoundManager.Instance.PlayBGM(EN_BGM_KIND.BGM_NORMAL);
        }
        PDataMSc.SaveData();
        GameStatus = EN_GAME_STATE.PLAYER_DATA_OK;
    }

    private void BossCarHide()
    {
        for (int i = 0; i < BossCarMoveSc.Length; i++)
        {
            BossCarMoveSc[i].gameObject.SetActive(false);
        }
    }

    private Entity_LicenseData.Param LicenseRow()
    {
        return PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank];
    }

    //アニメーションを最初から
    private void AnimeStart(GameObject obj)
    {
        obj.SetActive(false);
        obj.SetActive(true);
    }

    ///------------------桁付きの数値
    //桁を大きい方に揃える　flg 0:同じ 1:前が大きい -1:後ろが大きい
    public void KetaAwase(ref double num1, ref int keta1, ref double num2, ref int keta2, ref int flg)
    {
        flg = 0;
        if (keta1 > keta2)
        {
            flg = 1;
        }
        else if (keta1 < keta2)
        {
            flg = -1;
        }
        while (keta2 < keta1)
        {
            num2 /= 10;
            keta2++;
        }
        while (keta1 < keta2)
        {
            num1 /= 10;
            keta1++;
        }
    }

    //値を変えずに桁を3の倍数、値を1以上1000未満にする　flg:お金（桁0なら端数を切る）
    public void KetaView(ref double num, ref int keta, bool flg = false)
    {
        while (keta % 3 != 0)
        {
            num *= 10;
            keta--;
        }
        while (keta < 0)
        {
            num /= 1000;
            keta += 3;
        }
        while (System.Math.Abs(num) >= 1000)
        {
            num /= 1000;
            keta += 3;
        }
        while (System.Math.Abs(num) < 1 && keta > 0)
        {
            num *= 1000;
            keta -= 3;
        }
        if (flg && keta == 0)
        {
            num = System.Math.Truncate(num);
        }
    }

    //有効3桁＋単位（K,M,B,T,aa,ab…）　mode 1:+付き 2:倍率x1.50　lengthは'\0'の位置
    public void ToCharsNonAllocDouble(double num, int keta, ref char[] chars, ref int length, int mode = 0, int start = 0)
    {
        KetaView(ref num, ref keta);
        int pos = start;
        if (mode == 1 && num >= 0)
        {
            chars[pos++] = '+';
        }
        else if (mode == 2)
        {
            chars[pos++] = 'x';
        }
        if (num < 0)
        {
            chars[pos++] = '-';
            num = -num;
        }
        int syousu = (mode == 2 || num < 10) ? 2 : (num < 100 ? 1 : 0);
        int bai = syousu == 2 ? 100 : (syousu == 1 ? 10 : 1);
        //floatの誤差で1つ下に切れないように丸めてから切り捨て
        long kazu = (long)System.Math.Round(num * bai, 4);
        int sitaketa = (int)(kazu % bai);
        kazu /= bai;
        //整数部
        int top = pos;
        do
        {
            chars[pos++] = (char)('0' + kazu % 10);
            kazu /= 10;
        } while (kazu > 0);
        System.Array.Reverse(chars, top, pos - top);
        //小数部（倍率以外は末尾の0を削る）
        while (mode != 2 && syousu > 0 && sitaketa % 10 == 0)
        {
            sitaketa /= 10;
            syousu--;
        }
        if (syousu > 0)
        {
            chars[pos++] = '.';
            for (int i = syousu - 1; i >= 0; i--)
            {
                chars[pos + i] = (char)('0' + sitaketa % 10);
                sitaketa /= 10;
            }
            pos += syousu;
        }
        //単位
        int tani = keta / 3;
        if (tani >= 5)
        {
            chars[pos++] = (char)('a' + (tani - 5) / 26);
            chars[pos++] = (char)('a' + (tani - 5) % 26);
        }
        else if (tani > 0)
        {
            chars[pos++] = "KMBT"[tani - 1];
        }
        chars[pos] = '\0';
        length = pos;
    }

    public void ToCharsNonAllocInt(int num, ref char[] chars, ref int length, int mode = 0, int start = 0)
    {
        ToCharsNonAllocDouble(num, 0, ref chars, ref length, mode, start);
    }

    //最大値の更新
    private void MaxKousin(double num, int keta, ref double max, ref int maxketa)
    {
        double para = num;
        int paraketa = keta;
        int flg = 0;
        KetaAwase(ref para, ref paraketa, ref max, ref maxketa, ref flg);
        if (para > max)
        {
            max = num;
            maxketa = keta;
        }
    }

    ///------------------レース
    //お金を得る　kind 0:コイン 1:ショップポイント 2:課金石
    public void GetMoney(double num, int keta, bool buonus, int kind)
    {
        GameDataClass g = PDataMSc.GameData;
        if (kind == 0)
        {
            num *= g.PurchaserCoinBaiLv * g.PurchaserPowerBai;
            if (buonus)
            {
                num *= PDataMSc.PartsSkillBuonusCoin;
            }
            int flg = 0;
            KetaAwase(ref g.NowMoney, ref g.NowMoneyKeta, ref num, ref keta, ref flg);
            g.NowMoney += num;
            MaxKousin(g.NowMoney, g.NowMoneyKeta, ref g.MaxMoney, ref g.MaxMoneyKeta);
        }
        else if (kind == 1)
        {
            g.TenseiPoint += num * System.Math.Pow(10, keta);
            MaxKousin(g.TenseiPoint, 0, ref g.MaxShopPoint, ref g.MaxShopPointKeta);
        }
        else
        {
            g.KakinStone += (int)(num * System.Math.Pow(10, keta));
        }
        StatusViewSc.PointRedraw();
        StatusRedrawFlg = true;
    }

    //NPCの速度（アニメーション速度：コース1周分の速度で10）
    public void SetNPCSpeed(int npcnum)
    {
        int lv = PDataMSc.GameData.NpcLv[npcnum];
        if (lv == 0)
        {
            PDataMSc.NPCSpeed[npcnum] = 0;
            return;
        }
        double speed = PDataMSc.ExNPCStatusData.param[lv].LvSpeed[npcnum];
        int speedketa = PDataMSc.ExNPCStatusData.param[lv].LvSpeedKeta[npcnum];
        speed *= PDataMSc.NpcSkillData.ThisCarMaxSpeedBai[npcnum];
        speed *= PDataMSc.NpcSkillNpcSpeedBai;
        speed *= PDataMSc.NpcSkillAllSpeedBai;
        speed *= PDataMSc.PartsSkillNpcSpeed;
        double len = LicenseRow().CourseLength;
        int lenketa = LicenseRow().CourseLengthKeta;
        int flg = 0;
        KetaAwase(ref len, ref lenketa, ref speed, ref speedketa, ref flg);
        PDataMSc.NPCSpeed[npcnum] = (float)(10.0d / len * speed);
    }

    //走らせるNPC（番号の大きい順に9台）
    public void SetNPCList()
    {
        int k = 0;
        for (int i = PDataMSc.GameData.NpcLv.Length - 1; i >= 0 && k < PDataMSc.ListNpcNum.Length; i--)
        {
            if (PDataMSc.GameData.NpcLv[i] > 0)
            {
                PDataMSc.ListNpcNum[k] = i;
                PDataMSc.ListNpcSpeed[k] = PDataMSc.NPCSpeed[i];
                k++;
            }
        }
        for (; k < PDataMSc.ListNpcNum.Length; k++)
        {
            PDataMSc.ListNpcNum[k] = -1;
            PDataMSc.ListNpcSpeed[k] = 0;
        }
    }

    public void NPCCarRedraw()
    {
        for (int k = 0; k < NpcCarMoveSc.Length; k++)
        {
            if (PDataMSc.ListNpcNum[k] < 0)
            {
                NpcCarMoveSc[k].gameObject.SetActive(false);
            }
            else
            {
                NpcCarMoveSc[k].NpcNum = PDataMSc.ListNpcNum[k];
                NpcCarMoveSc[k].SetNpcMoveData(k);
            }
        }
    }

    public void TapAnimeOff()
    {
        StatusViewSc.TapAnimeOnOff(false);
    }

    //規定周回でレースイベント
    public void RaceEventAnimeStart()
    {
        TapNGFlg = true;
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_EVENT_RACE, false);
        AnimeStart(RaceEventAnimeObj);
    }

    public void RaceEventAnimeEnd()
    {
        RaceEventAnimeObj.SetActive(false);
        PDataMSc.GameData.BossMode = EN_BossMode.Boss_Stay;
        StageChange();
    }

    public void BattleStartAnime1sec()
    {
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_START_COUNT, false);
    }

    public void BattleStartAnimeGo()
    {
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_START_GO, false);
        for (int i = 0; i < BossCarMoveSc.Length; i++)
        {
            BossCarMoveSc[i].CarMoveAnimeGo();
        }
        TapNGFlg = false;
    }

    public void BattleWinAnimeStart()
    {
        BattleEndAnimeStart(BattleWinAnimeObj);
    }

    public void BattleLoseAnimeStart()
    {
        BattleEndAnimeStart(BattleLoseAnimeObj);
    }

    private void BattleEndAnimeStart(GameObject obj)
    {
        TapNGFlg = true;
        ChangeGamenFlg = true;
        SoundManager.Instance.PlaySE(EN_SE_SYSTEM.SE_RACE_WIN, false);
        AnimeStart(obj);
    }

    //ボスに勝った
    public void WinAnimeEnd()
    {
        BattleWinAnimeObj.SetActive(false);
        GameDataClass g = PDataMSc.GameData;
        Entity_LicenseData.Param row = LicenseRow();
        GetMoney(row.BattlePoint * PDataMSc.NpcSkillBossPointBai * PDataMSc.PartsSkillEventCoin, row.BattlePointKeta, false, 0);
        g.RaceWinNum++;
        g.LicenseBossNum++;
        //ライセンスアップ
        if (row.RankUpFlg)
        {
            g.PlayerLicense++;
            g.LicenseBossNum = 0;
            LicenseUpPopupScript popup = PopupOpen<LicenseUpPopupScript>(LicenseUpPopupPrefab);
            popup.MainMSc = this;
            popup.PDataMSc = PDataMSc;
            popup.LicenseUpPopupDraw(g.PlayerLicense);
        }
        if (g.PlayerRank + 1 < PDataMSc.ExLicenseData.param.Count)
        {
            g.PlayerRank++;
        }
        g.BossMode = EN_BossMode.Boss_Non;
        g.LapNum = 0;
        StageChange();
    }

    //ボスに負けた
    public void LoseAnimeEnd()
    {
        BattleLoseAnimeObj.SetActive(false);
        PDataMSc.GameData.BossMode = EN_BossMode.Boss_Stay;
        StageChange();
    }

    ///------------------ショップ
    //レベルを買う
    public void LvUpBuy(EN_POWERUP_DATA_TYPE type, int uplv, double pay, int payketa)
    {
        GameDataClass g = PDataMSc.GameData;
        bool partsflg = type >= EN_POWERUP_DATA_TYPE.PARTS_1 && type <= EN_POWERUP_DATA_TYPE.PARTS_20;
        if (partsflg)
        {
            g.TenseiPoint -= pay * System.Math.Pow(10, payketa);
        }
        else
        {
            int flg = 0;
            KetaAwase(ref g.NowMoney, ref g.NowMoneyKeta, ref pay, ref payketa, ref flg);
            g.NowMoney -= pay;
        }

        switch (type)
        {
            case EN_POWERUP_DATA_TYPE.TUNE_POWER: g.PowerLv += uplv; break;
            case EN_POWERUP_DATA_TYPE.TUNE_ENGINE: g.EngineLv += uplv; break;
            case EN_POWERUP_DATA_TYPE.TUNE_ECU: g.EcuLv += uplv; break;
            case EN_POWERUP_DATA_TYPE.TUNE_TURBO: g.TurboLv += uplv; break;
            case EN_POWERUP_DATA_TYPE.TUNE_TORQ: g.TorqueLv += uplv; break;
            case EN_POWERUP_DATA_TYPE.TUNE_EXTHOST: g.ExhaustLv += uplv; break;
            case EN_POWERUP_DATA_TYPE.TUNE_SUPERCHARGER: g.GearBoxLv += uplv; break;
            case EN_POWERUP_DATA_TYPE.TUNE_MISSION: g.TransmissionLv += uplv; break;
            case EN_POWERUP_DATA_TYPE.TUNE_GRIP: g.GripLv += uplv; break;
            case EN_POWERUP_DATA_TYPE.TUNE_BRAKE: g.BrakeLv += uplv; break;
            case EN_POWERUP_DATA_TYPE.TUNE_TIRE: g.TireLv += uplv; break;
            case EN_POWERUP_DATA_TYPE.TUNE_SUSPENSSION: g.SuspensionLv += uplv; break;
            default:
                if (partsflg)
                {
                    g.PartsLv[type - EN_POWERUP_DATA_TYPE.PARTS_1] += uplv;
                }
                else if (type >= EN_POWERUP_DATA_TYPE.CAR_G5 && type <= EN_POWERUP_DATA_TYPE.CAR_SSS1)
                {
                    g.NpcLv[type - EN_POWERUP_DATA_TYPE.CAR_G5] += uplv;
                    TapSc.NpcCarRedraw();
                }
                break;
        }

        PowerUpMenuSc.MenuRedraw();
        SetTotalPowerTorque(true);
        TapSc.SetCarStatus();
        StatusViewSc.PointRedraw();
        SaveFlg = true;
        TapNGFlg = false;
    }

    //パーツスキルを1つ足す（確率とラップは足し算、他は掛け算）
    public void PartsSkillDataSet2(EN_PARTS_SKILL skill, double param)
    {
        switch (skill)
        {
            case EN_PARTS_SKILL.PARTS_SKILL_PLAYER_POW: PDataMSc.PartsSkillPlayerPow *= param; break;
            case EN_PARTS_SKILL.PARTS_SKILL_PLAYER_TORQ: PDataMSc.PartsSkillPlayerTorq *= param; break;
            case EN_PARTS_SKILL.PARTS_SKILL_NPC_SPEED: PDataMSc.PartsSkillNpcSpeed *= param; break;
            case EN_PARTS_SKILL.PARTS_SKILL_PLAYER_LAPCOIN: PDataMSc.PartsSkillPlayerLapCoin *= param; break;
            case EN_PARTS_SKILL.PARTS_SKILL_NPC_LAPCOIN: PDataMSc.PartsSkillNpcLapCoin *= param; break;
            case EN_PARTS_SKILL.PARTS_SKILL_EVENT_COIN: PDataMSc.PartsSkillEventCoin *= param; break;
            case EN_PARTS_SKILL.PARTS_SKILL_BUONUS_COIN: PDataMSc.PartsSkillBuonusCoin *= param; break;
            case EN_PARTS_SKILL.PARTS_SKILL_CRITICAL_KAKURITU: PDataMSc.PartsSkillCriticalKaku += param; break;
            case EN_PARTS_SKILL.PARTS_SKILL_CRITICAL_BAIRITU: PDataMSc.PartsSkillCriticalBai *= param; break;
            case EN_PARTS_SKILL.PARTS_SKILL_EVENT_LAP: PDataMSc.PartsSkillEventLap += (int)param; break;
            case EN_PARTS_SKILL.PARTS_SKILL_BUONUS_KAKURITU: PDataMSc.PartsSkillBuonusKaku *= param; break;
            case EN_PARTS_SKILL.PARTS_SKILL_SHOPPOINT: PDataMSc.PartsSkillShopPoint *= param; break;
        }
    }

    public void SetTotalPowerTorque(bool licenseflg)
    {
        PowerUpMenuSc.TotalPowerRedraw(licenseflg);
        PowerUpMenuSc.TotalTorqueRedraw(licenseflg);
    }

    //転生
    public void TenseiPopupDraw(PowerUpListScript listsc)
    {
        TenseiPopupScript popup = PopupOpen<TenseiPopupScript>(TenseiPopupPrefab);
        popup.MainMSc = this;
        popup.TenseiPopupDraw(PDataMSc.GameData.PlayerRank + 1, LicenseRow().TenseiPoint);
        popup.SetButtonCallBack(TenseiPopupCallBack);
    }

    private void TenseiPopupCallBack(int no)
    {
        if (no == 1)
        {
            GameDataClass g = PDataMSc.GameData;
            g.NowMoney = 0;
            g.NowMoneyKeta = 0;
            g.PowerLv = g.EngineLv = g.EcuLv = g.TurboLv = g.TorqueLv = g.ExhaustLv = 0;
            g.GearBoxLv = g.TransmissionLv = g.GripLv = g.BrakeLv = g.TireLv = g.SuspensionLv = 0;
            g.PowerLvLock = PDataMSc.ExCarStatusLockData.param[0].PLockLevel;
            g.TorqLvLock = PDataMSc.ExCarStatusLockData.param[0].TLockLevel;
            g.TenseiNum++;
            PDataMSc.TenseiFlg = true;
            GetMoney(LicenseRow().TenseiPoint * PDataMSc.PartsSkillShopPoint, 0, false, 1);
            PowerUpMenuSc.MenuRedraw();
            TapSc.SetCarStatus();
            PDataMSc.SaveData();
        }
        PopupClose(no);
    }

    //課金石ショップ
    public void DiaUsePopupDraw(EN_PURCHASE_TYPE type, int usedia, double para1, int para1keta)
    {
        DiaUsePopupScript popup = PopupOpen<DiaUsePopupScript>(DiaUsePopupPrefab);
        popup.Type = type;
        popup.UseDiaNum = usedia;
        popup.Para1 = para1;
        popup.Para1Keta = para1keta;
        popup.MainMSc = this;
        popup.DianumText.SetText("{0}", usedia);
    }

    public void DiaUsePopupCallBack(EN_PURCHASE_TYPE type, int usedia, double para1, int para1keta)
    {
        GameDataClass g = PDataMSc.GameData;
        if (g.KakinStone < usedia)
        {
            PopupOpen<PopupScript>(MessagePopupPrefab).SetDialog("ダイヤ不足", "ダイヤが足りません", "OK", "", "");
            return;
        }
        g.KakinStone -= usedia;
        System.DateTime endtime = System.DateTime.Now.AddMinutes(30);
        if (type == EN_PURCHASE_TYPE.PURCHASE_GETCOIN)
        {
            GetMoney(para1, para1keta, false, 0);
        }
        else if (type == EN_PURCHASE_TYPE.PURCHASE_POWERUP)
        {
            g.PurchaserPowerBai = 2;
            g.PurchaserPowerTime = endtime;
        }
        else if (type == EN_PURCHASE_TYPE.PURCHASE_TAPBAI)
        {
            g.PurchaserTapBai = 2;
            g.PurchaserTapTime = endtime;
        }
        else if (type == EN_PURCHASE_TYPE.PURCHASE_AUTOTAP)
        {
            g.PurchaserAutoNum = 5;
            g.PurchaserAutoTime = endtime;
        }
        else if (type <= EN_PURCHASE_TYPE.PURCHASE_COINBAI50)
        {
            //COINBAI15なら1.5倍
            g.PurchaserCoinBaiLv = (15 + 5 * (type - EN_PURCHASE_TYPE.PURCHASE_COINBAI15)) / 10f;
        }
        else
        {
            g.PurchaserTapBaiLv = (15 + 5 * (type - EN_PURCHASE_TYPE.PURCHASE_TAPBAI15)) / 10f;
        }
        PDataMSc.SaveData();
        PowerUpMenuSc.MenuRedraw();
        PopupClose(0);
    }

    public void NPCPopupDraw(EN_POWERUP_DATA_TYPE type)
    {
        NpcPopUpScript popup = PopupOpen<NpcPopUpScript>(NpcPopupPrefab);
        popup.PDataMSc = PDataMSc;
        popup.MainMSc = this;
        popup.NPCPopupDraw(type);
    }

    ///------------------ポップアップ
    private T PopupOpen<T>(GameObject prefab) where T : PopupScript
    {
        PopUpFlg = true;
        TapNGFlg = true;
        T popup = Instantiate(prefab, PopupParentObj.transform).GetComponent<T>();
        popup.SetButtonCallBack(PopupClose);
        return popup;
    }

    //閉じたらメニュー・お金・ミッションバッジを再描画
    private void PopupClose(int no)
    {
        PopUpFlg = false;
        TapNGFlg = false;
        StatusRedrawFlg = true;
    }

    public void MissionPopUpDraw()
    {
        MissionPopupScript popup = PopupOpen<MissionPopupScript>(MissionPopupPrefab);
        popup.MainMSc = this;
        popup.MissionPopupDraw();
    }

    //ミッションの達成状況　clear 0:未達成 1:達成 2:全段階受け取り済み
    public void MissionClearCheck(EN_MISSION_DATA_TYPE type, ref float bar, ref int clear, ref double now, ref int nowketa, ref double target, ref int targetketa)
    {
        GameDataClass g = PDataMSc.GameData;
        Entity_MissionData.Param mission = PDataMSc.ExMissionData.param[(int)type];
        nowketa = 0;
        switch (type)
        {
            case EN_MISSION_DATA_TYPE.MISSION_TOTAL_RUN: now = g.TotalRunLength; nowketa = g.TotalRunLengthKeta; break;
            case EN_MISSION_DATA_TYPE.MISSION_TOTAL_TAP: now = g.TotalTapNum; break;
            case EN_MISSION_DATA_TYPE.MISSION_TOTAL_COIN: now = g.MaxMoney; nowketa = g.MaxMoneyKeta; break;
            case EN_MISSION_DATA_TYPE.MISSION_TOTAL_SHOPPOINT: now = g.MaxShopPoint; nowketa = g.MaxShopPointKeta; break;
            case EN_MISSION_DATA_TYPE.MISSION_TOTAL_POWER: now = g.MaxPower; nowketa = g.MaxPowerKeta; break;
            case EN_MISSION_DATA_TYPE.MISSION_TOTAL_TORQUE: now = g.MaxTorque; nowketa = g.MaxTorqueKeta; break;
            case EN_MISSION_DATA_TYPE.MISSION_MAXSPEED: now = g.MaxSpeed; nowketa = g.MaxSpeedKeta; break;
            case EN_MISSION_DATA_TYPE.MISSION_TOTAL_PPS: now = g.MaxPPS; nowketa = g.MaxPPSKeta; break;
            case EN_MISSION_DATA_TYPE.MISSION_LICENSE: now = (int)g.PlayerLicense; break;
            case EN_MISSION_DATA_TYPE.MISSION_RACE_WIN: now = g.RaceWinNum; break;
            case EN_MISSION_DATA_TYPE.MISSION_TOTAL_BUONUS: now = g.GetBuonusNum; break;
            case EN_MISSION_DATA_TYPE.MISSION_DOUGA: now = g.DougaBuonusNum; break;
            case EN_MISSION_DATA_TYPE.MISSION_PARTSNUM:
                now = 0;
                for (int i = 0; i < g.PartsLv.Length; i++)
                {
                    if (g.PartsLv[i] > 0)
                    {
                        now++;
                    }
                }
                break;
            case EN_MISSION_DATA_TYPE.MISSION_TENSEI_NUM: now = g.TenseiNum; break;
        }

        int lv = g.MissionLv[(int)type];
        clear = 0;
        if (lv >= mission.MissionScore.Length)
        {
            clear = 2;
            lv = mission.MissionScore.Length - 1;
        }
        target = mission.MissionScore[lv];
        targetketa = mission.MissionScoreKeta[lv];

        double para1 = now;
        int para1keta = nowketa;
        double para2 = target;
        int para2keta = targetketa;
        int flg = 0;
        KetaAwase(ref para1, ref para1keta, ref para2, ref para2keta, ref flg);
        if (clear == 0 && para1 >= para2)
        {
            clear = 1;
        }
        bar = clear == 0 ? (float)(para1 / para2) : 1f;

        //ライセンスは目標のライセンス番号を返す
        if (type == EN_MISSION_DATA_TYPE.MISSION_LICENSE)
        {
            now = target;
            nowketa = targetketa;
        }
    }

    //受け取れるミッションがあればバッジ
    private void MissionBadgeRedraw()
    {
        bool badgeflg = false;
        float bar = 0;
        int clear = 0;
        double now = 0;
        int nowketa = 0;
        double target = 0;
        int targetketa = 0;
        for (int i = 0; i < PDataMSc.ExMissionData.param.Count; i++)
        {
            MissionClearCheck((EN_MISSION_DATA_TYPE)i, ref bar, ref clear, ref now, ref nowketa, ref target, ref targetketa);
            if (clear == 1)
            {
                badgeflg = true;
            }
        }
        StatusViewSc.MissionBadgeDraw(badgeflg);
    }

    public void SettingPopUpDraw()
    {
        SettingPopupScript popup = PopupOpen<SettingPopupScript>(SettingPopupPrefab);
        popup.MainMSc = this;
        popup.SettingDraw();
    }

    public void LinePopUpDraw()
    {
        PopupOpen<LineDialogScript>(LinePopupPrefab);
    }

    ///------------------ボーナス
    //ボーナスボックスを押した
    public void BuonusDougaTap()
    {
        if (!AdManager.Instance.CheckMoviewJyunbi())
        {
            return;
        }
        BuonusBoxObj.SetActive(false);
        PDataMSc.GameData.GetBuonusNum++;

        //コース獲得・自動タップ・NPC速度・コインのどれか
        EN_POPUP_TYPE type = (EN_POPUP_TYPE)(Random.Range(0, 4) * 2);
        float bai = 0;
        if (type == EN_POPUP_TYPE.POPUP_DOUGA_COURCEPOINT_SET)
        {
            bai = 2 * PDataMSc.NpcSkillMoviePointBai;
        }
        else if (type == EN_POPUP_TYPE.POPUP_DOUGA_AUTOTAP_SET)
        {
            bai = 5 * PDataMSc.NpcSkillMovieAutoSpeedBai;
        }
        else if (type == EN_POPUP_TYPE.POPUP_DOUGA_NPCSPEED_SET)
        {
            bai = 2 * PDataMSc.NpcSkillMovieNpcSpeedBai;
        }
        DougaPopupOpen(type, LicenseRow().MoviePoint * PDataMSc.NpcSkillMoviePointBai, LicenseRow().MoviePointKeta,
                       60 + PDataMSc.NpcSkillMovieActiveTimePlus, bai);
    }

    //放置中にNPCが集めたコイン
    private void HoutiPointCheck()
    {
        double second = (System.DateTime.Now - PDataMSc.GameData.SaveTime).TotalSeconds;
        if (second < 60)
        {
            return;
        }
        PowerUpMenuSc.TotalPPSRedraw();
        if (PDataMSc.TotalPps <= 0)
        {
            return;
        }
        DougaPopupOpen(EN_POPUP_TYPE.POPUP_DOUGA_BACKGROUNDPOINT_SET, PDataMSc.TotalPps * second, PDataMSc.TotalPpsKeta, 0, 0);
    }

    //動画ボーナスのポップアップ（動画ボタン1・2で動画、0で閉じる）
    private void DougaPopupOpen(EN_POPUP_TYPE type, double point, int pointketa, int time, float bai)
    {
        KetaView(ref point, ref pointketa, true);
        ToCharsNonAllocDouble(point, pointketa, ref PointChars, ref Length);
        BuonusDougaPopUpScript popup = PopupOpen<BuonusDougaPopUpScript>(BuonusDougaPopupPrefab);
        popup.MainMSc = this;
        popup.PDataMSc = PDataMSc;
        popup.BuonusDougaPopupDraw(type, PointChars, time, bai);
        popup.SetButtonCallBack(no =>
        {
            if (no == 0)
            {
                PopupClose(no);
                return;
            }
            AdManager.Instance.MovieRewardPlay();
            StartCoroutine(DougaWait(type, point, pointketa, time, bai));
        });
    }

    //動画が閉じるのを待って、見終わっていればボーナス
    private IEnumerator DougaWait(EN_POPUP_TYPE type, double point, int pointketa, int time, float bai)
    {
        while (!PDataMSc.DougaClose)
        {
            yield return null;
        }
        if (PDataMSc.DougaOK)
        {
            PDataMSc.GameData.DougaBuonusNum++;
            if (type == EN_POPUP_TYPE.POPUP_DOUGA_COURCEPOINT_SET)
            {
                PDataMSc.BuonusCourceFlg = true;
                PDataMSc.BuonusCourcePointBai = bai;
                PDataMSc.BuonusCourceTime = time;
            }
            else if (type == EN_POPUP_TYPE.POPUP_DOUGA_AUTOTAP_SET)
            {
                PDataMSc.BuonusAutoFlg = true;
                PDataMSc.BuonusAutoSpeedBai = bai;
                PDataMSc.BuonusAutoTime = time;
            }
            else if (type == EN_POPUP_TYPE.POPUP_DOUGA_NPCSPEED_SET)
            {
                PDataMSc.BuonusNpcSpeedFlg = true;
                PDataMSc.BuonusNpcSpeedBai = bai;
                PDataMSc.BuonusNpcSpeedTime = time;
                TapSc.NpcCarRedraw();
            }
            else if (type == EN_POPUP_TYPE.POPUP_DOUGA_POINTGET_SET)
            {
                GetMoney(point, pointketa, true, 0);
                PDataMSc.BuonusPoint = point;
                PDataMSc.BuonusPointKeta = pointketa;
                PDataMSc.BuonusPointTime = 5;
            }
            else
            {
                GetMoney(point, pointketa, false, 0);
            }
        }
        PopupClose(0);
    }
}
