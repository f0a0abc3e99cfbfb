/*
 * Holds NGUI panels and list cells for a text command console, item composition, item use with a
 * press-and-hold quantity counter, and a cumulative gold-spend reward row. The console keeps state
 * across commands: itemlist or cardlist fills a result list, selectitem copies one entry's save
 * fields into a name-to-text map, and sendmsg can then read those values through #getvalue$field
 * tokens. ComposeItemPrefab reports clicks to EquipComposePanel and changes its own look based on
 * the code it gets back. ComposeMakeSurePanel holds a pending compose message until it is
 * confirmed. ConsumePanel steps its count with Unity Invoke timers and then sends a use or
 * exchange message.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class CommandPanel : PanelCommon
{
	public UITextList textList;

	public UIInput commandInput;

	public GameObject commandObject;

	/// <summary>
	/// Result of the last itemlist or cardlist command; selectitem indexes into it, so it must run
	/// after one of them.
	/// </summary>
	private List<BaseItem> tmpBaseItems = new List<BaseItem>();

	/// <summary>
	/// Field name to ToString() value of the item chosen by selectitem; AnalysisCommand reads it
	/// for #getvalue tokens.
	/// </summary>
	private Dictionary<string, string> tmpSaveInfo = new Dictionary<string, string>();

	private void Start()
	{
		commandObject.SetActive(false);
		// Plain assignment, so any handler already on OnTRCallBack is replaced rather than
		// chained.
		NetworkManager.Instance.pay.OnTRCallBack = OnPayMsgReply;
	}

	/// <summary>
	/// Parses the console line: the first space-separated word picks the command and the remaining
	/// words are its arguments. Any parse, cast or index exception is caught at the end and logged,
	/// so a bad command never escapes this method.
	/// </summary>
	public void OnInputCommand()
	{
		try
		{
			string input = commandInput.value;
			// Split(' ') keeps empty entries, so two spaces in a row shift every later argument by
			// one position.
			string[] words = input.Split(' ');
			// Only the command word is lower-cased; arguments keep their case, which matters for
			// sendmsg class and field names.
			string command = words[0].ToLower();
			Debug.Log(command);
			switch (command)
			{
			case "opentalk":
				if (words.Length <= 1)
				{
					textList.Add("opentalk id");
					break;
				}
				int talkID = int.Parse(words[1]);
				SceneTalkManager.instance.AddChat(talkID, null, true);
				break;
			case "itemlist":
				if (words.Length <= 1)
				{
					textList.Add("itemlist itemtype");
					break;
				}
				int itemType = int.Parse(words[1]);
				List<BaseItem> bag3 = Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_ITEM);
				List<BaseItem> bag4 = Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_EQUIP);
				bag3.AddRange(bag4);
				// Compares the numeric value of TYPE with the argument, e.g. "itemlist 3" keeps
				// items whose TYPE casts to 3, taken from the item and equip bags together.
				tmpBaseItems = bag3.FindAll((BaseItem x) => (int)x.TYPE == itemType);
				{
					foreach (BaseItem tmpBaseItem in tmpBaseItems)
					{
						string itemLine = "ID: ";
						itemLine = itemLine + tmpBaseItem.ID;
						itemLine += " mongodbID: ";
						itemLine += tmpBaseItem.itemSaveInfo.mongodbID;
						itemLine += " name: ";
						itemLine += DataTableManager.Instance.GetTxtDataByID(((Item)tmpBaseItem).NAME);
						itemLine += " advLevel: ";
						itemLine += tmpBaseItem.itemSaveInfo.advLevel;
						itemLine += " baseLevel: ";
						itemLine += tmpBaseItem.itemSaveInfo.baseLevel;
						itemLine += " currnum: ";
						itemLine += tmpBaseItem.itemSaveInfo.curNum;
						textList.Add(itemLine);
						// The input is cleared inside the loop, so it stays filled when nothing
						// matched.
						commandInput.value = string.Empty;
					}
					break;
				}
			case "cardlist":
				if (words.Length <= 1)
				{
					textList.Add("cardlist cardStar -1 equip -2 all 1 2 3 4 5 StarLevel");
					break;
				}
				int cardStar = int.Parse(words[1]);
				List<BaseItem> bag = Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_CARD);
				List<BaseItem> bag2 = Player.Instance.GetBag(ENUM_BAGTYPE.BAGTYPE_EQUIP);
				bag.AddRange(bag2);
				// -1 takes cards from the equip bag only, -2 takes cards from both bags, and any
				// other value keeps Card objects whose STAR equals it.
				if (cardStar == -1)
				{
					tmpBaseItems = bag2.FindAll((BaseItem x) => x.TYPE == ITEMTYPE.CARD);
				}
				else if (cardStar == -2)
				{
					tmpBaseItems = bag.FindAll((BaseItem x) => x.TYPE == ITEMTYPE.CARD);
				}
				else
				{
					tmpBaseItems = new List<BaseItem>();
					foreach (BaseItem bagItem in bag)
					{
						if (bagItem is Card && ((Card)bagItem).STAR == cardStar)
						{
							tmpBaseItems.Add(bagItem);
						}
					}
				}
				{
					foreach (BaseItem tmpBaseItem2 in tmpBaseItems)
					{
						int cardStoneNumByCardID = Player.Instance.GetStoneNumByCardID(((Card)tmpBaseItem2).ID);
						// Cards with no stones are skipped in the printout but stay in
						// tmpBaseItems, so selectitem indices still count them.
						if (cardStoneNumByCardID == 0)
						{
							continue;
						}
						string value = "ID: ";
						value = value + tmpBaseItem2.ID;
						value += " mongodbID: ";
						value += tmpBaseItem2.itemSaveInfo.mongodbID;
						value += " name: ";
						value = ((tmpBaseItem2.TYPE != ITEMTYPE.CARD) ? (value + DataTableManager.Instance.GetTxtDataByID(((Item)tmpBaseItem2).NAME)) : (value + DataTableManager.Instance.GetTxtDataByID(((Card)tmpBaseItem2).name)));
						value += " advLevel: ";
						value += tmpBaseItem2.itemSaveInfo.cardAdvLevel;
						value += " baseLevel: ";
						value += tmpBaseItem2.itemSaveInfo.cardLevel;
						value += " cardStoneNum: ";
						value += cardStoneNumByCardID;
						textList.Add(value);
						commandInput.value = string.Empty;
					}
					break;
				}
			case "sendmsg":
				if (words.Length <= 1)
				{
					textList.Add("sendmsg error");
					break;
				}
				// Builds a "Messages.<name>" object by reflection and fills its public fields in
				// declaration order from words[2], words[3] and so on.
				string msgClassName = words[1];
				Assembly callingAssembly = Assembly.GetExecutingAssembly();
				object obj = callingAssembly.CreateInstance("Messages." + msgClassName);
				if (obj == null)
				{
					textList.Add("sendmsg msgclassname error");
					break;
				}
				int argIndex = 2;
				Type type = obj.GetType();
				FieldInfo[] fields = type.GetFields();
				string fieldNames = null;
				bool missingArgs = false;
				// Example: "sendmsg Foo 5 #getvalue$mongodbID" puts 5 into Foo's first field if it
				// is Int32, and the looked-up text into the second. A field that is neither String
				// nor Int32 and has no # token is left unset, but it still uses up one argument.
				foreach (FieldInfo fieldInfo in fields)
				{
					// Once the arguments run out, the names of the remaining fields are collected
					// so the usage line lists what is still needed, and nothing is sent.
					if (words.Length <= argIndex)
					{
						fieldNames += fieldInfo.Name;
						fieldNames += " ";
						missingArgs = true;
					}
					else if (words[argIndex].Contains("#"))
					{
						if (AnalysisCommand(words[argIndex], out var result))
						{
							fieldInfo.SetValue(obj, result);
						}
						else
						{
							// A failed lookup abandons the whole command without sending and
							// without a message.
							return;
						}
					}
					else if (fieldInfo.FieldType.Name == "String")
					{
						fieldInfo.SetValue(obj, words[argIndex]);
					}
					else if (fieldInfo.FieldType.Name == "Int32")
					{
						int intValue = int.Parse(words[argIndex]);
						fieldInfo.SetValue(obj, intValue);
					}
					argIndex++;
				}
				if (missingArgs)
				{
					textList.Add("sendmsg " + msgClassName + " " + fieldNames);
				}
				else
				{
					Debug.Log(obj);
					MessageDispatcher.instance.SendMessage(obj);
					commandInput.value = string.Empty;
				}
				break;
			case "selectitem":
				if (words.Length <= 1)
				{
					textList.Add("selectitem id");
					break;
				}
				int itemIndex = int.Parse(words[1]);
				// Only the upper bound is checked here; any other bad index throws and is logged
				// by the catch.
				if (tmpBaseItems.Count <= itemIndex)
				{
					textList.Add("selectitem id error");
					break;
				}
				ItemSaveInfo itemSaveInfo = tmpBaseItems[itemIndex].itemSaveInfo;
				Type type2 = itemSaveInfo.GetType();
				FieldInfo[] fields2 = type2.GetFields();
				// Cleared first so that Add cannot meet a key left from an earlier selection;
				// field names within one type are unique.
				tmpSaveInfo.Clear();
				string fieldList = string.Empty;
				foreach (FieldInfo fieldInfo2 in fields2)
				{
					tmpSaveInfo.Add(fieldInfo2.Name, fieldInfo2.GetValue(itemSaveInfo).ToString());
					fieldList = fieldList + fieldInfo2.Name + " " + fieldInfo2.GetValue(itemSaveInfo).ToString() + " ";
				}
				textList.Add(fieldList);
				break;
			case "compose":
			{
				if (words.Length <= 1)
				{
					textList.Add("compose error");
					break;
				}
				// Only the argument "2" does anything. It takes the first owned item for each of
				// five fixed table IDs, and if any ID has no item, the [0] index throws and the
				// catch logs it.
				if (words[1] != "2")
				{
					break;
				}
				Messages.ComposeItemMessage msg = new Messages.ComposeItemMessage();
				msg.composeStuffIDs.Add(Player.Instance.GetItemByExcelID(10001)[0].itemSaveInfo.mongodbID);
				msg.composeStuffIDs.Add(Player.Instance.GetItemByExcelID(10002)[0].itemSaveInfo.mongodbID);
				msg.composeStuffIDs.Add(Player.Instance.GetItemByExcelID(10003)[0].itemSaveInfo.mongodbID);
				msg.composeStuffIDs.Add(Player.Instance.GetItemByExcelID(10004)[0].itemSaveInfo.mongodbID);
				msg.composeStuffIDs.Add(Player.Instance.GetItemByExcelID(10005)[0].itemSaveInfo.mongodbID);
				MessageDispatcher.instance.SendMessage(msg);
				break;
			}
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(ex.ToString());
		}
	}

	/// <summary>
	/// Resolves one #-prefixed token. The token is split on '$', e.g. "#getvalue$curNum" gives the
	/// key "#getvalue" and the field name "curNum". It returns true only when that field exists in
	/// tmpSaveInfo from the last selectitem. The key is matched without case but the field name
	/// with case, and unknown keys return false silently.
	/// </summary>
	private bool AnalysisCommand(string unitCommand, out string result)
	{
		result = string.Empty;
		string[] parts = unitCommand.Split('$');
		string key = parts[0].ToLower();
		if (key == "#getvalue")
		{
			if (parts.Length > 1)
			{
				if (tmpSaveInfo.ContainsKey(parts[1]))
				{
					result = tmpSaveInfo[parts[1]];
					return true;
				}
				return false;
			}
			textList.Add("unitCommand #getvalue error");
			return false;
		}
		return false;
	}

	public override void Show()
	{
		commandObject.SetActive(true);
	}

	public override void Hide()
	{
		commandObject.SetActive(false);
	}

	/// <summary>
	/// On Android, calls the Java method "pay" on the current Unity activity with the reply's
	/// payid, two fixed strings and the cost as text, and the using blocks release both JNI
	/// references. On every other platform it answers with testPaySuccess carrying the same payid.
	/// </summary>
	public void OnPayMsgReply(Messages.PayMsgReply reply)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			using AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			using AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
			Debug.Log(33333);
			androidJavaObject.Call("pay", reply.payid, "测试", "测试测试", reply.cost.ToString());
			return;
		}
		Messages.testPaySuccess testPaySuccess = new Messages.testPaySuccess();
		testPaySuccess.payid = reply.payid;
		MessageDispatcher.instance.SendMessage(testPaySuccess);
	}
}
public class ComposeItemPrefab : MonoBehaviour
{
	public UISprite icon;

	public UISprite iconBK;

	public UISprite iconBg;

	public UILabel num;

	public GameObject chose;

	/// <summary>
	/// Null when UpdateInfo received a BaseItem that is not an Item.
	/// </summary>
	private Item myItem;

	/// <summary>
	/// Stack count still available to pick; only stones spend it, one per selection.
	/// </summary>
	private int currentNum;

	private bool isSelect;

	private UIDragScrollView dragScrollView;

	private void Awake()
	{
		dragScrollView = GetComponent<UIDragScrollView>();
	}

	/// <summary>
	/// Binds the cell to an item and to the scroll view it drags. The scroll view is set even for
	/// non-Item input before the early return.
	/// </summary>
	public void UpdateInfo(BaseItem item, UIScrollView itemView)
	{
		myItem = item as Item;
		dragScrollView.scrollView = itemView;
		if (myItem == null)
		{
			return;
		}
		staticFun.UpdateItemIconInfo(null, iconBK, icon, iconBg, myItem);
		// Copies the frame sprite just chosen by UpdateItemIconInfo into the button's normal
		// state, so the button shows that frame when it returns to normal.
		iconBK.gameObject.GetComponent<UIButton>().normalSprite = iconBK.spriteName;
		isSelect = false;
		chose.SetActive(false);
		// Recipes show their count but still select as an on/off toggle, because only STONE uses
		// the count in SelectMe and UnSelectMe.
		if (myItem.TYPE == ITEMTYPE.STONE || myItem.TYPE == ITEMTYPE.RECIPE)
		{
			currentNum = myItem.CURNUM;
			num.text = currentNum.ToString();
		}
		else
		{
			num.text = string.Empty;
		}
	}

	public void ClickMe()
	{
		if (EquipComposePanel.Instance != null)
		{
			// The panel decides the outcome: 1 selects this cell, 3 deselects it, and any other
			// code leaves it unchanged.
			int num = EquipComposePanel.Instance.SelectItem(this);
			if (num == 1)
			{
				SelectMe();
			}
			else if (num == 3)
			{
				UnSelectMe();
			}
		}
	}

	/// <summary>
	/// Stones are picked one unit at a time. For example, a stack of 3 clicked three times goes 2,
	/// 1, 0, and at 0 the cell hides and the grid closes the gap. Other items only show the chosen
	/// marker.
	/// </summary>
	public void SelectMe()
	{
		if (myItem.TYPE == ITEMTYPE.STONE)
		{
			currentNum--;
			num.text = currentNum.ToString();
			if (currentNum == 0)
			{
				base.gameObject.SetActive(false);
				EquipComposePanel.Instance.RepositionGrid();
			}
		}
		else
		{
			isSelect = true;
			chose.SetActive(true);
		}
	}

	public void UnSelectMe()
	{
		if (myItem.TYPE == ITEMTYPE.STONE)
		{
			currentNum++;
			num.text = currentNum.ToString();
			// Reaching 1 means the cell was hidden at 0, so it is shown again and the grid is laid
			// out once more.
			if (currentNum == 1)
			{
				base.gameObject.SetActive(true);
				EquipComposePanel.Instance.RepositionGrid();
			}
		}
		else
		{
			isSelect = false;
			chose.SetActive(false);
		}
	}

	public bool IsSelect()
	{
		if (myItem.TYPE == ITEMTYPE.STONE)
		{
			// A stone counts as selected only when its whole stack is used.
			return currentNum <= 0;
		}
		return isSelect;
	}

	public Item GetItem()
	{
		return myItem;
	}
}
public class ComposeMakeSurePanel : PanelCommon
{
	/// <summary>
	/// Set in Awake, so only the most recently woken instance is reachable.
	/// </summary>
	public static ComposeMakeSurePanel instance;

	public UILabel tipLabel;

	public UILabel txtLabel1;

	public UILabel txtLabel2;

	private Messages.ComposeItemMessage itemMsg;

	private Messages.ComposeStoneMsg stoneMsg;

	private void Awake()
	{
		instance = this;
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80365);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80366);
		Hide();
	}

	/// <summary>
	/// If both messages are given, the item message decides the tip and is the one sent. If both
	/// are null, the tip keeps its old text and SendComposeMsg sends nothing.
	/// </summary>
	public void ShowMakeSurePanel(Messages.ComposeItemMessage msg1, Messages.ComposeStoneMsg msg2)
	{
		itemMsg = msg1;
		stoneMsg = msg2;
		if (itemMsg != null)
		{
			tipLabel.text = DataTableManager.Instance.GetTxtDataByID(81098);
		}
		else if (stoneMsg != null)
		{
			tipLabel.text = DataTableManager.Instance.GetTxtDataByID(81099);
		}
		base.Show();
	}

	/// <summary>
	/// Each message type goes through its own network channel, and the panel hides whether or not
	/// anything was sent.
	/// </summary>
	public void SendComposeMsg()
	{
		if (itemMsg != null)
		{
			NetworkManager.Instance.equipCompose.SendMessage(itemMsg);
		}
		else if (stoneMsg != null)
		{
			NetworkManager.Instance.stoneCompose.SendMessage(stoneMsg);
		}
		Hide();
	}
}
public class ConsumePanel : PanelCommon
{
	public static ConsumePanel Instance;

	public UISprite icon;

	public UISprite iconBK;

	public UISprite iconBg;

	public UISprite salebg;

	public UILabel name;

	public UILabel num;

	public UILabel numText;

	public UILabel des;

	public UILabel inputNum;

	public UISprite scrap;

	public UILabel txtLabel1;

	public UILabel txtLabel2;

	public UILabel txtLabel3;

	private Item myItem;

	/// <summary>
	/// Quantity to use, kept between 1 and the item's CURNUM by the step methods; Hide resets it to
	/// 1.
	/// </summary>
	private int curNum = 1;

	/// <summary>
	/// Seconds between repeated steps while held. It starts at 0.5 and ChangePressSpeed shrinks it.
	/// </summary>
	private float pressSpeed = 0.5f;

	/// <summary>
	/// Amount added or removed per step: 1 or 10 at the start, and it grows once the delay reaches
	/// its floor. All four counters share it.
	/// </summary>
	private int timesUseNum = 1;

	/// <summary>
	/// Cleared by the End methods so that a step already running does not schedule another.
	/// </summary>
	private bool isPressState;

	private List<SelectGetItem> randomitems;

	private void Awake()
	{
		Instance = this;
		Hide();
	}

	private void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80909);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80366);
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80592);
	}

	/// <summary>
	/// A null item does nothing. Otherwise it fills the icon, count and description, and sets three
	/// optional widgets from the item type: the quantity input, the scrap badge and the sale
	/// background.
	/// </summary>
	public void ShowItem(Item item)
	{
		if (item != null)
		{
			base.Show();
			myItem = item;
			staticFun.UpdateItemIconInfo(name, iconBK, icon, iconBg, myItem);
			num.text = myItem.CURNUM.ToString();
			num.color = name.color;
			numText.color = name.color;
			des.text = DataTableManager.Instance.GetTxtDataByID(myItem.DES);
			if (item.TYPE == ITEMTYPE.SELECTITEM || item.TYPE == ITEMTYPE.DEAL_CARD)
			{
				// These types never take a typed quantity, so the count input row is hidden.
				inputNum.transform.parent.gameObject.SetActive(false);
			}
			else if (item.TYPE == ITEMTYPE.SPECIALITEMBEGIN)
			{
				SpecialUseItem specialUseItemByID = DataTableManager.Instance.GetSpecialUseItemByID(item.ID);
				if (specialUseItemByID != null && specialUseItemByID.type == 4)
				{
					inputNum.transform.parent.gameObject.SetActive(false);
				}
				else
				{
					inputNum.transform.parent.gameObject.SetActive(true);
				}
			}
			else
			{
				inputNum.transform.parent.gameObject.SetActive(true);
			}
			if (item.TYPE == ITEMTYPE.EQUIPSCRAP || item.TYPE == ITEMTYPE.CARDSCRAP || item.TYPE == ITEMTYPE.DEAL_CARDSCRAP)
			{
				scrap.gameObject.SetActive(true);
				staticFun.UpdateItemScrapIcon(scrap, item.STAR);
			}
			else
			{
				scrap.gameObject.SetActive(false);
			}
			if (salebg != null)
			{
				// Range test on the enum values, so every ITEMTYPE declared between CARD and STONE
				// gets the sale background.
				if (item != null && item.TYPE >= ITEMTYPE.CARD && item.TYPE <= ITEMTYPE.STONE)
				{
					salebg.enabled = true;
					staticFun.UpdateItemSaleBg(salebg, item.STAR);
				}
				else
				{
					salebg.enabled = false;
				}
			}
			return;
		}
	}

	public override void Hide()
	{
		curNum = 1;
		inputNum.text = curNum.ToString();
		base.Hide();
	}

	/// <summary>
	/// Press-and-hold start: the first step runs at once, and the delay shrinks every 0.2 s while
	/// the button is held. The matching End method must run on release to stop both timers.
	/// </summary>
	public void StartAddSellNum()
	{
		pressSpeed = 0.5f;
		timesUseNum = 1;
		isPressState = true;
		Invoke("AddOneTimesSellNum", 0f);
		InvokeRepeating("ChangePressSpeed", 0.2f, 0.2f);
	}

	private void AddOneTimesSellNum()
	{
		// Clamps at the stack size. For example, with CURNUM 25, curNum 20 and step 10, 30 is not
		// below 25, so curNum becomes 25 and the hold stops.
		if (curNum + timesUseNum < myItem.CURNUM)
		{
			curNum += timesUseNum;
			inputNum.text = curNum.ToString();
			if (isPressState)
			{
				Invoke("AddOneTimesSellNum", pressSpeed);
			}
		}
		else
		{
			curNum = myItem.CURNUM;
			inputNum.text = curNum.ToString();
			EndAddSellNum();
		}
	}

	public void EndAddSellNum()
	{
		isPressState = false;
		CancelInvoke("AddOneTimesSellNum");
		CancelInvoke("ChangePressSpeed");
	}

	public void StartAdd10SellNum()
	{
		pressSpeed = 0.5f;
		timesUseNum = 10;
		isPressState = true;
		Invoke("Add10OneTimesSellNum", 0f);
		InvokeRepeating("ChangePressSpeed", 0.2f, 0.2f);
	}

	private void Add10OneTimesSellNum()
	{
		if (curNum + timesUseNum < myItem.CURNUM)
		{
			curNum += timesUseNum;
			inputNum.text = curNum.ToString();
			if (isPressState)
			{
				Invoke("Add10OneTimesSellNum", pressSpeed);
			}
		}
		else
		{
			curNum = myItem.CURNUM;
			inputNum.text = curNum.ToString();
			EndAdd10SellNum();
		}
	}

	public void EndAdd10SellNum()
	{
		isPressState = false;
		CancelInvoke("Add10OneTimesSellNum");
		CancelInvoke("ChangePressSpeed");
	}

	/// <summary>
	/// Runs every 0.2 s while held and cuts 0.02 s per tick until the delay is at most 0.03.
	/// Starting from 0.5, that takes about 24 ticks (about 4.8 s). After that each tick raises the
	/// step size by one instead.
	/// </summary>
	private void ChangePressSpeed()
	{
		if (pressSpeed > 0.03f)
		{
			pressSpeed -= 0.02f;
		}
		else
		{
			timesUseNum++;
		}
	}

	public void StartMinusSellNum()
	{
		pressSpeed = 0.5f;
		timesUseNum = 1;
		isPressState = true;
		Invoke("MinusOneTimesSellNum", 0f);
		InvokeRepeating("ChangePressSpeed", 0.2f, 0.2f);
	}

	private void MinusOneTimesSellNum()
	{
		// Never goes below 1. For example, curNum 12 with step 10 gives 2, and the next step, 2 >
		// 10 being false, sets 1 and stops.
		if (curNum > timesUseNum)
		{
			curNum -= timesUseNum;
			inputNum.text = curNum.ToString();
			if (isPressState)
			{
				Invoke("MinusOneTimesSellNum", pressSpeed);
			}
		}
		else
		{
			curNum = 1;
			inputNum.text = curNum.ToString();
			EndMinusSellNum();
		}
	}

	public void EndMinusSellNum()
	{
		isPressState = false;
		CancelInvoke("MinusOneTimesSellNum");
		CancelInvoke("ChangePressSpeed");
	}

	public void StartMinus10SellNum()
	{
		pressSpeed = 0.5f;
		timesUseNum = 10;
		isPressState = true;
		Invoke("Minus10OneTimesSellNum", 0f);
		InvokeRepeating("ChangePressSpeed", 0.2f, 0.2f);
	}

	private void Minus10OneTimesSellNum()
	{
		if (curNum > timesUseNum)
		{
			curNum -= timesUseNum;
			inputNum.text = curNum.ToString();
			if (isPressState)
			{
				Invoke("Minus10OneTimesSellNum", pressSpeed);
			}
		}
		else
		{
			curNum = 1;
			inputNum.text = curNum.ToString();
			EndMinus10SellNum();
		}
	}

	public void EndMinus10SellNum()
	{
		isPressState = false;
		CancelInvoke("Minus10OneTimesSellNum");
		CancelInvoke("ChangePressSpeed");
	}

	/// <summary>
	/// A full bag blocks use entirely. UseItem has to run before Hide, because Hide resets curNum
	/// to 1.
	/// </summary>
	public void Consume()
	{
		if (Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}
		UseItem();
		Hide();
	}

	public int GetCurNum()
	{
		return curNum;
	}

	public void UpdateCurNumText()
	{
		num.text = myItem.CURNUM.ToString();
	}

	/// <summary>
	/// Sends a message based on the item type. Deal items are exchanged with the chosen count,
	/// special items send the count as text in the third argument, and select items open a picker.
	/// Any other type does nothing.
	/// </summary>
	public void UseItem()
	{
		switch (myItem.TYPE)
		{
		case ITEMTYPE.DEAL_BEGIN:
		case ITEMTYPE.DEAL_HELMET:
		case ITEMTYPE.DEAL_ARMOR:
		case ITEMTYPE.DEAL_SHOSE:
		case ITEMTYPE.DEAL_JEWELRY:
		case ITEMTYPE.DEAL_TALISMAN:
		case ITEMTYPE.DEAL_CARD:
		case ITEMTYPE.DEAL_STUFF:
		case ITEMTYPE.DEAL_CARDSCRAP:
		{
			Messages.ExchangeDealItemMsg exchangeDealItemMsg = new Messages.ExchangeDealItemMsg();
			exchangeDealItemMsg.itemmongoid = myItem.MongodbID;
			exchangeDealItemMsg.num = curNum;
			NetworkManager.Instance.exchangeDealItem.SendMessage(exchangeDealItemMsg);
			break;
		}
		case ITEMTYPE.SPECIALITEMBEGIN:
			Player.Instance.SendUseSepcialItemMsg(myItem.ID, myItem.MongodbID, curNum.ToString(), string.Empty, string.Empty);
			break;
		case ITEMTYPE.SELECTITEM:
			randomitems = GetSelectGetItemsByExcelid(myItem.ID);
			if (randomitems != null)
			{
				// The panel is opened first and then initialised through the callback. The
				// player's pick comes back to SelectGetItemsSubMit.
				ShowPanel.Inst.OpenPanel(() => SelectGetItemPanel.instance, delegate
				{
					SelectGetItemPanel.instance.Init(randomitems, SelectGetItemsSubMit, SelectGetItemPanel.instance.name, SelectGetItemPanel.instance.nation);
				});
			}
			break;
		}
	}

	private void SelectGetItemsSubMit(int itemexcelid)
	{
		// The chosen table ID goes in the fifth argument and the count argument is left empty.
		Player.Instance.SendUseSepcialItemMsg(myItem.ID, myItem.MongodbID, string.Empty, string.Empty, itemexcelid.ToString());
	}

	/// <summary>
	/// Builds the choice list for a select item. The item's special-use row must have type 6, and
	/// its num field is the ID of a drop table. Each of the four drop slots is kept only when both
	/// its item ID and count differ from -1. Any failed lookup logs an error and returns null.
	/// </summary>
	private List<SelectGetItem> GetSelectGetItemsByExcelid(int excelid)
	{
		SpecialUseItem specialUseItemByID = DataTableManager.Instance.GetSpecialUseItemByID(excelid);
		if (specialUseItemByID != null)
		{
			if (specialUseItemByID.type == 6)
			{
				int num = specialUseItemByID.num;
				DropAllItemData dropAllItemDataByID = DataTableManager.Instance.GetDropAllItemDataByID(num);
				if (dropAllItemDataByID != null)
				{
					List<SelectGetItem> list = new List<SelectGetItem>();
					if (dropAllItemDataByID.itemid0 != -1 && dropAllItemDataByID.num0 != -1)
					{
						SelectGetItem selectGetItem = new SelectGetItem();
						selectGetItem.item = dropAllItemDataByID.itemid0;
						selectGetItem.num = dropAllItemDataByID.num0;
						list.Add(selectGetItem);
					}
					if (dropAllItemDataByID.itemid1 != -1 && dropAllItemDataByID.num1 != -1)
					{
						SelectGetItem selectGetItem2 = new SelectGetItem();
						selectGetItem2.item = dropAllItemDataByID.itemid1;
						selectGetItem2.num = dropAllItemDataByID.num1;
						list.Add(selectGetItem2);
					}
					if (dropAllItemDataByID.itemid2 != -1 && dropAllItemDataByID.num2 != -1)
					{
						SelectGetItem selectGetItem3 = new SelectGetItem();
						selectGetItem3.item = dropAllItemDataByID.itemid2;
						selectGetItem3.num = dropAllItemDataByID.num2;
						list.Add(selectGetItem3);
					}
					if (dropAllItemDataByID.itemid3 != -1 && dropAllItemDataByID.num3 != -1)
					{
						SelectGetItem selectGetItem4 = new SelectGetItem();
						selectGetItem4.item = dropAllItemDataByID.itemid3;
						selectGetItem4.num = dropAllItemDataByID.num3;
						list.Add(selectGetItem4);
					}
					return list;
				}
				Debug.LogError("DropAllItemData error id" + num);
			}
			else
			{
				Debug.LogError("使用随机道具错误，道具id" + excelid);
			}
		}
		else
		{
			Debug.LogError("使用随机道具错误，道具id" + excelid);
		}
		return null;
	}
}
/// <summary>
/// One reward row for the cumulative gold-spend event, showing progress, its action buttons and up
/// to four reward icons.
/// </summary>
public class CostGoldAccumulateAwardCellPrefab : MonoBehaviour
{
	public UILabel describe;

	public UILabel getBNLb;

	public List<ShowItemInfo> awardList;

	public UILabel scheduleLabel;

	public GameObject haveGetPic;

	public GameObject getBN;

	public GameObject goBN;

	private CostGoldAwardInfo myAwardInfo;

	/// <summary>
	/// Picks one of three states. Finished and claimed shows only the claimed picture. Finished but
	/// unclaimed shows the claim button and full progress. Unfinished shows the go button and
	/// current progress; for example, a save value of 120 against costnum 500 reads ":120/500"
	/// after the label text.
	/// </summary>
	public void UpdateInfo(int dayIndex, CostGoldAwardInfo saleGroup)
	{
		myAwardInfo = saleGroup;
		getBNLb.text = DataTableManager.Instance.GetTxtDataByID(80418);
		describe.text = string.Format(DataTableManager.Instance.GetTxtDataByID(2007), myAwardInfo.costnum);
		if (Player.Instance.PPTL.IsCGAAwardFinish(myAwardInfo.index))
		{
			if (Player.Instance.PPTL.IsCGAAwardGet(myAwardInfo.index))
			{
				goBN.SetActive(false);
				haveGetPic.SetActive(true);
				getBN.SetActive(false);
				scheduleLabel.gameObject.SetActive(false);
			}
			else
			{
				goBN.SetActive(false);
				haveGetPic.SetActive(false);
				getBN.SetActive(true);
				scheduleLabel.gameObject.SetActive(true);
				scheduleLabel.text = DataTableManager.Instance.GetTxtDataByID(80266) + ":" + myAwardInfo.costnum + "/" + myAwardInfo.costnum;
			}
		}
		else
		{
			goBN.SetActive(true);
			haveGetPic.SetActive(false);
			getBN.SetActive(false);
			scheduleLabel.gameObject.SetActive(true);
			int costgoldaccumulateawardfinishflag = Player.Instance.PLAYERSAVEINFO.costgoldaccumulateawardfinishflag;
			scheduleLabel.text = DataTableManager.Instance.GetTxtDataByID(80266) + ":" + costgoldaccumulateawardfinishflag + "/" + myAwardInfo.costnum;
		}
		int[] awardItemIDs = new int[4]
			{
				myAwardInfo.item0,
				myAwardInfo.item1,
				myAwardInfo.item2,
				myAwardInfo.item3
			};
		int[] awardNums = new int[4]
			{
				myAwardInfo.num0,
				myAwardInfo.num1,
				myAwardInfo.num2,
				myAwardInfo.num3
			};
		// Only four reward slots exist, so any further cells are hidden. A slot with an ID of -1
		// hides its cell as well.
		for (int i = 0; i < awardList.Count; i++)
		{
			if (i < awardItemIDs.Length && awardItemIDs[i] > -1)
			{
				// IDs 1 to 6 are mapped to currency IDs from CommonItemID; 0 and IDs above 6 are
				// passed through as item IDs.
				switch (awardItemIDs[i])
				{
				case 1:
					awardList[i].Init(CommonItemID.money, awardNums[i]);
					break;
				case 2:
					awardList[i].Init(CommonItemID.gold, awardNums[i]);
					break;
				case 3:
					awardList[i].Init(CommonItemID.jjcMoney, awardNums[i]);
					break;
				case 4:
					awardList[i].Init(CommonItemID.bountyMoney, awardNums[i]);
					break;
				case 5:
					awardList[i].Init(CommonItemID.lkkitousenPoint, awardNums[i]);
					break;
				case 6:
					awardList[i].Init(CommonItemID.luckydrawPoint, awardNums[i]);
					break;
				default:
					awardList[i].Init(awardItemIDs[i], awardNums[i]);
					break;
				}
				awardList[i].gameObject.SetActive(true);
			}
			else
			{
				awardList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The checks run in order: a full bag first, then not finished, then already claimed, and only
	/// then the claim request is sent with the award's id and index.
	/// </summary>
	public void clickGetBN()
	{
		if (Player.Instance.BagFull())
		{
			ShowPanel.Inst.ShowBagFullPanel();
		}
		else if (!Player.Instance.PPTL.IsCGAAwardFinish(myAwardInfo.index))
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80531), 0);
		}
		else if (Player.Instance.PPTL.IsCGAAwardGet(myAwardInfo.index))
		{
			NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80532), 0);
		}
		else
		{
			CostGoldAccumulateAwardPanel.instance.RequestGetCGAAward(myAwardInfo.id, myAwardInfo.index);
		}
	}

	public void ShowJadePayPanel()
	{
		if (MainMenuPanel.Instance != null)
		{
			MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.MoneyBuyGoldPanel);
		}
	}
}
