/*
 * Lays out copies of a template along an AnimationCurve inside this object's BoxCollider and
 * scrolls them one slot per step. Start builds the nodes and parks them off-screen; OnChange or
 * OpenPos arms a step, then Update drives SlipUP or SlipDown each frame, moving a factor between 1
 * and 0 and placing each node in range between two neighbouring keys through GetPos. nowPos is the
 * shared scroll state: the index of the node at the first key, or, when negative, the count of
 * empty leading slots. Nodes crossing the curve's centre key receive OnMiddleNodeChange hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public class UICurveList : MonoBehaviour
{
	
	public enum Style {
		up,
		down,
		left,
		right,
	}
	
	/// <summary>
	/// Instantiated nodeNum times in Start; it needs a UICurveEvent, since Start sets its nodeID
	/// and calls OnInit.
	/// </summary>
	public GameObject nodeTemple;

	public int nodeNum = 5;

	/// <summary>
	/// Example with 5 keys at rest: nowPos 2 puts node 2 at key 0, while nowPos -1 leaves key 0
	/// empty and puts node 0 at key 1.
	/// </summary>
	private int nowPos;

	private List<GameObject> itemList = new List<GameObject>();

	[HideInInspector]
	public Style style = Style.right;

	/// <summary>
	/// True while a step is animating; OnChange ignores new requests until it clears.
	/// </summary>
	[HideInInspector]
	private bool isChanged;

	[HideInInspector]
	public float duration;

	[HideInInspector]
	private bool upSlip = true;

	/// <summary>
	/// Progress per second of real time; stays 1000 until duration changes, so a zero duration
	/// finishes a step in a single frame.
	/// </summary>
	private float mAmountPerDelta = 1000f;

	private float mFactor = 1f;

	/// <summary>
	/// Shrinks both scroll limits in IsCanSlip by this many slots.
	/// </summary>
	[HideInInspector]
	public int hideNumb = 0;			// 最左侧隐藏个数

	[HideInInspector]
	public bool editorPos = false;

	/// <summary>
	/// Lets OnMiddleNodeChangeBegin fire only on the first animated frame of a step; OnChange
	/// re-arms it.
	/// </summary>
	private bool isOnMiddleNodeChangeBegin = true;
	
	/// <summary>
	/// 时间间隔到百分比
	/// </summary>
	public float amountPerDelta
	{
		get
		{
			// Recomputed only when duration differs from the cached mDuration; duration 0.25 gives
			// 4 per second, so a step takes a quarter second. The sign of the old rate is kept.
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = Mathf.Abs((duration > 0f) ? 1f / duration : 1000f) * Mathf.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	[HideInInspector]
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	
	/// <summary>
	/// tween factor
	/// </summary>
	public float tweenFactor
	{
		get
		{
			return mFactor;
		}
		set
		{
			mFactor = Mathf.Clamp01(value);
		}
	}

	private float mDuration;

	private BoxCollider range;

	/// <summary>
	/// Node slots are the keys: each key's time runs along the list and its value across it, so the
	/// key count sets how many nodes show.
	/// </summary>
	[HideInInspector]
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe[] {
		new Keyframe(0, 0, 0, 1),
		new Keyframe(1, 1, 1, 0)
	});

	// Use this for initialization
	void Start ()
	{
		if (nodeTemple == null) {
			Debug.LogError ("Need a templete go.");
		}
		
		// Only the collider's size is read in GetPos, so the layout box is centred on this
		// object's origin.
		range = gameObject.GetComponent<BoxCollider>();
		for (int i = 0; i < nodeNum; ++i) {
			GameObject item = NGUITools.AddChild (gameObject, nodeTemple);
			UICurveEvent evt = item.GetComponent<UICurveEvent>();
			evt.nodeID = i;
			evt.OnInit();
			Transform tran = item.transform;
			tran.localPosition = new Vector3 (-10000, -10000, 0);			// 在地图外
			AddItem (item);
		}
	}

	private void AddItem (GameObject go) {
		itemList.Add (go);
	}

	/// <summary>
	/// Parks every node off-screen without changing nowPos; the next step places them again.
	/// </summary>
	public void InitItemPos () {
		Vector3 hidePos = new Vector3 (-10000, -10000, 0);		// 在地图外
		for (int i = 0; i < itemList.Count; ++i) {
			if (itemList[i] != null) {
				itemList[i].transform.localPosition = hidePos;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isChanged) {
			if (upSlip) {
				SlipUP();
			}
			else {
				SlipDown();
			}
		}
	}

	/// <summary>
	/// 更新所有子节点状态
	/// </summary>
	public void UpdateChildState () {
		for (int i = 0;  i < itemList.Count; ++i) {
			UICurveEvent curveEvent = itemList[i].GetComponent<UICurveEvent>();
			curveEvent.UpdateFlagState();
		}
	}

	/// <summary>
	/// 播放解锁特效
	/// </summary>
	/// <param name="index">节点ID</param>
	public void PlayLockEffect (int index) {
		if (index >= itemList.Count) {
			return;
		}
		itemList[index].GetComponent<UICurveEvent>().PlayChainEffect();
	}

	/// <summary>
	/// 向上滑动
	/// </summary>
	void SlipUP () {
		Keyframe[] keyframeAry = animationCurve.keys;
		// At a scroll limit IsCanSlip also clears isChanged, so the requested step is dropped, not
		// queued.
		if (!IsCanSlip(true)) {
			return;
		}

		float delta = RealTime.deltaTime;
		// Up steps run the factor from 1 down to 0, carrying each node from key frameNum back to
		// key frameNum-1.
		mFactor -= amountPerDelta * delta;
		if (mFactor <= 0f) {
			mFactor = 0f;
		}
		int nCount = 0;		
		int frameNum = 0;
		// Negative nowPos means empty leading slots, so the first node starts that many keys in.
		if (nowPos < 0) {
			frameNum = -nowPos;
		}
		GameObject middlePos = null;
		GameObject nextMiddlePos = null;
		for (int i = 0; i < itemList.Count; ++i) {
			// Nodes before nowPos have already scrolled past the first key and are left where they
			// are.
			if (nCount < nowPos) {
				nCount++;
				continue;
			}
			// frameNum may reach keys.Length, so up to Length+1 nodes move: one leaving before key
			// 0 and one entering after the last key.
			if (frameNum > keyframeAry.Length) {	// 超过最低范围
				break;
			}
			// End slots pair a real key with a synthetic key of value -1 and skip curve sampling,
			// so the node slides linearly to or from a point outside the curve.
			if (frameNum == 0) {
				Keyframe frame;
				frame = new Keyframe();
				frame.time = keyframeAry[0].time;
				frame.value = -1;
				itemList[i].transform.localPosition = GetPos (mFactor, frame, keyframeAry[frameNum], false);
			}
			else if (frameNum == keyframeAry.Length) {
				Keyframe frame;
				frame = new Keyframe();
				frame.time = keyframeAry[keyframeAry.Length-1].time;
				frame.value = -1;
				itemList[i].transform.localPosition = GetPos (mFactor, keyframeAry[frameNum-1], frame, false);
			}
			else {
				itemList[i].transform.localPosition = GetPos (mFactor, keyframeAry[frameNum-1], keyframeAry[frameNum]);
			}

			// With 5 keys the centre is key 2: the node at frameNum 2 leaves it for key 1 while
			// the node at frameNum 3 arrives from key 3.
			if (frameNum == keyframeAry.Length / 2 + 1) { 			//下一个中间位置
				nextMiddlePos = itemList[i];
			}

			if (frameNum == keyframeAry.Length / 2) { 			// 当前中间位置
				middlePos = itemList[i];
			}
			frameNum++;
		}
		// 中间第一个过波峰
		if (isOnMiddleNodeChangeBegin) {
			if (middlePos) {
				UICurveEvent curveEvent = middlePos.GetComponent<UICurveEvent>();
				if (curveEvent) {
					curveEvent.OnMiddleNodeChangeBegin(middlePos, nextMiddlePos);
				}
			}
			if (nextMiddlePos) {
				UICurveEvent curveEvent = nextMiddlePos.GetComponent<UICurveEvent>();
				if (curveEvent) {
					curveEvent.OnMiddleNodeChangeBegin(middlePos, nextMiddlePos);
				}
			}
			isOnMiddleNodeChangeBegin = false;
		}

		// On completion only the arriving node gets OnMiddleNodeChange, then nowPos advances by
		// one node.
		if (mFactor <= 0f) {
			if (nextMiddlePos) {
				UICurveEvent curveEvent = nextMiddlePos.GetComponent<UICurveEvent>();
				if (curveEvent) {
					curveEvent.OnMiddleNodeChange(middlePos, nextMiddlePos); 
				}
			}
			mFactor = 0f;
			isChanged = false;
			nowPos++;
		}
	}

	/// <summary>
	/// 向下滑动
	/// </summary>
	void SlipDown () {
		Keyframe[] keyframeAry = animationCurve.keys;
		if (!IsCanSlip(false)) {
			return;
		}

		float delta = RealTime.deltaTime;
		mFactor += amountPerDelta * delta;
		if (mFactor >= 1f) {
			mFactor = 1f;
		}
		int nCount = 0;		
		// Down steps move each node from key frameNum to frameNum+1 as the factor rises from 0 to
		// 1. For nowPos <= 0 this sets frameNum to -nowPos, so nowPos -2 starts at key 2.
		int frameNum = -1;
		if (nowPos <= 0) {				// 添加隐藏帧
			frameNum = frameNum + (-nowPos)+1;
		}
		GameObject middlePos = null;		// 当前中间位置
		GameObject nextMiddlePos = null;	// 下一个中间位置
		for (int i = 0; i < itemList.Count; i++) {
			// Stops skipping at nowPos-1, so the node just before the list (frameNum -1) is
			// brought in from off-curve to key 0.
			if (nCount++ < nowPos-1) {
				continue;
			}
			if (frameNum >= keyframeAry.Length) {	// 超过最低范围
				break;
			}
			if (frameNum == -1) {
				Keyframe frame;
				frame = new Keyframe();
				frame.time = keyframeAry[0].time;
				frame.value = -1;
				itemList[i].transform.localPosition = GetPos (mFactor, frame, keyframeAry[frameNum+1], false);
			}
			else if (frameNum == keyframeAry.Length-1) {
				Keyframe frame;
				frame = new Keyframe();
				frame.time = keyframeAry[keyframeAry.Length-1].time;
				frame.value = -1;
				itemList[i].transform.localPosition = GetPos (mFactor, keyframeAry[frameNum], frame, false);
			}
			else {
				itemList[i].transform.localPosition = GetPos (mFactor, keyframeAry[frameNum], keyframeAry[frameNum+1]);
			}
			
			if (frameNum == keyframeAry.Length / 2) { 			// 当前中间位置
				middlePos = itemList[i];
			}			
			// With 5 keys, the node at key 1 becomes the centre while the one at key 2 moves on to
			// key 3.
			if (frameNum == keyframeAry.Length / 2 - 1) { 		// 下一个中间位置
				nextMiddlePos = itemList[i];
			}
			frameNum++;
		}
		// 中间第一个过波峰
		if (isOnMiddleNodeChangeBegin) {
			if (middlePos) {
				UICurveEvent curveEvent = middlePos.GetComponent<UICurveEvent>();
				if (curveEvent) {
					curveEvent.OnMiddleNodeChangeBegin(middlePos, nextMiddlePos);
				}
			}
			if (nextMiddlePos) {
				UICurveEvent curveEvent = nextMiddlePos.GetComponent<UICurveEvent>();
				if (curveEvent) {
					curveEvent.OnMiddleNodeChangeBegin(middlePos, nextMiddlePos);
				}
			}
			isOnMiddleNodeChangeBegin = false;
		}
		
		// nowPos drops by one once the factor reaches 1, adding a node or an empty slot at the
		// front.
		if (mFactor >= 1f) {
			if (nextMiddlePos) {
				UICurveEvent curveEvent = nextMiddlePos.GetComponent<UICurveEvent>();
				if (curveEvent) {
					curveEvent.OnMiddleNodeChange(middlePos, nextMiddlePos); 
				}
			}
			mFactor = 1f;
			isChanged = false;
			nowPos--;
		}
	}

	/// <summary>
	/// Up is refused once nowPos reaches Count - hideNumb, down once it reaches -(keys - hideNumb);
	/// with 5 nodes, 5 keys and hideNumb 0, nowPos stays within -5..5.
	/// </summary>
	public bool IsCanSlip (bool up) {
		Keyframe[] keyframeAry = animationCurve.keys;
		// 是否可以滑动
		if (up) {
			if (nowPos >= itemList.Count - hideNumb) {
				isChanged = false;
				return false;
			}
		}
		else {
			if (nowPos <= -(keyframeAry.Length - hideNumb)) {
				isChanged = false;
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Rest layout with no events: factor 1 against a zero key puts node frameNum exactly at its
	/// key's time, sampling the curve there.
	/// </summary>
	private void EditorPos () {
		Keyframe[] keyframeAry = animationCurve.keys;
		int nCount = 0;		
		int frameNum = 0;
		if (nowPos < 0) {
			frameNum = -nowPos;
		}
		for (int i = 0; i < itemList.Count; i++) {
			if (nCount < nowPos) {
				nCount++;
				continue;
			}
			if (frameNum >= keyframeAry.Length) {	// 超过最低范围
				break;
			}
			Keyframe frame;
			frame = new Keyframe();
			frame.time = 0;
			frame.value = 0;
			itemList[i].transform.localPosition = GetPos (1, frame, keyframeAry[frameNum]);
			frameNum++;
		}
	}

	/// <summary>
	/// Sets nowPos, then starts a down step, so after the animation the list rests at pos-1; if a
	/// step is already running, only nowPos changes.
	/// </summary>
	public void OpenPos (int pos) {
		nowPos = pos;
		OnChange (false);
	}

	/// <summary>
	/// slip true scrolls up; requests during a running step are ignored.
	/// </summary>
	public void OnChange (bool slip) {//slip:UP
		if (!isChanged) {
			isChanged = true;
			upSlip = slip;
			if (slip) {
				mFactor = 1f;
				isOnMiddleNodeChangeBegin = true;
			}
			else {
				mFactor = 0f;
				isOnMiddleNodeChangeBegin = true;
			}
		}
	}

	/// <summary>
	/// 计算坐标
	/// </summary>
	Vector3 GetPos (float factor, Keyframe firstK, Keyframe secondK, bool useEvaluate = true) {
		float firstValue = firstK.value;
		float firstTime = firstK.time;
		float nextValue = secondK.value;
		float nextTime = secondK.time;
		float valueT = (nextValue - firstValue) * factor + firstValue;
		float timeT = (nextTime - firstTime) * factor + firstTime;
		if (useEvaluate) {	// 是否进行曲线模拟(最两端特殊化)
			valueT = animationCurve.Evaluate (timeT);
		}
		Vector3 newPos = new Vector3 (0, 0, 0);
		switch (style) {
		// Time runs left to right; value 0 sits at the top edge and 1 at the bottom.
		case Style.up:
			newPos = new Vector3 (range.size.x * timeT,  range.size.y * valueT, 0);
			newPos.x -= range.size.x / 2;
			newPos.y -= range.size.y / 2;
			newPos.y *= -1;
			break;
		case Style.down:
			newPos = new Vector3 (range.size.x * timeT,  range.size.y * valueT, 0);
			newPos.x -= range.size.x / 2;
			newPos.y -= range.size.y / 2;
			break;
		// Time 0 sits at the top edge and 1 at the bottom; value 0 at the right edge and 1 at the
		// left, so value -1 lands outside the box on the right.
		case Style.right:
			newPos = new Vector3 (range.size.x * valueT,  range.size.y * timeT, 0);
			newPos.x -= range.size.x / 2;
			newPos.y -= range.size.y / 2;
			newPos.x *= -1;
			newPos.y *= -1;
			break;
		case Style.left:
			newPos = new Vector3 (range.size.x * valueT,  range.size.y * timeT, 0);
			newPos.x -= range.size.x / 2;
			newPos.y -= range.size.y / 2;
			newPos.y *= -1;
			break;
		}
		return newPos;
	}
}
