/*
 * Relays list refresh requests from PowerUpMenuScript to row scripts, each setter looping over one
 * array and calling DataRedraw on every entry. PowerUpMenuScript calls a different setter on each
 * of its four instances. Arrays left empty make their setter do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


//===============================================================
		// パワーアップスクロールスクリプト
public class PowerUpScrollScript : MonoBehaviour {
	//---------------------------
	//		変 数
	//---------------------------

	[SerializeField] private PowerUpMenuScript 	PowerUpMenuSc;		// パワーアップメニュースクリプト
	[SerializeField] private EN_POWERUP_LIST_TYPE PowerUpType;
	
	/// <summary>
	/// Public and serialized, but no method shown in this class reads it.
	/// </summary>
	[SerializeField] public GameObject[]	 		ListObj;		// リストオブジェクト

	[SerializeField] private PowerUpListScript[]	PowerUpListSc;	// 各種パワーアップリストスクリプト
	[SerializeField] private NewCarListScript[]	 	NewCarListSc;	// 機体リストスクリプト
	[SerializeField] private PartsListScript[]	 	PartsListSc;	// パーツリストスクリプト
	[SerializeField] private PurchaseListScript[]	PurchaseListSc;	// 課金リストスクリプト

	//---------------------------
	//		処 理
	//---------------------------

	//========================================================================
	// 		MyCarData
	//========================================================================

	// リストデータ設定
	public void		SetPowerUpListData()
	{
		// Called by the menu whenever the power list is shown or the menu is redrawn in power
		// mode.
		for (int i=0; i<PowerUpListSc.Length; i++) {
			PowerUpListSc[i].DataRedraw();
		}
	}
	
	//========================================================================
	// 		CarShop
	//========================================================================
	
	// リストデータ設定
	public void		SetNewCarListData()
	{
		for (int i=0; i<NewCarListSc.Length; i++) {
			NewCarListSc[i].DataRedraw();
		}
	}
	
	//========================================================================
	// 		PartShop
	//========================================================================
	
	// リストデータ設定
	public void		SetParthShopListData()
	{
		for (int i=0; i<PartsListSc.Length; i++) {
			PartsListSc[i].DataRedraw();
		}
	}
	
	//========================================================================
	// 		Purchase
	//========================================================================
	
	// リストデータ設定
	public void		SetPurchaceListData()
	{
		for (int i=0; i<PurchaseListSc.Length; i++) {
			PurchaseListSc[i].DataRedraw();
		}
	}
	
	// 最大値をX回以上購入したらスキップ機能で購入できないようにする
	//--------------------------------------------
	// アップ数ボタンが押されたら呼び出す
	//--------------------------------------------
	public void		MaxBuyFlgReset()
	{
		// Passes the reset on to every car row. The menu calls this after the car shop up-count
		// step changes.
		for (int i=0; i<NewCarListSc.Length; i++) {
			NewCarListSc[i].MaxBuyFlgReset();
		}
	}
}
