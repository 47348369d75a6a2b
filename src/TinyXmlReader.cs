/// <summary>
/// Forward-only reader over the tag stream that GameStateManager._Save writes. Each Read moves to
/// the next tag, opening or closing: tagName is its name ("G", or "/G" for a closing tag) and content
/// is the text between that tag and the next one. No attributes, entities or nesting checks.
/// </summary>
public class TinyXmlReader
{
	private string _xml;
	private int _pos;

	public string tagName = string.Empty;
	public string content = string.Empty;

	public TinyXmlReader(string xml)
	{
		_xml = xml ?? string.Empty;
	}

	/// <summary>
	/// Moves to the next tag; false once no whole tag is left.
	/// </summary>
	public bool Read()
	{
		int open = _xml.IndexOf('<', _pos);
		if (open < 0)
			return false;
		int close = _xml.IndexOf('>', open + 1);
		if (close < 0)
			return false;

		tagName = _xml.Substring(open + 1, close - open - 1);
		int next = _xml.IndexOf('<', close + 1);
		if (next < 0)
			next = _xml.Length;
		content = _xml.Substring(close + 1, next - close - 1);
		_pos = close + 1;
		return true;
	}

	/// <summary>
	/// Reads the next tag; false when it is the closing tag of endTag or when nothing is left.
	/// </summary>
	public bool Read(string endTag)
	{
		if (!Read())
			return false;
		return tagName != "/" + endTag;
	}
}
