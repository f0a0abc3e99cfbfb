/*
 * Forwards HP changes to the Monster on this object and shows the amount as floating HUD text.
 * Both damage and healing are ignored once the Monster reports death. The HUD text exists only
 * when a target transform is assigned.
 */
using UnityEngine;

public class EnemyState : MonoBehaviour {

    [HideInInspector]
    public Monster monster;
    public Transform target;
    private HUDTextManage myHUDText;

    public bool Death 
    {
        get
        { return monster.Death; }
    }

    public bool GODMODE
    {
        get
        { return monster.GODMODE; }
        set
        { monster.GODMODE = value; }
    }

    void Awake()
    {
        // The HUD label is created under HUDRoot and follows target on screen. With no target,
        // damage still applies but nothing is shown.
        if (target != null)
        {
            GameObject temp = NGUITools.AddChild(HUDRoot.go, SceneInfoManage.Instance.hudText);
            myHUDText = temp.GetComponentInChildren<HUDTextManage>();
            temp.AddComponent<UIFollowTarget>().target = target;
        }

        // Death and GODMODE both read this Monster, so they need Awake to have run first.
        monster = this.gameObject.GetComponent<Monster>();
    }

    public void GetDamage(long nDamage, long damageState)
    {
        if (Death)
        {
            return;
        }

        if (monster)
        {
            monster.HP -= nDamage;
        }

        if (myHUDText)
        {
            myHUDText.ShowNum(nDamage, damageState, true);
        }
    }

    public void AddHP(long nHP, long damageState)
    {
        if (Death)
        {
            return;
        }
        if (monster)
        {
            monster.HP += nHP;
        }
        if (myHUDText)
        {
            myHUDText.ShowNum(nHP, damageState, true);
        }
    }
}
