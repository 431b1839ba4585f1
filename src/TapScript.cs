/*
 * Drives the player's car from taps. Taps go into a ring of ten 0.1-second slots, and every 0.1
 * seconds their sum plus any auto bonuses scales torque into acceleration. That acceleration
 * raises speed toward the maximum taken from total power, loses drag, and moves the car. Each
 * large number is a double paired with an int Keta, and the code passes pairs through
 * MainMSc.KetaAwase before comparing or combining them. The public lap and position methods add
 * run distance, pay coins and count laps toward the race event; in a boss battle they also track
 * laps and rank for the player and five bosses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class TapScript : MonoBehaviour
{

    // キャッシュGC化
    private PlayerDataManagerScript PDataMSc;

    //根
    [SerializeField]
    MainManagerScript MainMSc;
    [SerializeField]
    CarMoveScript CarMoveSc;
    //ステータス画面
    [SerializeField]
    StatusViewScript StatusViewSc;
    [SerializeField]
    public GameObject CoinParticleObj;

    [HideInInspector]
    public bool TapStatusOkFlg;
    /// <summary>
    /// One slot per 0.1-second tick. PushDown adds to slot TapNo, and each tick moves to the next
    /// slot and clears it, so the sum covers about the last second.
    /// </summary>
    private float[] TapNumMs;
    private int TapNo = 0;
    private float msTime;
    private float TapAveS;
    private float CarWait;
    //自分のパワートルク
    private double AccelerationMax;
    private int AccelerationMaxKeta;
    private double Acceleration;
    private int AccelerationKeta;
    //最高速度
    private double MaxSpeed;
    private int MaxSpeedKeta;
    //今のスピード
    private double NowSpeed = 0;
    private int NowSpeedKeta = 0;
    private float Cdfront;
    private double Giar;
    //解放値
    double CourceLength;
    int CourceLengthKeta;
    //クリック計算
    float CritcalKaku;
    float RandomNum;
    float TapPoint;
    float PowPar;


    //クリック
    private bool TapFlg;
    private float BrakeCount;

    //レース終了フラグ
    private bool WinLoseFlg;

    //自分と敵のポジション
    private int[] BattlePos;
    private int[] BattleLap;

    //桁揃え用
    double Para1 = 0;
    int Para1Keta;
    double Para2 = 0;
    int Para2Keta;
    /// <summary>
    /// Written by KetaAwase; several methods branch on it being -1.
    /// </summary>
    int Ketakoe;
    //Lap
    int Lapnum;

    void Update()
    {
        // While the state is POWERUPMENU_OK, each frame resets the race: battle slots, tap ring,
        // speed and the win flag. It then reloads course length and max speed for the player's
        // rank.
        if (MainMSc.GameStatus == EN_GAME_STATE.POWERUPMENU_OK)
        {
            PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
            BattlePos = new int[]{0, 1,2,3,4,5};
            BattleLap = new int[]{ 0,0,0,0,0,0 };
            TapFlg = false;
            BrakeCount = 0.30f;
            msTime = 0.1f;
            TapNumMs = new float[10];
            TapNo = 0;
            TapAveS = 0;           
            NowSpeed = 0;
            NowSpeedKeta = 0;
            WinLoseFlg = false;

            //開放値
            CourceLength = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLength;
            CourceLengthKeta = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLengthKeta;

            // PDataMSc is fetched just above, and TapStatusOkFlg is raised only after MaxSpeed is
            // set, so ticks start with a loaded max speed.
            SetCarStatus();
            TapStatusOkFlg = true;

            CarMoveSc.SetCarMoveData(PDataMSc.GameData.BossMode);

            // NPC speeds and the NPC list are rebuilt only outside a boss battle.
            if(PDataMSc.GameData.BossMode != EN_BossMode.Boss_Battle)
            {
                Debug.Log("NpcCarRedraw");
               NpcCarRedraw();
            }
           


        }
        // PDataMSc is assigned only in the setup block above, so nothing below may run before it.
        if (TapStatusOkFlg == false)
        {
            return;
        }

        //一定間隔で更新
        msTime -= Time.deltaTime;
        if (msTime <= 0)
        {
            TapNo++;
            if (TapNo >= 10)
            {
                TapNo = 0;
            }
            // The slot being entered is cleared first, because its old taps were made about a
            // second ago; for example TapNo 9 wraps to 0 and slot 0 is emptied.
            TapNumMs[TapNo] = 0;
            msTime = 0.1f;
            // Order matters here. Speed is raised with the Acceleration left by the previous
            // tick's TeikouUpdate, and only then are the tap sum, new acceleration, drag and
            // movement computed.
            NowSpeedUpdate();
            TapSpeedUpdate();
            AccelerationUpdate();
            TeikouUpdate();
            MovePosUpdate(); 


        }

    }

    public void PushDown()
    {
        // Taps are ignored while TapNGFlg is set, and TapSpeedUpdate also drops the auto bonuses
        // in that case.
        if(MainMSc.TapNGFlg)
            {
            return;
            }


        if(TapFlg == false)
        {
            PDataMSc.GameData.TotalTapNum++ ;
            CritcalKaku = 10;
            CritcalKaku += (PDataMSc.NpcSkillCriticalKakurituPlus);
            CritcalKaku += (float)PDataMSc.PartsSkillCriticalKaku;
            // The random value is truncated to a whole number. With the base of 10 and no bonuses,
            // the values 0 to 10 trigger a critical, which is 11 of the 100 whole values from 0 to
            // 99.
            RandomNum =(int) Random.Range(0.0f, 100.0f);
            if(RandomNum <= CritcalKaku)
            {
                //パース対応
                TapPoint = (float)(2 * PDataMSc.NpcSkillCriticalTorqBai * PDataMSc.PartsSkillCriticalBai);
                //クリティカル
                CarMoveSc.CriticalOn();
                //クリティカルのSE
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_FIRE, false);
            }
            else
            {
                TapPoint = 1;
            }
            // Both purchase factors apply to critical and normal taps alike; a critical with skill
            // factors of 1 gives 2, and factors of 1.5 and 2 then make it 6.
            TapPoint *= PDataMSc.GameData.PurchaserTapBai;
            TapPoint *= PDataMSc.GameData.PurchaserTapBaiLv;

            // The points stay in the tap sum until the ring comes round to this slot again and
            // clears it.
            TapNumMs[TapNo] += TapPoint;
            TapFlg = true;
            //タイヤ煙
            CarMoveSc.AfterFireOn();
            //アニメ停
            MainMSc.TapAnimeOff();
        }

    }

    /// <summary>
    /// Releasing the press re-arms PushDown for the next one.
    /// </summary>
    public void PushUp()
    {
        TapFlg = false;
        BrakeCount = 0.30f;
    }

    //ステータス計算
    public void SetCarStatus()
    {
        //MaxSpeed
        MaxSpeed = PDataMSc.TotalPower;
        // MaxSpeed is a stored copy of total power, so this must be called again after power
        // changes.
        MaxSpeedKeta = PDataMSc.TotalPowerKeta;
    }
    /// <summary>
    /// Adds a tenth of the acceleration to the speed each tick, keeps speed at 0 or above, caps it
    /// at MaxSpeed, shows it, and records any new best in GameData.MaxSpeed.
    /// </summary>
    private void NowSpeedUpdate()
    {
        //桁揃え
        Para1 = NowSpeed;
        Para1Keta = NowSpeedKeta;
        Para2 = Acceleration;
        Para2Keta = AccelerationKeta;
        MainMSc.KetaAwase(ref Para1, ref Para1Keta, ref Para2, ref Para2Keta, ref Ketakoe);
        // When KetaAwase reports -1, the sum takes the acceleration's Keta.
        if(Ketakoe == -1)
        {
            Para1Keta = Para2Keta;
        }
        if(Para2 != 0)
        {
            // A tenth per tick matches the 0.1-second tick; for example, aligned speed 20 with
            // acceleration 50 becomes 25.
            Para1 += (Para2 * 0.1f);
        }
        // Drag can make Acceleration negative, so speed is floored at 0.
        if (Para1 < 0)
        {
            Para1 = 0;
        }
        NowSpeed = Para1;
        NowSpeedKeta = Para1Keta;

        Para2 = MaxSpeed;
        Para2Keta = MaxSpeedKeta;
        MainMSc.KetaAwase(ref Para1, ref Para1Keta, ref Para2, ref Para2Keta, ref Ketakoe);

        if (Para1 > Para2)
        {
            Para1 = Para2;
            Para1Keta = Para2Keta;
        }
        // The capped value is written back only when Ketakoe is not -1; otherwise NowSpeed keeps
        // the value stored above.
        if (Ketakoe != -1)
        {
            NowSpeed = Para1;
            NowSpeedKeta = Para1Keta;

        }

        MainMSc.KetaView(ref NowSpeed, ref NowSpeedKeta);
        //ステータス画面へ
        StatusViewSc.SpeedRedraw(NowSpeed, NowSpeedKeta);

        //メーター
        SpeedMetorUpdate();

        //自分の最大速度更新
        Para1 = NowSpeed;
        Para1Keta = NowSpeedKeta;
        Para2 = PDataMSc.GameData.MaxSpeed;
        Para2Keta = PDataMSc.GameData.MaxSpeedKeta;
        MainMSc.KetaAwase(ref Para1, ref Para1Keta, ref Para2, ref Para2Keta, ref Ketakoe);
        // The best speed is replaced only by a strictly larger value.
        if(Para1 > Para2)
        {
            PDataMSc.GameData.MaxSpeed = NowSpeed;
            PDataMSc.GameData.MaxSpeedKeta = NowSpeedKeta;
        }


    }

    /// <summary>
    /// Shows speed as a fraction of twice the course length for the player's rank; speed 50 on a
    /// course of 100 with the same Keta gives 0.25.
    /// </summary>
    private void SpeedMetorUpdate()
    {
        //桁揃え
        Para1 = NowSpeed;
        Para1Keta = NowSpeedKeta;
        Para2 = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLength * 2.0f;
        Para2Keta = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLengthKeta;
        MainMSc.KetaAwase(ref Para1, ref Para1Keta, ref Para2, ref Para2Keta, ref Ketakoe);
        float SpeedPar =(float)( Para1 / Para2);
        StatusViewSc.SpeedMetorRedraw(SpeedPar);

    }

    /// <summary>
    /// Sums the ten slots to get roughly the last second's taps, adds auto bonuses, and scales
    /// total torque by that sum.
    /// </summary>
    private void TapSpeedUpdate()
    {
        TapAveS = 0.0f;
        for (int ii = 0; ii < TapNumMs.Length; ii++)
        {
            TapAveS += TapNumMs[ii];
        }
        //オート機能
        if (MainMSc.TapNGFlg == false)
        {
            //パース対応
            TapAveS += PDataMSc.GameData.PurchaserAutoNum;

            //パース対応
            if (PDataMSc.GameData.BossMode != EN_BossMode.Boss_Battle)
            {
                TapAveS += PDataMSc.NpcSkillPlayerAutoSpeedBai;
                TapAveS += PDataMSc.BuonusAutoSpeedBai;
            }
        }

        //パース対応
        AccelerationMax = PDataMSc.TotalTorque * TapAveS;
        AccelerationMaxKeta = PDataMSc.TotalTorqueKeta;

    }

    private void AccelerationUpdate()
    {
        //桁揃え
        Para1 = NowSpeed;
        Para1Keta = NowSpeedKeta;
        Para2 = MaxSpeed;
        Para2Keta = MaxSpeedKeta;
        MainMSc.KetaAwase(ref Para1, ref Para1Keta, ref Para2, ref Para2Keta, ref Ketakoe);
        // Giar falls from 1 at standstill to 0 at max speed, so acceleration fades as speed nears
        // the cap; speed 30 of a max of 100 gives 0.7.
        Giar = Para1 / Para2;
        Giar = 1 - Giar;

        //加速力
        Acceleration = AccelerationMax * Giar;
        AccelerationKeta = AccelerationMaxKeta;

        //スピードの減算
        Para1 = NowSpeed / 30;
        Para1Keta = NowSpeedKeta;
        Para2 = Acceleration;
        Para2Keta = AccelerationKeta;
        MainMSc.KetaAwase(ref Para1, ref Para1Keta, ref Para2, ref Para2Keta, ref Ketakoe);
        Acceleration = Para2 - Para1;
        // The result keeps the acceleration's Keta and goes negative when the speed term is
        // larger.
        AccelerationKeta = Para2Keta;

        MainMSc.KetaView(ref Acceleration, ref AccelerationKeta);
        //ステータス画面へ
        StatusViewSc.PowerRedraw(Acceleration, AccelerationKeta);       
        // The meter is drawn before TeikouUpdate lowers Acceleration, so drag is not shown on it.
        PowerMetorUpdata();

    }

    /// <summary>
    /// Shows acceleration as a fraction of a fifth of the course length; acceleration 10 on a
    /// course of 100 gives 0.5.
    /// </summary>
    private void PowerMetorUpdata()
    {
        //桁揃え
        Para1 = Acceleration;
        Para1Keta = AccelerationKeta;
        Para2 = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLength * 0.2f;
        Para2Keta = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLengthKeta;
        MainMSc.KetaAwase(ref Para1, ref Para1Keta, ref Para2, ref Para2Keta, ref Ketakoe);
        PowPar =(float)( Para1 / Para2);
        StatusViewSc.PowerMetorRedraw(PowPar);

    }


    /// <summary>
    /// Subtracts 0.076 times the aligned speed from Acceleration, and the next tick's
    /// NowSpeedUpdate applies the result; speed 100 with acceleration 104 leaves 96.4.
    /// </summary>
    private void TeikouUpdate()
    {
        //抵抗
        //桁揃え
        double atuA;
        Para1 = NowSpeed;
        Para1Keta = NowSpeedKeta;
        Para2 = Acceleration;
        Para2Keta = AccelerationKeta;
        MainMSc.KetaAwase(ref Para1, ref Para1Keta, ref Para2, ref Para2Keta, ref Ketakoe);
        
        atuA = 0.076f * Para1;

        Para2 -= atuA;
        Acceleration = Para2;
        AccelerationKeta = Para2Keta;


    }

    /// <summary>
    /// Converts speed into a move amount for CarMoveSc as 10 divided by course length, times speed;
    /// speed 50 on a course of 100 gives 5, and a speed of 0 or less gives 0.
    /// </summary>
    private void MovePosUpdate()
    {
        //距離
        //桁揃え
        Para1 = NowSpeed;
        Para1Keta = NowSpeedKeta;
        Para2 = CourceLength;
        Para2Keta = CourceLengthKeta;
        MainMSc.KetaAwase(ref Para1, ref Para1Keta, ref Para2, ref Para2Keta, ref Ketakoe);
        float MonoP = 0;
        if (Para1 > 0)
        {
            // When KetaAwase reports -1, the move is fixed at 20 instead of computed.
            if (Ketakoe == -1)
            {
                MonoP = 20;
            }
            else
            {
                MonoP = (float)((10 / Para2) * Para1);
            }
        }
        
        CarMoveSc.CarMove(MonoP);

    }

	//Lap用の計算関数
	//ステージ進捗だけ計算させます
	public void LapMakePlayer(EN_CAR_USER car,int npcnum)
    {
        // Each player lap adds one course length to the total run distance, before any battle or
        // coin handling.
        if( EN_CAR_USER.MYCAR == car)
        {
            //桁揃え
            Para1 = PDataMSc.GameData.TotalRunLength;
            Para1Keta = PDataMSc.GameData.TotalRunLengthKeta;
            Para2 = CourceLength;
            Para2Keta = CourceLengthKeta;
            MainMSc.KetaAwase(ref Para1, ref Para1Keta, ref Para2, ref Para2Keta, ref Ketakoe);
            PDataMSc.GameData.TotalRunLength = Para1 +Para2;
            PDataMSc.GameData.TotalRunLengthKeta = Para1Keta;
        }

        // Boss-battle laps count only once the state is at least TAPSTATUS_OK and only for MYCAR
        // to BOSS5, whose values 0 to 5 index the six battle slots.
        if (PDataMSc.GameData.BossMode == EN_BossMode.Boss_Battle && MainMSc.GameStatus >= EN_GAME_STATE.TAPSTATUS_OK && car <= EN_CAR_USER.BOSS5)
        {
            //対戦終わってたら終了
            if (WinLoseFlg)
            {
                // Once a car has reached the lap goal, later laps change nothing, so only one of
                // the win or lose animations starts.
                return;
            }
            //グランドマスターバトル
            BattleLap[(int)car]++;
            // A new lap restarts that car's position at 0, and GetCoursePos then rechecks the
            // rank.
            BattlePos[(int)car] = 0;
            GetCoursePos(car, 0);

            // The first car whose lap count reaches the rank's BattleLap decides the race: the
            // player reaching it is a win, and any boss reaching it is a loss.
            if (BattleLap[(int)car] >= PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BattleLap)
            {
                WinLoseFlg = true;
                if (car == EN_CAR_USER.MYCAR)
                {
                    MainMSc.BattleWinAnimeStart();
                }
                else
                {
                    MainMSc.BattleLoseAnimeStart();
                }

            }
        }
        else
        {
            //コインのみ
            //SE
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_COIN, false);
            // Outside a battle, boss cars only play the sound; coins are paid to the player and to
            // NPC1 and the cars after it.
            if (EN_CAR_USER.MYCAR == car)
            {

                // The parts skill lowers the laps needed, with a floor of 1; for example, 5 laps
                // with a skill of 2 need 3.
                Lapnum = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].Lap
                - PDataMSc.PartsSkillEventLap;

                //ありえないと思うが
                if (Lapnum < 1)
                {
                    Lapnum = 1;
                }

                // LapNum rises only while it is below the goal, so it never passes it, and the lap
                // that reaches the goal starts the race event.
                if (Lapnum > PDataMSc.GameData.LapNum)
                {
                    PDataMSc.GameData.LapNum++;
                    StatusViewSc.StagePosRedraw(0);
                    StatusViewSc.LapRedraw();

                    //Lapの数値が切り替わったら
                    if ( Lapnum <= PDataMSc.GameData.LapNum)
                    {
                        //速度アップ画面へ
                        //速度アップポップアップへ
                        MainMSc.ChangeGamenFlg = true;
                        MainMSc.RaceEventAnimeStart();

                    }
                }
                Debug.Log("BasePoint = " + PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePoint);
                Debug.Log("LapNum = " + PDataMSc.GameData.LapNum);
                Debug.Log("NPCPlayerTrackBai = " + PDataMSc.NpcSkillPlayerTruckPointBai);
                Debug.Log("PartsPlayerLapBai = " + PDataMSc.PartsSkillPlayerLapCoin);
                Debug.Log("BUonusCourcePoint = " + PDataMSc.BuonusCourcePointBai);

                Debug.Log("BasePointKeta = " + PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePointKeta);

                // Pay is base points times laps done times four factors; base 10 on lap 3 with
                // factors of 1 pays 30. LapNum is at least 1 here, because the check above raises
                // it from 0.
                double PointNum = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePoint * PDataMSc.GameData.LapNum;
                PointNum *= PDataMSc.NpcSkillPlayerTruckPointBai;
                PointNum *= PDataMSc.NpcSkillAllTruckPointBai;
                PointNum *= PDataMSc.PartsSkillPlayerLapCoin;
                PointNum *= PDataMSc.BuonusCourcePointBai;

                MainMSc.GetMoney(PointNum, PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePointKeta, false, 0);
            
                //エフェクト変数名は　CoinParticleObjだけど使いまわしの代物。。すんません(´；ω；`)
                CoinParticleObj.SetActive(false);
                // Turning the object off and on again restarts its effect on each payout.
                CoinParticleObj.SetActive(true);
            }
            else if(EN_CAR_USER.NPC1 <= car)
            {
                double PointNum;
                // Before any laps are done the base is used once, so NPC laps still pay before the
                // player's first lap.
                if(PDataMSc.GameData.LapNum == 0)
                {
                    PointNum = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePoint;
                }
                else
                {
                    PointNum = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePoint * PDataMSc.GameData.LapNum;
                }
                
                PointNum *= PDataMSc.NpcSkillNpcTruckPointBai;
                PointNum *= PDataMSc.NpcSkillAllTruckPointBai;
                // npcnum must be a valid index into ThisCarTruckPointBai.
                PointNum *= PDataMSc.NpcSkillData.ThisCarTruckPointBai[npcnum];
                                PointNum *= PDataMSc.PartsSkillNpcLapCoin;
                // NPC laps pay half; base 10 at lap 0 with factors of 1 pays 5.
                PointNum *= 0.50f;
                MainMSc.GetMoney(PointNum, PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePointKeta, false, 0);

                //エフェクト変数名は　CoinParticleObjだけど使いまわしの代物。。すんません(´；ω；`)
                CoinParticleObj.SetActive(false);
                CoinParticleObj.SetActive(true);
            }
        }
         
    }

    //蹴った位置
    //位置関係でステージ進捗が変わるように変更
    public void GetCoursePos(EN_CAR_USER car, int pos)
    {
        // In a boss battle, positions of MYCAR to BOSS5 are stored and the rank is recomputed.
        // Otherwise only the player's position is drawn, and other cars are ignored.
        if (PDataMSc.GameData.BossMode == EN_BossMode.Boss_Battle && MainMSc.GameStatus >= EN_GAME_STATE.TAPSTATUS_OK && car <= EN_CAR_USER.BOSS5)
        {
            BattlePos[(int)car] = pos;
            //自分の現在の順位をチェックする
            BattleRankCheck();
        }
        else
        {
            if (car == EN_CAR_USER.MYCAR)
            {
                StatusViewSc.StagePosRedraw(pos);
            }
        }

    }

    //順位計算
    private void BattleRankCheck()
    {
        // Rank starts at 6 and drops by one for each boss the player leads by laps, or by position
        // when laps are equal. Equal lap and position does not count, and leading two bosses gives
        // rank 4.
        int Rank = 6;
        //0登録済み
        //p1
        for (int ii = 1; ii < 6; ii++)
        {
            //何周差かで
            if (BattleLap[0] > BattleLap[ii])
            {
                Rank--;
            }
            else if (BattleLap[0] == BattleLap[ii])
            {
                //周回同じならポジションから
                //コース位置のポジションが大きい＝先に
                if (BattlePos[0] > BattlePos[ii])
                {
                    Rank--;
                }
            }
        }
        StatusViewSc.BattleRankRedraw(Rank, BattleLap[0]);
    }

    //次の対戦相手を再描写
    public void NpcCarRedraw()
    {
        //各車のパラメーターを変更
        for (int ii =0; ii < PDataMSc.GameData.NpcLv.Length; ii++)
        {
            // Each NPC's speed is set before the list is built and the cars are drawn; the loop
            // runs once per entry of GameData.NpcLv.
            MainMSc.SetNPCSpeed(ii);
        }

        MainMSc.SetNPCList();
        //描写
        MainMSc.NPCCarRedraw();
    }
}
