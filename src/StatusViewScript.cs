/*
 * Drives a Unity status HUD that shows money, power, speed, two dial meters, lap progress, a
 * boss-battle panel and up to two timed bonus lines, reading its data from the
 * PlayerDataManagerScript singleton and formatting numbers through helpers on MainMSc. Update
 * waits for MainMSc.GameStatus to reach PLAYER_DATA_OK, then caches the singleton, lays out the
 * screen with BossModeView and sets StatusViewOkFlg. From then on, outside a boss battle, it ticks
 * the bonus timers about once a second and rebuilds the bonus lines. PDataMSc stays null until
 * that step, so no redraw method may run before it. The public redraw methods write digits into
 * reusable char buffers instead of building new strings, and the button handlers first check
 * MainMSc.TapNGFlg.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusViewScript : MonoBehaviour
{
    /// <summary>
    /// Scene references set in the Inspector; the sprite and prefab arrays further down are indexed
    /// by the player's license enum value.
    /// </summary>
    [SerializeField]
    private MainManagerScript MainMSc;
    [SerializeField]
    private GameObject LicenseBtnObj;
    [SerializeField]
    private Image LicenseNumImage;
    [SerializeField]
    private GameObject BossTryBtnObj;
    [SerializeField]
    private GameObject BossGiveUpBtnObj;
    [SerializeField]
    private GameObject PointObj;
    [SerializeField]
    private GameObject StageProgressObj;
    [SerializeField]
    private Image StageBackImage;
    [SerializeField]
    private Image[] LicenseStar;
    [SerializeField]
    private GameObject LicenseStarObj;
    [SerializeField]
    private GameObject LineBtnObj;
    [SerializeField]
    private GameObject SpecialBtnObj;
    [SerializeField]
    private GameObject SettingBtnObj;
    [SerializeField]
    private TMPro.TextMeshProUGUI PointText;
    [SerializeField]
    private GameObject StageCarObj;
    [SerializeField]
    private GameObject StageBarObj;
    [SerializeField]
    private GameObject StageLapObj;
    [SerializeField]
    private TMPro.TextMeshProUGUI StageLapAllText;
    [SerializeField]
    private TMPro.TextMeshProUGUI StageLapNowText;
    [SerializeField]
    private TMPro.TextMeshProUGUI PowerNumText;
    [SerializeField]
    private TMPro.TextMeshProUGUI SpeedNumText;
    [SerializeField]
    private GameObject SpeedMetorObj;
    [SerializeField]
    private GameObject PowerMetorObj;
    [SerializeField]
    private GameObject BuonusTextObj1;
    [SerializeField]
    private GameObject BuonusTextObj2;
    [SerializeField]
    private TMPro.TextMeshProUGUI BuonusKoukaText1;
    [SerializeField]
    private TMPro.TextMeshProUGUI BuonusTimeText1;
    [SerializeField]
    private TMPro.TextMeshProUGUI BuonusKoukaText2;
    [SerializeField]
    private TMPro.TextMeshProUGUI BuonusTimeText2;
    [SerializeField]
    private GameObject MissionBadgeObj;
    [SerializeField]
    private GameObject TapAnimationObj;
    [SerializeField]
    private GameObject BattleUnderPanelObj;
    [SerializeField]
    private GameObject BattleUperPanelObj;
    [SerializeField]
    private TMPro.TextMeshProUGUI BattleRankNowText;
    [SerializeField]
    private TMPro.TextMeshProUGUI BattleRankMaxText;
    [SerializeField]
    private TMPro.TextMeshProUGUI BattleLapNowText;
    [SerializeField]
    private TMPro.TextMeshProUGUI BattleLapMaxText;
    [SerializeField]
    private TMPro.TextMeshProUGUI BattleGetPointText;
    [SerializeField]
    private GameObject SyoukakuObj;
    [SerializeField]
    private Image NextRicenseImage;
    /// <summary>
    /// Indexed by (int)PlayerLicense, and by PlayerLicense+1 when a rank-up is pending, so it needs
    /// one entry past the current license.
    /// </summary>
    [SerializeField]
    private Sprite[] BattleRankSpriteList;
    [SerializeField]
    private GameObject[] MyCarObjPre;
    /// <summary>
    /// Needs ten entries, because BossModeView picks indexes 0 to 9 from the license.
    /// </summary>
    [SerializeField]
    private Sprite[] StageBackSpriteList;
    /// <summary>
    /// Index 0 is the empty star and index 1 is the filled star, as ChangeBossStar uses them.
    /// </summary>
    [SerializeField]
    private Sprite[] LicenseStarPre;

    /// <summary>
    /// Set true once Update has finished the first setup; until then Update skips all bonus timer
    /// work.
    /// </summary>
    [HideInInspector]
    public bool StatusViewOkFlg;
    private PlayerDataManagerScript PDataMSc;
    private Vector3 metorRotate;
    private GameObject ProgresCarObj;
    private int Length;
    /// <summary>
    /// Ten-char buffers that the ToCharsNonAlloc helpers fill, with Length receiving the written
    /// count. LapChars is reused by BossModeView, LapRedraw and BattleRankRedraw, so each call
    /// overwrites the previous digits.
    /// </summary>
    private char[] PointChars = new char[10];
    private char[] PowerChars = new char[10];
    private char[] SpeedChars = new char[10];
    private char[] LapChars = new char[10];
    /// <summary>
    /// Seconds left until the next one-second bonus tick; it is reset to 1 after each tick.
    /// </summary>
    private float BuonusCheckTime;
    /// <summary>
    /// Lap count for the current rank, always at least 1; recalculated in StagePosRedraw and
    /// LapRedraw.
    /// </summary>
    private int Lapnum;

    void Update()
    {
        // Runs on every frame in which GameStatus equals PLAYER_DATA_OK, and each run repeats
        // BossModeView and hides both bonus lines.
        if(MainMSc.GameStatus == EN_GAME_STATE.PLAYER_DATA_OK){
            PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
            metorRotate = new Vector3(0f, 0f, 0f);
            BossModeView();
            StatusViewOkFlg = true;
            BuonusCheckTime = 1f;
            BuonusTextObj1.SetActive(false);
            BuonusTextObj2.SetActive(false);
        }

        if(StatusViewOkFlg){
            // During Boss_Battle the countdown is skipped, so bonus timers pause and resume with
            // whatever BuonusCheckTime was left.
            if(PDataMSc.GameData.BossMode != EN_BossMode.Boss_Battle){

                BuonusCheckTime -= Time.deltaTime;
                // Each tick removes one from each active timer, so the times count whole seconds.
                // For example, BuonusAutoTime 3 reaches 0 on the third tick and the auto bonus is
                // cleared.
                if(BuonusCheckTime <= 0){
                    if(PDataMSc.BuonusCourceFlg == true){
                        PDataMSc.BuonusCourceTime-- ;
                        if(PDataMSc.BuonusCourceTime <= 0){
                            PDataMSc.BuonusCourceFlg = false;
                            // Multipliers go back to neutral values: course points and NPC speed
                            // return to 1, and the auto tap rate returns to 0.
                            PDataMSc.BuonusCourcePointBai = 1;
                        }
                    }
                    if(PDataMSc.BuonusAutoFlg == true){
                        PDataMSc.BuonusAutoTime-- ;
                        if(PDataMSc.BuonusAutoTime <= 0){
                            PDataMSc.BuonusAutoFlg = false;
                            PDataMSc.BuonusAutoSpeedBai = 0;
                        }
                    }
                    if(PDataMSc.BuonusNpcSpeedFlg == true){
                        PDataMSc.BuonusNpcSpeedTime-- ;
                        if(PDataMSc.BuonusNpcSpeedTime <= 0){
                            PDataMSc.BuonusNpcSpeedFlg = false;
                            PDataMSc.BuonusNpcSpeedBai = 1;
                            // The NPC cars are redrawn once the speed bonus ends, so they drop
                            // back to normal speed.
                            MainMSc.TapSc.NpcCarRedraw();
                        }
                    }
                    // The point bonus has no flag; a BuonusPointTime above zero is its active
                    // state, and when it runs out the amount and digit count are cleared.
                    if(PDataMSc.BuonusPointTime > 0){
                        PDataMSc.BuonusPointTime-- ;
                        if(PDataMSc.BuonusPointTime <= 0){
                            PDataMSc.BuonusPoint = 0;
                            PDataMSc.BuonusPointKeta = 0;
                        }
                    }
                    BuonusRedraw();
                    BuonusCheckTime = 1f;
                }
            }
        }
    }

    // おこづかい変更
    public void PointRedraw()
    {
        // Passes the money and its keta by ref through KetaView before converting, so the stored
        // GameData values can be changed by that call.
        MainMSc.KetaView( ref PDataMSc.GameData.NowMoney, ref PDataMSc.GameData.NowMoneyKeta, true);
        MainMSc.ToCharsNonAllocDouble( PDataMSc.GameData.NowMoney, PDataMSc.GameData.NowMoneyKeta, ref PointChars, ref Length);
        PointText.SetCharArray(PointChars, 0, Length + 1);
    }

    // 攻撃力変更
    public void PowerRedraw(double num, int keta)
    {
        // num and keta are copies, so KetaView only adjusts the local values used for display.
        MainMSc.KetaView( ref num, ref keta);
        MainMSc.ToCharsNonAllocDouble( num, keta, ref PowerChars, ref Length);
        PowerNumText.SetCharArray(PowerChars, 0, Length + 1);
    }

    // スピード変更
    public void SpeedRedraw(double num, int keta)
    {
        MainMSc.KetaView( ref num, ref keta);
        MainMSc.ToCharsNonAllocDouble( num, keta, ref SpeedChars, ref Length);
        SpeedNumText.SetCharArray(SpeedChars, 0, Length + 1);
    }

    // スピードメーター変更
    public void SpeedMetorRedraw(float speedpar)
    {
        // Rotate
        float Zang = 112f - (speedpar * 224f);
        if(Zang < -112){
            Zang = -112;
        }
        // eulerAngles.z is in the 0 to 360 range, so the negative target is wrapped into the same
        // range before the comparison.
        float ChackAng = SpeedMetorObj.transform.rotation.eulerAngles.z;
        if(Zang < 0){
            Zang += 360;
        }
        // When the needle sits in the 44 to 113 band and the target falls in 223 to 292, or the
        // other way round, rotateAngle gets 0 instead of Zang. For example, speedpar 0.9 gives
        // -89.6, which wraps to 270.4; with the needle at 100, the first case applies.
        if(44 < ChackAng && ChackAng <= 113 && Zang < 292 && 223 <= Zang)
        {
            SpeedMetorObj.GetComponent<InterpolationRotate>().rotateAngle = 0;
        }
        else if(ChackAng < 292 && 223 <= ChackAng && 44 < Zang && Zang <= 113)
        {
            SpeedMetorObj.GetComponent<InterpolationRotate>().rotateAngle = 0;
        }
        else
        {
            SpeedMetorObj.GetComponent<InterpolationRotate>().rotateAngle = Zang;
        }
    }

    // 攻撃力メーター変更
    public void PowerMetorRedraw(float powerpar)
    {
        // Rotate
        if(powerpar < 0){
            powerpar = 0f;
        }
        float Zang = 137f - (powerpar * 249f);
        if(Zang < -112){
            Zang = -112;
        }
        // Stores the unwrapped angle before the 360 wrap below.
        metorRotate.z = Zang;
        float ChackAng = PowerMetorObj.transform.rotation.eulerAngles.z;
        if(Zang < 0){
            Zang += 360;
        }
        // Same crossing rule as the speed meter, with both bands shifted by 25 degrees to fit this
        // dial's 137-degree start.
        if(69 < ChackAng && ChackAng <= 138 && Zang < 317 && 248 <= Zang)
        {
            PowerMetorObj.GetComponent<InterpolationRotate>().rotateAngle = 0;
        }
        else if(ChackAng < 317 && 248 <= ChackAng && 69 < Zang && Zang <= 138)
        {
            PowerMetorObj.GetComponent<InterpolationRotate>().rotateAngle = 0;
        }
        else
        {
            PowerMetorObj.GetComponent<InterpolationRotate>().rotateAngle = Zang;
        }
    }

    // 車の移動状況を変更する
    public void StagePosRedraw(int pos)
    {
        // The same rule as LapRedraw: the rank's lap count minus the parts-skill lap reduction,
        // with a floor of 1.
        Lapnum = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].Lap - PDataMSc.PartsSkillEventLap;
        if(Lapnum < 1)
        {
            Lapnum = 1;
        }

        // pos counts fortieths of a lap. With LapNum 1, pos 20 and Lapnum 3, LapPar is 1.5, which
        // gives 500*0.5-250 = 0, the middle of the bar.
        float LapPar = (float)PDataMSc.GameData.LapNum + ((float)pos/40f);
        int LapMax = Lapnum;
        float parcent = 500 * (LapPar/(float)LapMax);
        parcent = -250 + parcent;
        // Only the right end at +250 is clamped; the left end at -250 is reached at lap 0, pos 0.
        if(parcent > 250)
        {
            parcent = 250;
        }
        Vector3 bar_localpos = StageCarObj.transform.localPosition;
        bar_localpos.x = parcent;
        StageCarObj.transform.localPosition = bar_localpos;

    }

    // ボスモードステータス表示
    public void BossModeView()
    {
        // The battle layout hides the normal buttons and stage bar and shows the battle panels.
        // The rank and lap texts start from fixed characters, each followed by a null char and
        // drawn with a count of 2.
        if(PDataMSc.GameData.BossMode == EN_BossMode.Boss_Battle){
            LicenseBtnObj.SetActive(false);
            PointObj.SetActive(false);
            StageProgressObj.SetActive(false);
            BossTryBtnObj.SetActive(false);
            BossGiveUpBtnObj.SetActive(true);
            BattleUnderPanelObj.SetActive(true);
            BattleUperPanelObj.SetActive(true);
            LicenseStarObj.SetActive(false);
            LineBtnObj.SetActive(false);
            SpecialBtnObj.SetActive(false);
            SettingBtnObj.SetActive(false);
            LapChars[0] = '6';
            LapChars[1] = (char)(0);
            BattleRankNowText.SetCharArray(LapChars, 0, 2);
            BattleRankMaxText.SetCharArray(LapChars, 0, 2);
            LapChars[0] = '0';
            BattleLapNowText.SetCharArray(LapChars, 0, 2);
            MainMSc.ToCharsNonAllocInt( PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BattleLap, ref LapChars, ref Length);
            BattleLapMaxText.SetCharArray(LapChars, 0, Length);
            // The battle reward is the rank's BattlePoint times the boss-point multiplier and the
            // event-coin multiplier; it is scaled with its keta and then drawn.
            double PointNum = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BattlePoint;
            PointNum *= PDataMSc.NpcSkillBossPointBai;
            PointNum *= PDataMSc.PartsSkillEventCoin;
            int keta = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BattlePointKeta;
            MainMSc.KetaView( ref PointNum, ref keta, true);
            MainMSc.ToCharsNonAllocDouble( PointNum, keta, ref LapChars, ref Length);
            BattleGetPointText.SetCharArray(LapChars, 0, Length);

            // When a win will raise the rank, the promotion object is shown with the next
            // license's sprite.
            if(PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].RankUpFlg){
                SyoukakuObj.SetActive(true);
                NextRicenseImage.sprite = BattleRankSpriteList[((int)PDataMSc.GameData.PlayerLicense+1)];
            }else{
                SyoukakuObj.SetActive(false);
            }
        }else{
            // This branch covers Boss_Non, Boss_Stay and any other non-battle mode, and brings
            // back the controls the battle layout hid.
            LicenseNumImage.sprite = BattleRankSpriteList[(int)PDataMSc.GameData.PlayerLicense];
            // バトル中に消したボタンを戻す
            LicenseBtnObj.SetActive(true);
            LicenseStarObj.SetActive(true);
            LineBtnObj.SetActive(true);
            SpecialBtnObj.SetActive(true);
            SettingBtnObj.SetActive(true);
            PointObj.SetActive(true);
            StageProgressObj.SetActive(true);
            // Each pass through this branch creates a new car from the license's prefab under
            // StageCarObj, at its origin and with unit scale, and then places it at the start of
            // the bar.
            ProgresCarObj = Instantiate(MyCarObjPre[(int)PDataMSc.GameData.PlayerLicense]);
            ProgresCarObj.transform.SetParent(StageCarObj.transform);
            ProgresCarObj.transform.localPosition = Vector3.zero;
            ProgresCarObj.transform.localScale = Vector3.one;
            BossGiveUpBtnObj.SetActive(false);
            BattleUnderPanelObj.SetActive(false);
            BattleUperPanelObj.SetActive(false);
            StagePosRedraw(0);
            // The lap counter appears only with no boss pending; in other non-battle modes the
            // boss-try button shows instead.
            if(PDataMSc.GameData.BossMode == EN_BossMode.Boss_Non){
                BossTryBtnObj.SetActive(false);
                StageLapObj.SetActive(true);
                LapRedraw();
            }else{
                BossTryBtnObj.SetActive(true);
                StageLapObj.SetActive(false);
            }
        }
        // A second check on the mode: Boss_Stay keeps the try button shown, and every mode other
        // than Boss_Non and Boss_Stay, battle included, gets the give-up button and hides the
        // license, points and progress bar.
        if(PDataMSc.GameData.BossMode == EN_BossMode.Boss_Non){
        }else if(PDataMSc.GameData.BossMode == EN_BossMode.Boss_Stay){
            BossTryBtnObj.SetActive(true);
        }else{
            LicenseBtnObj.SetActive(false);
            BossGiveUpBtnObj.SetActive(true);
            PointObj.SetActive(false);
            StageProgressObj.SetActive(false);
        }


        int StageBackNo = 0;
        //ステージの背景表示を決める
        if(PDataMSc.GameData.PlayerLicense <= EN_LICENSE_TYPE.LICENCE_G1)
        {
            StageBackNo = 0;
        }
        else if(PDataMSc.GameData.PlayerLicense <= EN_LICENSE_TYPE.LICENCE_F1)
        {
            StageBackNo = 1;
        }
        else if(PDataMSc.GameData.PlayerLicense <= EN_LICENSE_TYPE.LICENCE_E1)
        {
            StageBackNo = 2;
        }
        else if(PDataMSc.GameData.PlayerLicense <= EN_LICENSE_TYPE.LICENCE_D1)
        {
            StageBackNo = 3;
        }
        else if(PDataMSc.GameData.PlayerLicense <= EN_LICENSE_TYPE.LICENCE_C1)
        {
            StageBackNo = 4;

        }
        else if(PDataMSc.GameData.PlayerLicense <= EN_LICENSE_TYPE.LICENCE_B1)
        {
            StageBackNo = 5;
        }
        else if(PDataMSc.GameData.PlayerLicense <= EN_LICENSE_TYPE.LICENCE_A1)
        {
            StageBackNo = 6;

        }
        else if(PDataMSc.GameData.PlayerLicense <= EN_LICENSE_TYPE.LICENCE_S1)
        {
            StageBackNo = 7;
        }
        else if(PDataMSc.GameData.PlayerLicense <= EN_LICENSE_TYPE.LICENCE_SS1)
        {
            StageBackNo = 8;

        }
        else
        {
            StageBackNo = 9;
        }
        StageBackImage.sprite = StageBackSpriteList[StageBackNo];
        
        // ボス撃破数に応じたStar表示
        ChangeBossStar();
    }


    // ボス撃破数に応じたStar表示
    public void ChangeBossStar(){
        // All five stars are reset to empty first, so the stars filled by an earlier call do not
        // stay filled.
        var i = 0;
        for( i = 0; i < 5; i++) {
            LicenseStar[i].sprite = LicenseStarPre[0];
        }
        int StarNum = PDataMSc.GameData.LicenseBossNum;
        // A pending rank-up shows all five stars whatever the boss count. A count above 5 is
        // capped at 5, and a count of zero or below leaves every star empty.
        if(PDataMSc.RankUpFlg || StarNum > 5){
            StarNum = 5;
        }
        for( i = 0; i < StarNum; i++) {
            LicenseStar[i].sprite = LicenseStarPre[1];
        }
    }

    private void BuonusRedraw()
    {
        // There are two display slots, filled in priority order: coin bonus, course multiplier,
        // auto tap, NPC speed. If three bonuses are active, the third one is not shown; for
        // example, with coin, auto and NPC active, the NPC line is dropped.
        BuonusTextObj1.SetActive(false);
        BuonusTextObj2.SetActive(false);

        // ポイントゲット
        if(PDataMSc.BuonusPointTime > 0){
            BuonusTextObj1.SetActive(true);
            // PointChars is shared with PointRedraw, so only its first Length characters go into
            // the string.
            MainMSc.ToCharsNonAllocDouble( PDataMSc.BuonusPoint, PDataMSc.BuonusPointKeta, ref PointChars, ref Length);
            
            BuonusKoukaText1.SetText("獲得コイン：" + new string(PointChars, 0, Length));
            // The coin bonus has no countdown text, so its time field is cleared.
            BuonusTimeText1.SetText("");

        }

        // コース獲得ポイント倍率
        if(PDataMSc.BuonusCourceFlg){
            if(!BuonusTextObj1.activeSelf){
                BuonusTextObj1.SetActive(true);
                BuonusKoukaText1.SetText("コース獲得ポイント{0:1}倍", PDataMSc.BuonusCourcePointBai);
                BuonusTimeText1.SetText("({0})", PDataMSc.BuonusCourceTime);
            }else if(!BuonusTextObj2.activeSelf){
                BuonusTextObj2.SetActive(true);
                BuonusKoukaText2.SetText("コース獲得ポイント{0:1}倍", PDataMSc.BuonusCourcePointBai);
                BuonusTimeText2.SetText("({0})", PDataMSc.BuonusCourceTime);
            }
        }

        // 自動タップ
        if(PDataMSc.BuonusAutoFlg){
            if(!BuonusTextObj1.activeSelf){
                BuonusTextObj1.SetActive(true);
                BuonusKoukaText1.SetText("自動タップ{0:1}回/秒", PDataMSc.BuonusAutoSpeedBai);
                BuonusTimeText1.SetText("({0})", PDataMSc.BuonusAutoTime);
            }else if(!BuonusTextObj2.activeSelf){
                BuonusTextObj2.SetActive(true);
                BuonusKoukaText2.SetText("自動タップ{0:1}回/秒", PDataMSc.BuonusAutoSpeedBai);
                BuonusTimeText2.SetText("({0})", PDataMSc.BuonusAutoTime);
            }
        }

        // 他車強化
        if(PDataMSc.BuonusNpcSpeedFlg){
            if(!BuonusTextObj1.activeSelf){
                BuonusTextObj1.SetActive(true);
                BuonusKoukaText1.SetText("NPC速度{0:1}倍", PDataMSc.BuonusNpcSpeedBai);
                BuonusTimeText1.SetText("({0})", PDataMSc.BuonusNpcSpeedTime);
            }else if(!BuonusTextObj2.activeSelf){
                BuonusTextObj2.SetActive(true);
                BuonusKoukaText2.SetText("NPC速度{0:1}倍", PDataMSc.BuonusNpcSpeedBai);
                BuonusTimeText2.SetText("({0})", PDataMSc.BuonusNpcSpeedTime);
            }
        }
    }
    
    // ミッションバッジ表示
    public void MissionBadgeDraw(bool newflg)
    {
        // The badge is shown when newflg is true and hidden when it is false.
        MissionBadgeObj.SetActive(newflg);
    }

    // ボス挑戦ボタンを押した時
    public void BossTryOn()
    {
        // While MainMSc.TapNGFlg is set, the button does nothing, not even the sound.
        if(MainMSc.TapNGFlg){
            return;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK, false);
        // The mode is stored before StageChange, so the stage rebuild already sees Boss_Battle.
        PDataMSc.GameData.BossMode = EN_BossMode.Boss_Battle;
        MainMSc.StageChange();
        
    }

    // ボス挑戦を諦めるボタンを押した時
    public void BossGiveUpOn()
    {
        if(MainMSc.TapNGFlg){
            return;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK, false);
        // Giving up moves back to Boss_Stay, which keeps the boss-try button available, and sets
        // SaveFlg so that state is marked for saving.
        PDataMSc.GameData.BossMode = EN_BossMode.Boss_Stay;
        MainMSc.StageChange();
        MainMSc.SaveFlg = true;
        
    }

    // ラップ周回数変更
    public void LapRedraw()
    {
        // Total laps are drawn first and current laps second, both through the shared LapChars
        // buffer.
        Lapnum = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].Lap - PDataMSc.PartsSkillEventLap;
        if(Lapnum < 1)
        {
            Lapnum = 1;
        }

        // ラップ周回数変更
        MainMSc.ToCharsNonAllocInt(Lapnum, ref LapChars, ref Length);
        StageLapAllText.SetCharArray(LapChars, 0, Length);

        MainMSc.ToCharsNonAllocInt(PDataMSc.GameData.LapNum, ref LapChars, ref Length);
        StageLapNowText.SetCharArray(LapChars, 0, Length);
    }

    // バトルランク変更
    public void BattleRankRedraw(int rank, int lap)
    {
        // Current rank and current lap during a battle, both written through LapChars.
        MainMSc.ToCharsNonAllocInt(rank, ref LapChars, ref Length);
        BattleRankNowText.SetCharArray(LapChars, 0, Length);
        MainMSc.ToCharsNonAllocInt(lap, ref LapChars, ref Length);
        BattleLapNowText.SetCharArray(LapChars, 0, Length);
    }

    // ミッションボタンを押した時
    public void MissionBtnOn()
    {
        if(MainMSc.TapNGFlg){
            return;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK, false);
        MainMSc.MissionPopUpDraw();
    }

    // 設定ボタンを押した時
    public void SettingBtnOn()
    {
        if(MainMSc.TapNGFlg){
            return;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK, false);
        MainMSc.SettingPopUpDraw();
    }

    // Lineボタンを押した時
    public void LineBtnOn()
    {
        if(MainMSc.TapNGFlg){
            return;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK, false);
        MainMSc.LinePopUpDraw();
    }

    public void SpecialBtnOn()
    {
        if(MainMSc.TapNGFlg){
            return;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( EN_SE_SYSTEM.SE_PIKO_OK, false);
        // Opens a store developer page that depends on the platform; on platforms other than
        // iPhone and Android the button only plays the sound.
        if(Application.platform == RuntimePlatform.IPhonePlayer){
            Application.OpenURL("https://itunes.apple.com/jp/developer/sample-studio/id000000000");
        }else if(Application.platform == RuntimePlatform.Android){
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample Studio&hl=ja");
        }
    }

    public void TapAnimeOnOff(bool Onflg)
    {
        // SetActive is called only when the requested state differs from the current one.
        if (TapAnimationObj.activeSelf && !Onflg){
            TapAnimationObj.SetActive(false);
        }else if(!TapAnimationObj.activeSelf && Onflg){
            TapAnimationObj.SetActive(true);
        }
    }
}
