/*
 * Plays the bonus box animation at normal speed and passes a tap on it to the main manager's
 * BuonusDougaTap, unless the manager's TapNGFlg blocks taps.
 */
using UnityEngine;

public class BuonusBoxAnimeScript : MonoBehaviour {


	private Animator BuonusBoxAnimation ;

    [SerializeField]
    private MainManagerScript MainMSc;

    // Use this for initialization
    void Start () {
		BuonusBoxAnimation = this.gameObject.GetComponent<Animator>();

		BuonusBoxAnimation.SetFloat("PlaySpeed", 1.0f);
	}

	private void AnimationStep(int step)
	{
	}



	//アニメーションが終わったときだよ
	private void AnimationEnd()
	{

	}

	public void BuonusButtonOn(){
		Debug.Log("ボーナス押した");
        // タップできない状態
        if (MainMSc.TapNGFlg) { return; }

		MainMSc.BuonusDougaTap();

	}
}
