using UnityEngine;

/// <summary>
/// Relays animation-event calls from this object's Animator to the main manager. The private
/// methods are found by name through those events.
/// </summary>
public class AnimationScript : MonoBehaviour {



	[SerializeField]
	private MainManagerScript MainMSc;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	//レースイベントアニメーションが終わったとき
	private void RaceEventAnimeEnd()
	{
		MainMSc.RaceEventAnimeEnd();
	}

	//バトル開始のアニメーション
	private void BattleStartAnime1sec()
	{
		MainMSc.BattleStartAnime1sec();
	}

	private void BattleStartAnimeGo()
	{
		MainMSc.BattleStartAnimeGo();
	}

	//バトルで勝ったときのアニメーションが終了
	private void BattleWinAnimeEnd()
	{

		MainMSc.WinAnimeEnd();

	}

	//バトルで負けたときのアニメーションが終了
	private void BattleLoseAnimeEnd()
	{

		MainMSc.LoseAnimeEnd();

	}

	//レベルアップのアニメーションが終了
	private void LevelUpAnimeEnd()
	{
		// Hides the level-up object when its animation finishes, so it must be re-enabled before
		// it can play again.
		gameObject.SetActive(false);
	}

}
