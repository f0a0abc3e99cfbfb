/*
 * Loads a list of blocked words and either detects them in text or masks them. Awake fills the
 * list and sets Instance, so both checks find nothing until it has run.
 */
using UnityEngine;
using System.Collections.Generic;

//屏蔽字: 词表(Resources/Config/BadWord, 每行一个词)
public class BadWordManage : MonoBehaviour {

    public static BadWordManage Instance;

    private List<string> badWords = new List<string>();

    void Awake()
    {
        Instance = this;
        TextAsset text = Resources.Load("Config/BadWord") as TextAsset;
        if (text != null)
        {
            foreach (string line in text.text.Split('\n'))
            {
                // Trim also drops a trailing carriage return. Blank lines are skipped, since an
                // empty word would match every string in Contains.
                string word = line.Trim();
                if (word.Length > 0)
                {
                    badWords.Add(word);
                }
            }
        }
    }

    public bool IsHaveBadWord(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return false;
        }
        foreach (string word in badWords)
        {
            if (str.Contains(word))
            {
                return true;
            }
        }
        return false;
    }

    //屏蔽字替换成*
    public string BadWordCheck(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return str;
        }
        foreach (string word in badWords)
        {
            // Words are replaced in list order by the same number of asterisks, so an earlier
            // replacement can break a later overlapping word. With "ab" listed before "bc", "abc"
            // becomes "**c" and "bc" no longer matches.
            str = str.Replace(word, new string('*', word.Length));
        }
        return str;
    }
}
