/*
 * Aims a particle stream by device tilt relative to the starting accelerometer reading, and
 * toggles splash and ripple particles as colliders enter or leave its trigger. While something
 * stays inside, a water stream cuts PP.CryTime by 3 every 1.5 seconds, otherwise PP.Health drops
 * every half second. Once PP.CryTime has passed, the stream stops and the object deactivates 0.75
 * seconds later.
 */
using UnityEngine;

public class WaterCtrl : MonoBehaviour {
	public CharacterCtrl		Character;

	public Transform			Transform;

	public ParticleSystem		Water;
	public ParticleSystem		WaterParticles;
	public ParticleSystem		RipplesParticles;
	public bool					IsWater;
	public float				DisableTime;

	public ParticleSystem		Top;
	public ParticleSystem		Center;
	public ParticleSystem		Bottom;
	
	private Vector3				_startAcceleration;
	private float				_timer;

    private void Start () {
		Transform				= transform;
		_startAcceleration		= Input.acceleration;
	}

	private void Update () {
		Vector3			angles		= Transform.localEulerAngles;
		// Yaw follows sideways tilt: a 0.2 change in acceleration.x gives 0.2 * 1.5 * 75 = 22.5
		// degrees.
		angles.y = GetX() * 75;
		angles.x = -17 + GetZ() * 25;
		Transform.localEulerAngles = angles;
		
		if(IsWater && PP.CryTime < Time.time && Water.isPlaying) {
			Water.Stop();
			WaterParticles.Stop();
			DisableTime		= Time.time + 0.75f;
		}
		
		// Zero means no shutdown is scheduled; OnEnable resets it to zero.
		if(DisableTime != 0 && DisableTime < Time.time) {
			gameObject.SetActive(false);
		}
    }
	
	public void OnEnable () {
		Water.Play();
		DisableTime			= 0;
	}
	
	private float GetX () {
		return (Input.acceleration.x - _startAcceleration.x) * 1.5f;
	}
	
	private float GetZ () {
		// Flips the sign of the y difference depending on which way the device faced at start.
		if(_startAcceleration.z >= 0) {
			return (_startAcceleration.y - Input.acceleration.y) * 1.5f;
		}
		else {
			return (Input.acceleration.y - _startAcceleration.y) * 1.5f;
		}
	}

	public void OnTriggerEnter (Collider other) {
		if(!WaterParticles.isPlaying) {
			WaterParticles.Play();
		}
		
		if(RipplesParticles != null) {
			RipplesParticles.Stop();
		}
	}

	public void OnTriggerExit (Collider other) {
		WaterParticles.Stop();

		if(RipplesParticles != null && !RipplesParticles.isPlaying) {
			RipplesParticles.Play();
		}
	}

	public void OnTriggerStay (Collider other) {
		_timer		+= Time.deltaTime;
		if(IsWater) {
			if(_timer < 1.5f) {
				return;
			}

			if(PP.CryTime > 3.5f) {
				PP.CryTime				-= 3.0f;
			}
			_timer		= 0;
		}
		else {
			if(_timer < 0.5f) {
				return;
			}

			_timer		= 0;
			PP.Health--;
		}
	}
}
