/*
 * Tints the renderer's material toward flashColor and fades it back to the colour read in Awake.
 * BeginFlash sets the blend to 1 and Update lowers it by speed per second, so a speed of 2 returns
 * to normal in half a second.
 */
using UnityEngine;

//受击闪白: 材质颜色变白后按速度恢复
public class BeAttackFlash : MonoBehaviour {

    public Color flashColor = Color.white;

    private Renderer myRenderer;
    private Color normalColor;
    private float flashValue = 0f;
    private float flashSpeed = 1f;

    void Awake()
    {
        myRenderer = GetComponent<Renderer>();
        if (myRenderer != null)
        {
            normalColor = myRenderer.material.color;
        }
    }

    public void BeginFlash(float speed)
    {
        flashSpeed = speed;
        flashValue = 1f;
    }

    void Update()
    {
        if (flashValue <= 0f || myRenderer == null)
        {
            return;
        }
        flashValue = Mathf.Max(0f, flashValue - Time.deltaTime * flashSpeed);
        myRenderer.material.color = Color.Lerp(normalColor, flashColor, flashValue);
    }
}
