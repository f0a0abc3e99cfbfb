/*
 * Loads the appearance model for a profession and fashion, and attaches it under this object.
 * StartLoadShap starts the LoadShap coroutine. LoadShap first looks in Player's per-profession
 * shape cache. On a miss, it waits for Player to load the shape and then looks again. If the shape
 * is still missing, it stops without changing the current model. Otherwise it destroys the
 * previous model and instantiates the new one at this object's origin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//PK角色外形: 按职业和时装加载外形模型(Player 的外形缓存)并挂到角色下
public class PlayerShapSetting : MonoBehaviour {

    private GameObject shape;

    public void StartLoadShap(ENUM_PROFESSION pro, int fashionID)
    {
        // A fashionID of 0 or below falls back to the default fashion 40000, the same default that
        // PlayerShowManage.GetIconData uses.
        StartCoroutine(LoadShap(pro, fashionID <= 0 ? 40000 : fashionID));
    }

    IEnumerator LoadShap(ENUM_PROFESSION pro, int fashionID)
    {
        // Pro_Pro1 reads zhuJueShape1, and every other profession reads zhuJueShape0.
        Dictionary<int, PlayerShapeInfo> shapes = pro == ENUM_PROFESSION.Pro_Pro1 ? Player.Instance.zhuJueShape1 : Player.Instance.zhuJueShape0;
        PlayerShapeInfo info;
        if (!shapes.TryGetValue(fashionID, out info))
        {
            yield return StartCoroutine(Player.Instance.LoadShapeBySexAndFashionID(pro, fashionID));
            if (!shapes.TryGetValue(fashionID, out info))
            {
                // The load did not fill the cache, so the existing shape, if any, is left in
                // place.
                yield break;
            }
        }
        if (shape != null)
        {
            Destroy(shape);
        }
        // The local transform is reset after parenting, so the model sits exactly at this object's
        // position and rotation.
        shape = Instantiate(info.playerShape) as GameObject;
        if (shape != null)
        {
            shape.transform.parent = transform;
            shape.transform.localPosition = Vector3.zero;
            shape.transform.localRotation = Quaternion.identity;
        }
    }
}
