using UnityEngine;

public class GameManagerScript : SingletonMonoBehaviour<GameManagerScript>
{

	//フェード中ならtrue
	[HideInInspector]
	public bool FadeOnOff;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
