/*
 * Loading screen kept as a single instance. Show resets the progress bar, picks a random tip and
 * one of eight background image sets, and moves the panel under StaticInstance's object.
 * LoadProcess copies SceneManager's progress into the bar, and Hide releases the loaded images.
 */
using UnityEngine;

public class LoadingPanel : PanelCommon
{
    private static LoadingPanel inst;

	public UITexture back;
	public UILabel tips;
	public UISlider us;
	
	public UITexture up;
	public UITexture down;
	
	void Awake()
	{
        // The first instance wins; any later copy destroys its own object and returns before Hide.
        if (inst == null)
            inst = this;
        else
        {
            Destroy(gameObject);
            return;
        }
		Hide();
	}
	
	public static LoadingPanel Inst
	{
		get
		{
			return inst;
		}
    }

    public override void Show()
    {
        Debug.Log("LoadingPanel Begin");
		us.value = 0;
		// Integer Random.Range excludes the upper bound, so tip IDs run from 300 to 319 and image
		// indices from 0 to 7.
		tips.text = DataTableManager.Instance.GetTxtDataByID(Random.Range(300, 320));
        Debug.Log("LoadingPanel 1");
		Texture2D backTex, upDownTex;
		int num = Random.Range(0,8);
		if(ImageDataLoadManage.Instance)
		{
			ImageDataLoadManage.Instance.LoadLoadingImage(num, out backTex, out upDownTex);
			back.mainTexture = backTex;
			up.mainTexture = upDownTex;
			down.mainTexture = upDownTex;
		}
		Debug.Log("LoadingPanel 2");		
		if(this.gameObject != null)
		{
			this.gameObject.SetActive(true);
		}
        // Show does not call base.Show; it activates the object itself and then reparents it.
        transform.parent = StaticInstance.Instance.gameObject.transform;
        Debug.Log("LoadingPanel End");
    }

    public void ChagePosition(GameObject parent)
    {
        if (parent != null)
        {
            Transform trans = this.gameObject.transform;
            trans.parent = parent.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            // The layer is copied from the new parent along with the reset local transform.
            this.gameObject.layer = parent.layer;
        }
    }

	public override void Hide()
	{
        if (this.gameObject != null)
        {
            this.gameObject.SetActive(false);
        }
		if(ImageDataLoadManage.Instance)
		{
			ImageDataLoadManage.Instance.ReleaseLoadingImage();
		}
	}
    public void LoadProcess()
    {
        // The bar moves only when a caller runs this; nothing here polls the progress.
        us.value = SceneManager.Instance.progress;
    }

}
