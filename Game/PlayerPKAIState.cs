/*
 * Switches the PK character's weapon model and animator to the weapon type stored in its PlayerPK
 * save info. ChangeWeapon does nothing until that info exists.
 */
using UnityEngine;

//PK角色的状态: 武器按该角色自己的存档切换
public class PlayerPKAIState : PlayerStateBase {

    private PlayerPK myPerson;

    void Awake()
    {
        Init();
        myPerson = GetComponent<PlayerPK>();
    }

    public bool Death
    {
        get { return myPerson != null && myPerson.Death; }
    }

    public override void ChangeWeapon(bool isStart = false)
    {
        if (myPerson == null || myPerson.playerSaveInfo == null)
        {
            return;
        }
        // UnityEngine.Object's bool conversion skips missing or destroyed components.
        if (myChangeWeapon)
        {
            myChangeWeapon.ChangeWeapon(myPerson.playerSaveInfo.weapontype);
        }
        if (myChangeAnimator)
        {
            myChangeAnimator.ChangeAnimator(myPerson.playerSaveInfo.weapontype, isStart);
        }
    }
}
