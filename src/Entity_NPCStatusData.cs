/*
 * Holds NPC level rows as a Unity asset. Each Param keeps per-level arrays of prices, speeds and
 * skills, with Keta arrays beside the price and speed arrays, plus one license value and its Keta.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Entity_NPCStatusData : ScriptableObject
{
    //CSV用
    [Serializable]
    public class Param
    {
        //車レベル
        public string Level;
        //Lvごとの価格
        public double[] LvPoint;
        public int[] LvPointKeta;
        //Lvごとの速度
        public double[] LvSpeed;
        public int[] LvSpeedKeta;
        //スキルレベル
        public int[] NPCSkillLv;
        //NPCスキルの内容
        public EN_NPC_SKILL[] NPCSkill;
        //スキルの基礎係数
        public float[] NPCSkillBai;
        //ライセンス差分値
        public double LicensePower;
        public int LicensePowerKeta;


    }

    //リストでセットになるデータクラス
    [SerializeField]
    public List<Param> param = new List<Param>();

}
