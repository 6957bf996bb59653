/*
 * Marks a weapon object with its weapon kind through a public field.
 */
using UnityEngine;

public class ThugWeapon : MonoBehaviour {

	public enum WeaponType
	{
		Wood,
		Bat,
		Crowbar,
		Hammer,
		Knife,
		Stick
	}; 

	public WeaponType m_type;
}
