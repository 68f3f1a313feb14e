/*
 * Sends presses and releases to the left or right handlers of a ThrowWeapon, chosen by IsLeft;
 * OnHit does nothing.
 */
using UnityEngine;

public class ThrowWeaponEvent : MonoBehaviour
{
	public ThrowWeapon Weapon;
	public bool IsLeft;
	
	public void OnPressed ()
	{
		if (IsLeft)
			Weapon.OnLeftPress();
		else
			Weapon.OnRightPress();
	}

	public void OnReleased()
	{
		if (IsLeft)
			Weapon.OnLeftRelease();
		else
			Weapon.OnRightRelease();
	}

	public void OnHit()
	{

	}

}
