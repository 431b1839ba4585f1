/*
 * Redraws every mission row after giving each row the main manager, and keeps MissionLockFlg true
 * during the loop so claim presses are ignored until it ends.
 */
using TMPro;
using UnityEngine;

public class MissionPopupScript : PopupScript
{
    [HideInInspector] public MainManagerScript MainMSc;
    [HideInInspector] public bool MissionLockFlg = false;
    [SerializeField] private MissionListScript[] MissionListSc;

    public void MissionPopupDraw()
    {
        MissionLockFlg = true;
        for (int i = 0; i < MissionListSc.Length; i++)
        {
            MissionListSc[i].gameObject.SetActive(true);
            MissionListSc[i].MainMSc = MainMSc;
            MissionListSc[i].MissionDraw();
        }

        MissionLockFlg = false;
    }

}
