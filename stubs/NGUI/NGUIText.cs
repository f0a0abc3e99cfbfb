// Stand-in for the NGUI UI plugin: NGUIText, the text helpers (colour/style markup of labels).
using System.Text.RegularExpressions;

public static class NGUIText
{
	static readonly Regex symbols = new Regex(@"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[bisuc]|/?sub|/?sup|/?url(?:=[^\]]*)?)\]");

	// The text without its markup ([ff0000], [-], [b], [url=...], ...).
	public static string StripSymbols(string text)
	{
		return text == null ? null : symbols.Replace(text, "");
	}
}
