using System;
using System.Net;

/// <summary>
/// Forward-only reader of the table XML files, one tag per Read. After a Read, tagName is the
/// tag's name (attributes are skipped), isOpeningTag tells an opening tag from a closing one, and
/// content is the text from an opening tag up to the next tag (entities decoded; empty for a
/// closing tag). A self-closing tag reads as an opening tag with empty content followed by its
/// closing tag. The XML declaration, comments and other &lt;? / &lt;! markup are skipped.
/// </summary>
public class YMTinyXmlReader {
    public string                   tagName         = "";
    public string                   content         = "";
    public bool                     isOpeningTag;

    private readonly string         _Xml;
    private int                     _Index;
    private string                  _PendingCloseTag;

    public YMTinyXmlReader(string XmlText) {
        _Xml            = XmlText ?? "";
        _Index          = 0;
    }

    /// <summary>
    /// Reads the next tag; false at the end of the text.
    /// </summary>
    public bool Read() {
        if (_PendingCloseTag != null) {
            SetTag(_PendingCloseTag, false, "");
            _PendingCloseTag    = null;
            return true;
        }

        while (true) {
            int Start = _Xml.IndexOf('<', _Index);
            if (Start < 0) {
                _Index          = _Xml.Length;
                return false;
            }

            if (string.CompareOrdinal(_Xml, Start, "<!--", 0, 4) == 0) {
                int CommentEnd = _Xml.IndexOf("-->", Start + 4, StringComparison.Ordinal);
                _Index          = (CommentEnd < 0) ? _Xml.Length : CommentEnd + 3;
                continue;
            }

            int End = _Xml.IndexOf('>', Start + 1);
            if (End < 0) {
                _Index          = _Xml.Length;
                return false;
            }
            _Index              = End + 1;

            string Tag = _Xml.Substring(Start + 1, End - Start - 1).Trim();
            if (Tag.Length == 0 || Tag[0] == '?' || Tag[0] == '!') {
                continue;
            }

            bool IsClosing      = Tag[0] == '/';
            bool IsSelfClosing  = IsClosing == false && Tag[Tag.Length - 1] == '/';
            string Name         = Tag.Substring(IsClosing ? 1 : 0, Tag.Length - (IsClosing || IsSelfClosing ? 1 : 0)).Trim();
            int NameEnd         = Name.IndexOfAny(new char[] { ' ', '\t', '\r', '\n' });
            if (NameEnd >= 0) {
                Name            = Name.Substring(0, NameEnd);
            }

            if (IsClosing) {
                SetTag(Name, false, "");
            } else if (IsSelfClosing) {
                SetTag(Name, true, "");
                _PendingCloseTag    = Name;
            } else {
                int TextEnd = _Xml.IndexOf('<', _Index);
                if (TextEnd < 0) {
                    TextEnd     = _Xml.Length;
                }
                SetTag(Name, true, WebUtility.HtmlDecode(_Xml.Substring(_Index, TextEnd - _Index)));
            }
            return true;
        }
    }

    /// <summary>
    /// Reads the next tag inside the element ParentTag; false once ParentTag's closing tag is read
    /// (or the text ends).
    /// </summary>
    public bool Read(string ParentTag) {
        if (Read() == false) {
            return false;
        }

        return (isOpeningTag == false && tagName == ParentTag) == false;
    }

    private void SetTag(string Name, bool IsOpening, string Content) {
        tagName         = Name;
        isOpeningTag    = IsOpening;
        content         = Content;
    }
}
