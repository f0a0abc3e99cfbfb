// Stand-in for the NGUI UI plugin: UIRoot, the top object of a UI hierarchy.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
