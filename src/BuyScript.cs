/*
 * Places this purchase entry vertically according to its index in a list.
 */
using UnityEngine;

public class BuyScript : MonoBehaviour {       // 購入報酬表示

    [SerializeField]
    private TMPro.TextMeshProUGUI KakakuText;
    [SerializeField]
    private SettingDialogScript SettingDialogSc;

    // 座標セット
    public void SetPosition(int ct)
    {
        // Each index step moves the entry 120 units down from 340, so index 2 gives 100.
        float ypos = -ct * 120 + 340;
        gameObject.transform.localPosition = new Vector3(0, ypos, 0);
    }  



}
