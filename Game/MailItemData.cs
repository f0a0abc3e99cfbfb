/*
 * Table row mapping an item ID to a name string.
 */
using UnityEngine;

public class MailItemData : BaseData
{
		public int itemId;
		public string itemName;
}
