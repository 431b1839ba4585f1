/*
 * Runs once at Start and clamps a UI element's anchors to the device safe area, converted from
 * pixels to 0–1 screen fractions. On screens whose width-to-height ratio is 0.5633803 or more,
 * elements anchored to the left or right edge are also shifted inward. The shift is half of the
 * width beyond 640 on a layout scaled to 1136 high.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI要素をセーフエリアでおさめる
/// </summary>
public class SafeAreaBounds : MonoBehaviour {

	RectTransform target = null;
	void Start () {
		target = this.gameObject.GetComponent<RectTransform>();
		ApplySafeArea();
	}

	// レイアウトゆがみを対策
	void ApplySafeArea(){
		var safeArea = Screen.safeArea;

		var anchorMin = safeArea.position;
		var anchorMax = safeArea.position + safeArea.size;

		// iPhone X対策
		if (1.0f * Screen.width / Screen.height < 0.5633803f) {
		} else {
			// For example, 1536x2048 scales to a width of about 852, which gives an offset of
			// about 106.
			float ratio = 1136.0f / Screen.height;
			float screen_width = Screen.width * ratio;
			float offset = (screen_width - 640.0f) * 0.5f;

			Vector3 vec;
			// 左側基準の場合
			if (target.anchorMin.x == 0.0f && target.anchorMax.x == 0.0f) {
				vec = target.localPosition;
				vec.x += offset;
				this.transform.localPosition = vec;

				// 右基準
			} else if (target.anchorMin.x == 1.0f && target.anchorMax.x == 1.0f) {
				vec = target.localPosition;
				vec.x -= offset;
				this.transform.localPosition = vec;
			}
		}

		anchorMin.y /= Screen.height;
		anchorMax.y /= Screen.height;

		anchorMin.x /= Screen.width;
		anchorMax.x /= Screen.width;

		target.anchorMin = new Vector2(
			Mathf.Clamp(target.anchorMin.x, anchorMin.x, anchorMax.x),
			Mathf.Clamp(target.anchorMin.y, anchorMin.y, anchorMax.y)
		);

		target.anchorMax = new Vector2(
			Mathf.Clamp(target.anchorMax.x, anchorMin.x, anchorMax.x),
			Mathf.Clamp(target.anchorMax.y, anchorMin.y, anchorMax.y)
		);

	}
}
