/*
 * A thrown projectile reacts to collisions by tag. Hitting "floor" stops it, records where it
 * landed, spawns contact effects and a decal, and starts a 15 second timer before it shrinks away.
 * Hitting "Back" removes it at once. Any other tag except "Player" runs the contact effects and
 * then destroys it. After contact, _stay freezes it on every later collision. The thrower calls
 * Fly to start the flight particles.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public GameObject[] ContactEffects;
	public bool NeedDestroy; 

	public ParticleSystem[] FlyEffects;
	public float DestoryTime;

	public int Damage;
	public int Money;

//Decal

	public DecalTypes DecalType;
	public GameObject Decal;
	public float DecalSize = 1;
	public float DecalRandomSizeX = 1;
	public float DecalRandomSizeY = 1;

	/// <summary>
	/// Static, so it is shared by all bullets. It keeps the x of the last five floor landings whose
	/// z lies in [-1.5, 0.15]; a sixth add drops index 0, the oldest.
	/// </summary>
	public static List<float> Points = new List<float>();

	public AudioClip ShootSound;
	public AudioClip DragSound;


	void OnCollisionEnter(Collision collision)
	{
		// Once landed, further hits only zero the velocities, so the bullet cannot bounce or roll
		// on.
		if (_stay)
		{
			Rigidbody body = GetComponent<Rigidbody>();
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;

			return;
		}


		string tag = collision.gameObject.tag;

		if ("floor" == tag)
		{
			Rigidbody body = GetComponent<Rigidbody>();
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;

			Vector3 pos = GetComponent<Transform>().position;

			Debug.Log("Bullet positino: " + pos);

			if (pos.z >= -1.5f && pos.z <= 0.15f)
			{
				Points.Add(pos.x);
				Debug.Log("add point: " + pos.x);
				if (Points.Count > 5)
				{
					Points.RemoveAt(0);
				}

			}

			Contact();

		}
		else if ("Back" == tag)
		{
			RemoveBullet();
			return;
		}
		else
		if ("Player" != tag)
		{
			NeedDestroy = true;
			Contact();
		}

	}

	private bool _stay;

	private Rigidbody _body;

	private List<ParticleSystem> _particles;

	void Contact()
	{
		// Contact also runs for bullets that are removed straight away below.
		_stay = true;



		Vector3 pos = transform.position;

		_particles = new List<ParticleSystem>();

		foreach (ParticleSystem system in FlyEffects)
		{
			system.Stop();
		}


		foreach (GameObject system in ContactEffects)
		{
			GameObject go = Instantiate(system, pos, system.transform.rotation) as GameObject;
			_particles.Add(go.GetComponent<ParticleSystem>());
			_particles.AddRange(go.GetComponentsInChildren<ParticleSystem>());
		}

		if (NeedDestroy)
		{
			RemoveBullet();
		} else
		{
			// A DestoryTime of zero means no timer, which is why Update checks for nonzero.
			DestoryTime = Time.time + 15;
		}

		// Unity's Destroy is deferred to the end of the frame, so the decal is still placed after
		// RemoveBullet.
		DecalHelper.Instance.SetDecalWorld(pos, DecalType, DecalSize, Decal, DecalRandomSizeX,DecalRandomSizeY);
	}

	
	void Update()
	{
		if (DestoryTime != 0 && DestoryTime < Time.time)
		{
			// Each frame moves the scale a deltaTime fraction of the way to zero, so the shrink
			// slows as it goes. The object is destroyed once the squared magnitude drops below
			// 0.01, that is, a length under 0.1.
			transform.localScale = Vector3.Lerp(transform.localScale, Vector3.zero, Time.deltaTime);

			if (_particles != null)
			{
				for (int i = 0; i < _particles.Count; i++)
				{
					if (_particles[i] != null)
					{
						// Turning loop off lets the separately spawned contact effects finish
						// their current cycle instead of repeating. The list is then dropped so
						// this runs only once.
						_particles[i].loop = false;
					}
				}
				_particles.Clear();
				_particles = null;
			}

			if (transform.localScale.sqrMagnitude < 0.01f)
			{
				Debug.Log(transform.localScale);
				Destroy(gameObject);

			}
		}
	}

	public void RemoveBullet()
	{
		if (_particles != null)
		{
			for (int i = 0; i < _particles.Count; i++)
			{
				if (_particles[i] != null)
				{
					_particles[i].loop = false;
				}
			}
			_particles.Clear();
			_particles = null;
		}

		Destroy(gameObject);
	}

	public void Fly()
	{
		foreach (ParticleSystem system in FlyEffects)
		{
			system.Play();
		}
	}
}
