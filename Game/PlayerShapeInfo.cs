/*
 * Pairs a loaded shape asset with a use count that starts at one.
 */
using UnityEngine;

public class PlayerShapeInfo{
	public Object playerShape;
	public int usedNum = 1;
}
