/*
 * Reads image files from the Image folder under StreamingAssets into textures and tracks them in
 * two lists so they can be destroyed later. Card images go into the scene list, which
 * ChangeSceneReleaseImage frees. Loading-screen images go into the loading list, which is freed
 * before each new pair loads. Start-game images are not tracked, so their caller must destroy
 * them. The instance survives scene loads through DontDestroyOnLoad.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 图片数据加载：从 StreamingAssets/Image 读大图（卡牌大图、加载界面图），切换场景时释放
/// </summary>
public class ImageDataLoadManage : MonoBehaviour
{
    public static ImageDataLoadManage Instance;

    private List<Texture2D> sceneImages = new List<Texture2D>();
    private List<Texture2D> loadingImages = new List<Texture2D>();

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// If the file is missing, a blank texture of the requested size is still returned, so callers
    /// never get null. When the file exists, LoadImage resizes the texture to the decoded image.
    /// </summary>
    static Texture2D LoadImage(string path, int width, int height)
    {
        Texture2D tex = new Texture2D(width, height);
        tex.name = path;
        string file = Path.Combine(Path.Combine(Application.streamingAssetsPath, "Image"), path);
        if (File.Exists(file))
            tex.LoadImage(File.ReadAllBytes(file));
        return tex;
    }

    public static void LoadStartGameImage(string path, out Texture2D tex)
    {
        tex = LoadImage(path, 1024, 1024);
    }

    public void LoadCardImage(string name, int width, int height, out Texture2D tex)
    {
        tex = LoadImage("Card/" + name, width, height);
        sceneImages.Add(tex);
    }

    public void LoadLoadingImage(int index, out Texture2D back, out Texture2D upDown)
    {
        // The previous pair is destroyed first, so at most two loading textures stay alive. For
        // example, index 3 reads Loading/Texture_Loading3.dp.
        ReleaseLoadingImage();
        back = LoadImage("Loading/Texture_Loading" + index + ".dp", 1024, 1024);
        upDown = LoadImage("Loading/Texture_LoadingUpDown.dp", 1024, 128);
        loadingImages.Add(back);
        loadingImages.Add(upDown);
    }

    public void ReleaseLoadingImage()
    {
        Release(loadingImages);
    }

    public void ChangeSceneReleaseImage()
    {
        Release(sceneImages);
    }

    static void Release(List<Texture2D> images)
    {
        foreach (Texture2D tex in images)
            Destroy(tex);
        images.Clear();
    }
}
