/*
 * Holds lock rows as a Unity asset, one Param per lock number, pairing a lock level, parts kind
 * and strength for power with the same three values for torque.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Entity_CarStatusLockData : ScriptableObject
{
    //CSV用
    [Serializable]
    public class Param
    {
        //ロックの番号
        public string LockNum;
        //馬力でのロック番号
        public int PLockLevel;
        //パーツの種類
        public int PPartsNum;
        //強度
        public int PPartsLv;

        //トルクでのロック番号
        public int TLockLevel;
        //パーツの種類
        public int TPartsNum;
        //強度
        public int TPartsLv;
    }
    //リストでセットになるデータクラス
    [SerializeField]
    public List<Param> param = new List<Param>();

}
