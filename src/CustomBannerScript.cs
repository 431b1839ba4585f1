/*
 * Shown as a pop-up, it swaps the bottom banner for the custom medium-rectangle banner and freezes
 * game time until the close button is pressed.
 */
using UnityEngine;

public class CustomBannerScript : MonoBehaviour {

	/// <summary>
	/// Whether a bottom banner existed at Start; only then is it shown again when this object is
	/// disabled, which includes being destroyed.
	/// </summary>
	private bool CheckBanner;

	[HideInInspector] public MainManagerScript MainMSc;

	// Use this for initialization
	void Start () {
		CheckBanner = SingletonMonoBehaviour<AdManager>.Instance.CheckBanner();
		SingletonMonoBehaviour<AdManager>.Instance.HideBanner();

		SingletonMonoBehaviour<AdManager>.Instance.AdShowCustomBanner();
		Time.timeScale = 0;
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
	/// Undoes Start: hides the custom banner, resumes time and clears the main screen's pop-up and
	/// tap flags before destroying this object, which triggers OnDisable.
	/// </summary>
	public void CloseButtonOn() {

		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK);

		SingletonMonoBehaviour<AdManager>.Instance.AdHideCustomBanner();
		
		SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.WebViewFlg = false;
		Time.timeScale = 1;
		MainMSc.PopUpFlg = false;

		MainMSc.TapNGFlg = false;
		Destroy(this.gameObject);

		Debug.Log("CusstomTapNG");
	}
}
