using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// A key=value settings file. LoadIni reads the file into memory, the Read/Write methods work on
/// the memory copy, and SaveIni writes every key back (keys it never wrote included). One pair per
/// line; blank lines and lines starting with ';', '#' or '[' are skipped. A missing key, or a value
/// that does not parse, reads as the given default.
/// </summary>
public class YMCSharpIni {
    private string                          _FilePath;
    private Dictionary<string, string>      _Values         = new Dictionary<string, string>();

    public YMCSharpIni() {
    }

    public void Initialize(string FilePath) {
        _FilePath       = FilePath;
        _Values.Clear();
    }

    /// <summary>
    /// A missing file gives an empty ini.
    /// </summary>
    public void LoadIni() {
        _Values.Clear();
        if (File.Exists(_FilePath) == false) {
            return;
        }

        foreach (string RawLine in File.ReadAllLines(_FilePath)) {
            string Line = RawLine.Trim();
            if (Line.Length == 0 || Line[0] == ';' || Line[0] == '#' || Line[0] == '[') {
                continue;
            }

            int Separator = Line.IndexOf('=');
            if (Separator <= 0) {
                continue;
            }

            _Values[Line.Substring(0, Separator).Trim()] = Line.Substring(Separator + 1).Trim();
        }
    }

    public void SaveIni() {
        List<string> Lines = new List<string>();
        foreach (KeyValuePair<string, string> Pair in _Values) {
            Lines.Add(Pair.Key + "=" + Pair.Value);
        }

        File.WriteAllLines(_FilePath, Lines);
    }

    public string ReadValueString(string Key, string Default) {
        string Value;
        return _Values.TryGetValue(Key, out Value) ? Value : Default;
    }

    public int ReadValueInt(string Key, int Default) {
        int Value;
        return int.TryParse(ReadValueString(Key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out Value) ? Value : Default;
    }

    public bool ReadValueBool(string Key, bool Default) {
        bool Value;
        return bool.TryParse(ReadValueString(Key, null), out Value) ? Value : Default;
    }

    public void WriteValueString(string Key, string Value) {
        _Values[Key]    = Value;
    }

    public void WriteValueInt(string Key, int Value) {
        _Values[Key]    = Value.ToString(CultureInfo.InvariantCulture);
    }

    public void WriteValueBool(string Key, bool Value) {
        _Values[Key]    = Value.ToString();
    }
}
