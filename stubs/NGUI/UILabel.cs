// Stand-in for the NGUI UI plugin: UILabel, a text widget. Text is measured with one fontSize-square cell per
// character (markup stripped) and a line per fontSize, which drives the overflow resizing and CalculateOffsetToFit.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight,
	}

	[HideInInspector][SerializeField] string mText = "";
	[HideInInspector][SerializeField] int mFontSize = 16;
	[HideInInspector][SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
	[HideInInspector][SerializeField] bool mMultiline = true;
	[HideInInspector][SerializeField] UIFont mFont;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; Resize(); }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = Mathf.Max(1, value); Resize(); }
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set { mOverflow = value; Resize(); }
	}

	public bool multiLine
	{
		get { return mMultiline; }
		set { mMultiline = value; Resize(); }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	public override int width
	{
		get { return base.width; }
		set { base.width = value; Resize(); }
	}

	// How many leading characters must be cut for the text to fit on one line of the label.
	public int CalculateOffsetToFit(string text)
	{
		int length = NGUIText.StripSymbols(text ?? "").Length;
		return Mathf.Max(0, length - base.width / mFontSize);
	}

	void Resize()
	{
		string[] lines = mMultiline ? NGUIText.StripSymbols(mText).Split('\n') : new string[] { NGUIText.StripSymbols(mText).Replace("\n", "") };
		if (mOverflow == Overflow.ResizeFreely)
		{
			int longest = 0;
			foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
			base.width = longest * mFontSize;
			height = lines.Length * mFontSize;
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			int perLine = Mathf.Max(1, base.width / mFontSize);
			int count = 0;
			foreach (string line in lines) count += Mathf.Max(1, (line.Length + perLine - 1) / perLine);
			height = count * mFontSize;
		}
	}
}
