/*
 * Loads a large icon texture into a UITexture by icon-table ID and releases it when it is no
 * longer needed. LoadTex looks up the icon record, remembers its texture name and starts the load
 * on a shared coroutine host. RelTex clears the texture and releases the asset bundle under that
 * name, so calls are meant to pair LoadTex with a later RelTex.
 */
using UnityEngine;

//动态加载的大图(按图标表ID), 不用时释放
public class DynamicLoadTexture : MonoBehaviour {

    public DynamicTexData data = new DynamicTexData();

    /// <summary>
    /// Name of the last icon requested. Null means nothing is held, so a second RelTex call only
    /// clears the texture.
    /// </summary>
    private string loadedName;

    void Awake()
    {
        if (data.tex == null)
        {
            data.tex = GetComponent<UITexture>();
        }
    }

    public void LoadTex()
    {
        IconData iconData = DataTableManager.Instance.GetIconDataByID(data.id);
        if (iconData == null || data.tex == null)
        {
            return;
        }
        loadedName = iconData.texture;
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(loadedName, data.tex));
    }

    public void RelTex()
    {
        if (data.tex != null)
        {
            data.tex.mainTexture = null;
        }
        if (loadedName != null)
        {
            AssetBundleLoadManage.instance.ReleaseAssetBundle(loadedName, LoadResType.Type_Icon);
            loadedName = null;
        }
    }
}
