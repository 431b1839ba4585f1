/*
 * Relays countdown animation events (3, 2, 1 and the final start) to the matching methods of the
 * linked DialogScript.
 */
using UnityEngine;

public class CountAnimationScript : MonoBehaviour {

    [SerializeField]
    private DialogScript DialogSc;

    // 3来たよ
    public void Count3()
    {
        DialogSc.Count3();
    }

    // 2来たよ
    public void Count2()
    {
        DialogSc.Count2();
    }

    // 1来たよ
    public void Count1()
    {
        DialogSc.Count1();
    }

    // カウント終了
    public void CountStart()
    {
        DialogSc.StartCount();
    }


}
