/*
 * Holds one advance-level table row: level, levelLimit, the stoneNum, stuffNum and money amounts,
 * and the ldr, war, lnt, hp, atk, pdef and mdef values that Card.ResetAttr adds when a card
 * reaches that advance level.
 */
using UnityEngine;

public class CardAdvLevel : BaseData
{
    public int level;
    public int levelLimit;
    public int stoneNum;
    public int stuffNum;
    public int money;
    public float ldr;
    public float war;
    public float lnt;
    public float hp;
    public float atk;
    public float pdef;
    public float mdef;

    public CardAdvLevel()
    {
        level = 0;
        levelLimit = 0;
        stoneNum = 0;
        stuffNum = 0;
        money = 0;
        ldr = 0.0f;
        war = 0.0f;
        lnt = 0.0f;
        hp = 0.0f;
        atk = 0.0f;
        pdef = 0.0f;
        mdef = 0.0f;
    }

    /// <summary>
    /// Subtracts only the seven stat fields; for example, hp 500 minus 300 gives 200. level,
    /// levelLimit, stoneNum, stuffNum and money are copied from the left operand, so the result is
    /// the stat difference with the left row's amounts.
    /// </summary>
    public static CardAdvLevel operator - (CardAdvLevel data1, CardAdvLevel data2)
    {
        CardAdvLevel data = new CardAdvLevel();
        data.level = data1.level;
        data.levelLimit = data1.levelLimit;
        data.stoneNum = data1.stoneNum;
        data.stuffNum = data1.stuffNum;
        data.money = data1.money;
        data.ldr = data1.ldr - data2.ldr;
        data.war = data1.war - data2.war;
        data.lnt = data1.lnt - data2.lnt;
        data.hp = data1.hp - data2.hp;
        data.atk = data1.atk - data2.atk;
        data.pdef = data1.pdef - data2.pdef;
        data.mdef = data1.mdef - data2.mdef;
        return data;
    }
}
