// Stand-in for the Partytrack ad-tracking SDK: payments reported to it are only logged.
using UnityEngine;

public static class PartytrackManager
{
	public static void Payment(string itemName, float price, string currency, int count)
	{
		Debug.Log("Partytrack payment: " + itemName + " " + price + " " + currency + " x" + count);
	}
}
