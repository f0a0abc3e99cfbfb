// Stand-in for the NGUI UI plugin: RealTime, time not scaled by Time.timeScale.
using UnityEngine;

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
