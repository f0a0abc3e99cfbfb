/*
 * Stores up to four effect id and value slots and subtracts one record from another slot by slot
 * to get a difference record. The minus operator keeps the left operand's id and passes each slot
 * pair through Subtraction, where an id of -1 marks an empty slot.
 */
using UnityEngine;

/**
* 修正値を扱います.
*/
public class IntensifyAppendData : BaseData
{
    /**< 効果種別ID0.*/
    public int effectid0;
    /**< 効果値0.*/
    public int effectvalue0;
    /**< 効果種別ID1.*/
    public int effectid1;
    /**< 効果値1.*/
    public int effectvalue1;
    /**< 効果種別ID2.*/
    public int effectid2;
    /**< 効果値2.*/
    public int effectvalue2;
    /**< 効果種別ID3.*/
    public int effectid3;
    /**< 効果値3.*/
    public int effectvalue3;

    /**
     * 差分を求めて出力.
     * @param out id0 out値0.
     * @param out v0 out値1.
     * @param id1 減算基数.
     * @param v1 減算基数.
     * @param id2 減算値.
     * @param v2 減算値.
     */
    private static void Subtraction(out int id0, out int v0,
        int id1, int v1, int id2, int v2)
    {
        // Both slots are empty, so the result slot is also empty, with -1 for both id and value.
        if( id1 == -1 && id2 == -1 )
        {
            id0 = -1;
            v0 = -1;
        }
        else if( id1 == -1 && id2 > -1 )
        {
            // Only the right slot is filled: take its id and negate its value, e.g. value 5 gives
            // -5.
            id0 = id2;
            v0 = -v2;
        }
        else if( id1 > -1 && id2 == -1 )
        {
            // Only the left slot is filled: copy it unchanged.
            id0 = id1;
            v0 = v1;
        }
        else
        {
            // Both slots are filled: the ids are not compared, the left id is kept and the values
            // are subtracted, e.g. 30 - 20 gives 10.
            id0 = id1;
            v0 = v1 - v2;
        }
    }
    /**
     * 減算プロパティ.
     * @param data1 減算元データ.
     * @param data2 減算元データ.
     * @return 引いたデータ.
     */
    public static IntensifyAppendData operator -(IntensifyAppendData data1, IntensifyAppendData data2)
    {
        IntensifyAppendData data = new IntensifyAppendData();
        // The result id comes only from data1, and a null operand throws when it is read.
        data.id = data1.id;
        Subtraction(out data.effectid0, out data.effectvalue0,
            data1.effectid0, data1.effectvalue0, data2.effectid0, data2.effectvalue0);
        Subtraction(out data.effectid1, out data.effectvalue1,
            data1.effectid1, data1.effectvalue1, data2.effectid1, data2.effectvalue1);
        Subtraction(out data.effectid2, out data.effectvalue2,
            data1.effectid2, data1.effectvalue2, data2.effectid2, data2.effectvalue2);
        Subtraction(out data.effectid3, out data.effectvalue3,
            data1.effectid3, data1.effectvalue3, data2.effectid3, data2.effectvalue3);
        return data;
    }

}
