/*
 * Has two set-up paths: a name-only label that hides the bar, and a monster label whose bar Update
 * refills every frame from that monster's HP. The object destroys itself once its target is gone
 * and hides itself when the monster dies.
 */
using UnityEngine;

//头顶名字和血条: 跟随目标, 血条显示目标当前血量
public class NameAndHP : MonoBehaviour {

    public UILabel nameLabel;
    public UIProgressBar hpBar;
    public GameObject levelUpEffect;

    private Transform targetTrans;
    private Monster targetMonster;
    private float targetHeight;
    private Vector3 randomOffset = Vector3.zero;

    //只显示名字
    public void InitInfo(Transform trans, string name, float fHeight = 2f, bool bRandom = false, float fRed = 1f, float fGreen = 1f, float fBlue = 1f, int fontSize = 20)
    {
        targetTrans = trans;
        targetHeight = fHeight;
        // Clearing the monster stops Update from touching the bar after a reuse as a plain label.
        targetMonster = null;
        if (bRandom)
        {
            // The jitter is up to 0.3 either way sideways but only upward. randomOffset is not
            // reset when bRandom is false, so it keeps any earlier value (zero on a fresh
            // component).
            randomOffset = new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(0f, 0.3f), 0f);
        }
        if (nameLabel != null)
        {
            nameLabel.text = name;
            // The three-argument Color sets alpha to 1.
            nameLabel.color = new Color(fRed, fGreen, fBlue);
            nameLabel.fontSize = fontSize;
        }
        if (hpBar != null)
        {
            hpBar.gameObject.SetActive(false);
        }
    }

    //名字和血条
    public void InitInfo(Transform trans, Monster monster, PersonData person, float height, Vector2 bloodSize, bool isFriendly)
    {
        targetTrans = trans;
        targetHeight = height;
        targetMonster = monster;
        if (nameLabel != null)
        {
            // Level 12 gives "Lv12 " followed by the text table entry that person.name refers to.
            nameLabel.text = "Lv" + person.level + " " + DataTableManager.Instance.GetTxtDataByID(person.name);
            nameLabel.color = isFriendly ? Color.green : Color.red;
        }
        if (hpBar != null)
        {
            hpBar.gameObject.SetActive(true);
            hpBar.transform.localScale = new Vector3(bloodSize.x, bloodSize.y, 1f);
        }
    }

    public void PlayLevelUpEffect()
    {
        if (levelUpEffect != null)
        {
            // Turning the effect off and on again makes an already active effect go through
            // disable and enable once more, instead of leaving it unchanged.
            levelUpEffect.SetActive(false);
            levelUpEffect.SetActive(true);
        }
    }

    void Update()
    {
        if (targetTrans == null)
        {
            // Unity's null check also matches a destroyed target, so the label removes itself once
            // its target is destroyed.
            Destroy(gameObject);
            return;
        }
        // A target at (0,0,0) with height 2 and offset (0.1,0.2,0) puts the label at (0.1,2.2,0).
        transform.position = targetTrans.position + Vector3.up * targetHeight + randomOffset;
        if (targetMonster != null && hpBar != null)
        {
            // The HPMax check avoids dividing by zero, and the cast keeps the ratio fractional: HP
            // 30 of 120 gives 0.25.
            hpBar.value = targetMonster.HPMax > 0 ? (float)targetMonster.HP / targetMonster.HPMax : 0f;
            if (targetMonster.Death)
            {
                // An inactive object gets no Update calls, so the label stays hidden until
                // something reactivates it.
                gameObject.SetActive(false);
            }
        }
    }
}
