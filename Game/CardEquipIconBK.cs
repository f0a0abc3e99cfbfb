/*
 * Tags an object with a position number, bkId, which defaults to 0.
 */
using UnityEngine;

public class CardEquipIconBK : MonoBehaviour {

    public int bkId = 0;			//位置

}
