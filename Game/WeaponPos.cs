/*
 * Serializable weapon entry: its object, weapon type and single-handed flag.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponPos 
{
	public GameObject weapon;
	public ENUM_WEAPONTYPE type;
	public bool singleHand;
}
