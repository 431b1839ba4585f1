/*
 * Confirms spending diamonds. The buy button plays a sound, passes the stored purchase type,
 * diamond count and value to the main manager's callback, and then destroys the popup.
 * ButtonTouchFlg makes only the first press count.
 */
using UnityEngine;
using TMPro;

public class DiaUsePopupScript : PopupScript
{
	[SerializeField]
	public TextMeshProUGUI DianumText;

    // コールバック用にメインマネージャ保持
    [HideInInspector]
    public MainManagerScript MainMSc;

    [HideInInspector]
	public double Para1;
	[HideInInspector]
	public int Para1Keta;

	[HideInInspector]
	public int UseDiaNum;

	[HideInInspector]
	public EN_PURCHASE_TYPE Type;





	// 購入ボタン
	public void BuyBtnOn()
	{
		if (ButtonTouchFlg) { return; }

		ButtonTouchFlg = true;

		SoundManager.Instance.PlaySE (EN_SE_SYSTEM.SE_UPGRADE, false);

		// コールバック通知
		MainMSc.DiaUsePopupCallBack(Type,UseDiaNum,Para1,Para1Keta);

		// ポップ消す
		Object.Destroy(this.gameObject);
	}

}
