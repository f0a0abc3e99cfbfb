// Stand-in for the iOS StoreKit purchase plugin (VipPurchase, IosStoreKitCallBack).
// No App Store is there: the inventory stays empty and nothing is ever paid.
using UnityEngine;

public class VipPurchase
{
	public static VipPurchase instance = new VipPurchase();

	public bool inventoryQueried;

	public void QueryInventory()
	{
		inventoryQueried = true;
		Debug.Log("VipPurchase: store unavailable, no products");
	}
}

public class IosStoreKitCallBack : MonoBehaviour
{
}
