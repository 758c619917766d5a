// Stand-in for NGUI (NGUIText): the text helpers the game calls: colour codes and symbol stripping.
using System.Text;
using UnityEngine;

public static class NGUIText
{
	static int HexToDecimal(char ch)
	{
		if (ch >= '0' && ch <= '9') return ch - '0';
		if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
		if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
		return 0xF;
	}

	static bool IsHex(char ch)
	{
		return (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F');
	}

	// Reads six hex digits "RRGGBB" at offset into an opaque colour.
	public static Color ParseColor24(string text, int offset)
	{
		int r = (HexToDecimal(text[offset]) << 4) | HexToDecimal(text[offset + 1]);
		int g = (HexToDecimal(text[offset + 2]) << 4) | HexToDecimal(text[offset + 3]);
		int b = (HexToDecimal(text[offset + 4]) << 4) | HexToDecimal(text[offset + 5]);
		return new Color(r / 255f, g / 255f, b / 255f, 1f);
	}

	static readonly string[] s_Tags = { "-", "b", "/b", "i", "/i", "u", "/u", "s", "/s", "c", "/c", "sub", "/sub", "sup", "/sup", "/url" };

	// Length of the markup symbol at index ("[ff0000]", "[-]", "[b]", "[url=...]", ...), or 0 when none starts there.
	static int SymbolLength(string text, int index)
	{
		if (text[index] != '[')
			return 0;
		int close = text.IndexOf(']', index + 1);
		if (close < 0)
			return 0;
		string inner = text.Substring(index + 1, close - index - 1);
		foreach (string tag in s_Tags)
		{
			if (string.Compare(inner, tag, System.StringComparison.OrdinalIgnoreCase) == 0)
				return close - index + 1;
		}
		if (inner.StartsWith("url=", System.StringComparison.OrdinalIgnoreCase))
			return close - index + 1;
		if (inner.Length == 6 || inner.Length == 8)
		{
			foreach (char ch in inner)
			{
				if (!IsHex(ch))
					return 0;
			}
			return close - index + 1;
		}
		return 0;
	}

	// Removes the colour and style markup from text, leaving what would be printed.
	public static string StripSymbols(string text)
	{
		if (text == null)
			return null;
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; )
		{
			int len = SymbolLength(text, i);
			if (len > 0)
			{
				i += len;
				continue;
			}
			sb.Append(text[i]);
			i++;
		}
		return sb.ToString();
	}
}
