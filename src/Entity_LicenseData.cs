/*
 * Holds license rows as a Unity asset. Each Param gives a license name, boss and opponent numbers,
 * top speed, course length, lap counts and several point rewards. Each reward double has an int
 * Keta beside it, except TenseiPoint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Entity_LicenseData : ScriptableObject
{
    //CSV用
    [Serializable]
    public class Param
    {
        //ライセンス名
        public string LicenseNo;
        public string LicenseName;
        //ボス番号
        public int BossNo;
        //相手のボスナンバー
        public int CarNo;
        //最高速度
        public double MaxSpeed;
        public int MaxSpeedKeta;
        //コースの長さ
        public double CourseLength;
        public int CourseLengthKeta;
        //周回数
        public int Lap;
        //獲得銭
        public double BasePoint;
        public int BasePointKeta;
        //バトル最低参加報酬
        public double BattlePoint;
        public int BattlePointKeta;
        //バトルムービー追加報酬
        public double MoviePoint;
        /// <summary>
        /// BattleLap is kept apart from Lap, so each row can set its battle length and its normal
        /// lap count separately.
        /// </summary>
        public int MoviePointKeta;
        //バトル周回
        public int BattleLap;
        //定常フラグ
        public bool RankUpFlg;
        //転生知識
        public double TenseiPoint;

    }
    //リストでセットになるデータクラス
    [SerializeField]
    public List<Param> param = new List<Param>();

}
