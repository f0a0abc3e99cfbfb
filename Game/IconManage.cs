/*
 * Loads icon assets by name through AssetBundleLoadManage, caches them in iconMap and applies them
 * to NGUI widgets. LoadIcon returns at once for an empty or cached name, waits on a bundle that is
 * still loading, and caches only a successful result. Both SetIcon overloads run LoadIcon as a
 * nested coroutine before Apply, so callers must start them as coroutines. Apply gives a UISprite
 * an atlas and sprite name, or gives a UITexture a texture from a Texture asset or from a prefab's
 * UITexture.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//图标: 从图标资源包(LoadResType.Type_Icon)加载图集/贴图并设置到控件上
public class IconManage : MonoBehaviour {

    public static IconManage instance;

    /// <summary>
    /// Entries are never removed, so a cached asset stays referenced for the component's lifetime.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> iconMap = new Dictionary<string, UnityEngine.Object>();

    void Awake()
    {
        instance = this;
    }

    public IEnumerator LoadIcon(string name)
    {
        if (string.IsNullOrEmpty(name) || iconMap.ContainsKey(name))
        {
            yield break;
        }
        LoadResState state;
        UnityEngine.Object obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(name, LoadResType.Type_Icon, out state);
        if (state == LoadResState.State_Loading)
        {
            // After the wait the asset and state are fetched again, since the first lookup
            // returned no finished asset.
            yield return StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(name, LoadResType.Type_Icon));
            obj = AssetBundleLoadManage.instance.GetLoadedAssetbundle(name, LoadResType.Type_Icon, out state);
        }
        // Failures are logged and left out of the cache, so a later call tries the load again.
        if (state == LoadResState.State_Error || obj == null)
        {
            Debug.LogError("加载图标出错:" + name);
            yield break;
        }
        iconMap[name] = obj;
    }

    //atlasName: 图集(UISprite)或贴图(UITexture)资源名
    public IEnumerator SetIcon(string atlasName, UIWidget widget, string spriteName = null, bool pixelPerfect = false, bool keepWidth = false, bool keepHeight = false)
    {
        // Size is taken before loading so keepWidth and keepHeight can restore it after
        // MakePixelPerfect.
        int width = widget != null ? widget.width : 0;
        int height = widget != null ? widget.height : 0;
        yield return StartCoroutine(LoadIcon(atlasName));
        // Apply fails for a null widget, a null name or a name not in the cache, such as after a
        // load error.
        if (!Apply(atlasName, widget, spriteName))
        {
            yield break;
        }
        if (pixelPerfect)
        {
            widget.MakePixelPerfect();
        }
        if (keepWidth)
        {
            widget.width = width;
        }
        if (keepHeight)
        {
            widget.height = height;
        }
    }

    public IEnumerator SetIcon(string atlasName, UIWidget widget, string spriteName, Action onFinish)
    {
        yield return StartCoroutine(LoadIcon(atlasName));
        // onFinish runs only when Apply succeeds.
        if (Apply(atlasName, widget, spriteName) && onFinish != null)
        {
            onFinish();
        }
    }

    bool Apply(string atlasName, UIWidget widget, string spriteName)
    {
        UnityEngine.Object obj;
        if (widget == null || atlasName == null || !iconMap.TryGetValue(atlasName, out obj))
        {
            return false;
        }
        GameObject go = obj as GameObject;
        UISprite sprite = widget as UISprite;
        if (sprite != null)
        {
            // An asset without UIAtlas leaves the sprite's atlas as it was, but the name is still
            // set.
            if (go != null && go.GetComponent<UIAtlas>() != null)
            {
                sprite.atlas = go.GetComponent<UIAtlas>();
            }
            if (spriteName != null)
            {
                sprite.spriteName = spriteName;
            }
            return true;
        }
        UITexture texture = widget as UITexture;
        if (texture != null)
        {
            if (obj is Texture)
            {
                texture.mainTexture = (Texture)obj;
            }
            else if (go != null && go.GetComponent<UITexture>() != null)
            {
                texture.mainTexture = go.GetComponent<UITexture>().mainTexture;
            }
        }
        // Also true for a widget that is neither sprite nor texture, and for a texture that found
        // no image.
        return true;
    }
}
