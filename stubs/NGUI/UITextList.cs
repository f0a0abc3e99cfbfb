// Stand-in for the NGUI UI plugin: UITextList, a chat-style list of paragraphs (the newest paragraphHistory kept),
// shown one per line in its textLabel.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 100;

	List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text);
		if (mParagraphs.Count > paragraphHistory) mParagraphs.RemoveRange(0, mParagraphs.Count - paragraphHistory);
		UpdateLabel();
	}

	public void Clear()
	{
		mParagraphs.Clear();
		UpdateLabel();
	}

	void UpdateLabel()
	{
		if (textLabel != null) textLabel.text = string.Join("\n", mParagraphs);
	}
}
