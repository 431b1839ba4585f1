/*
 * Scales this object uniformly at startup by how far the screen's width/height ratio differs from
 * 0.56338 in either direction, plus 0.01: at 1080×1440, 0.75 / 0.56338 + 0.01 ≈ 1.341; an exact
 * match leaves the scale unchanged.
 */
using UnityEngine;

public class AllScalerScript : MonoBehaviour {
	private void Awake()
	{
		float RateXY = (float)Screen.width / (float)Screen.height;

		float WV = 0.56338f;

		if(RateXY > WV) {
			float Scaler = (RateXY / WV) + 0.01f;

			this.gameObject.transform.localScale = new Vector3(Scaler, Scaler, Scaler);

		} else if(RateXY < WV) {
			float Scaler = (WV / RateXY) + 0.01f;

			this.gameObject.transform.localScale = new Vector3(Scaler, Scaler, Scaler);
			
		}
	}
}
