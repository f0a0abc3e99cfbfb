/*
 * Unity component base class carrying a single byte type field.
 */
using UnityEngine;

public abstract class SGObject : MonoBehaviour
{
	public byte type;
}
