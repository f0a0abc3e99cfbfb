/*
 * Caches the weapon-swap and animator-swap components. It applies the weapon type stored in
 * Player.Instance.PLAYERLOCALINFO to the model and the animator.
 */
using UnityEngine;

public class PlayerStateBase : MonoBehaviour
{

    protected PlayerChangeWeapon myChangeWeapon;
    protected PlayerChangeAnimator myChangeAnimator;

    /// <summary>
    /// Either component may be absent, so the later calls check each one before use.
    /// </summary>
    protected virtual void Init()
    {
        myChangeWeapon   = GetComponent<PlayerChangeWeapon>();
        myChangeAnimator = GetComponent<PlayerChangeAnimator>();
    }

    public void ResetWeapon()
    {
        ChangeWeapon(false);
    }

    public virtual void ChangeWeapon(bool isStart = false)
    {
        // Returns without changes while the player's local info is not ready.
        if (Player.Instance == null || Player.Instance.PLAYERLOCALINFO == null)
        {
            return;
        }

        if (myChangeWeapon)
        {
            myChangeWeapon.ChangeWeapon(Player.Instance.PLAYERLOCALINFO.WeaponType);
        }

        if (myChangeAnimator)
        {
            myChangeAnimator.ChangeAnimator(Player.Instance.PLAYERLOCALINFO.WeaponType,isStart);
        }
    }

    /// <summary>
    /// Swaps only the model to the given type and leaves the animator unchanged.
    /// </summary>
    public void CardSkillChangeWeapon(ENUM_WEAPONTYPE type)
    {
        if (myChangeWeapon)
        {
            myChangeWeapon.ChangeWeapon(type);
        }
    }
}
