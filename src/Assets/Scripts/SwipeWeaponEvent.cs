/*
 * Forwards press, release and move input events to a SwipeWeapon; OnHit does nothing.
 */
using UnityEngine;

public class SwipeWeaponEvent : MonoBehaviour
{
	public SwipeWeapon Weapon;

	public void OnPressed()
	{
		Weapon.OnPress();
	}

	public void OnReleased()
	{
		Weapon.OnRelease();
	}

	public void OnHit()
	{

	}

	public void OnMove()
	{
		Weapon.OnMove();
	}
}
