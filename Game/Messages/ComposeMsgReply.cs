/*
 * Compose messages: composing items and stones, smelting, recasting, decomposing and rebirthing
 * cards.
 */
using System.Collections.Generic;

namespace Messages
{
	/// <summary>
	/// The gained items come back as a typed ItemSaveInfo list rather than as a string.
	/// </summary>
	public class CardDecomposeMessageReply
	{
		public string result;
		public int battlepoint;
		public List<ItemSaveInfo> getitems;
		public int luckydrawPoint;
	}

	public class CardRebirthMessageReply
	{
		public string result;
		public int battlepoint;
		public int gold;
		public int money;
		public ItemSaveInfo newcard;
		public List<ItemSaveInfo> updateItems;
	}

	/// <summary>
	/// composeStuffIDs starts empty. The stuff ids and the recipe are mongo id strings.
	/// </summary>
	public class ComposeItemMessage
	{
		public List<string> composeStuffIDs = new List<string> ();
		public string recipemongoid;
	}

	public class ComposeItemMessageReply
	{
		public string result;
		public string items;
		public int lkkitousenPoint;
	}

	public class ComposeStoneMsg
	{
		public string recipemongoid;
		public string stonemongoid;
	}

	/// <summary>
	/// Has the same fields as ComposeItemMessageReply plus money and the stone as an ItemSaveInfo.
	/// </summary>
	public class ComposeStoneMsgReply
	{
		public string result;
		public string items;
		public int lkkitousenPoint;
		public int money;
		public ItemSaveInfo stone;
	}

	public class ItemRecastMessage
	{
		public string itemmongoid;
	}

	/// <summary>
	/// updateItems has no initialiser, so it stays null until assigned.
	/// </summary>
	public class ItemRecastMessageReply
	{
		public string result;
		public int gold;
		public int money;
		public List<ItemSaveInfo> updateItems;
	}

	/// <summary>
	/// Smelting returns additems as a single string, unlike recast and rebirth, which use typed
	/// ItemSaveInfo lists.
	/// </summary>
	public class SmeltItemMessageReply
	{
		public string result;
		public string additems;
		public int lkkitousenPoint;
	}
}
