/*
 * Reveals intro lines one at a time. All lines are hidden first, then each is shown and held for
 * lineTime seconds before the next one, and the callback runs after the last wait.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 新手引导开场文字：逐行显示 lines，每行停 lineTime 秒，全部显示后回调.
/// </summary>
public class FirstGuideText : MonoBehaviour
{
    public GameObject[] lines = new GameObject[0];
    public float lineTime = 1f;

    public void ShowFirst(Action afterShowAll)
    {
        // The coroutine runs on this component, so deactivating its GameObject stops the sequence
        // and the callback never fires.
        StartCoroutine(ShowLines(afterShowAll));
    }

    IEnumerator ShowLines(Action afterShowAll)
    {
        foreach (GameObject line in lines)
        {
            line.SetActive(false);
        }
        foreach (GameObject line in lines)
        {
            line.SetActive(true);
            yield return new WaitForSeconds(lineTime);
        }
        if (afterShowAll != null)
        {
            afterShowAll();
        }
    }
}
