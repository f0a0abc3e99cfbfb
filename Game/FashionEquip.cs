/*
 * Sort keys for fashion items, both single and in main and assistant pairs. FashionEquip wraps an
 * Item with isEquip and isHave flags, and PairFashionEquip holds two FashionEquip entries, either
 * of which may be null. Both CompareTo methods put owned entries ahead of missing ones and fall
 * back to the item ID. The pair comparison reuses the single comparison for its assistants.
 */
using System;

public class FashionEquip : System.IComparable<FashionEquip>
{
    public Item fitem;
    public bool isEquip;

    /// <summary>
    /// Starts true, so an entry counts as owned unless set otherwise; isEquip plays no part in
    /// ordering.
    /// </summary>
    public bool isHave = true;

    /// <summary>
    /// Owned entries come first, then ascending fitem.ID among entries with the same isHave; on a
    /// tie fitem must be set on both sides.
    /// </summary>
    public int CompareTo(FashionEquip other)
    {
        if (isHave == other.isHave)
        {           
            return this.fitem.ID.CompareTo(other.fitem.ID);
        }
           
        if (isHave)
        {
            return -1;
        }
        else
        {          
            return 1;
        }
           
    }
}

public class PairFashionEquip : System.IComparable<PairFashionEquip>
{
    public FashionEquip mainFItem;
    public FashionEquip assistantFItem;

    public int CompareTo(PairFashionEquip other)
    {
        // With both mains present, two owned mains compare by main ID, and when only one side owns
        // its main, that side goes first.
        if (mainFItem != null && other.mainFItem != null)
        {
            if (mainFItem.isHave == other.mainFItem.isHave && mainFItem.isHave == true)
            {
                return mainFItem.fitem.ID.CompareTo(other.mainFItem.fitem.ID);
            }
            else if (mainFItem.isHave == other.mainFItem.isHave && mainFItem.isHave == false)
            {
                // When neither main is owned, present assistants use the FashionEquip order, two
                // absent assistants leave main IDs to decide, and a pair without an assistant goes
                // after one that has it.
                if (assistantFItem != null && other.assistantFItem != null)
                {
                    return assistantFItem.CompareTo(other.assistantFItem);
                }
                else if (assistantFItem == null && other.assistantFItem == null)
                {
                    return mainFItem.fitem.ID.CompareTo(other.mainFItem.fitem.ID);
                }
                else if (assistantFItem == null)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
            else if (mainFItem.isHave == true)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }
        else if (mainFItem == null && other.mainFItem == null)
        {
            if (assistantFItem != null && other.assistantFItem != null)
            {
                return assistantFItem.CompareTo(other.assistantFItem);
            }
            else if (assistantFItem == null && other.assistantFItem == null)
            {
                return 0;
            }
            else if (assistantFItem == null)
            {
                return 1;
            }
            else
            { 
                return -1;
            }
        }
        else if (mainFItem == null)
        {
            // A null main on this side only puts this pair after the other.
            return 1;
        }
        else
        {
            return -1;
        }

    }
}
