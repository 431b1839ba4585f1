/*
 * Holds course points as a Unity asset: each Param row gives a position number, an X/Y position
 * and a rotation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Entity_CourceData : ScriptableObject
{
    //CSV用
    [Serializable]
    public class Param
    {
        public string PosNo;
        public float PosX;
        public float PosY;
        public float Rotation;
    }
    //リストでセットになるデータクラス
    [SerializeField]
    public List<Param> param = new List<Param>();

}
