/*
 * Holds a reference to one script event in eventBase.
 */
using UnityEngine;

public class OperaEventDelegate : MonoBehaviour
{
    public OperaEventBase eventBase;

    void Start()
    {

    }

    void Update()
    {

    }
}
