/*
 * A recycling list. A fixed set of children is laid out along one axis at itemSize spacing. In
 * LateUpdate, when the parent (the scrolled layer) has moved, the component finds the visible
 * center and clamps it to the window set by ResetWindow. It then moves any child lying more than
 * half the strip's length from that center to the other end, a jump of one child count.
 * onInitializeItem refills each moved child. SetChildrenPosition and UpdateChildren place and fill
 * children explicitly. UpdateTopChildren places them at the top and fills them in the next
 * LateUpdate.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//循环列表: 少量子物体随滚动循环摆放, 移出窗口的子物体换到另一端并刷新内容
public class SGUIWrapContent : MonoBehaviour {

    public int itemSize = 100;
    public bool isHorizontal = true;

    /// <summary>
    /// The highest data index a child may be moved to. A move that would go below 0 or above this
    /// is skipped, and the child stays where it is.
    /// </summary>
    [HideInInspector]
    public int maxIndex = 0;
    public Action<GameObject, int, int> onInitializeItem;   //(子物体, 子物体序号, 数据序号)
    public Action<List<Transform>, int> onInitPrefabs;      //(子物体, 起始数据序号)
    /// <summary>
    /// Called once in LateUpdate after UpdateTopChildren sets the dirty flag.
    /// </summary>
    public Action<List<Transform>> onInitTopPrefabs;
    bool topDirty;

    private Transform myTrans;
    private float windowMin;
    private float windowMax;
    private Vector3 lastOffset;

    void Awake()
    {
        myTrans = transform;
        // Records the starting offset, so the first LateUpdate does not treat the initial position
        // as a scroll.
        lastOffset = myTrans.parent != null ? myTrans.parent.localPosition : Vector3.zero;
    }

    List<Transform> GetChildren()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            children.Add(transform.GetChild(i));
        }
        return children;
    }

    //滚动窗口的范围
    public void ResetWindow(int min, int max)
    {
        // Sorting the two bounds lets callers pass them in either order.
        windowMin = Mathf.Min(min, max);
        windowMax = Mathf.Max(min, max);
    }

    Vector3 ItemPos(int index)
    {
        // Horizontal lists grow toward +x and vertical lists grow toward -y. With itemSize 100,
        // index 3 is (300,0,0) or (0,-300,0).
        return isHorizontal ? new Vector3(index * itemSize, 0f, 0f) : new Vector3(0f, -index * itemSize, 0f);
    }

    int ItemIndex(Vector3 pos)
    {
        // The inverse of ItemPos, rounded to the nearest slot. A y of -298 gives 298/100, which
        // rounds to index 3.
        return Mathf.RoundToInt((isHorizontal ? pos.x : -pos.y) / itemSize);
    }

    /// <summary>
    /// Only moves the children. Their content is refreshed separately, for example through
    /// UpdateChildren.
    /// </summary>
    public void SetChildrenPosition(int startIndex)
    {
        List<Transform> children = GetChildren();
        for (int i = 0; i < children.Count; i++)
        {
            children[i].localPosition = ItemPos(startIndex + i);
        }
    }

    public void UpdateChildren(int startIndex)
    {
        if (onInitPrefabs != null)
        {
            onInitPrefabs(GetChildren(), startIndex);
        }
    }

    //回到顶部: 子物体现在排好, 数据在本帧 LateUpdate 按当时的回调刷新
    public void UpdateTopChildren()
    {
        SetChildrenPosition(0);
        // Positions change now, but onInitTopPrefabs runs in the next LateUpdate, using whatever
        // callback is set at that time.
        topDirty = true;
    }

    void LateUpdate()
    {
        List<Transform> children = GetChildren();
        if (topDirty)
        {
            topDirty = false;
            if (onInitTopPrefabs != null)
            {
                onInitTopPrefabs(children);
            }
        }
        // The itemSize guard keeps ItemIndex from dividing by zero.
        if (children.Count == 0 || itemSize == 0 || myTrans.parent == null)
        {
            return;
        }
        //滚动层移动后, 按它的位移决定当前显示的中心
        Vector3 offset = myTrans.parent.localPosition;
        if (offset == lastOffset)
        {
            return;
        }
        lastOffset = offset;
        // The parent moves opposite to the content, so x is negated for horizontal lists. Example:
        // an offset x of -450 with a window of 0 to 300 gives a center of 300.
        float center = Mathf.Clamp(isHorizontal ? -offset.x : offset.y, windowMin, windowMax);
        // Half the total span of all children. For example, 5 children with itemSize 100 give 250.
        float extents = itemSize * children.Count * 0.5f;
        for (int i = 0; i < children.Count; i++)
        {
            Transform child = children[i];
            float pos = isHorizontal ? child.localPosition.x : -child.localPosition.y;
            int realIndex = ItemIndex(child.localPosition);
            // Worked example with 5 children, itemSize 100 and a center of 400. A child at 100 is
            // 300 behind, which exceeds 250, so index 1 becomes 6 and the child moves to 600. A
            // child at 700 is 300 ahead, so index 7 becomes 2. Each child moves at most one jump
            // per frame.
            if (pos - center > extents)
            {
                realIndex -= children.Count;
            }
            else if (center - pos > extents)
            {
                realIndex += children.Count;
            }
            else
            {
                continue;
            }
            // A child is left in place if moving it would go past either end of the data.
            if (realIndex < 0 || realIndex > maxIndex)
            {
                continue;
            }
            child.localPosition = ItemPos(realIndex);
            if (onInitializeItem != null)
            {
                // i is the child's order in the hierarchy, and realIndex is the data index it now
                // shows.
                onInitializeItem(child.gameObject, i, realIndex);
            }
        }
    }
}
