/*
 * Drives a car's visual effects. A pool of afterfire objects is reused in rotation. Two brake
 * particle systems run either until stopped or for a one-second critical burst that Update counts
 * down.
 */
using UnityEngine;

public class CarAnimationScript : MonoBehaviour {

	[SerializeField]
	private GameObject[] AfterFireObj;
	[SerializeField]
	private GameObject[] BrakeObj;

	private int FireCount;
	private float BrakeCount;
	private ParticleSystem[] BrakeParticle;
	private ParticleSystem.MainModule[] BrakeParticleMain;


	// Use this for initialization
	void Start () {
		for (int cnt=0; cnt<AfterFireObj.Length; cnt++) {

			AfterFireObj [cnt].SetActive (false);

		}
		FireCount = 0;

		BrakeCount = 0;
		BrakeParticle = new ParticleSystem[2];
		BrakeParticleMain = new ParticleSystem.MainModule[2];
		BrakeParticle [0] = BrakeObj [0].GetComponent<ParticleSystem> ();
		BrakeParticle [1] = BrakeObj [1].GetComponent<ParticleSystem> ();
		BrakeParticleMain [0] = BrakeObj [0].GetComponent<ParticleSystem> ().main;
		BrakeParticleMain [1] = BrakeObj [1].GetComponent<ParticleSystem> ().main;

		BrakeParticle [0].Stop ();
		BrakeParticle [1].Stop ();

	}

	// Update is called once per frame
	void Update () {
		if (BrakeCount != 0) {
			BrakeCount -= Time.deltaTime;
			if (BrakeCount <= 0) {
				BrakeCount = 0;
				BrakeOff ();
			}
		}
	}

	public void AfterFireOn(){

		AfterFireObj [FireCount].SetActive (false);
		// Turning the object off and then on restarts its effect even if it is still active from
		// the last time round the pool.
		AfterFireObj [FireCount].SetActive (true);

		FireCount++;
		if (FireCount >= AfterFireObj.Length) {
			FireCount = 0;
		}
	}

	public void CriticalOn(){

		BrakeParticle[0].Play ();
		BrakeParticle[1].Play ();
		// Update subtracts frame time from this and stops both brake particles at zero. BrakeOn
		// zeroes it first, so a held brake is not cut off by a critical burst that is still
		// counting down.
		BrakeCount = 1.0f;

	}
	public void BrakeOn(){
		// クリティカルの残り時間で止まらないようにする
		BrakeCount = 0;
		BrakeParticle[0].Stop ();
		BrakeParticle[1].Stop ();

		BrakeParticle [0].Play ();
		BrakeParticle [1].Play ();

	}

	public void BrakeOff(){

		BrakeParticle[0].Stop ();
		BrakeParticle[1].Stop ();

	}
}
