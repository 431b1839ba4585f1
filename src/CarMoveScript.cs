/*
 * Sets up and moves one car on the course. It instantiates a car model from a prefab list under
 * MeshObj and drives this object's Animator through its PlaySpeed float. The player car is set up
 * by SetCarMoveData. Boss and NPC cars get a target speed, and once StartFlg is set, Update ramps
 * their speed toward it. Animation events report course steps and lap ends to TapSc, except while
 * the main manager is changing screens. Effect calls are passed on to the model's
 * CarAnimationScript.
 */
using UnityEngine;

public class CarMoveScript : MonoBehaviour {

	[SerializeField]
	private GameObject[] MyCarObjPre;
	[SerializeField]
	private GameObject MeshObj;
	[SerializeField]
	private TapScript TapSc;
	[SerializeField]
	private MainManagerScript MainMSc;
	[SerializeField]
	private EN_CAR_USER CarUser;


	[HideInInspector]
	public PlayerDataManagerScript PDataMSc;

	[HideInInspector]
	public CarAnimationScript CarAnimationSc;

	private GameObject CarObj;
	private Animator CarMoveAnimation;

	private bool StartFlg;
	private float BossSpeed;

	// ボスの最大速度
	[HideInInspector]
	public float BossMaxSpeed;

	private float msTime;

	[HideInInspector]
	public int NpcNum = -1;



	// Update is called once per frame
	void Update () {

		if (StartFlg) {
			// Every 0.1 s the speed rises by one hundredth of BossMaxSpeed, so full speed is
			// reached in about 10 s; with a max of 5 the steps are 0.05, 0.10 and so on. The ramp
			// stops once the speed is no longer below the max.
			if (BossSpeed < BossMaxSpeed) {
				msTime -= Time.deltaTime;

				if(msTime <= 0){
					msTime = 0.1f;
					BossSpeed += BossMaxSpeed / 100.0f;
					CarMove (BossSpeed);
				}
			}

		}
	}
	//車の動きのデータ初期化
	public void SetCarMoveData(EN_BossMode mode)
	{
		PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;

		SetMyCar (PDataMSc.GameData.PlayerLicense);


		CarMoveAnimation = this.gameObject.GetComponent<Animator> ();

		// A PlaySpeed of zero keeps the car still until the ramp or another CarMove call sets a
		// speed.
		CarMoveAnimation.SetFloat ("PlaySpeed", 0.0f);

		// ボスモードなら
		if (mode == EN_BossMode.Boss_Battle) {

		}

	}

	public void SetMyCar(EN_LICENSE_TYPE licensetype){

		CarObj = Instantiate (MyCarObjPre[(int)licensetype]);

		CarObj.transform.SetParent (MeshObj.transform);

		CarObj.transform.localPosition = Vector3.zero;
		CarObj.transform.localScale = Vector3.one;

		CarAnimationSc = CarObj.GetComponent<CarAnimationScript> ();
	}

	//ボスの車の動きのデータ初期化
	public void SetBossMoveData(int carnum)
	{
		PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;

		StartFlg = false;

		msTime = 0.1f;

		BossSpeed = 0;

		double courselength = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLength;
		int courselengthketa = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].CourseLengthKeta;

		double maxSpeed = (PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].MaxSpeed * 0.50d);
		int maxSpeedKeta = PDataMSc.ExLicenseData.param[PDataMSc.GameData.PlayerRank].MaxSpeedKeta;

		int isKeta = 0;

		MainMSc.KetaAwase (ref courselength, ref courselengthketa, ref maxSpeed, ref maxSpeedKeta, ref isKeta);

		if (maxSpeed > 0) {

			// The speed is 10 divided by the course length, times the max speed; for example, a
			// length of 1000 and a max speed of 50 give 0.5. If maxSpeed is not positive, the
			// previous BossMaxSpeed is kept.
			BossMaxSpeed = (float)(10.0f / courselength * maxSpeed);
		}

		SetBossCar(carnum);

		CarObj.transform.localScale = new Vector3 (0.80f, 0.80f, 0.80f);

		CarMoveAnimation = this.gameObject.GetComponent<Animator> ();

		CarMoveAnimation.SetFloat ("PlaySpeed", 0.0f);

		// Cars 0 to 4 each start the Init state at a later normalized time (0.07 up to 0.31) and
		// scale the max speed (0.5 up to 1.0), which staggers their positions and paces. Any other
		// carnum keeps both unchanged.
		if(carnum == 0){
			CarMoveAnimation.Play("Init",0,0.07f);

			BossMaxSpeed = BossMaxSpeed *0.50f;
		}

		if(carnum == 1){
			CarMoveAnimation.Play("Init",0,0.13f);

			BossMaxSpeed = BossMaxSpeed *0.60f;

		}

		if(carnum == 2){
			CarMoveAnimation.Play("Init",0,0.19f);
			BossMaxSpeed = BossMaxSpeed *0.80f;
		}

		if(carnum == 3){
			CarMoveAnimation.Play("Init",0,0.25f);
			BossMaxSpeed = BossMaxSpeed *0.90f;
		}

		if(carnum == 4){
			CarMoveAnimation.Play("Init",0,0.31f);

			BossMaxSpeed = BossMaxSpeed *1.00f;
		}


	}
	public void SetBossCar(int carnum){

		// Cars 0 to 3 use the player's license model and car 4 uses the next one, so the prefab
		// list needs an entry after the player's license.
		if (carnum < 4) {
			CarObj = Instantiate (MyCarObjPre [(int)PDataMSc.GameData.PlayerLicense]);
		} else {
			CarObj = Instantiate (MyCarObjPre [(int)PDataMSc.GameData.PlayerLicense + 1]);
		}
		CarObj.transform.SetParent (MeshObj.transform);

		CarObj.transform.localPosition = Vector3.zero;
		CarObj.transform.localScale = Vector3.one;

		CarAnimationSc = CarObj.GetComponent<CarAnimationScript> ();
	}


	//NPCの動きのデータ初期化
	public void SetNpcMoveData(int listnum)
	{

		Debug.Log("SetNpcMoveData = "+listnum);

		PDataMSc = SingletonMonoBehaviour<PlayerDataManagerScript>.Instance;

		StartFlg = false;

		msTime = 0.1f;

		BossSpeed = 0;
			


		SetNpcCar(listnum);

		this.gameObject.SetActive (true);

		CarObj.transform.localScale = new Vector3 (0.80f, 0.80f, 0.80f);

		CarObj.transform.localRotation = Quaternion.identity;

		CarMoveAnimation = this.gameObject.GetComponent<Animator> ();

		CarMoveAnimation.SetFloat ("PlaySpeed", 0.0f);

		//NPCの最大速度を設定（ボーナス適用）
		BossMaxSpeed = PDataMSc.ListNpcSpeed[listnum] * PDataMSc.BuonusNpcSpeedBai;

		Debug.Log("NPCnum = "+listnum);
		Debug.Log("MaxSpeed = "+BossMaxSpeed);

		StartFlg = true;

	}

	public void SetNpcCar(int listnum){

		Debug.Log("SetNpcCar = "+listnum);

		// Destroying the old model lets this mover be reused for another NPC without models
		// stacking under MeshObj.
		if (null != CarObj) {

			Destroy (CarObj);
		}

		CarObj = Instantiate (MyCarObjPre[PDataMSc.ListNpcNum[listnum]]);

		CarObj.transform.SetParent (MeshObj.transform);

		CarObj.transform.localPosition = Vector3.zero;
		CarObj.transform.localScale = Vector3.one;

		CarAnimationSc = CarObj.GetComponent<CarAnimationScript> ();
	}

	public void CarMoveAnimeGo(){

		StartFlg = true;
	}

	public void CarMove(float speed){
		// Speeds above 20 are capped, so neither the ramp nor a direct call can play the animation
		// faster than that.
		if (speed > 20) {
			speed = 20;
		}
		CarMoveAnimation.SetFloat ("PlaySpeed", speed);

	}
	//アニメーションが終わったときだよ
	private void AnimationEnd()
	{
		// ゲーム画面遷移中でなければ
		if (false==MainMSc.ChangeGamenFlg) {

			TapSc.LapMakePlayer (CarUser,NpcNum);
		}

	}

	//アニメーションのステップごと
	private void AnimationStep(int step)
	{
		
		// ゲーム画面遷移中でなければ
		if (false==MainMSc.ChangeGamenFlg) {
			
			TapSc.GetCoursePos (CarUser,step);
		}
	}

	public void AfterFireOn(){

		CarAnimationSc.AfterFireOn ();
	}
	public void CriticalOn(){

		CarAnimationSc.CriticalOn ();
	}

	public void BrakeOn(){

		CarAnimationSc.BrakeOn ();
	}

	public void BrakeOff(){

		CarAnimationSc.BrakeOff ();
	}
}
