/*
 * Drives a player health bar. Each frame it recomputes hpBar's fill from person's HP and HPMax
 * whenever either differs from the cached value. It lets hpBk trail behind: the trailing bar falls
 * at hpSpeed per second when health drops and jumps up at once when it rises. Start syncs once and
 * then runs one Update pass. When the static isNeedShowFUI flag is set, the next Update turns on
 * friendStat, picks one of three head sprites by matching the guard car's monster name, and from
 * then on keeps FHPBar at that monster's HP fraction.
 */
using UnityEngine;

public class PlayerBloodFrame : MonoBehaviour
{
	public SGPerson person;
	public UISlider hpBar;
	public UIProgressBar hpBk;
	/// <summary>
	/// Bar-value units per second that hpBk loses while it is above hpBar; with 0.5, a drop from
	/// 0.8 to 0.3 drains in one second.
	/// </summary>
	public float hpSpeed;

    public GameObject friendStat;
    public UISprite fhead;
    public UISlider FHPBar;
    private UISlider sliderExp;

    private string[] fheadSpriteName = new string[3] { "Main_Liangche", "Main_Huajiao", "Main_Chengmen"};

	private long oldHP;
	private long oldHPMax;

    [HideInInspector]
    public static bool isNeedShowFUI = false;

    private EnemyState targetstat;
    void Start()
	{
	
        if (person != null && oldHP != person.HP)
        {
            // Converting HP to float first makes the division floating-point, so 30 of 120 gives
            // 0.25 rather than an integer result.
            float over = (float)person.HP;
            hpBar.value = over / person.HPMax;
            oldHP = person.HP;
        }

        if (person != null && oldHPMax != person.HPMax)
        {
            float over = (float)person.HP;
            hpBar.value = over / person.HPMax;
            oldHPMax = person.HPMax;
        }
            
        // In Start the trailing bar is snapped down instead of drained, so a frame that opens at
        // low health shows no falling animation.
        if(hpBar.value < hpBk.value)
        {
            hpBk.value = hpBar.value;
        }

        Update();
	}

    void SetOnHp()
    {
        if (isNeedShowFUI)
        {
            GameObject guardCar = SceneObjectManager.Instance.guardCar;
            targetstat = guardCar.GetComponent<EnemyState>();
            if (targetstat && friendStat != null && fhead != null)
            {
                friendStat.SetActive(true);
                // The monster's name is compared with two text-table entries; the first match
                // picks sprite 0 or 1, and any other name falls back to sprite 2.
                if(targetstat.monster.PERSONDATA.name1 == DataTableManager.Instance.GetTxtDataByID(72580))
                {
                    fhead.spriteName = fheadSpriteName[0];
                }
                else if (targetstat.monster.PERSONDATA.name1 == DataTableManager.Instance.GetTxtDataByID(72583))
                {
                    fhead.spriteName = fheadSpriteName[1];
                }
                else
                {
                    fhead.spriteName = fheadSpriteName[2];
                }
                
            }
        }
    }
	void Update()
	{
        if (person != null && oldHP != person.HP)
        {
            float over = (float)person.HP;
            hpBar.value = over / person.HPMax;
            oldHP = person.HP;
        }
            
        if (person != null && oldHPMax != person.HPMax)
        {
            float over = person.HP;
            hpBar.value = over / person.HPMax;
            oldHPMax = person.HPMax;
        }

        // hpBk only ever falls gradually; on healing it is set equal to hpBar in one step.
        if (hpBar.value < hpBk.value)
        {
            hpBk.value -= hpSpeed * Time.deltaTime;
        }
        else if(hpBar.value > hpBk.value)
        {
            hpBk.value = hpBar.value;
        }

        if (isNeedShowFUI)
        {
            SetOnHp();
            isNeedShowFUI = false;
        }
        // FHPBar tracks the guard car's monster only while friendStat is active, which SetOnHp
        // switches on.
        if (friendStat != null && friendStat.activeSelf && FHPBar != null)
        {
            FHPBar.value = (float)targetstat.monster.HP / (float)targetstat.monster.HPMax;
        }
	}
}
