/*
 * Singleton that resizes the bag's scroll view clip region and forwards refresh and bag-full
 * queries to the ItemStorage on the scene object named Backpack. OpenPanel resizes to the given
 * size before refreshing the chosen bag type.
 */
using UnityEngine;

public class BagContainer : MonoBehaviour {

  static BagContainer instance;

  UIPanel bagPanel;
  BoxCollider boxCollider;
  ItemStorage bagStorage;

  public static BagContainer Instance { get { return instance; } }

  void Awake() {
    instance = this;

    GameObject scrollViewObject = GameObject.Find("scrollview");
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
  }

  void Start() {
    ChangeScrollViewRect(620, 210);
  }

  void Update() {

  }

  /// <summary>
  /// Shifting the center by half the size change keeps the edges at larger x and y fixed: an 800 by
  /// 300 region resized to 620 by 210 moves by 90 and 45.
  /// </summary>
  void ChangeScrollViewRect(int x, int y) {
    if (bagPanel) {
      Vector4 tmp = bagPanel.baseClipRegion;

      int offsetX = ((int)tmp.z - x) / 2;
      int offsetY = ((int)tmp.w - y) / 2;

      tmp.x += offsetX;
      tmp.y += offsetY;
      tmp.z = x;
      tmp.w = y;
      bagPanel.baseClipRegion = tmp;
    }
  }

	public void OpenPanel(ENUM_BAGTYPE type, Vector4 pos) {
    ChangeScrollViewRect((int)pos.z, (int)pos.w);
    bagStorage.BagRefresh(type);
  }

  public void Refresh(ENUM_BAGTYPE type) {
    bagStorage.BagRefresh(type);
  }

  public void Hide() {
    ChangeScrollViewRect(-10000, 10000);
  }

  public bool BagFull() {
    return bagStorage.BagFull();
  }
}
