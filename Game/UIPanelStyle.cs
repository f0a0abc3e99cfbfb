/*
 * Plays an open and close animation for a panel using NGUI TweenScale and, in ScaleAPos mode,
 * TweenPosition. Awake finds or adds the tweens and BeginEffect plays them forward. EndEffect
 * swaps each tween's from and to, so the same forward play runs in reverse; once ts.duration has
 * passed, Update swaps them back and deactivates the parent object.
 */
using UnityEngine;

public class UIPanelStyle : MonoBehaviour {
	
	public enum EffectNum
	{
		Scale,
		ScaleAPos,
	}
	
	public EffectNum EN;
	
	private TweenScale ts;
	private TweenPosition tp;
	
	private Transform startTransform;
	
	/// <summary>
	/// Set by BeginEffect, so EndEffect acts only after an open.
	/// </summary>
	private bool isEffect;
	private bool startTimer;
	
	private Vector3 tf = Vector3.zero;
	/// <summary>
	/// Counts scaled time after EndEffect until the close tween should be done.
	/// </summary>
	private float timer;
	private Vector3 tpo;
	
	public bool isHide;
	
	
	
	void Awake()
	{
		isEffect = false;
		startTimer = false;
		isHide = false;
		timer = 0;
		ts = gameObject.GetComponent<TweenScale>();
		tp = gameObject.GetComponent<TweenPosition>();
		
		// Tweens added here scale from zero to one over 0.2 seconds; existing tweens keep their
		// own settings.
		if(EN == EffectNum.Scale)
		{
			
			if(transform.GetComponent<TweenScale>() == null)
			{
				gameObject.AddComponent<TweenScale>();
				ts = gameObject.GetComponent<TweenScale>();
				ts.from = Vector3.zero;
				ts.to = new Vector3(1, 1, 1);
				ts.duration = 0.2f;
			}
			
		}
		else if(EN == EffectNum.ScaleAPos)
		{
			if(transform.GetComponent<TweenScale>() == null)
			{
				gameObject.AddComponent<TweenScale>();
				ts = gameObject.GetComponent<TweenScale>();
				ts.from = Vector3.zero;
				ts.to = new Vector3(1, 1, 1);
				ts.duration = 0.2f;
			}
			if(transform.GetComponent<TweenPosition>() == null)
			{
				gameObject.AddComponent<TweenPosition>();
				tp = gameObject.GetComponent<TweenPosition>();
				tp.duration = 0.2f;
				// The panel's current world position is the open destination; BeginEffect supplies
				// the start.
				tp.to = transform.position;
				
			}
		}
	}
	
	
	void Update()
	{
		if(startTimer)
		{
			timer += Time.deltaTime;
			if(timer >= ts.duration)
			{
				// Swapping back restores the open direction for the next BeginEffect before the
				// parent is hidden.
				timer = 0;
				startTimer = false;
				if(EN == EffectNum.Scale)
				{
					ScaFromTTo(tf);
				}
				else if(EN == EffectNum.ScaleAPos)
				{
					ScaFromTTo(tf);
					PosFromTTo(tpo);
				}
				transform.parent.gameObject.SetActive(false);
			}
		}
	}
		
		
	
	public void BeginEffect()
	{
		if(EN == EffectNum.Scale)
		{
			ts.ResetToBeginning();
			ts.PlayForward();
			isEffect = true;
		}
		else if(EN == EffectNum.ScaleAPos)
		{
			// Opening starts at the clicked object's world position, which is why worldSpace is
			// set.
			startTransform = MainMenuPanel.Instance.GetClickObj().transform;
			tp.worldSpace = true;
			tp.from = startTransform.position;
			
			ts.ResetToBeginning();
			tp.ResetToBeginning();
			
			ts.PlayForward();
			tp.PlayForward();
			isEffect = true;
		}
	}
	
	
	public void EndEffect()
	{
		if(EN == EffectNum.Scale && isEffect)
		{
			transform.parent.gameObject.SetActive(true);
			ScaFromTTo(tf);
			ts.ResetToBeginning();
			ts.PlayForward();
			isEffect = false;
			startTimer = true;
		}
		if(EN == EffectNum.ScaleAPos && isEffect)
		{
			transform.parent.gameObject.SetActive(true);
			ScaFromTTo(tf);
			PosFromTTo(tpo);
			ts.ResetToBeginning();
			tp.ResetToBeginning();
			ts.PlayForward();
			tp.PlayForward();
			isEffect = false;
			startTimer = true;
		}	
	}
	
	
	/// <summary>
	/// The argument's incoming value is ignored; it serves only as a temporary for the swap.
	/// </summary>
	public void ScaFromTTo(Vector3 t)
	{
		t = ts.from;
		ts.from = ts.to;
		ts.to = t;
	}
	
	public void PosFromTTo(Vector3 t)
	{
		// The tpo field serves as the temporary, so the argument is never read.
		tpo = tp.from;
		tp.from = tp.to;
		tp.to = tpo;
	}
}
