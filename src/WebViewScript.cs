/*
 * Opens a web page in a native WebViewObject fitted to a UI rectangle, freezing game time and
 * hiding the bottom banner while it is open. Closing, by button or when the app returns from the
 * background, destroys the web view, restores time, clears the page flags on the player data and
 * main screen, and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AOT;

/// <summary>
/// The constructor ignores the given type; the attribute carries no data.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute {
	public MonoPInvokeCallbackAttribute(System.Type type) {}
}

public class WebViewScript : MonoBehaviour {
	WebViewObject webViewObject;

	[SerializeField] RectTransform _rectTrans;

	bool StartFlg;

	//カスタムバナー起動フラグ
	[HideInInspector] public bool CustomBannerFlg;

	[HideInInspector] public MainManagerScript MainMSc;

	private bool CheckBanner;

	// Use this for initialization
	void Start () {
		StartFlg = true;

		Time.timeScale = 0;

		webViewObject =(new GameObject("WebViewObject")).AddComponent<WebViewObject>();
		webViewObject.Init();

		SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.MyWebDialogFlg = true;

		webViewObject.LoadURL("http://games.example/game/GW_main.html?S_TapRGT");

		Canvas cv = _rectTrans.GetComponentInParent<Canvas>();

		Camera camera = cv.worldCamera;
		Vector3[] rect = new Vector3[4];
		_rectTrans.GetWorldCorners(rect);
		Vector2 minScreen = RectTransformUtility.WorldToScreenPoint(camera, rect[1]);
		Vector2 maxScreen = RectTransformUtility.WorldToScreenPoint(camera, rect[3]);
		// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so rect[1] and
		// rect[3] are the top-left and bottom-right points; screen y grows upward, hence
		// Screen.height minus the top edge. On 1080×1920 with corners at (40,1800) and (1040,200),
		// margins are left 40, top 120, right 40, bottom 200.
		Vector4 m = new Vector4(minScreen.x, Screen.height - minScreen.y, Screen.width - maxScreen.x, maxScreen.y);

		webViewObject.SetMargins((int)m.x, (int)m.y, (int)m.z, (int)m.w);
		webViewObject.SetVisibility(true);

		CheckBanner = SingletonMonoBehaviour<AdManager>.Instance.CheckBanner();
		SingletonMonoBehaviour<AdManager>.Instance.HideBanner();
	}

	void OnDisable()
	{
		if(CheckBanner == true) {
			SingletonMonoBehaviour<AdManager>.Instance.ShowBanner();
		}
	}

	void OnDestroy()
	{
	}


	/// <summary>
	/// Same steps as CloseButtonOn, but waits one frame before starting and another after
	/// destroying the web view.
	/// </summary>
	private IEnumerator CloseButtonCoroutine() {
		yield return null;

		webViewObject.SetVisibility(false);
		Time.timeScale = 1;

		MainMSc.TapNGFlg = false;
		MainMSc.PopUpFlg = false;

		Debug.Log("WebviewTapNG");
		SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.MyWebDialogFlg = false;
		SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.WebViewFlg = false;
		Destroy(webViewObject.gameObject);

		yield return null;

		webViewObject = null;
		Destroy(this.gameObject);
	}

	public void CloseButtonOn() {

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

		webViewObject.SetVisibility(false);
		Time.timeScale = 1;

		MainMSc.TapNGFlg = false;
		MainMSc.PopUpFlg = false;

		Debug.Log("WebviewTapNG");
		SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.MyWebDialogFlg = false;
		SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.WebViewFlg = false;
		Destroy(webViewObject.gameObject);

		webViewObject = null;

		Destroy(this.gameObject);
	}

	/// <summary>
	/// Resuming from the background (pauseStatus false) closes the page; pausing does nothing.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if(pauseStatus == true) {
		} else {
			CloseButtonOn();
		}
	}
}
