/*
 * Runs all of the game's ads from one object that survives scene loads: an AdMob bottom banner,
 * interstitial and rewarded video, Unity Ads interstitial and rewarded video, and an AdMob
 * medium-rectangle banner at the top. Start initializes the AdMob SDK, then loads the banner, the
 * interstitial and the rewarded video. A rewarded play starts in MovieRewardPlay, which prefers
 * Unity Ads and falls back to AdMob; the network that plays reports the outcome by setting DougaOK
 * and DougaClose on the player data, guarded by DougaStartFlg. When the player data's
 * KoukokuSakujyoFlg is set, InitBanner, ShowBanner and the interstitial methods return before
 * creating or showing anything.
 */
using UnityEngine;
using UnityEngine.UI;


using Advertisements = UnityEngine.Advertisements;

using GoogleMobileAds;
using GoogleMobileAds.Api;


using System;

/// <summary>
/// The unit and game IDs are set in the Inspector; the methods below pass only the Android_ fields
/// to the SDKs.
/// </summary>
public class AdManager : SingletonMonoBehaviour<AdManager> {
	public string ios_UnityAdsID;
	public string Android_UnityAdsID;

	public string Android_Banner;
	public string Android_Interstitial;
	public string Android_CustomBanner;

	public string Android_Reward;

	public string ios_Banner;
	public string ios_Interstitial;
	public string ios_CustomBanner;
	public string ios_Reward;

	//interstitial Object
	InterstitialAd interstitial;
	AdRequest Request_Interstitial;

	//bannerViewObject
	BannerView bannerView;

	//全面動画作ったかどうかのフラグ
	bool is_close_interstitial;

	//カスタムバナーObject
	BannerView custom_bannerView;

	/// <summary>
	/// Each entry is added as a test device to every AdMob request through AddTestDevice.
	/// </summary>
	public string[] TestDeviceID;


	private bool InitMovieFlg;

	PlayerDataManagerScript PDataMSc;

	/// <summary>
	/// Set when an interstitial opens and forces mute; tells the close and leave handlers that the
	/// player's own mute setting must be restored.
	/// </summary>
	private bool BGMPauseFlg;

	/// <summary>
	/// True from MovieRewardPlay until a result is recorded; HandleShowResult and
	/// HandleRewardBasedVideoClosed act on a result only while it is true.
	/// </summary>
	private bool DougaStartFlg;

	//アフリプロ獲得チャレンジ成功時のイメージ
    private GameObject AdfuriResultObj;

	//カスタムバナー起動フラグ
	private bool CustomBannerFlg;
	//カスタムバナー初回フラグ
	private bool CustomBannerFirstFlg;

	//1日2回以上の課金ダイアログを出したかどうかのフラグ
	[HideInInspector] public bool InitAdmobZenmenFlg;

	//課金ダイアログ起動時のBGM停止フラグ
	[HideInInspector] public bool KakinDialogFlg;

	//動画リワードの成功コールバック
	Action rewardedHandler;

	//リワード用リクエスト
	AdRequest adRewardRequest;

	//admob動画リワードオブジェクト
	RewardBasedVideoAd rewardBasedVideo;

	/// <summary>
	/// RewardBasedVideoAd.Instance is one shared object, so this keeps a repeated InitAdmobReward
	/// from subscribing every handler a second time.
	/// </summary>
	bool rewardBasedEventHandlersSet;

	private void Awake(){

		// Any copy other than the registered singleton destroys its GameObject and stops here, so
		// the flags below are only set on the surviving instance.
		if (this != SingletonMonoBehaviour<AdManager>.Instance){
			Destroy(this.gameObject);
			return;
		}
		
		// Keeps this component alive across scene loads, so loaded ads and flags carry over.
		DontDestroyOnLoad(this);

		CustomBannerFlg = false;

		KakinDialogFlg = false;
	}

	// Use this for initialization
	void Start()
	{
		// Google Mobile ADS SDK を初期化
		MobileAds.Initialize("ca-app-pub-0000000000000000~0000000000");

		//admobバナー
		InitBanner();

		InitAdmobZenmenFlg = false;

		DougaStartFlg = false;
		BGMPauseFlg = false;

		is_close_interstitial = false;
		InitMovieFlg = false;
		CustomBannerFirstFlg = false;

		if(PDataMSc == null) {
			PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
		}

		//Interstitial(全面動画)呼び出し
		RequestInterstitial();

		// Loading the rewarded video at startup lets CheckMoviewJyunbi and MovieRewardPlay fall
		// back to AdMob when Unity Ads is not ready.
		InitAdmobReward();
	}

	/// <summary>
	/// Marks the simulator and every device listed in TestDeviceID as test devices on the given
	/// request.
	/// </summary>
	private void AddTestDevice(AdRequest request){
		//シュミレーター
		request.TestDevices.Add("SIMULATOR");

		for(int i = 0; i < TestDeviceID.Length; i++) {
			request.TestDevices.Add(TestDeviceID[i]);
		}
	}

	/// <summary>
	/// Returns false only when Unity reports no reachability; any network connection counts as
	/// online even if ads then fail to load.
	/// </summary>
	public bool CheckNetwork() {
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			return false;
		} else {
			return true;
		}
	}


	//admobAD_関係
	public void InitBanner(){
		string unitId = Android_Banner;

		// Start calls this before assigning PDataMSc, so the lookup is done here before the
		// ad-removal flag is read.
		if(PDataMSc == null) {
			PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;
		}
		// With ads removed bannerView stays null, which CheckBanner then reports as false.
		if(PDataMSc.GameData.KoukokuSakujyoFlg == true) {
			return;
		}

		//バナークラス生成
		bannerView = new BannerView(unitId, AdSize.Banner, AdPosition.Bottom);

		//リクエスト処理
		AdRequest request = new AdRequest.Builder().Build();
		//リクエスト装置追加
		AddTestDevice(request);

		bannerView.LoadAd(request);
	}

	//バナー広告表示
	public void ShowBanner(){
		if(PDataMSc.GameData.KoukokuSakujyoFlg == true) {
			return;
		}
		bannerView.Show();
	}

	//バナー広告を消す
	public void HideBanner(){
		if (bannerView != null){
			bannerView.Hide();
		}
	}

	//バナー広告の開放
	public void DestroyBanner(){
		if (bannerView != null){
			bannerView.Destroy();
		}
	}

	/// <summary>
	/// Reports whether a banner object was created, not whether it is visible; CustomBannerScript
	/// and WebViewScript use it to decide whether to show the banner again.
	/// </summary>
	public bool CheckBanner() {
		if (bannerView == null){
			return false;
		}
		return true;
	}


	private void InitAdmobReward() {
		//動画クラス呼び出し セットアップ
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		//リワードリクエスト作成
		adRewardRequest = new AdRequest.Builder().Build();

		//リワードリクエストにテストデバイス追加
		AddTestDevice(adRewardRequest);

		//リワードを設定
		if (!rewardBasedEventHandlersSet) {
			rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
			rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
			rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
			rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
			rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
			rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
			rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

			rewardBasedEventHandlersSet = true;
		}

		// The same unit ID and request are reused when HandleRewardBasedVideoClosed reloads after
		// each play.
		string unitid = Android_Reward;

		//動画取得
		rewardBasedVideo.LoadAd(adRewardRequest, unitid);
	}



	/// <summary>
	/// Plays the AdMob rewarded video only if one is loaded, storing handler for
	/// HandleRewardBasedVideoRewarded to run; returns false and stores nothing otherwise, and each
	/// successful call replaces the stored handler.
	/// </summary>
	public bool Show(Action handler) {
		Debug.Log("動画 Show");
		if (rewardBasedVideo.IsLoaded()) { 
			Debug.Log("ロードあるよ");
			rewardedHandler = handler;
			rewardBasedVideo.Show();
			Debug.Log("Showしたよ");
			return true;
		}

		return false;
	}

	//AdMobリワード
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
		Debug.Log("HandleRewardBasedVideoLoaded");
	}

	public void HandleRewardBasedVideoFailedToLoad(object sender, EventArgs args) {
		Debug.Log("HandleRewardBasedVideoFailedToLoad");
		// Ends any play in progress and marks it closed; DougaOK is left unchanged, so it stays
		// false after MovieRewardPlay reset it.
		PDataMSc.DougaClose = true;
		DougaStartFlg = false;
	}

	public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {
		Debug.Log("HandleRewardBasedVideoOpened");
	}

	public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {
		Debug.Log("HandleRewardBasedVideoStarted");
	}

	/// <summary>
	/// Runs the handler stored by Show; MovieRewardPlay stores ShowCallBack, which records the
	/// success.
	/// </summary>
	public void HandleRewardBasedVideoRewarded(object sender, Reward args) {
		Debug.Log("HandleRewardBasedVideoRewarded");
		// リワード付与
		rewardedHandler();
	}

	public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
		Debug.Log("HandleRewardBasedVideoClosed");

		// Starts loading the next video right after a close so a later play can find one ready.
		if (!rewardBasedVideo.IsLoaded()) { 
			string unitid;
			unitid = Android_Reward;

			rewardBasedVideo.LoadAd(adRewardRequest, unitid);
		}

		// If ShowCallBack has already run it cleared DougaStartFlg, so the granted DougaOK is
		// kept; otherwise the close is recorded as ending without reward.
		if(DougaStartFlg == true) {
			PDataMSc.DougaOK = false;
			PDataMSc.DougaClose = true;
		}
		DougaStartFlg = false;
	}

	public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {
		Debug.Log("HandleRewardBasedVideoLeftApplication");
	}


	//動画リワード成功時に呼ばれるメソッド
	private void ShowCallBack() {
		Debug.Log("ShowCallBack 成功");
		PDataMSc.DougaOK = true;
        PDataMSc.DougaClose = true;
		// Clearing the flag here keeps a close event handled afterwards from resetting DougaOK to
		// false.
		DougaStartFlg = false;
	}


	//全面動画関係
	public void RequestInterstitial(){
		string unitId;

		unitId = Android_Interstitial;

		if(PDataMSc.GameData.KoukokuSakujyoFlg == true) {
			return;
		}
		// The old instance is destroyed after a close, a failed load, or a show before it loaded;
		// on the first request there is nothing to destroy.
		if (is_close_interstitial == true) {
			if (interstitial != null) {
				interstitial.Destroy ();
			}
		}
		// A new InterstitialAd is made on every call, and all five handlers are attached to that
		// new instance.
		interstitial = new InterstitialAd(unitId);
		Request_Interstitial = new AdRequest.Builder().Build();

		AddTestDevice(Request_Interstitial);
		interstitial.LoadAd(Request_Interstitial);
		interstitial.OnAdClosed += HandleOnAdClosed;
		interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
	    interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
	    interstitial.OnAdLoaded += HandleOnAdLoaded;
	    interstitial.OnAdOpening += HandleOnAdOpening;

		is_close_interstitial = false;
	}

	/// <summary>
	/// インタースティシャルを表示する
	/// </summary>
	/// <returns>true = インタースティシャル表示成功、false=インタースティシャル表示失敗</returns>
	public bool ShowInterstitial(){
		bool ret;
		ret = false;

		if(PDataMSc.GameData.KoukokuSakujyoFlg == true) {
			return ret;
		}


		// Set before the ad's state is checked, so it is set even when nothing is shown;
		// HandleOnAdClosed clears it again.
		PDataMSc.KoukokuWaitFlg = true;
		if (interstitial != null){
			if (interstitial.IsLoaded()){
				PDataMSc.KoukokuWaitFlg = true;
				interstitial.Show ();
				ret = true;
			} else if(Application.internetReachability != NetworkReachability.NotReachable)	{
				//オフラインでなければもう一度オブジェクトを作り、動画を取得
				// 読み込み中の古いオブジェクトも作り直す前に破棄させる
				is_close_interstitial = true;
				RequestInterstitial ();
			}
		}else if(Application.internetReachability != NetworkReachability.NotReachable)	{
			//オフラインでなければもう一度オブジェクトを作り、動画を取得
			RequestInterstitial ();
		}
		// True only when Show ran on a loaded ad; on a miss a new load is started when online and
		// the caller gets false, so showing needs another call later.
		return ret;
	}


	//全面動画自力閉じさせた時
	private void HandleOnAdClosed(object sender, EventArgs e){

		Debug.Log("全面広告 閉じたよ HandleOnAdClosed");
		// Marks the closed instance for destruction and loads the next interstitial at once, so a
		// later ShowInterstitial finds it ready.
		is_close_interstitial = true;

		//動画取得
		RequestInterstitial ();

		// Restores the player's saved mute setting instead of simply unmuting, since
		// HandleOnAdOpening forced mute on.
		PDataMSc.KoukokuWaitFlg = false;
		if(BGMPauseFlg == true) {
			Debug.Log("BGM ポーズ解除");
			SingletonMonoBehaviour<SoundManager>.Instance.SoundMute(
				SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute);
			BGMPauseFlg = false;
			if(CheckBanner() == false) {
				ShowBanner(); //バナー広告表示
			}
		}
	}


	#region Banner callback

	private void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e) {

		Debug.Log ("全面広告 動画読み込み失敗 HandleOnAdFailedToLoad");

		Debug.Log("HandleFailedToReceiveAd event received with message: "
			+ e.Message);

		// Only marks the instance for replacement; no reload starts here, and the next
		// ShowInterstitial finds it not loaded and requests a new one when online.
		is_close_interstitial = true;

	}

	//広告外部サイト行くボタンおした時と思われる
	private void HandleOnAdLeavingApplication(object sender, EventArgs e) {
		Debug.Log ("全面広告  HandleOnAdLeavingApplication");
		if(CheckBanner() == false) {
			ShowBanner(); //バナー広告表示
		}
		// Leaving the app through the ad ends it like a close: the instance is replaced and a new
		// one loads when online.
		is_close_interstitial = true;

		//動画取得
		if(Application.internetReachability != NetworkReachability.NotReachable)	{
			RequestInterstitial();
		}

		if(BGMPauseFlg == true) {
			Debug.Log("BGM ポーズ解除");

			// 閉じた時の処理は通らないので、ここでプレイヤーのミュート設定に戻す
			SingletonMonoBehaviour<SoundManager>.Instance.SoundMute(
				SingletonMonoBehaviour<PlayerDataManagerScript>.Instance.GameData.SoundMute);
			BGMPauseFlg = false;
			if(CheckBanner() == false) {
				ShowBanner(); //バナー広告表示
			}
		}
	}

	private void HandleOnAdLoaded(object sender, EventArgs e) {
		Debug.Log ("全面広告 動画読み込み完了 HandleOnAdLoaded");

	}

	private void HandleOnAdOpening(object sender, EventArgs e) {

		Debug.Log ("全面広告  HandleOnAdOpening");

		// Set together with the mute below so the close or leave handler knows the mute must be
		// undone.
		BGMPauseFlg = true;

		SingletonMonoBehaviour<SoundManager>.Instance.SoundMute(true);


	}

	#endregion


	//UnityAds関係
	public void UnityAdsReInit() {
		if (Advertisements.Advertisement.isInitialized == false) {
			//初期化させる
			UnityAdsInit();
		}
	}

	private void UnityAdsInit() {
		var gameId = Android_UnityAdsID;

		// The second argument is Unity Ads' test-mode switch; false requests live ads.
		Advertisements.Advertisement.Initialize (gameId, false);
	}

	//videoはすべての起動にある広告 rewardは報酬付きの広告
	public bool ShowInterstitial_UnityAd(){
		bool ret;
		ret = false;

		if(PDataMSc.GameData.KoukokuSakujyoFlg == true) {
			return ret;
		}

		// When not initialized this call only starts initialization and returns false; an ad can
		// show on a later call once Unity Ads is ready.
		if (Advertisements.Advertisement.isInitialized == false) {
			//初期化させる
			UnityAdsInit();
		} else {
			//初期化済み
			if (Advertisements.Advertisement.IsReady ("video")) {
				//広告は準備できています。あなたの広告を表示します。

				Advertisements.Advertisement.Show ("video");
				// The wait flag is set only when the "video" placement was actually shown.
				PDataMSc.KoukokuWaitFlg = true;
				ret = true;
			}
		}
		return ret;
	}



	/// <summary>
	/// 動画再生の準備が整っているかどうかのチェック
	/// </summary>
	/// <returns>true= 準備OK、false=準備なし</returns>
	public bool CheckMoviewJyunbi() {
		bool ret;
		ret = false;


		// Offline always returns false; otherwise Unity Ads' "rewardedVideo" placement is checked
		// first and AdMob's loaded video is used as the fallback.
		if (CheckNetwork ()) {
			if (Advertisements.Advertisement.isInitialized) {
				//動画再生の準備が整っているかどうかをチェック
				//unity ads

				if (Advertisements.Advertisement.IsReady ("rewardedVideo")) {
					ret = true;
					Debug.Log ("動画リワード Unity 準備OK");
				} else {
					Debug.Log ("CheckMoviewJyunbi Unityの動画準備出来ていない");
				}
			} else {
				// Starts initialization for a later check and falls through to the AdMob check
				// below.
				UnityAdsInit ();

				Debug.Log ("CheckMoviewJyunbi Unityの動画初期化出来ていない");
			}

			//admobの動画チェック
			if (ret == false) {
				Debug.Log ("Unityの広告切れたよ。");

				ret = rewardBasedVideo.IsLoaded ();

				Debug.Log ("admobの動画状態 ret = " + ret);
			}
		}

		Debug.Log ("CheckMoviewJyunbi ret = " + ret);
		return ret;
	}

	/// <summary>
	/// 動画再生開始メソッド
	/// </summary>
	public void MovieRewardPlay(){
		bool AdmobFlg;
		AdmobFlg = true;

		// The result flags are reset before playing, so DougaClose turning true marks this play's
		// outcome and DougaOK tells whether it was rewarded.
		DougaStartFlg = true;

		PDataMSc.DougaOK = false;
		PDataMSc.DougaClose = false;
		PDataMSc.KoukokuWaitFlg = true;

		Debug.Log("動画開始");

		// AdmobFlg stays true, sending the play to AdMob, when Unity Ads is not initialized or its
		// "rewardedVideo" placement is not ready.
		if (Advertisements.Advertisement.isInitialized) {
			//Unity
			if (Advertisements.Advertisement.IsReady ("rewardedVideo")) {
				Debug.Log("Unity Ads リワード広告開始");
				Advertisements.ShowOptions options = new Advertisements.ShowOptions ();
				options.resultCallback = HandleShowResult;
				Advertisements.Advertisement.Show ("rewardedVideo", options);

				AdmobFlg = false;

			} else {
				Debug.Log("Unity 動画の準備が出来ていない");
			}
		} else {
			//初期化かける admobに行く
			Debug.Log("Unity のイニシャライズ　再設定");
			// Initialization only starts here; this play goes to AdMob.
			UnityAdsInit();
		}


		if (AdmobFlg == true) {
			//admob
			Debug.Log("admob開始");

			//動画リワード成功時のコールバックを設定の上、Admobの動画表示
			Show(ShowCallBack);
		}
	}

	/// <summary>
	/// Finished grants DougaOK; Skipped and Failed only mark the play closed. All three clear
	/// DougaStartFlg, so any later callback for the same play returns at the check below.
	/// </summary>
	private void HandleShowResult(Advertisements.ShowResult result) {
		Debug.Log("Unity 動画リワードCallBack result = " + result);

		//リワード起動チェック
		if (DougaStartFlg == false) {
			return;
		}


		switch (result) {
		case Advertisements.ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			//ゲームの報酬を与えます
			PDataMSc.DougaOK = true;
			PDataMSc.DougaClose = true;
			DougaStartFlg = false;
			break;
		case Advertisements.ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			//ゲームの報酬はありません
			PDataMSc.DougaClose = true;
			DougaStartFlg = false;
			break;
		case Advertisements.ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			//ゲームの報酬はありません
			PDataMSc.DougaClose = true;
			DougaStartFlg = false;
			break;
		}
	}
	//ここまでUnityAds関係


	public void AdInitCustomBanner() {
		// Created and loaded on the first AdShowCustomBanner; later shows reuse this view instead
		// of loading a new one.
		string unitid;
		unitid = Android_CustomBanner;
		custom_bannerView = new BannerView(unitid, AdSize.MediumRectangle, AdPosition.Top);
		AdRequest request = new AdRequest.Builder().Build();
		AddTestDevice(request);
		custom_bannerView.LoadAd(request);

		CustomBannerFlg = true;
	}

	public void AdShowCustomBanner() {
		// CustomBannerFlg means the custom banner is currently shown, so a repeated show call does
		// nothing.
		if(CustomBannerFlg == true) {
			return;
		}

		//初回初期化
		if(CustomBannerFirstFlg == false) {
			AdInitCustomBanner();
			CustomBannerFirstFlg = true;
		} else {
			custom_bannerView.Show();
		}

		CustomBannerFlg = true;
	}

	public void AdHideCustomBanner() {
		if(CustomBannerFlg == false) {
			return;
		}
		// Runs only when the banner is marked shown, so hide calls before the first show never
		// reach custom_bannerView.
		custom_bannerView.Hide();

		CustomBannerFlg = false;
	}
}
