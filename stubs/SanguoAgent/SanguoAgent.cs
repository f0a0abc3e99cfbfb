// Stand-in for the native SanguoAgent bridge (joins the players' QQ group): no such service here, only logged.
using UnityEngine;

public static class SanguoAgent
{
	public static void AddQQGroup()
	{
		Debug.Log("SanguoAgent: QQ group unavailable");
	}
}
