using UnityEngine;

/// <summary>
/// Drives a food pickup dropped in a scene. Init picks the child model to show from the drop type.
/// For the test types it instead spawns the effect prefab named in the drop-buff table, and it
/// falls back to baozi for an unknown type or a missing row. Start finds the tagged player, stops
/// it colliding with this object and starts the drop. Update then moves the object along two speed
/// curves read at the seconds since the drop. After the forward curve reaches zero, a trigger
/// contact with the player sets getMove, and the next Update heals or buffs the player and destroys
/// the object.
/// </summary>
public class HpBall : MonoBehaviour 
{
	/// <summary>
	/// Overwritten every frame from ySpeedCurve while yMove is on, and likewise xSpeed from
	/// xSpeedCurve.
	/// </summary>
	public float			ySpeed;
	public float			yDampSpeed;
	
	public float			xSpeed;
	public float			xDampSpeed;
	
	public float			getSpeed;
	public float			getDampSpeed;

	public AnimationCurve xSpeedCurve;
	public AnimationCurve ySpeedCurve;

	/// <summary>
	/// Time.time when DropOut ran, and both curves are read at seconds since then.
	/// </summary>
	private float	dropTime;
	
	private Transform		myTrans;
	private CharacterController myController;

	private GameObject playerOne;
	private PlayerController playerController;
	
	/// <summary>
	/// yMove stays true after DropOut, so the vertical curve applies every frame until the object
	/// is destroyed.
	/// </summary>
	private bool	yMove;
	private bool 	xMove;
	private bool 	getMove;

	private ENUM_SCENE_DROP sceneDropType;

	public GameObject baozi;
	public GameObject jitui;
	public GameObject kaorou;
	public GameObject dabaozi;
	public GameObject ruzu;
	public GameObject dalongxia;
	public GameObject jiu;

	void  Awake ()
	{
		myTrans = transform;
		myController = GetComponent<CharacterController>();

		// Every model starts hidden, so Init decides which one shows, if any.
		baozi.SetActive(false);
		jitui.SetActive(false);
		kaorou.SetActive(false);
		dabaozi.SetActive(false);
		ruzu.SetActive(false);
		dalongxia.SetActive(false);
		jiu.SetActive(false);
	}
	public void Init(ENUM_SCENE_DROP type)
	{
		sceneDropType = type;
		switch (sceneDropType) 
		{
			case ENUM_SCENE_DROP.baozi:
			baozi.SetActive(true);
				break;
			case ENUM_SCENE_DROP.jitui:
			jitui.SetActive(true);
				break;
			case ENUM_SCENE_DROP.kaorou:
			kaorou.SetActive(true);
				break;
			case ENUM_SCENE_DROP.dabaozi:
			dabaozi.SetActive(true);
				break;
			case ENUM_SCENE_DROP.ruzu:
			ruzu.SetActive(true);
				break;
			case ENUM_SCENE_DROP.dalongxia:
			dalongxia.SetActive(true);
				break;
			case ENUM_SCENE_DROP.jiu:
			jiu.SetActive(true);
				break;
			case ENUM_SCENE_DROP.test:
			case ENUM_SCENE_DROP.test1:
			case ENUM_SCENE_DROP.test2:
			case ENUM_SCENE_DROP.test3:
			case ENUM_SCENE_DROP.test4:
			case ENUM_SCENE_DROP.test5:
			case ENUM_SCENE_DROP.test6:
				// The enum's numeric value doubles as the drop-buff table id.
				int id = System.Convert.ToInt32(sceneDropType);
				DropBuffData dropbuffdata = DataTableManager.Instance.GetDropBuffDataByID(id);
				if(dropbuffdata == null)
				{
					// A test type with no table row behaves as baozi, both for the model and for
					// EatItem later.
					sceneDropType = ENUM_SCENE_DROP.baozi;
					baozi.SetActive(true);
					break;
				}
				//播放特效
				GameObject obj =  Resources.Load("Prefabs/Effect/" + dropbuffdata.prefeb) as GameObject;
				if(obj != null)
				{
					// The effect is parented to this pickup, so it moves and dies with it.
					GameObject newobj = NGUITools.AddChild(gameObject,obj);
					newobj.SetActive(true);
				}
				break;
			default:
				sceneDropType = ENUM_SCENE_DROP.baozi;
				baozi.SetActive(true);
				break;
		}
	}

	// Use this for initialization
	void Start () 
	{
		playerOne = GameObject.FindGameObjectWithTag("Player");
		if(playerOne)
		{
			playerController = playerOne.GetComponent<PlayerController>();
			//保证控住器可以区掉落物
            if(playerOne!=null&&playerOne.activeSelf && gameObject.activeSelf)
                Physics.IgnoreCollision(playerOne.collider,collider);
		}
		yMove = false;
		xMove = false;
		getMove = false;

		DropOut();
	}

	// Update is called once per frame
	void Update () 
	{
		if(yMove)
		{
			// Reads the curve at elapsed seconds, so 0.5 s after DropOut gives ySpeedCurve at 0.5.
			ySpeed = ySpeedCurve.Evaluate(Time.time - dropTime);
			myController.Move(Vector3.up * ySpeed * Time.deltaTime);
		}

		if(xMove)
		{
			xSpeed = xSpeedCurve.Evaluate(Time.time - dropTime);
			// Once the curve gives zero or less, forward motion stops for good and pickup becomes
			// possible.
			if(xSpeed <= 0)
			{
				xSpeed = 0;
				xMove = false;
			}
			myController.Move(myTrans.forward * xSpeed* Time.deltaTime);
		}
		else if(getMove)
		{
			EatItem();
			// Destroyed even when EatItem returns early for a dead player, so the drop is lost.
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// 吃道具道具
	/// </summary>
	void EatItem()
	{
		if(playerController.Death())
			return;

		long damageState = 0;
		// The Remedy flag goes with the number shown for the heal.
		damageState = DamageState.SetState(damageState,ENUM_DAMAAGE_STATE.Remedy);
		
		switch (sceneDropType) 
		{
		case ENUM_SCENE_DROP.baozi:
			// Heal is a share of HPMax plus a flat amount. With HPMax 4000, baozi gives 200 + 100
			// = 300, shown as -300.
			Player.Instance.HP += (int)(Player.Instance.HPMax * 0.05);
			Player.Instance.HP += 100;
			PlayerState.Instance.HpEffect();
			PlayerState.Instance.ShowGetDamage(-100-(int)(Player.Instance.HPMax * 0.05), damageState);
			break;
		case ENUM_SCENE_DROP.jitui:
			Player.Instance.HP += (int)(Player.Instance.HPMax * 0.1);
			Player.Instance.HP += 200;
			PlayerState.Instance.HpEffect();
			PlayerState.Instance.ShowGetDamage(-200 - (int)(Player.Instance.HPMax * 0.1), damageState);
			break;
		case ENUM_SCENE_DROP.kaorou:
			Player.Instance.HP += (int)(Player.Instance.HPMax * 0.15);
			Player.Instance.HP += 300;
			PlayerState.Instance.HpEffect();
			PlayerState.Instance.ShowGetDamage(-300 - (int)(Player.Instance.HPMax * 0.15), damageState);
			break;
		case ENUM_SCENE_DROP.dabaozi:
			Player.Instance.HP += (int)(Player.Instance.HPMax * 0.2);
			Player.Instance.HP += 400;
			PlayerState.Instance.HpEffect();
			PlayerState.Instance.ShowGetDamage(-400 - (int)(Player.Instance.HPMax * 0.2), damageState);
			break;
		case ENUM_SCENE_DROP.dalongxia:
			Player.Instance.HP += (int)(Player.Instance.HPMax * 0.3);
			Player.Instance.HP += 500;
			PlayerState.Instance.HpEffect();
			PlayerState.Instance.ShowGetDamage(-500 - (int)(Player.Instance.HPMax * 0.3), damageState);
			break;
		case ENUM_SCENE_DROP.ruzu:
			Player.Instance.HP += (int)(Player.Instance.HPMax * 0.4);
			Player.Instance.HP += 1000;
			PlayerState.Instance.HpEffect();
			PlayerState.Instance.ShowGetDamage(-1000 - (int)(Player.Instance.HPMax * 0.4), damageState);
			break;
		case ENUM_SCENE_DROP.jiu:
			Player.Instance.HP += (int)(Player.Instance.HPMax * 0.05);
			Player.Instance.HP += 100;
			PlayerState.Instance.HpEffect();
			PlayerState.Instance.ShowGetDamage(-100 - (int)(Player.Instance.HPMax * 0.05), damageState);
			break;
		case ENUM_SCENE_DROP.test:
		case ENUM_SCENE_DROP.test1:
		case ENUM_SCENE_DROP.test2:
		case ENUM_SCENE_DROP.test3:
		case ENUM_SCENE_DROP.test4:
		case ENUM_SCENE_DROP.test5:
		case ENUM_SCENE_DROP.test6:
			DoEffect();
			break;
		default:
			// Heals like baozi but shows no floating number.
			Player.Instance.HP += (int)(Player.Instance.HPMax * 0.05);
			Player.Instance.HP += 100;
			PlayerState.Instance.HpEffect();
			break;
		}
	}
	
	public void DropOut()
	{
		yMove = true;
		xMove = true;

		dropTime = Time.time;
	}

	void OnTriggerEnter(Collider cOther)
	{
		// Contacts are ignored while the item still slides forward.
		if(xMove)
			return;
		if(cOther.gameObject.tag != "Player")
			return;
		getMove = true;
	}

	void OnTriggerStay(Collider cOther)
	{
		// Repeating the check lets a player who is already touching the item take it once it stops
		// sliding.
		OnTriggerEnter(cOther);
	}

	void DoEffect()
	{
		int id = System.Convert.ToInt32(sceneDropType);
		DropBuffData dropbuffdata = DataTableManager.Instance.GetDropBuffDataByID(id);
		// Each missing table row or effect prefab ends the call quietly, and so does a
		// buffactiontype of 0.
		if(dropbuffdata == null)
			return;
		DamageData damagedata = DataTableManager.Instance.GetDamageDataByID(dropbuffdata.Damageid);

		if(damagedata == null || damagedata.buffactiontype == 0)
			return;
		
		//特效
		GameObject effectobj = Resources.Load("Prefabs/Effect/" + dropbuffdata.effect) as GameObject;
		if(effectobj == null)
			return;
		SkillEffect effect = new SkillEffect();
		effect.effectPrefab = effectobj;
		effect.offset = Vector3.zero;
		effect.rotation = Vector3.zero;
		effect.scale = Vector3.one;

		BuffData buffdata = DataTableManager.Instance.GetBuffDataByID(damagedata.buffid);
		//程序处理的道具
		long damageState = 0;
		//闪躲状态
		damageState = DamageState.SetState(damageState,ENUM_DAMAAGE_STATE.Duck);
		// The player is both the source and the target of the buff.
		Buff _buff = new Buff(Player.Instance.gameObject,null,Player.Instance,Player.Instance,damagedata,buffdata,BeAttack_Type.Type_None,effect);
		_buff.damageState = damageState;
		_buff.damageUsedType = (BUFFUSEDTYPE)buffdata.bufftype;
		//给自己加的方式，用修改方法
		_buff.sourceType = BUFFSOURCETYPE.LKK;
		// Tags the buff with the drop's own table id.
		_buff.sourceId = id;

		Debug.Log("add buff" + damagedata.buffid);
		Player.Instance.AddBuff(_buff);
		// Runs after AddBuff, once the buff is on the player.
		_buff.FirstAddEffect();
	}
}
