
/*
 * Defines the item table row and a base runtime item whose category checks compare the virtual
 * TYPE against inclusive ITEMTYPE ranges. MongodbID reads from the itemSaveInfo instance created
 * with each item.
 */
using UnityEngine;

/// <summary>
/// 数据表基本数据（道具）.
/// </summary>
public class BaseItemDate : BaseData {
    public ITEMTYPE itemType;
    public int icon;
    public int name;
    public int star;
}

public class BaseItem 
{
    //装备，道具共有数据
    public ItemSaveInfo itemSaveInfo = new ItemSaveInfo();
	
	/// <summary>
	/// The base returns 0 here and ITEMTYPE.SPECIALITEMBEGIN from TYPE. BaseItem2 overrides
	/// neither, so it keeps both defaults.
	/// </summary>
	public virtual int ID {
		get{return 0;}
	}
	
	public virtual ITEMTYPE TYPE {
		get{ return ITEMTYPE.SPECIALITEMBEGIN;}
	}
	
	public virtual string MongodbID {
        get { return itemSaveInfo.mongodbID; }
    }
    
    public bool IsEquip(){
    	if (TYPE < ITEMTYPE.ITEMBEGIN)
    		return true;
    	return false;
    }
    
    public bool IsItem(){
    	if ((TYPE >= ITEMTYPE.ITEMBEGIN && TYPE <= ITEMTYPE.ITEMEND) || 
    		(TYPE >= ITEMTYPE.ITEMEXTENDSTART && TYPE <= ITEMTYPE.ITEMEXTENDEND))
    		return true;
    	return false;
    }
    
    public bool IsStuff(){
    	if (TYPE >= ITEMTYPE.STUFFSOULBEGIN && TYPE <= ITEMTYPE.STUFFBASEEND)
    		return true;
    	return false;
    }
    
    public bool IsCardScrap(){
    	if (TYPE == ITEMTYPE.CARDSCRAP) return true;
    	return false;
    }
    
    public bool IsDealItem() {
        if (TYPE >= ITEMTYPE.ITEMTRADEBEGIN && TYPE <= ITEMTYPE.ITEMTRADEEND)
            return true;
        return false;
    }
    
    /// <summary>
    /// True only when both items fall in the same one of four groups: equip, item, stuff or card
    /// scrap. IsDealItem is not consulted, so two trade items match only if they also share one of
    /// these four groups.
    /// </summary>
    public bool IsSameCategory(BaseItem item){
    	if (IsEquip()&&item.IsEquip())
    		return true;
    	if (IsItem()&&item.IsItem())
    		return true;
    	if (IsStuff() && item.IsStuff())
    		return true;
    	if (IsCardScrap()&&item.IsCardScrap())
    		return true;
    	return false;
    }


}
public class BaseItem2 : BaseItem {
}
