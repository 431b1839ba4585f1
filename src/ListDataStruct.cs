/*
 * Value-type record holding an int NowLv plus double, bool and string fields; assignment copies
 * it.
 */
using UnityEngine;

internal struct ListDataStruct
{
    public int NowLv;
    public double D;
    public bool B;
    public string S;
}
