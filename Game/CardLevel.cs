/// <summary>
/// Level table row for cards holding exp, four base stats (hp, atk, pdef, mdef) and four matching
/// train values; the constructor sets every field to 0, the same as the int defaults.
/// </summary>
public class CardLevel : BaseData
{
    public int level;
    public int exp;
    public int hp;
    public int atk;
    public int pdef;
    public int mdef;
    public int trainHP;
    public int trainATK;
    public int trainPDEF;
    public int trainMDEF;




    public CardLevel() 
    {
        level = 0;
        exp = 0;
        hp = 0;
        atk = 0;
        pdef = 0;
        mdef = 0;
        trainHP = 0;
        trainATK = 0;
        trainPDEF = 0;
        trainMDEF = 0;
    }

}
