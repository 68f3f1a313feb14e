/*
 * Runs swipe-to-throw. Awake registers the instance statically so SetBullet can swap the
 * projectile. Init spawns a bullet at newstart. A press near that point starts a drag, moves make
 * the bullet follow the finger, and release calls Throw. Throw applies an impulse from the swipe
 * vector and speed and lets go of the bullet. Update respawns the next one after a delay. The
 * "Urine" prefab uses the separate Urine object instead of a spawned bullet.
 */
using UnityEngine;

public class SwipeWeapon : MonoBehaviour
{
	private static SwipeWeapon _weapon;
	/// <summary>
	/// This needs Awake to have run first so that _weapon is set. The held bullet is destroyed
	/// before the new one is made.
	/// </summary>
	public static void SetBullet(GameObject prefab, ShopItem item)
	{
		_weapon.BulletPrefab = prefab;
		_weapon.BulletItemData = item;

		if (_weapon.BulletObject != null)
			Destroy(_weapon.BulletObject);
		if (_weapon.BulletPrefab.name != "Urine")
		{
			_weapon.Init();

			if (_weapon.Urine.activeSelf)
				_weapon.Urine.GetComponent<WaterCtrl>().DisableTime = Time.time + 0.5f;
		} else
		{
			_weapon.Urine.SetActive(true);
			_weapon.HelpHand.SetActive(false);
		}

	}

	public GameObject BulletPrefab;
	public ShopItem BulletItemData;
	public GameObject BulletObject;
	public Transform BulletTransform;
	public float NextBulletInit;
	public ParticleSystem Floor;
	public GameObject Water;

	public GameObject Urine;

	public GameObject HelpHand;

	public GameObject[] Effects;

	private static readonly Vector3 start = new Vector3(0, 1, -8);
	private static readonly Vector3 newstart = new Vector3(0, 0.3f, -5);

	public AudioSource Source;

	public void Awake()
	{
		_weapon = this;
		Init();

		HelpHand.SetActive(true);
	}

	public ShopTweenActive ShopTween;

	public void OnPress()
	{
		// A nonzero showBullet means the drag sound's delay is still pending, so the bullet cannot
		// be grabbed yet.
		if (BulletObject == null || showBullet != 0)
			return;

		ShopTween.Hide();

		Vector3 pos = InputSystem.LastPoint;
		pos.z = -5;


		// A press counts only within 0.5 units (squared 0.25) of the spawn point, after z is
		// flattened to -5. For example, (0.3, 0.6, -5) gives 0.09 + 0.09 = 0.18, which is
		// accepted.
		if ((pos - newstart).sqrMagnitude> 0.25f)
			return;

		startTouch = InputSystem.LastPoint;
		startSwipe = Time.time;
		_isDrag = true;

	}
	Vector3 startTouch;
	Vector3 endTouch;
	float startSwipe;

	public void OnRelease()
	{
		if (BulletObject == null || showBullet != 0)
			return;

		endTouch = InputSystem.LastPoint;

		if (_isDrag)
		{
			Throw();
		}
	}

	bool _isDrag;

	public void OnMove()
	{


		if (_isDrag && BulletTransform != null && BulletObject.activeSelf)
		{
			Vector3 pos = InputSystem.LastPoint;
			pos.z = -5;
			BulletTransform.position = pos;
		}
	}

	float showBullet;
	public void Update()
	{
		if (BulletObject != null && !BulletObject.activeSelf)
			BulletObject.SetActive(true);

		if (BulletObject == null && BulletPrefab.name == "Urine" && !Urine.activeSelf)
			Urine.SetActive(true);

		if (!_isDrag && BulletObject == null && NextBulletInit < Time.time && BulletPrefab.name != "Urine")
		{
			Init();
		}

		if (showBullet != 0 && showBullet < Time.time && BulletObject != null)
		{
			BulletObject.SetActive(true);
			showBullet = 0;
		}
	}

	public void Throw()
	{
		Rigidbody body = BulletObject.GetComponent<Rigidbody>();

		Vector3 touch = endTouch - startTouch;
		float length = touch.magnitude;
		float time = Time.time - startSwipe;

		// The speed is swipe length over duration; a 2-unit swipe in 0.25 s gives 8.
		float speed = length / time;

		Bullet bullet = body.GetComponent<Bullet>();
		bullet.Fly();


		// z - const
		Vector3 pos = endTouch - startTouch;
		// Depth is fixed at 3, so the forward push scales only with speed. A swipe of (0, 2) at
		// speed 10 gives an impulse of (0, 4, 6).
		pos.z = 3;
		pos *= speed / 5f;


		body.useGravity = true;
		body.AddForce(pos, ForceMode.Impulse);



		if (BulletObject.tag != "Poop")
			body.AddTorque(Random.Range(-3f, 3f), Random.Range(-3f, 3f), Random.Range(-3f, 3f), ForceMode.Impulse);
		
		if (bullet.ShootSound != null)
		{
			Source.PlayOneShot(bullet.ShootSound);
		}

		Collider collider = BulletObject.GetComponent<Collider>();
		// The collider is switched on only here, at release.
		collider.enabled = true;



		// Clearing BulletObject hands the bullet to physics. Update spawns the next bullet after
		// 0.75 s unless a drag is in progress.
		NextBulletInit = Time.time + 0.75f;
		BulletObject = null;
		BulletTransform = null;
		_isDrag = false;

		HelpHand.SetActive(false);
		Floor.Stop();
	}


	private void Init()
	{

		BulletObject = Instantiate(BulletPrefab, newstart, BulletPrefab.transform.rotation) as GameObject;

		BulletTransform = BulletObject.GetComponent<Transform>();
		_isDrag = false;

		Bullet bullet = BulletObject.GetComponent<Bullet>();

		if (bullet.DragSound != null)
		{
			Source.PlayOneShot(bullet.DragSound);
			BulletObject.SetActive(false);
			// showBullet is set to half the drag sound's length from now; until then, presses and
			// releases are ignored.
			showBullet = Time.time + bullet.DragSound.length / 2f;
		}
		else
			showBullet = 0;

		// Money is triple the shop item's value, while Damage is copied as is.
		bullet.Money = BulletItemData.Money * 3;
		bullet.Damage = BulletItemData.Damage;

		Floor.Play();
	}
}
