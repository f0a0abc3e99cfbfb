using UnityEngine;
using Messages;


public class UIFrontStyle : MonoBehaviour
{
    public static UIFrontStyle Instance;
    public GUIStyle showNameStyle;
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
  
    }
}
