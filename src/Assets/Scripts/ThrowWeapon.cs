/*
 * Charges and launches a thrown bullet from touch input. A press stores its time and touch points
 * and shows the aiming reticle at the UI point. Release, or a 2.5 second hold, spawns a bullet at
 * the opposite side's start point, pushes it toward the touched point with an impulse that grows
 * with hold time, and hides the reticle.
 */
using UnityEngine;

public class ThrowWeapon : MonoBehaviour
{
	public GameObject Bullet;
	public GameObject[] Effects;

	public Transform SnipeLeft;
	public Transform SnipeRight;
	public Transform SnipeTop;
	public Transform SnipeBottom;

	public GameObject Snipe;

	private static readonly Vector3 left = new Vector3(-2, 1, -3.73f);
	private static readonly Vector3 right = new Vector3(2, 1, -3.73f);

	private static readonly Vector3 add = new Vector3(0, 0.5f, 0);

	private const float SnipeOffset = 200;
	public float RightActive = 0;
	public float LeftActive = 0;

	public void OnLeftPress()
	{
		NGUIDebug.Log("OnLeftPress");

		// A nonzero timestamp marks a side as held, so a press is ignored while the other side is
		// charging.
		if (RightActive != 0)
			return;

		LeftActive = Time.time;
		lastTouch = InputSystem.LastPoint;
		lastTouchUI = InputSystem.LastPointUI;
		InitSnipe();
	}

	public void OnLeftRelease()
	{
		NGUIDebug.Log("OnLeftRelease");
		ThrowLeft();
	}
	public void OnRightPress()
	{
		NGUIDebug.Log("OnRightPress");
		if (LeftActive != 0)
			return;

		RightActive = Time.time;
		lastTouch = InputSystem.LastPoint;
		lastTouchUI = InputSystem.LastPointUI;
		InitSnipe();

	}
	public void OnRightRelease()
	{
		NGUIDebug.Log("OnRightRelease");
		ThrowRight();


	}


	public void Update()
	{
		UpdateSnipe();
		// A hold of 2.5 seconds throws on its own, when the reticle has closed from 200 to 100.
		if (LeftActive != 0 && Time.time - LeftActive >= 2.5f)
		{
			ThrowLeft();
		}

		if (RightActive != 0 && Time.time - RightActive >= 2.5f)
		{
			ThrowRight();
		}
	}

	Vector3 lastTouch;
	Vector3 lastTouchUI;

	public void ThrowLeft()
	{
		if (LeftActive == 0)
			return;

		Throw(right, lastTouch, Time.time - LeftActive);

		LeftActive = 0;
		NGUIDebug.Log("ThrowLeft");
		HideSnipe();
	}
	public void ThrowRight()
	{
		if (RightActive == 0)
			return;

		Throw(left, lastTouch, Time.time - RightActive);
		RightActive = 0;
		NGUIDebug.Log("ThrowLeft");
		HideSnipe();
	}
	public void Throw(Vector3 start, Vector3 target, float time)
	{
		GameObject bullet = Instantiate(Bullet, start, Quaternion.identity) as GameObject;
		Debug.Log(time);
		Rigidbody body = bullet.GetComponent<Rigidbody>();
		Vector3 pos = target - start + add;
		// The direction is scaled to 1.5, then multiplied by hold time plus one: a 1 second hold
		// gives magnitude 3, and 2.5 seconds gives 5.25.
		pos = pos.normalized * 1.5f;
		pos = pos * time + pos;
		body.AddForce(pos, ForceMode.Impulse);

		NGUITools.AddChild(bullet, Effects[Random.Range(0, Effects.Length)]);
	}



	private void HideSnipe()
	{
		Snipe.SetActive(false);
	}

	private void InitSnipe()
	{
		Snipe.SetActive(true);
		Snipe.transform.position = lastTouchUI;
	}

	private void UpdateSnipe()
	{
		if (!Snipe.activeSelf)
			return;

		float time = Time.time - (LeftActive == 0 ? RightActive : LeftActive);
		// Maps hold time to 0..100 over 2.5 seconds, so the reticle pieces move in from 200 toward
		// 100; at 1.25 seconds they sit at 150.
		time = (100 * time /2.5f );

		UpdatePos(SnipeRight, SnipeOffset - time , 0);
		UpdatePos(SnipeLeft, -SnipeOffset + time, 0);
		UpdatePos(SnipeTop, 0, SnipeOffset - time);
		UpdatePos(SnipeBottom, 0, -SnipeOffset + time);
	}

	void UpdatePos(Transform tr, float x, float y)
	{
		Vector3 pos = tr.localPosition;
		pos.x = x;
		pos.y = y;
		tr.localPosition = pos;
	}

}
