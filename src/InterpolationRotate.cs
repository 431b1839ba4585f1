/*
 * Each frame, turns the object toward a target rotation about Z, whose angle is the object's
 * current Y Euler angle plus rotateAngle. The chosen mode sets how: a fixed step, a Lerp or Slerp
 * fraction, or a direct set.
 */
using UnityEngine;

public class InterpolationRotate : MonoBehaviour
{
	// 回転モードの指定
	public RotateMode mode;

	// 指定角度分回転させる
	public float rotateAngle;

	// 回転する速度
	public float rotateSpeed;

	// SmoothDampの値を格納
	private Vector3 velocity = new Vector3(0f, 0f, 0f);

	// 向き
	private Quaternion rotation;

	// Use this for initialization
	void Start()
	{
		rotation = this.transform.rotation;
	}

	// Update is called once per frame
	void Update()
	{

		rotation = Quaternion.Euler(0, 0, this.transform.eulerAngles.y + rotateAngle);

		// モードで選択された方法で回転する
		if (mode == RotateMode.RotateTowards)
		{
			// Here rotateSpeed is in degrees per second. In Lerp and Slerp it becomes a per-second
			// fraction of the remaining gap, so the same value turns at very different rates in
			// each mode.
			this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, rotation, rotateSpeed * Time.deltaTime);
		}
		else if (mode == RotateMode.Lerp)
		{
			this.transform.rotation = Quaternion.Lerp(this.transform.rotation, rotation, rotateSpeed * Time.deltaTime);
		}
		else if (mode == RotateMode.Slerp)
		{
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rotation, rotateSpeed * Time.deltaTime);
		}
		else
		{
			this.transform.rotation = rotation;
		}
	}

	// 回転のモード指定
	public enum RotateMode
	{
		// 直接回転
		Normal,
		// 指定した角度に回転
		RotateTowards,
		// 指定した角度へ少しずつ回転
		Lerp,
		// 指定した角度へ少しずつ回転
		Slerp,
	};
}
