using UnityEngine;

//子弹发射器(技能的 SkillInfo_Type.Type_BulletEmitter 类型)
public class BulletEmitter : MonoBehaviour {
}
