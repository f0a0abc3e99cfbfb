/*
 * Ties the player object to HUD elements and the shared Player singleton. Death and Level are read
 * straight from Player.Instance and never stored here. Awake registers the instance and caches
 * components through the base Init. Start then spawns a damage-number display and an auto-fight
 * icon under HUDRoot, both following target. It also loads player data if needed, refills HP and
 * applies the current weapon.
 */
using UnityEngine;

public class PlayerState : PlayerStateBase
{
    #region 自己的唯一实例  
    /// <summary>
    /// Only the first PlayerState to run Awake is stored here.
    /// </summary>
    private static PlayerState instance      = null;
    public static PlayerState Instance
    {
        get { return instance; }
        private set { instance = value; }

    }
    #endregion

    public bool Death
    {
        get { return Player.Instance.Death; }
    }
    public int Level
    {
        get { return Player.Instance.LEVEL; }
    }

    public GameObject baoziEffect;
    public GameObject moneyEffect;

    /// <summary>
    /// Both HUD objects follow this transform, so it must be assigned before Start runs.
    /// </summary>
    public Transform target;

    private HUDTextManage myHUDText;
    [HideInInspector]
    public UISprite autoFightIcon;
    

    #region unity virtual function
    void Awake()
    {
        // A later copy still runs Init, but Instance keeps pointing to the first one.
        if (instance == null)
        {
            instance = this;
        }
        // Init runs in Awake so the weapon and animator components are cached before Start calls
        // ChangeWeapon.
        Init();
    }

    // Use this for initialization
    void Start () {
        GameObject obj = NGUITools.AddChild(HUDRoot.go, SceneInfoManage.Instance.hudText);
        myHUDText      = obj.GetComponentInChildren<HUDTextManage>();
        UIFollowTarget objfollowtarget = obj.AddComponent<UIFollowTarget>();
        objfollowtarget.target         = target;

        
        GameObject autoFightObject = NGUITools.AddChild(HUDRoot.go, SceneInfoManage.Instance.autoFightIcon);
        autoFightIcon = autoFightObject.GetComponentInChildren<UISprite>();
        UIFollowTarget autoFightObj = autoFightObject.AddComponent<UIFollowTarget>();
        autoFightObj.target = target;
        // The icon starts hidden.
        autoFightIcon.enabled = false;
        
        // Data is loaded before Player.Init, and only when Player is not yet initialised and the
        // data manager exists.
        if (!Player.Instance.bIsInit && PlayerDataManage.Instance != null)
        {
            PlayerDataManage.Instance.LoadPlayerData();
            Player.Instance.Init();
        }
        // Runs after any loading above, so HP starts at the loaded maximum.
        Player.Instance.HP = Player.Instance.PERSONDATA.hpmax;

        ChangeWeapon(true);
    }
    #endregion

    #region other function
    public void HpEffect()   //吃包子
    {
        // Parenting to the player makes the effect move with the player.
        GameObject bomb = Instantiate(baoziEffect, transform.position, transform.rotation) as GameObject;
        if (bomb != null)
        {
            bomb.transform.parent = transform;
        }
    }

    public void MoneyEffect()   //吃钱
    {
        GameObject bomb = Instantiate(moneyEffect, transform.position, transform.rotation) as GameObject;
        if (bomb != null)
        {
            bomb.transform.parent = transform;
        }
    }

    // 显示有标签的伤害
    public void ShowGetDamage(long damage, long damageState)      
    {
        // myHUDText is only set in Start, so calls made before Start show nothing.
        if (myHUDText)
        {
            myHUDText.ShowNum(damage, damageState);
        }
    }
    //显示有标签的加血
    public void ShowAddHP(long HP, long damageState)
    {
        if (myHUDText)
        {
            myHUDText.ShowNum(HP, damageState);
        }
    }


    #endregion
}
