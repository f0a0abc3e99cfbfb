/*
 * Swaps the weapon models shown on a player's hand mounts. ChangeWeapon destroys the copies made
 * by the previous call, then instantiates the prefab of each weaponPos entry whose type matches.
 * Each copy is parented under a mount and its local transform is reset, so it sits exactly at the
 * mount.
 */
using UnityEngine;

public class PlayerChangeWeapon : MonoBehaviour
{
    public GameObject leftWeapon;
    public GameObject rightWeapon;
    /// <summary>
    /// Table of weapon prefabs by type; singleHand decides between one copy on the right mount or a
    /// copy on each mount.
    /// </summary>
    public WeaponPos[] weaponPos;
    /// <summary>
    /// Copies made by the last ChangeWeapon call, kept so the next call can destroy them.
    /// </summary>
    private GameObject currentWeaponL;
    private GameObject currentWeaponR;

    public void ChangeWeapon(ENUM_WEAPONTYPE type)
    {
        if (currentWeaponL != null)
        {
            Destroy(currentWeaponL);
        }
        if (currentWeaponR != null)
        {
            Destroy(currentWeaponR);
        }

        // Every entry is scanned, not just the first match; if none matches, both hands stay
        // empty.
        foreach (var pos in weaponPos)
        {
            if (pos.type == type)
            {
                if (!pos.singleHand)
                {
                    currentWeaponL = Instantiate(pos.weapon) as GameObject;
                    currentWeaponR = Instantiate(pos.weapon) as GameObject;

                    if (currentWeaponR != null && rightWeapon != null)
                    {
                        var transform = currentWeaponR.transform;
                        transform.parent = rightWeapon.transform;
                        transform.localPosition = Vector3.zero;
                        transform.localRotation = Quaternion.identity;
                        transform.localScale = Vector3.one;
                        // The copy takes the mount's layer, so layer-based camera culling and
                        // physics treat it like the mount.
                        currentWeaponR.layer = rightWeapon.layer;
                    }

                    if (currentWeaponL != null && leftWeapon != null)
                    {
                        var transform = currentWeaponL.transform;
                        transform.parent = leftWeapon.transform;
                        transform.localPosition = Vector3.zero;
                        transform.localRotation = Quaternion.identity;
                        transform.localScale = Vector3.one;
                        currentWeaponL.layer = leftWeapon.layer;
                    }
                }
                else
                {
                    // Single-handed weapons go to the right mount only; the left mount gets
                    // nothing.
                    currentWeaponR = Instantiate(pos.weapon) as GameObject;
                    if (currentWeaponR != null && rightWeapon != null)
                    {
                        var transform = currentWeaponR.transform;
                        transform.parent = rightWeapon.transform;
                        transform.localPosition = Vector3.zero;
                        transform.localRotation = Quaternion.identity;
                        transform.localScale = Vector3.one;
                        currentWeaponR.layer = rightWeapon.layer;
                    }
                }
            }
        }
    }
}
