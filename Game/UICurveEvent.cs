/*
 * Base component for nodes of a UICurveList: the list sets nodeID to the node's creation index and
 * calls these empty virtual hooks, which subclasses override to react to scrolling.
 */
using UnityEngine;

public class UICurveEvent : MonoBehaviour {
	[HideInInspector]
	public int nodeID;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public virtual void OnInit () {

	}

	public virtual void OnSlipUpBegin () {
		
	}

	public virtual void OnSlipUpEnd () {
		
	}

	public virtual void OnSlipDownBegin () {
		
	}	
	
	public virtual void OnSlipDownEnd () {
		
	}

	public virtual void OnFirstNodeChange () {

	}

	/// <summary>
	/// Either argument can be null when no node occupies that slot.
	/// </summary>
	public virtual void OnMiddleNodeChange (GameObject oldGO, GameObject newGO) {

	}

	public virtual void OnMiddleNodeChangeBegin (GameObject oldGO, GameObject newGO) {
		
	}

	public virtual void OnEndNodeChange () {

	}

	public virtual void UpdateFlagState () {

	}

	public virtual void PlayChainEffect () {

	}
}
