/*
 * Holds car level rows as a Unity asset, and each Param row is filled from CSV. A row carries a
 * level string, power and torque values with their points, and three P-parts and three T-parts
 * entries. Each double here has an int Keta field beside it, and the two must be kept and changed
 * together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Entity_CarStatusData : ScriptableObject
{
    //CSV用
    [Serializable]
    public class Param
    {
        //車レベル
        public string Level;
        //財
        public double PowerPoint;
        public int PowerPointKeta;
        //馬力
        public double Power;
        public int PowerKeta;
        //財
        public double TorquePoint;
        public int TorquePointKeta;
        //トルク
        public double Torque;
        public int TorqueKeta;
        public double PPartsPoint1;
        public int PPartsPoint1Keta;
        /// <summary>
        /// Each parts slot has a point value, its Keta and a float Bai; P and T each number their
        /// three slots 1 to 3.
        /// </summary>
        public float PPartsBai1;
        public double PPartsPoint2;
        public int PPartsPoint2Keta;
        public float PPartsBai2;
        public double PPartsPoint3;
        public int PPartsPoint3Keta;
        public float PPartsBai3;

        public double TPartsPoint1;
        public int TPartsPoint1Keta;
        public float TPartsBai1;
        public double TPartsPoint2;
        public int TPartsPoint2Keta;
        public float TPartsBai2;
        public double TPartsPoint3;
        public int TPartsPoint3Keta;
        public float TPartsBai3;

    }
    //リストでセットになるデータクラス
    [SerializeField]
    public List<Param> param = new List<Param>();

}
