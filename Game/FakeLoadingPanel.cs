/*
 * A singleton overlay for screen transitions. Show displays it with no picture and hides it after
 * 0.2 seconds through a coroutine; ShowNow displays it with no timer. ShowLoadingCapital shows a
 * randomly chosen loading picture, but only while the Capital scene is loaded, and hides the
 * overlay otherwise.
 */
using System.Collections;
using UnityEngine;

public class FakeLoadingPanel : PanelCommon
{
    /// <summary>
    /// Self for this singleton.
    /// </summary>
    public static FakeLoadingPanel Instance;
    /// <summary>
    /// The loading.
    /// </summary>
    UITexture loading;

    void Awake()
    {
        needFakeLoad = false;
        if (Instance == null)
        {
            Instance = this;
            // The child named "Loading" must exist with a UITexture; every show method returns
            // early if it was not found.
            loading = transform.FindChild("Loading").GetComponent<UITexture>();
        }
        else
        {
            Destroy(gameObject);
        }
        this.Hide();
    }


    // Use this for initialization
    void Start()
    {
    }

    public override void Show()
    {
        if (loading == null)
            return;
        loading.mainTexture = null;
        loading.gameObject.SetActive(false);

        // An overlay already showing is left as is, so no second hide timer is started.
        if (IsShow())
            return;
        base.Show();

        StartCoroutine(DelayedHide());
    }

    IEnumerator DelayedHide()
    {
        // WaitForSeconds uses scaled time, so the delay follows the game's time scale.
        yield return new WaitForSeconds(0.2f);
        base.Hide();
    }

    public void ShowNow()
    {
        if (loading == null)
            return;
        loading.mainTexture = null;
        loading.gameObject.SetActive(false);

        if (IsShow())
            return;
        base.Show();
    }

    public void ShowLoadingCapital()
    {
        if (Application.loadedLevelName != "Capital")
        {
            Hide();
            return;
        }

        Texture2D backTex;
        Texture2D upDownTex;

        // Random.Range with integers excludes the upper bound, so index is 0 to 7.
        int index = Random.Range(0, 8);
        ImageDataLoadManage.Instance.LoadLoadingImage(index, out backTex, out upDownTex);
        loading.mainTexture = backTex;

        loading.gameObject.SetActive(true);
        base.Show();
    }
}
