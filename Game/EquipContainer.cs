using UnityEngine;

public class EquipContainer : MonoBehaviour {

  static EquipContainer instance;
  public static EquipContainer Instance { get { return instance; } }

  void Awake() {
    instance = this;
  }


  // Update is called once per frame
  void Update () {
	
	}
}
