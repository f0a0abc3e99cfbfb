/*
 * Singleton for the item scroll list: it anchors or resizes the child scrollview panel and
 * forwards refreshes to the ItemStorage on the Backpack object. oldType remembers the last bag
 * type opened or refreshed, so the parameterless Refresh repeats it.
 */
using UnityEngine;

public class ItemContainer : MonoBehaviour {

  static ItemContainer instance;

  UIPanel panel;
  UIPanel bagPanel;
  UIScrollView scrollView;
  ItemStorage bagStorage;
  ENUM_BAGTYPE oldType;

  public static ItemContainer Instance { get { return instance; } }

  void Awake() {
    instance = this;

    GameObject scrollViewObject = transform.FindChild("scrollview").gameObject;
    if (scrollViewObject != null) {
      bagPanel = scrollViewObject.GetComponent<UIPanel>();
      if (bagPanel == null) {
        Debug.LogWarning("Can't find bagPanel in Bag.");
      }
    }
    else {
      Debug.LogWarning("Can't find scrollView in Bag.");
    }

    GameObject backpackObject = GameObject.Find("Backpack");
    bagStorage = backpackObject.GetComponent<ItemStorage>();
    if (bagStorage == null) {
      Debug.LogWarning("Can't find bagStorage in Bag.");
    }

    scrollView = scrollViewObject.GetComponent<UIScrollView>();

    // panel and bagPanel are the same UIPanel on the child scrollview; Start resets its anchors.
    panel = scrollViewObject.GetComponent<UIPanel>();
  }

  void Start() {
    panel.ResetAnchors();
  }

  void Update() {

  }

	/// <summary>
	/// Sets the clip rect absolutely, unlike BagContainer, then resets the scroll view position to
	/// match the new rect.
	/// </summary>
	void ChangeScrollViewRect(int x, int y, int z, int w) {
    if (bagPanel) {
      Vector4 tmp = bagPanel.baseClipRegion;

      tmp.x = x;
      tmp.y = y;
      tmp.z = z;
      tmp.w = w;
      bagPanel.baseClipRegion = tmp;

      scrollView.ResetPosition();
    }
  }

	public void OpenPanel(ENUM_BAGTYPE type, Vector4 pos) {
    oldType = type;
    bagStorage.BagRefresh(type);
  }

  public void OpenPanel(ENUM_BAGTYPE type, GameObject go) {
    oldType = type;

    // 重设锚点
    panel.SetAnchor(go);
    scrollView.ResetPosition();
    
    bagStorage.BagRefresh(type);
  }

  public void Refresh(ENUM_BAGTYPE type) {
    oldType = type;
    bagStorage.BagRefresh(type);
  }

  public void Refresh() {
    bagStorage.BagRefresh(oldType);
  }

  public void Hide() {
    ChangeScrollViewRect(0, 0, -10000, 10000);
  }
}
