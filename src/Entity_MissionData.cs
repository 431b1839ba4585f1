/*
 * Holds mission rows as a Unity asset: each Param has a number, a kind from EN_MISSION_DATA_TYPE,
 * a title, and parallel arrays of scores, their Keta values and reward counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Entity_MissionData : ScriptableObject
{
    //CSV用
    [Serializable]
    public class Param
    {
        //ミッションNo
        public string MissionNo;
        //そのミッションは何系か？
        public EN_MISSION_DATA_TYPE MissionType;
        //タイトル
        public string Title;
        //ミッションの点数
        public double[] MissionScore;
        public int[] MissionScoreKeta;
        //ミッションの報酬点数
        public int[] HousyuNum;


    }

    //リストでセットになるデータクラス
    [SerializeField]
    public List<Param> param = new List<Param>();
}
