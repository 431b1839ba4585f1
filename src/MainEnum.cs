/// <summary>
/// Defines the enums shared across the game: game states, boss mode, sound kinds, popup kinds,
/// license grades, car slots, mission kinds, car growth kinds, and NPC and parts skills. Several
/// are stored in serialized data rows, and Unity saves enum fields as their integer values.
/// TapScript also compares states and car slots with &lt; and &gt;=. Because of this, the integer
/// value and the order of each member carry meaning.
/// </summary>
public enum EN_GAME_STATE
{
    INIT  = 0,
    PLAYER_DATA_OK,        //買った品物のデータが揃った状態
    STATUSVIEW_OK,
    POWERUPMENU_OK,
    /// <summary>
    /// TapScript's battle handling tests GameStatus &gt;= TAPSTATUS_OK, so this member and every
    /// member after it count as ready; a state added after it changes that test.
    /// </summary>
    TAPSTATUS_OK,
    RACEWIN_POPUP,
    RANKUP_POPUP,
    TENSEI_POPUP,
    DATA_OK,
    MODE_NORMAL,
    MODE_BOSSWAIT,
    MODE_BOSSBATTLE,
}
public enum EN_BossMode
{
    Boss_Non = 0,          //ボス待ち
    Boss_Stay,            //ボス通常
    Boss_Battle,          //ボスバトル
}

//サウンドデータ

public enum EN_BGM_KIND
{
    BGM_NORMAL,                           //通常
    BGM_EVENT,                               //イベント(進化とか)

}

public enum EN_POPUP_TYPE
{
    //ショップ権利
    POPUP_DOUGA_COURCEPOINT_SET = 0,
    POPUP_DOUGA_COURCEPOINT_GET,
    POPUP_DOUGA_AUTOTAP_SET,
    POPUP_DOUGA_AUTOTAP_GET,
    POPUP_DOUGA_NPCSPEED_SET,
    POPUP_DOUGA_NPCSPEED_GET,
    POPUP_DOUGA_POINTGET_SET,
    POPUP_DOUGA_POINTGET_GET,
    POPUP_DOUGA_BACKGROUNDPOINT_SET,
    POPUP_DOUGA_BACKGROUNDPOINT_GET,
}

//ライセンスの分類
public enum EN_LICENSE_TYPE
{
    /// <summary>
    /// Fifty members run from LICENCE_G5 at 0 to LICENCE_SSS1 at 49, five per letter, going from 5
    /// down to 1.
    /// </summary>
    LICENCE_G5 = 0,
    LICENCE_G4,
    LICENCE_G3,
    LICENCE_G2,
    LICENCE_G1,
    LICENCE_F5,
    LICENCE_F4,
    LICENCE_F3,
    LICENCE_F2,
    LICENCE_F1,
    LICENCE_E5,
    LICENCE_E4,
    LICENCE_E3,
    LICENCE_E2,
    LICENCE_E1,
    LICENCE_D5,
    LICENCE_D4,
    LICENCE_D3,
    LICENCE_D2,
    LICENCE_D1,
    LICENCE_C5,
    LICENCE_C4,
    LICENCE_C3,
    LICENCE_C2,
    LICENCE_C1,
    LICENCE_B5,
    LICENCE_B4,
    LICENCE_B3,
    LICENCE_B2,
    LICENCE_B1,
    LICENCE_A5,
    LICENCE_A4,
    LICENCE_A3,
    LICENCE_A2,
    LICENCE_A1,
    LICENCE_S5,
    LICENCE_S4,
    LICENCE_S3,
    LICENCE_S2,
    LICENCE_S1,
    LICENCE_SS5,
    LICENCE_SS4,
    LICENCE_SS3,
    LICENCE_SS2,
    LICENCE_SS1,
    LICENCE_SSS5,
    LICENCE_SSS4,
    LICENCE_SSS3,
    LICENCE_SSS2,
    LICENCE_SSS1,
}

//車の種類
public enum EN_CAR_USER
{
    //自分
    MYCAR = 0,
    /// <summary>
    /// BOSS1 to BOSS5 take 1 to 5 after MYCAR at 0, so MYCAR through BOSS5 index TapScript's
    /// six-slot battle arrays. NPC1 to NPC9 take 6 to 14, and TapScript picks NPCs with NPC1 &lt;=
    /// car.
    /// </summary>
    BOSS1,
    BOSS2,
    BOSS3,
    BOSS4,
    BOSS5,
    //ノーマル車の種類
    NPC1,
    NPC2,
    NPC3,
    NPC4,
    NPC5,
    NPC6,
    NPC7,
    NPC8,
    NPC9,
}
//ミッションの基礎パターン
public enum EN_MISSION_DATA_TYPE
{
    //総移動距離
    MISSION_TOTAL_RUN = 0,
    //総タップ数
    MISSION_TOTAL_TAP,
    //総銭数
    MISSION_TOTAL_COIN,
    //総ショップ券数
    MISSION_TOTAL_SHOPPOINT,
    //総馬力数
    MISSION_TOTAL_POWER,
    //総トルク数
    MISSION_TOTAL_TORQUE,
    //最高速度
    MISSION_MAXSPEED,
    //総PPS
    MISSION_TOTAL_PPS,
    //ライセンス
    MISSION_LICENSE,
    //レース勝数
    MISSION_RACE_WIN,
    //総ブーストボーナスランプ
    MISSION_TOTAL_BUONUS,
    //動画ボーナス回数
    MISSION_DOUGA,
    //パーツの総数
    MISSION_PARTSNUM,
    //転生の回数
    MISSION_TENSEI_NUM,

}

//自キャラの進化の種類
public enum EN_MyCarMode
{
    MyCarPow = 0,
    MyCarTorq,
    MyCarGrip,
}

//スキル内容
public enum EN_NPC_SKILL
{
    /// <summary>
    /// NPC rows store these in their NPCSkill arrays by integer value, so moving a member changes
    /// what stored rows mean.
    /// </summary>
    NPC_SKILL_NON = 0,
    PLAYER_MAXSPEED_UP,      //プレイヤーのレベル
    PLAYER_TORQ_UP,          //プレイヤーのトルク
    PLAYER_GRIP_UP,          //プレイヤーのグリップ
    THIS_MAXSPEED_UP,       //今いるクラスの速度
    NPC_MAXSPEED_UP,        //N1~9の速度
    ALL_MAXSPEED_UP,        //全部の速度
    PLAYER_TRUCKPOINT_UP, //プレイヤーのコインゲット
    THIS_TRUCKPOINT_UP,      //今入るレースN1~9
    NPC_TRUCKPOINT_UP,    //N1~9
    ALL_TRUCKPOINT_UP,      //全部
    BOSS_POINT_UP,           //ボス達成時追加報酬
    MOVIE_POINT_UP,          //動画獲得時の点数
    MOVIE_AUTOSPEED_UP,      //動画獲得時のオート機能
    MOVIE_NPCSPEED_UP,       //動画獲得時のバトル速度
    MOVIE_ACTIVETIME_UP,     //動画獲得時間UP
    PLAYER_AUTOSPEED_UP,     //プレイヤーのオートタップ
    CRITICAL_TORQ_UP,        //クリティカル時の倍率
    CRITICAL_KAKURITU_UP,    //クリティカル確立＋
}

public enum EN_PARTS_SKILL
{
    /// <summary>
    /// Shop rows store these in their Skill1 and Skill2 arrays by integer value, so reordering
    /// members remaps existing data.
    /// </summary>
    PARTS_SKILL_NON = 0,
    //大きい馬力をUP
    PARTS_SKILL_PLAYER_POW,
    //大きいトルクをUP
    PARTS_SKILL_PLAYER_TORQ,
    //敵の速度を変えられる
    PARTS_SKILL_NPC_SPEED,
    //ランプ時のコインアップ
    PARTS_SKILL_PLAYER_LAPCOIN,
    PARTS_SKILL_NPC_LAPCOIN,
    //クリア時のコインアップ
    PARTS_SKILL_EVENT_COIN,
    //ブースト時のコインアップ
    PARTS_SKILL_BUONUS_COIN,
    //クリティカルの確率Up
    PARTS_SKILL_CRITICAL_KAKURITU,
    //クリティカルの倍率Up
    PARTS_SKILL_CRITICAL_BAIRITU,
    //クリアランプを短縮
    PARTS_SKILL_EVENT_LAP,
    //ブーストランプが光る確率
    PARTS_SKILL_BUONUS_KAKURITU,
    //転生時の獲得ショップ券UP
    PARTS_SKILL_SHOPPOINT,
}
