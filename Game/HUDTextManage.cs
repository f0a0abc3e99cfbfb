/*
 * Turns a damage or heal event into floating combat text. ShowNum picks one of six HUDText targets
 * from the side that was hit and the Remedy and Luck flags. It then builds the display string from
 * the state flags and adds it to that HUDText. Heal amounts and most amounts shown for the player
 * are spelled with the letters a–j or A–J in place of digits. Amounts shown for monsters stay as
 * digits.
 */
using UnityEngine;

public class HUDTextManage : MonoBehaviour
{
    public GameObject enemyDamage;
    
    public GameObject enemyLuckDamage;

    public GameObject enemyRemedy;

    public GameObject playerDamage;

    public GameObject playerLuckDamage;

    public GameObject playerRemedy;

    private HUDText enemyDamageHUD;
    
    private HUDText enemyLuckDamageHUD;

    private HUDText enemyRemedyHUD;

    private HUDText playerDamageHUD;

    private HUDText playerLuckDamageHUD;

    private HUDText playerRemedyHUD;

    /// <summary>
    /// Each of the six GameObjects must be assigned; a missing reference throws here. A missing
    /// HUDText component leaves a null that fails later, in ShowDamage.
    /// </summary>
    void Awake()
    {
        enemyDamageHUD = enemyDamage.GetComponent<HUDText>();
        enemyLuckDamageHUD = enemyLuckDamage.GetComponent<HUDText>();
        enemyRemedyHUD = enemyRemedy.GetComponent<HUDText>();
        playerDamageHUD = playerDamage.GetComponent<HUDText>();
        playerLuckDamageHUD = playerLuckDamage.GetComponent<HUDText>();
        playerRemedyHUD = playerRemedy.GetComponent<HUDText>();
    }

    public void ShowNum(long damage, long damageState, bool beMonster = true)
    {
        // This first value is overwritten in every branch below.
        DamageType damageType = DamageType.enemyDamage;
        if (beMonster)
        {
            // Remedy is checked before Luck, so a heal that also carries the Luck flag still goes
            // to the remedy HUD.
            if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Remedy))
            {
                damageType = DamageType.enemyRemedy;
            }
            else if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Luck))
            {
                damageType = DamageType.enemyLuckDamage;
            }
            else
            {
                damageType = DamageType.enemyDamage;
            }
        }
        else
        {
            if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Remedy))
            {
                damageType = DamageType.playerRemedy;
            }
            else if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Luck))
            {
                damageType = DamageType.playerLuckDamage;
            }
            else
            {
                damageType = DamageType.playerDamage;
            }
        }

        // The text and the HUD target are chosen separately. For example, an enemy event with Luck
        // and Duck goes to the luck HUD but shows the Duck description.
        string damageText = SpliceDamageDesc(damage, damageState, beMonster);
        ShowNum(damageText, damageType);
    }

    /// <summary>
    /// Checks the flags in a fixed priority: Remedy, then a zero amount or Duck, then Seal, Slow,
    /// Anger, Dizzy, Cauterant, Poison and Frost. The first match decides the text, and the side
    /// matters for a plain hit only after all of these. For example, a player hit of 205 with no
    /// flags gives "cfa", while a monster hit of 205 with Luck gives the Luck description followed
    /// by "205".
    /// </summary>
    private string SpliceDamageDesc(long num, long damageState, bool beMonster = true)
    {
        string result = string.Empty;

        if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Remedy))
        {
            // A heal of 30 shows the Remedy description, then " + ", then "DA", for either side.
            result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Remedy) + " + " + ChangeNum2Letter(num, true);
        }
        else if(num == 0 || DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Duck))
        {
            // A zero amount uses the Duck description even when the Duck flag is not set.
            result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Duck);
        }
        else if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Seal))
        {
            // Seal, Anger, Dizzy and Frost show only their description; the amount is dropped.
            result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Seal);
        }
        else if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Slow))
        {
            // Slow, Cauterant and Poison add the amount straight after the description, with no
            // separator: in lowercase letters for the player and in digits for a monster.
            if (!beMonster)
                result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Slow) + ChangeNum2Letter(num, false);
            else
                result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Slow) + num.ToString();
        }
        else if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Anger))
        {
            result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Anger);
        }
        else if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Dizzy))
        {
            result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Dizzy);
        }
        else if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Cauterant))
        {
            if (!beMonster)
                result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Cauterant) + ChangeNum2Letter(num, false);
            else
                result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Cauterant) + num.ToString();
        }
        else if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Poison))
        {
            if (!beMonster)
                result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Poison) + ChangeNum2Letter(num, false);
            else
                result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Poison) + num.ToString();
        }
        else if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Frost))
        {
            result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Frost);
        }   
        else if (!beMonster)
        {
            // A player hit that matched no earlier flag always uses letters, so for the player the
            // Luck flag changes only the HUD target, not the text.
            result = ChangeNum2Letter(num, false);
        }
        else if (DamageState.GetState(damageState, ENUM_DAMAAGE_STATE.Luck))
        {
            result = DamageState.GetStateDesc(ENUM_DAMAAGE_STATE.Luck) + num.ToString();
        }
        else
        {
            // A plain monster hit shows the bare digits, for example "205".
            result = num.ToString();
        }

        return result;
    }

    /// <summary>
    /// Builds the result character by character, mapping each character of the decimal text through
    /// GetLetterFromNum. For example, 1024 with big = false gives "bace".
    /// </summary>
    private string ChangeNum2Letter(long num, bool big)
    {
        string tempStr = num.ToString();
        string result = string.Empty;
        for (int i = 0; i < tempStr.Length; ++i)
        {
            result = result + GetLetterFromNum(tempStr[i], big);
        }
        return result;
    }

    private string GetLetterFromNum(char num, bool big)
    {
        switch (num)
        {
            case '0':
                {
                    return big == true ? "A" : "a";
                }
            case '1':
                {
                    return big == true ? "B" : "b";
                }
            case '2':
                {
                    return big == true ? "C" : "c";                
                }
            case '3':
                {
                    return big == true ? "D" : "d";    
                }
            case '4':
                {
                    return big == true ? "E" : "e";                    
                }
            case '5':
                {
                    return big == true ? "F" : "f";    
                }
            case '6':
                {
                    return big == true ? "G" : "g";    
                }
            case '7':
                {
                    return big == true ? "H" : "h";    
                }
            case '8':
                {
                    return big == true ? "I" : "i";    
                }
            case '9':
                {
                    return big == true ? "J" : "j";    
                }
            default:
                {
                    // Characters other than digits, such as a minus sign, pass through unchanged.
                    return num.ToString();
                }
        }
    }

    /// <summary>
    /// An unmatched type falls back to the enemy damage HUD, the same as enemyDamage.
    /// </summary>
    private void ShowNum(string num, DamageType type = DamageType.enemyDamage)
    {
        switch (type)
        {
            case DamageType.enemyDamage:
                {
                    ShowDamage(enemyDamageHUD, num);
                    break;
                }
            case DamageType.enemyLuckDamage:
                {
                    ShowDamage(enemyLuckDamageHUD, num);
                    break;
                }
            case DamageType.enemyRemedy:
                {
                    ShowDamage(enemyRemedyHUD, num);
                    break;
                }
            case DamageType.playerDamage:
                {
                    ShowDamage(playerDamageHUD, num);
                    break;
                }
            case DamageType.playerLuckDamage:
                {
                    ShowDamage(playerLuckDamageHUD, num);
                    break;
                }
            case DamageType.playerRemedy:
                {
                    ShowDamage(playerRemedyHUD, num);
                    break;
                }
            default:
                {
                    ShowDamage(enemyDamageHUD, num);
                    break;
                }
        }
    }

    /// <summary>
    /// A disabled HUDText is turned back on before the text is added, so the number is still
    /// displayed. Every entry is white, and 0 is passed as the third argument.
    /// </summary>
    private void ShowDamage(HUDText hud, string num)
    {
        if(!hud.enabled)
        {
            hud.enabled = true;
        }
        hud.Add(num, Color.white, 0);
    }
}
