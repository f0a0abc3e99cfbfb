/*
 * At Awake, puts the Custom/LogoFlash shader on this object's UITexture or UISprite material. It
 * then copies the color, angle, width, loop time and interval fields into that material's shader
 * properties once. Nothing here updates the material afterwards, so field changes made after Awake
 * are not applied.
 */
using UnityEngine;

/// <summary>
/// logo闪光特效控制
/// </summary>
public class LogoFlash : MonoBehaviour
{
    /// <summary>
    /// 材质的类型
    /// </summary>
    public enum MaterialType
    {
        UITexture, // ui贴图
        UISprite, // ui精灵
    }

    /// <summary>
    /// 材质类型
    /// </summary>
    public MaterialType myMaterialType;

    /// <summary>
    /// 材质
    /// </summary>
    private Material myMaterial;

    /// <summary>
    /// 闪光的颜色
    /// </summary>
    public Color flashColor = Color.white;

    /// <summary>
    /// 闪光的角度（逆时针）
    /// </summary>
    public float flashAngle = 45f;

    /// <summary>
    /// 光芒宽度
    /// </summary>
    public float flashWidth = 0.2f;

    /// <summary>
    /// 闪一次持续时间
    /// </summary>
    public float loopTime = 1f;

    /// <summary>
    /// 两次闪动的间隔时间
    /// </summary>
    public float timeInterval = 3f;

    /// <summary>
    /// 初始化
    /// </summary>
    void Awake()
    {
        // myMaterialType must match the component that is present. With a mismatch, GetComponent
        // returns null and no material is touched.
        switch (myMaterialType)
        {
            case MaterialType.UITexture:
                {
                    UITexture ut = GetComponent<UITexture>();
                    if (ut != null)
                    {
                        if (ut.material)
                        {
                            // A new Material built from the shader replaces the texture's existing
                            // one, so the flash settings go only onto this texture's own material
                            // instance.
                            myMaterial = new Material(Shader.Find("Custom/LogoFlash"));
                        }

                        ut.material = myMaterial;
                    }
                    break;
                }

            case MaterialType.UISprite:
                {
                    UISprite us = GetComponent<UISprite>();
                    if (us != null)
                    {
                        if (us.material)
                        {
                            // Unlike the texture case, no new Material is created here; the shader
                            // of the sprite's existing material is replaced.
                            us.material.shader = Shader.Find("Custom/LogoFlash");
                            myMaterial = us.material;
                        }
                    }
                    break;
                }
        }

        // 参数赋值
        if (myMaterial != null)
        {
            // These are reached only when a material was created or found, so nothing is set when
            // the component or its material is missing.
            myMaterial.SetColor("_FlashColor", flashColor);
            myMaterial.SetFloat("_Angle", flashAngle);
            myMaterial.SetFloat("_Width", flashWidth);
            myMaterial.SetFloat("_LoopTime", loopTime);
            myMaterial.SetFloat("_Interval", timeInterval);
        }
    }   
}
