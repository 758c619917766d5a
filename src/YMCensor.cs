using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// Word filter built from the filtering table's patterns (each made by ToRegexPattern). CensorText
/// replaces every match, in any letter case, with as many '*' as it has characters.
/// </summary>
public class YMCensor
{
    private List<Regex> _Patterns = new List<Regex>();

    public YMCensor(List<string> Patterns)
    {
        foreach (string Pattern in Patterns)
        {
            if (string.IsNullOrEmpty(Pattern))
            {
                continue;
            }
            _Patterns.Add(new Regex(Pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant));
        }
    }

    public string CensorText(string Text)
    {
        if (string.IsNullOrEmpty(Text))
        {
            return Text;
        }

        string CensoredText = Text;
        foreach (Regex Pattern in _Patterns)
        {
            CensoredText = Pattern.Replace(CensoredText, Match => new string('*', Match.Length));
        }
        return CensoredText;
    }

    /// <summary>
    /// The pattern that finds a banned word as written, anywhere in a text.
    /// </summary>
    public static string ToRegexPattern(string Word)
    {
        return Regex.Escape(Word.Trim());
    }
}
