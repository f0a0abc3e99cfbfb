// Stand-in for the iOS native rating bridges (CSSdkIOSManage, DalveRixIOSManage): no App Store is there,
// the requested app id is only logged.
using UnityEngine;

public static class CSSdkIOSManage
{
	public static void _Ratingbyid(int appId)
	{
		Debug.Log("rating requested for app " + appId);
	}
}

public static class DalveRixIOSManage
{
	public static void _Ratingbyid(int appId)
	{
		Debug.Log("rating requested for app " + appId);
	}
}
