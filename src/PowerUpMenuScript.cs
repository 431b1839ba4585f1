/*
 * Runs a four-tab upgrade screen: my car, car shop, parts shop and purchase. Update waits for
 * MainMSc.GameStatus to become STATUSVIEW_OK, then fetches the player data singleton and opens the
 * my-car tab; every method that reads PDataMSc depends on that having happened first. Each tab
 * handler swaps the button sprites, shows one tab and one scroll list, and asks the matching
 * PowerUpScrollScript to refresh its rows. Totals for power, torque and PPS are built from table
 * rows picked by saved levels and multipliers, kept as value plus digit-count pairs aligned
 * through MainMSc.KetaAwase, and new highs are written back into the saved game data. ViewMode and
 * MyCarMode remember the open tab and sub-mode so PowerUpMenuRedraw and MenuRedraw can refresh the
 * same view.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//===============================================================

	// パワーアップスクリーンスクリプト
	public class PowerUpMenuScript : MonoBehaviour {
		//---------------------------
		//		変 数
		//---------------------------
		
		// メニューボタンオブジェクト
		[SerializeField] private GameObject 	MyCarBtnObj;
		/// <summary>
		/// Each tab button's Image sprite is swapped between entry 0 and entry 1 of its sprite
		/// list, where 1 marks the open tab.
		/// </summary>
		[SerializeField] private GameObject 	CarShopBtnObj;
		[SerializeField] private GameObject 	PartsShopBtnObj;
		[SerializeField] private GameObject 	PurchaseBtnObj;

		// メニュータブオブジェクト
		[SerializeField] private GameObject 	MyCarTabObj;
		/// <summary>
		/// Exactly one of these four tab objects is active after any tab handler runs.
		/// </summary>
		[SerializeField] private GameObject 	CarShopTabObj;
		[SerializeField] private GameObject 	PartsShopTabObj;
		[SerializeField] private GameObject 	PurchaseTabObj;

		// リスト
		[SerializeField] private GameObject 	PowerScrollObj;
		/// <summary>
		/// PowerScrollObj is also hidden by the torque and grip sub-modes, so in those modes no
		/// list is visible.
		/// </summary>
		[SerializeField] private GameObject 	CarShopScrollObj;
		[SerializeField] private GameObject 	PartsShopScrollObj;
		[SerializeField] private GameObject 	PurchaseScrollObj;

		/// <summary>
		/// Each reference is expected to hold the row scripts for its own kind of list, since each
		/// is asked to run only one of the list setters.
		/// </summary>
		[SerializeField] private PowerUpScrollScript 	PowerScrollSc;
		[SerializeField] private PowerUpScrollScript 	CarShopScrollSc;
		[SerializeField] private PowerUpScrollScript 	PartsShopScrollSc;
		[SerializeField] private PowerUpScrollScript 	PurchaseScrollSc;

		// 総合表示
		[SerializeField] private TextMeshProUGUI 	TotalPowTextName;
		[SerializeField] private TextMeshProUGUI 	TotalTorqTextName;
		[SerializeField] private TextMeshProUGUI 	TotalPowTextParam;
		[SerializeField] private TextMeshProUGUI 	TotalTorqTextParam;
		[SerializeField] private TextMeshProUGUI 	TotalPPSTextName;
		[SerializeField] private TextMeshProUGUI 	TotalPPSTextParam;
		[SerializeField] private TextMeshProUGUI 	TotalShopPointTextParam;
		[SerializeField] private TextMeshProUGUI 	TotalKakinPointTextParam;

		/// <summary>
		/// Entry 0 is shown as the power label and entry 1 as the torque label.
		/// </summary>
		[SerializeField] private string[]		 	TotalNameList;	// 名前リスト

		// アップボタンオブジェクト
		[SerializeField] private GameObject[] 		MyCarUpNumTextObj;	// アップ表示数テキスト
		[SerializeField] private TextMeshProUGUI 	PpsText;	// PPS用テキストTMP 

		// アップボタンオブジェクト
		[SerializeField] private GameObject[] 		CarShopUpNumTextObj;	// アップ表示数テキスト
		
		// ボタンスプライトリスト
		[SerializeField] private Sprite[] 	MyCarBtnSpriteList;
		[SerializeField] private Sprite[] 	CarShopBtnSpriteList;
		[SerializeField] private Sprite[] 	PartsShopBtnSpriteList;
		[SerializeField] private Sprite[] 	PurchaseBtnSpriteList;

		[SerializeField] private Sprite[] 	PowerBtnSpriteList;
		[SerializeField] private Sprite[] 	TorqBtnSpriteList;
		[SerializeField] private Sprite[] 	GripBtnSpriteList;

		// メインスクリプト
		[SerializeField] private MainManagerScript	MainMSc;

		// バッチ
		[SerializeField] private	GameObject 		CarShopBadgeObj;
		[SerializeField] private	GameObject 		PartsShopBadgeObj;

		// 所持データ
		[HideInInspector]
		public bool 		                PowerUpMenuOkFlg;

		/// <summary>
		/// Stays null until Update sees STATUSVIEW_OK, so any handler that reads it before then
		/// throws.
		/// </summary>
		private PlayerDataManagerScript 	PDataMSc;				// プレイヤーデータ管理スクリプト

	//　ビューモード
	private EN_PowerUpMode		ViewMode;				// パワーアップの見ているモード

	//　マイカー表示モード
	private EN_MyCarMode		MyCarMode;				// マイカーモード

	// 表示用ワーク
	private int			Length;
	/// <summary>
	/// Para1, Para2 and their digit counts are scratch pairs passed by ref to KetaAwase, which
	/// rescales them. They are overwritten by each caller, so no value survives between methods.
	/// </summary>
	private double		Para1;
	private int			Para1keta;
	private double		Para2;
	private int			Para2keta;
	private int			Ketakoe;
	/// <summary>
	/// Reused text buffer: ToCharsNonAllocDouble fills it and sets Length, and SetCharArray then
	/// draws Length+1 characters from it.
	/// </summary>
	private char[]		StatusChars = new char[10];

	//---------------------------
	//		処 理
	//---------------------------

	// Use this for initialization
	void Start ()
	{
		
		Length = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
                // Runs on each frame in which the game status is STATUSVIEW_OK, resetting to the
                // my-car tab in power mode each time.
                if (MainMSc.GameStatus == EN_GAME_STATE.STATUSVIEW_OK)
                {
                        PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;

                        // リスト初期化
                        MyCarMode = EN_MyCarMode.MyCarPow;
                        // MyCarBtnOn runs while PowerUpMenuOkFlg is still false, so opening the
                        // menu this way plays no sound effect.
                        MyCarBtnOn();
                        PowerUpMenuOkFlg = true;

                }
	}

	// 再描画
	public void	PowerUpMenuRedraw()
	{
		// Re-enters the open tab through its handler. Any ViewMode other than the first three
		// falls to the purchase tab. The car shop, parts and purchase handlers always play the
		// sound.
		if (ViewMode == EN_PowerUpMode.PowerUpMyCar) {
			MyCarBtnOn();
		} else if (ViewMode == EN_PowerUpMode.PowerUpCarShop) {
			CarShopBtnOn();
		} else if (ViewMode == EN_PowerUpMode.PowerUpPartsShop) {
			PartsShopBtnOn();
		} else {
			PurchaseBtnOn();
		}
	}

	// パワーアップメニューボタン　○○
	public void	MyCarBtnOn()
	{
		// Only the my-car handler checks this flag, so it stays silent while the menu is being set
		// up.
		if (PowerUpMenuOkFlg) {
			SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);
		}

		ViewMode = EN_PowerUpMode.PowerUpMyCar;
		// Sprite lists need at least two entries: 1 for the selected tab, 0 for the others.
		MyCarBtnObj.GetComponent<Image>().sprite = MyCarBtnSpriteList[1];
		CarShopBtnObj.GetComponent<Image>().sprite = CarShopBtnSpriteList[0];
		PartsShopBtnObj.GetComponent<Image>().sprite = PartsShopBtnSpriteList[0];
		PurchaseBtnObj.GetComponent<Image>().sprite = PurchaseBtnSpriteList[0];

		MyCarTabObj.SetActive(true);
		CarShopTabObj.SetActive(false);
		PartsShopTabObj.SetActive(false);
		PurchaseTabObj.SetActive(false);
		
		// アップ表示
		UpNumBtnRedraw();
		
		// MyCarBtnOn does not switch scroll lists itself. The sub-mode handler chosen here decides
		// whether the power list is shown.
		if (MyCarMode == EN_MyCarMode.MyCarPow) {
			PowerBtnOn();
		} else if (MyCarMode == EN_MyCarMode.MyCarTorq) {
			TorqueBtnOn();
		} else {
			GripBtnOn();
		}
	}

	// カーショップボタン　○○
	public void	CarShopBtnOn()
	{
		// The car shop also uses the up-count display, so UpNumBtnRedraw runs here, reading
		// CarShopUpNum because ViewMode is no longer PowerUpMyCar.
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);

		ViewMode = EN_PowerUpMode.PowerUpCarShop;
		MyCarBtnObj.GetComponent<Image>().sprite = MyCarBtnSpriteList[0];
		CarShopBtnObj.GetComponent<Image>().sprite = CarShopBtnSpriteList[1];
		PartsShopBtnObj.GetComponent<Image>().sprite = PartsShopBtnSpriteList[0];
		PurchaseBtnObj.GetComponent<Image>().sprite = PurchaseBtnSpriteList[0];

		MyCarTabObj.SetActive(false);
		CarShopTabObj.SetActive(true);
		PartsShopTabObj.SetActive(false);
		PurchaseTabObj.SetActive(false);
		
		// アップ表示
		UpNumBtnRedraw();

		PowerScrollObj.SetActive(false);
		CarShopScrollObj.SetActive(true);
		PartsShopScrollObj.SetActive(false);
		PurchaseScrollObj.SetActive(false);
	}

	// パーツショップボタン　○○
	public void	PartsShopBtnOn()
	{
		// Unlike the other tabs, the parts shop does not call UpNumBtnRedraw, so the up-count
		// markers keep their last state.
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);

		ViewMode = EN_PowerUpMode.PowerUpPartsShop;
		MyCarBtnObj.GetComponent<Image>().sprite = MyCarBtnSpriteList[0];
		CarShopBtnObj.GetComponent<Image>().sprite = CarShopBtnSpriteList[0];
		PartsShopBtnObj.GetComponent<Image>().sprite = PartsShopBtnSpriteList[1];
		PurchaseBtnObj.GetComponent<Image>().sprite = PurchaseBtnSpriteList[0];

		MyCarTabObj.SetActive(false);
		CarShopTabObj.SetActive(false);
		PartsShopTabObj.SetActive(true);
		PurchaseTabObj.SetActive(false);
		
		PowerScrollObj.SetActive(false);
		CarShopScrollObj.SetActive(false);
		PartsShopScrollObj.SetActive(true);
		PurchaseScrollObj.SetActive(false);
		
		// The rows are refreshed after the list is activated, so they redraw in the visible state.
		PartsShopScrollSc.SetParthShopListData();
	}

	// 課金ショップボタン　○○
	public void	PurchaseBtnOn()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);

		ViewMode = EN_PowerUpMode.PowerUpPurchace;
		MyCarBtnObj.GetComponent<Image>().sprite = MyCarBtnSpriteList[0];
		CarShopBtnObj.GetComponent<Image>().sprite = CarShopBtnSpriteList[0];
		PartsShopBtnObj.GetComponent<Image>().sprite = PartsShopBtnSpriteList[0];
		PurchaseBtnObj.GetComponent<Image>().sprite = PurchaseBtnSpriteList[1];

		MyCarTabObj.SetActive(false);
		CarShopTabObj.SetActive(false);
		PartsShopTabObj.SetActive(false);
		PurchaseTabObj.SetActive(true);
		
		PowerScrollObj.SetActive(false);
		CarShopScrollObj.SetActive(false);
		PartsShopScrollObj.SetActive(false);
		PurchaseScrollObj.SetActive(true);
		
		// The rows are refreshed after the list is activated.
		PurchaseScrollSc.SetPurchaceListData();
	}

	//========================================================================
	// 		MyCarData
	//========================================================================
	// パワーボタン　○○
	public void	PowerBtnOn()
	{
		// Has no sound effect. It refreshes the power rows and both totals using the current
		// license row (licenseflg true).
		MyCarMode = EN_MyCarMode.MyCarPow;

		PowerScrollObj.SetActive(true);
		CarShopScrollObj.SetActive(false);
		PartsShopScrollObj.SetActive(false);
		PurchaseScrollObj.SetActive(false);
		
		PowerScrollSc.SetPowerUpListData();
		
		// 総合表示
		TotalPowerRedraw(true);
		TotalTorqueRedraw(true);
	}

	// トルクボタン　○○
	public void	TorqueBtnOn()
	{
		// Hides every scroll list. Only the torque total is recomputed.
		MyCarMode = EN_MyCarMode.MyCarTorq;
		
		PowerScrollObj.SetActive(false);
		CarShopScrollObj.SetActive(false);
		PartsShopScrollObj.SetActive(false);
		PurchaseScrollObj.SetActive(false);
		
		TotalTorqueRedraw(true);
	}

	// グリップボタン　○○
	public void	GripBtnOn()
	{
		// Hides every scroll list. TotalGripRedraw has an empty body, so in grip mode nothing is
		// recomputed.
		MyCarMode = EN_MyCarMode.MyCarGrip;
		
		PowerScrollObj.SetActive(false);
		CarShopScrollObj.SetActive(false);
		PartsShopScrollObj.SetActive(false);
		PurchaseScrollObj.SetActive(false);
		
		TotalGripRedraw();
	}

	//========================================================================
	// 		Up
	//========================================================================
	// アップ数ボタン　○
	public void	UpNumBtnOn()
	{
		// Advances the up-count step for the my-car tab or for the car shop, saves it, and redraws
		// the markers.
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(EN_SE_SYSTEM.SE_PIKO_OK, false);

		Debug.Log("UpNumBtnOn");

		//----------------------
		if (ViewMode == EN_PowerUpMode.PowerUpMyCar)
		{
			// Cycles the step: each press adds one, and a value at or above PowerUpNum100 wraps
			// back to PowerUpNum1.
			if (PDataMSc.GameData.MyCarUpNum >= EN_PowerUpNumMode.PowerUpNum100)
			{
				PDataMSc.GameData.MyCarUpNum = EN_PowerUpNumMode.PowerUpNum1;
			}
			else
			{
				PDataMSc.GameData.MyCarUpNum = PDataMSc.GameData.MyCarUpNum+1;
			}
		}
		else
		{
			// Reached from any view other than my car, including the parts and purchase tabs, and
			// there it changes CarShopUpNum.
			if (PDataMSc.GameData.CarShopUpNum >= EN_PowerUpNumMode.PowerUpNum100)
			{
				PDataMSc.GameData.CarShopUpNum = EN_PowerUpNumMode.PowerUpNum1;
			}
			else
			{
				PDataMSc.GameData.CarShopUpNum = PDataMSc.GameData.CarShopUpNum+1;
			}
			
			// 最大値XXをXX回以上購入したらスキップ機能で購入できないようにする
			//--------------------------------------------
			CarShopScrollSc.MaxBuyFlgReset();
			//--------------------------------------------
		}
		//----------------------
		MainMSc.SaveFlg = true;
		
		// アップ表示
		UpNumBtnRedraw();
	}

	// アップ数表示の再描画
	void 	UpNumBtnRedraw()
	{
		// The enum value cast to int indexes the marker array, so every up-count mode value must
		// be below the array length.
		if (ViewMode == EN_PowerUpMode.PowerUpMyCar)
		{
			// Hides markers 0 through 3 before enabling the one for the current mode, so exactly
			// one stays visible.
			for (int i = 0; i <= 3; i++) {
				MyCarUpNumTextObj[i].SetActive(false);
			}
			
			MyCarUpNumTextObj[(int)PDataMSc.GameData.MyCarUpNum].SetActive(true);
		}
		else
		{
			for (int i = 0; i <= 3; i++) {
				CarShopUpNumTextObj[i].SetActive(false);
			}
			
			CarShopUpNumTextObj[(int)PDataMSc.GameData.CarShopUpNum].SetActive(true);
			
		}

		// Asks MainMSc for a status redraw after every marker change.
		MainMSc.StatusRedrawFlg = true;
	}

	//========================================================================
	// 共通事項
	//========================================================================
	
	// メニュー再描画
	public void	MenuRedraw()
	{
		// Refreshes the data of the current view without changing tabs, sprites or playing a
		// sound, then updates the badges.
		if (ViewMode == EN_PowerUpMode.PowerUpMyCar)
		{
			if (MyCarMode == EN_MyCarMode.MyCarPow) {
				PowerScrollSc.SetPowerUpListData();
				
				// 総合表示
				TotalPowerRedraw(true);
				TotalTorqueRedraw(true);
			} else if (MyCarMode == EN_MyCarMode.MyCarTorq) {
				TotalTorqueRedraw(true);
			} else {
				TotalGripRedraw();
			}
		}
		else if (ViewMode == EN_PowerUpMode.PowerUpCarShop)
		{
			// 機体データ取得
			CarShopScrollSc.SetNewCarListData();

			// PPS再描画
			TotalPPSRedraw();
		}
		else if (ViewMode == EN_PowerUpMode.PowerUpPartsShop)
		{
			PartsShopScrollSc.SetParthShopListData();
			
			// ショップポイント再描画
			ShopPointRedraw();
		}
		else 
		{
			PurchaseScrollSc.SetPurchaceListData();
			
			// 課金ポイント再描画
			KakinPointRedraw();
		}
		
		// バッチ
		BadgeRedraw();
	}

	// バッヂ
	void 	BadgeRedraw()
	{
		// Both badges are hidden during a boss battle, whatever money or points are held.
		if (PDataMSc.GameData.BossMode == EN_BossMode.Boss_Battle) {
			CarShopBadgeObj.SetActive(false);
			PartsShopBadgeObj.SetActive(false);
		} else {
			// カーショップ、チームメートオープン可能
			bool		carshopflg = false;
			// Only NPC slots up to the player's license minus one are checked. For example,
			// license 3 checks slots 0, 1 and 2.
			int myplacenum = (int)PDataMSc.GameData.PlayerLicense - 1;
			for (int i=0; i<PDataMSc.GameData.NpcLv.Length; i++) {
				if (i <= myplacenum) {
					// For each checked slot still at level 0, money is compared with that slot's
					// level point from row 0 of the NPC table.
					if (PDataMSc.GameData.NpcLv[i] == 0) {
						Para1 		= PDataMSc.GameData.NowMoney;
						Para1keta 	= PDataMSc.GameData.NowMoneyKeta;
						Para2 		= PDataMSc.ExNPCStatusData.param[0].LvPoint[i];
						Para2keta 	= PDataMSc.ExNPCStatusData.param[0].LvPointKeta[i];
						
						// Brings money and cost to a common digit scale before comparing the bare
						// values. The first affordable slot lights the car-shop badge.
						MainMSc.KetaAwase(ref Para1, ref Para1keta, ref Para2, ref Para2keta, ref Ketakoe);
						if(Para1 >= Para2) {
							carshopflg = true;
							break;
						}
					}
				}
			}
			
			bool		partsshopflg = false;
			// Only the first part at level 0 is tested; the loop breaks after it whether or not it
			// is affordable. PartsLv must be at least as long as LvCost.
			for (int i=0; i<PDataMSc.ExShopItemData.param[0].LvCost.Length; i++) {
				if(PDataMSc.GameData.PartsLv[i] == 0) {
					// TenseiPoint is compared with the raw cost without any digit-count alignment.
					if(PDataMSc.GameData.TenseiPoint >= PDataMSc.ExShopItemData.param[0].LvCost[i]) {
						partsshopflg = true;
					}
					break;
				}
			}
			
			CarShopBadgeObj.SetActive(carshopflg);
			PartsShopBadgeObj.SetActive(partsshopflg);
		}
	}


	// トータルパワー再描画
	public void	TotalPowerRedraw(bool licenseflg = true)
	{
		// パワー総合表示
		PDataMSc.TotalPower 		= PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv].Power;

		// Skill
		PDataMSc.TotalPower 	*= PDataMSc.NpcSkillPlayerSpeedBai;
		PDataMSc.TotalPower 	*= PDataMSc.NpcSkillAllSpeedBai;
		PDataMSc.TotalPower 	*= PDataMSc.PartsSkillPlayerPow;


		// The digit count starts from the same table row as the base power, then grows by the
		// license's digit count.
		PDataMSc.TotalPowerKeta 	= PDataMSc.ExCarStatusData.param[PDataMSc.GameData.PowerLv].PowerKeta;

		// True multiplies by the current license row, false by the previous one. Every call in
		// this class passes true.
		if (licenseflg) {
			PDataMSc.TotalPower 		*= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePower;
			PDataMSc.TotalPowerKeta 	+= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePowerKeta;
		} else {
			PDataMSc.TotalPower 		*= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense - 1].LicensePower;
			PDataMSc.TotalPowerKeta 	+= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense - 1].LicensePowerKeta;
		}
		
		// Sums the three part multipliers for engine, ECU and turbo level, then subtracts 2. For
		// example, 1.2 + 1.0 + 1.1 - 2 = 1.3, and three parts at 1.0 give 1.0.
		float monbai = 0.0f;
		monbai += PDataMSc.ExCarStatusData.param[PDataMSc.GameData.EngineLv].PPartsBai1;
		monbai += PDataMSc.ExCarStatusData.param[PDataMSc.GameData.EcuLv].PPartsBai2;
		monbai += PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TurboLv].PPartsBai3;
		monbai = monbai - 2.0f;		// 最初にもらえる1.0fは除外する
		
		PDataMSc.TotalPower 		*= monbai;

		TotalPowTextName.text = TotalNameList[0];
		// KetaView normalizes the value and digit pair in place before it is turned into
		// characters.
		MainMSc.KetaView(ref PDataMSc.TotalPower, ref PDataMSc.TotalPowerKeta, false);

		MainMSc.ToCharsNonAllocDouble(PDataMSc.TotalPower, PDataMSc.TotalPowerKeta, ref StatusChars, ref Length, 0, 0);
		TotalPowTextParam.SetCharArray(StatusChars, 0, Length+1);
		
		// 一番パワーを変数に入れる
		Para1 = PDataMSc.TotalPower;
		// Copies the total into scratch so the alignment with the saved maximum does not rescale
		// the displayed total.
		Para1keta = PDataMSc.TotalPowerKeta;
		
		// Both pairs are passed by ref, so the saved MaxPower and MaxPowerKeta may be rescaled
		// here. Only the value is replaced below, keeping the aligned digit count.
		MainMSc.KetaAwase(ref Para1, ref Para1keta, ref PDataMSc.GameData.MaxPower, ref PDataMSc.GameData.MaxPowerKeta, ref Ketakoe);
		
		// Only a strictly larger total replaces the stored maximum.
		if(Para1 > PDataMSc.GameData.MaxPower) {
			PDataMSc.GameData.MaxPower 		= Para1;
		}
	}

	// トータルトルク再描画
	public void	TotalTorqueRedraw(bool licenseflg = true)
	{
		// 総合表示
		PDataMSc.TotalTorque 		= PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv].Torque;
		
		// Skill
		PDataMSc.TotalTorque 	*= PDataMSc.NpcSkillPlayerTorqBai;
		PDataMSc.TotalTorque 	*= PDataMSc.PartsSkillPlayerTorq;

		// Torque follows the same steps as power, using its own skill multipliers and the torque
		// columns of the car table.
		PDataMSc.TotalTorqueKeta 	= PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TorqueLv].TorqueKeta;
		
		if (licenseflg) {
			// Torque is scaled by the license's LicensePower and LicensePowerKeta columns, the
			// same ones used for power.
			PDataMSc.TotalTorque 		*= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePower;
			PDataMSc.TotalTorqueKeta 	+= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense].LicensePowerKeta;
		} else {
			PDataMSc.TotalTorque 		*= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense - 1].LicensePower;
			PDataMSc.TotalTorqueKeta 	+= PDataMSc.ExNPCStatusData.param[(int)PDataMSc.GameData.PlayerLicense - 1].LicensePowerKeta;
		}
		
		float monbai = 0.0f;
		// Exhaust, gearbox and transmission multipliers are summed minus 2. For example, 1.0 + 1.5
		// + 1.0 - 2 = 1.5.
		monbai += PDataMSc.ExCarStatusData.param[PDataMSc.GameData.ExhaustLv].TPartsBai1;
		monbai += PDataMSc.ExCarStatusData.param[PDataMSc.GameData.GearBoxLv].TPartsBai2;
		monbai += PDataMSc.ExCarStatusData.param[PDataMSc.GameData.TransmissionLv].TPartsBai3;
		monbai = monbai - 2.0f;		// 最初にもらえる1.0fは除外する
		
		PDataMSc.TotalTorque 		*= monbai;

		TotalTorqTextName.text = TotalNameList[1];

		MainMSc.KetaView(ref PDataMSc.TotalTorque, ref PDataMSc.TotalTorqueKeta, false);
		
		MainMSc.ToCharsNonAllocDouble(PDataMSc.TotalTorque, PDataMSc.TotalTorqueKeta, ref StatusChars, ref Length, 0, 0);
		TotalTorqTextParam.SetCharArray(StatusChars, 0, Length+1);
		
		// トルクを変数に入れる
		Para1 = PDataMSc.TotalTorque;
		Para1keta = PDataMSc.TotalTorqueKeta;
		
		// Aligns the new torque with the saved maximum. Both sides may be rescaled before the
		// comparison below.
		MainMSc.KetaAwase(ref Para1, ref Para1keta, ref PDataMSc.GameData.MaxTorque, ref PDataMSc.GameData.MaxTorqueKeta, ref Ketakoe);
		
		if(Para1 > PDataMSc.GameData.MaxTorque) {
			PDataMSc.GameData.MaxTorque 		= Para1;
		}

	}

	// トータルグリップ再描画
	void 	TotalGripRedraw()
	{
	}

	// TOTALPPS再描画
	public void	TotalPPSRedraw()
	{
		// Sums a per-lap point value over every NPC slot above level 0, weighting each by its
		// speed against the course length, then records and shows the result.
		double Speed = 0;
		int SpeedKeta = 0;
		
		// Base point times laps plus one. For example, BasePoint 10 with LapNum 2 gives 30, which
		// is then halved and scaled by the skill multipliers.
		double  Point = (PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePoint * (PDataMSc.GameData.LapNum+1));
		
		Point *= PDataMSc.NpcSkillNpcTruckPointBai * 0.5f;
		Point *= PDataMSc.NpcSkillAllTruckPointBai;
		Point *= PDataMSc.PartsSkillNpcLapCoin;
		
		double Len;
		int LenKeta;
		double tmpSpeedPoint;

		// The running total restarts at zero with digit count 0 on each call.
		PDataMSc.TotalPps = 0;
		PDataMSc.TotalPpsKeta = 0;
		
		for (int i=0; i<PDataMSc.GameData.NpcLv.Length; i++) {
			// Length is re-read on every pass because KetaAwase rescales Len and LenKeta by ref.
			Len 		= PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLength;
			LenKeta 	= PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLengthKeta;
			
			// Slots at level 0 add nothing to the total.
			if (PDataMSc.GameData.NpcLv[i] > 0)  {
				// Speed comes from the NPC table row for the slot's level, in the column for slot
				// i, and is then scaled by four skill multipliers.
				Speed = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[i]].LvSpeed[i];

				SpeedKeta = PDataMSc.ExNPCStatusData.param[PDataMSc.GameData.NpcLv[i]].LvSpeedKeta[i];
				
				Speed 	*= PDataMSc.NpcSkillData.ThisCarMaxSpeedBai[i];	// スキル
				Speed 	*= PDataMSc.NpcSkillNpcSpeedBai;			// スキル
				Speed 	*= PDataMSc.NpcSkillAllSpeedBai;			// スキル
				Speed 	*= PDataMSc.PartsSkillNpcSpeed;				// スキル
				
				// After alignment, Speed/Len compares the two on the same scale.
				MainMSc.KetaAwase(ref Speed, ref SpeedKeta, ref Len, ref LenKeta, ref Ketakoe);
				
				//大小比較
				if (Ketakoe == 1 || (Speed/Len) > 2.0f) {
					// The speed ratio is capped at 2. A Ketakoe of 1 or a ratio above 2 gives
					// Point × 2, while for example speed 150 over length 100 gives Point × 1.5.
					tmpSpeedPoint =  Point * 2.0f * PDataMSc.NpcSkillData.ThisCarTruckPointBai[i];
				} else {
					tmpSpeedPoint =  (Point * (Speed/Len) * PDataMSc.NpcSkillData.ThisCarTruckPointBai[i]);
				}

			
				// LenKeta is reused to carry the base point's digit count as the scale of
				// tmpSpeedPoint.
				LenKeta = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].BasePointKeta;
				
				// Aligns this slot's points with the running total before adding, so sums stay on
				// one digit scale.
				MainMSc.KetaAwase(ref tmpSpeedPoint, ref LenKeta, ref PDataMSc.TotalPps, ref PDataMSc.TotalPpsKeta, ref Ketakoe);
				PDataMSc.TotalPps = PDataMSc.TotalPps + tmpSpeedPoint;
			}
		}
		
		// 最大PPS保存
		MainMSc.KetaAwase(ref PDataMSc.TotalPps, ref PDataMSc.TotalPpsKeta, ref PDataMSc.GameData.MaxPPS, ref PDataMSc.GameData.MaxPPSKeta, ref Ketakoe);
		
		// Only a strictly larger PPS replaces the saved maximum, using the aligned pair.
		if(PDataMSc.TotalPps > PDataMSc.GameData.MaxPPS) {
			PDataMSc.GameData.MaxPPS 		= PDataMSc.TotalPps;
		}
		
		// Normalized for display only after the maximum has been recorded.
		MainMSc.KetaView(ref PDataMSc.TotalPps, ref PDataMSc.TotalPpsKeta, false);

		// PPSを文字化
		MainMSc.ToCharsNonAllocDouble(PDataMSc.TotalPps, PDataMSc.TotalPpsKeta, ref StatusChars, ref Length, 0, 0);
		TotalPPSTextParam.SetCharArray(StatusChars, 0, Length+1);
	}

	// ショップポイント再描画
	void 	ShopPointRedraw()
	{
		// ショップポイントを変数に入れる
		Para1 = PDataMSc.GameData.TenseiPoint;
		// TenseiPoint is treated as a plain value with digit count 0 before normalizing.
		Para1keta = 0;
		
		MainMSc.KetaView(ref Para1, ref Para1keta, false);

		// 文字化
		MainMSc.ToCharsNonAllocDouble(Para1, Para1keta, ref StatusChars, ref Length, 0, 0);
		TotalShopPointTextParam.SetCharArray(StatusChars, 0, Length+1);
	}

	// 課金ポイント再描画
	void 	KakinPointRedraw()
	{
		// The purchase currency is formatted directly as a number, without the digit-count
		// conversion.
		TotalKakinPointTextParam.SetText("{0}", PDataMSc.GameData.KakinStone);
	}
}
