/*
 * Picks an item-name color by star rating from an inspector-editable table; instance is assigned
 * in Awake.
 */
using UnityEngine;

//物品名字按星级(品质)取颜色
public class FontColorManager : MonoBehaviour {

    public static FontColorManager instance;

    //1白 2绿 3蓝 4紫 5橙 6金 7红
    public Color[] itemNameColors = new Color[]
    {
        new Color(1f, 1f, 1f),
        new Color(0f, 1f, 0f),
        new Color(0f, 0.75f, 1f),
        new Color(0.85f, 0.3f, 1f),
        new Color(1f, 0.55f, 0f),
        new Color(1f, 0.85f, 0f),
        new Color(1f, 0.2f, 0.2f),
    };

    void Awake()
    {
        instance = this;
    }

    public Color GetItemNameColorByStar(int star)
    {
        // Star 1 maps to index 0. Out-of-range stars are clamped, so 0 gives the first color and 9
        // gives the last one (index 6 with the default table).
        int index = Mathf.Clamp(star - 1, 0, itemNameColors.Length - 1);
        return itemNameColors[index];
    }
}
