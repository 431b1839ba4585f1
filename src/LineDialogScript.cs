/*
 * Popup whose close button plays a sound and then passes to the inherited Button0, and whose add
 * button plays a sound and opens an external LINE link.
 */
using UnityEngine;

public class LineDialogScript : PopupScript {
	
	void Start () {
		
	}

    // クローズボタン操作時
    public void CloseButtonOn()
    {
        // サウンド
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
        Button0();
    }


    // 追加ボタン操作時
    public void TuikaButtonOn()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
        Application.OpenURL("https://line.me/R/ti/p/%40example_studio");
    }
}
