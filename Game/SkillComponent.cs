using UnityEngine;

//怪物身上的技能组件
public class SkillComponent : MonoBehaviour {
}
