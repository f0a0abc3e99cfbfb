// Stand-in for the NGUI UI plugin: UIAtlas (sprite atlas) and UIFont (bitmap font), assets referenced by widgets.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
}
