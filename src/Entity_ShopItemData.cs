/*
 * Holds shop item rows as a Unity asset: each Param lists, per item level, two EN_PARTS_SKILL
 * arrays, level costs and one double array per skill.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Entity_ShopItemData : ScriptableObject
{
    //CSV用
    [Serializable]
    public class Param
    {
        //商品LvNo
        public string ItemLv;
        //スキルの内容
        public EN_PARTS_SKILL[] Skill1;
        public EN_PARTS_SKILL[] Skill2;
        //Lvごとの価格
        public double[] LvCost;
        //スキルの基礎係数
        public double[] Skill1Bai;
        public double[] Skill2Bai;

    }

    //リストでセットになるデータクラス
    [SerializeField]
    public List<Param> param = new List<Param>();

}
