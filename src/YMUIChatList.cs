/*
 * Keeps a capped history of chat paragraphs and maps a scroll position onto a fixed set of line
 * objects. Add reuses the oldest paragraph once the cap is reached, and each change calls
 * UpdateVisibleText, which skips paragraphs according to the scroll value and fills the line
 * objects in order. Scrolling comes from wheel or drag on the lines, or from an optional scroll
 * bar whose change event feeds back into _Scroll.
 */
using UnityEngine;
using System.Collections.Generic;

public class YMUIChatList : MonoBehaviour
{
    public class Paragraph
    {
        public long USN;
        public string NickName;
        public string text;
    }

    /// <summary>
    /// Maximum number of paragraphs kept; _TotalLines is capped at this value and so always equals
    /// the paragraph count.
    /// </summary>
    public int ParagraphHistory = 50;

    public UIProgressBar scrollBar;
    public List<YMUIChatItemObject> ChatItemObjects;
    public UILabel SampleLabel;
    public YMUIChatUserInfoPopup UIChatUserInfoPopup;

    protected BetterList<Paragraph> _Paragraphs = new BetterList<Paragraph>();
    protected float _Scroll = 0f;
    protected int _TotalLines = 0;

    public float scrollValue
    {
        get { return _Scroll; }
        // With a scroll bar, only the bar is set, and its onChange (registered in Start) calls
        // OnScrollBar to store the value and redraw.
        set
        {
            value = Mathf.Clamp01(value);

            if(_Scroll == value)
                return ;
            
            if(scrollBar != null)
            {
                scrollBar.value = value;
            }
            else
            {
                _Scroll = value;
                UpdateVisibleText();
            }
        }
    }

    /// <summary>
    /// One line's height in pixels, from the sample label's font size plus spacing, or 20 when no
    /// sample is set.
    /// </summary>
    protected float lineHeight { get { return (SampleLabel != null) ? SampleLabel.fontSize + SampleLabel.effectiveSpacingY : 20f; } }
    /// <summary>
    /// Number of paragraphs that do not fit in the line objects, for example 12 paragraphs and 5
    /// lines give 7.
    /// </summary>
    protected int scrollHeight { get { return Mathf.Max(0, _TotalLines - ChatItemObjects.Count); } }
    
    public void Clear() { _Paragraphs.Clear(); _TotalLines = 0; UpdateVisibleText(); }

    void Start()
    {
        if (scrollBar != null)
        {
            EventDelegate.Add(scrollBar.onChange, OnScrollBar);
        }
    }

    public void OnScroll (float val)
    {
        int lines = _TotalLines;
        if (lines == 0) return;

        val *= lineHeight;
        // Wheel input is converted to pixels and divided by the line count, so larger histories
        // scroll more slowly per notch.
        scrollValue = _Scroll - val / lines;
    }

    public void OnDrag (Vector2 delta)
    {
        int lines = _TotalLines;
        if (lines == 0) return;

        var offset = delta.y / lineHeight;
        scrollValue = _Scroll + offset / lines;
    }

    void OnScrollBar () { _Scroll = UIProgressBar.current.value; UpdateVisibleText(); }

    public void AddChat(long USN , string NickName , string text) { Add(USN , NickName , text); }

    protected void Add (long USN , string NickName , string text)
    {
        Paragraph para = null;
        
        ++_TotalLines;

        // When the cap is exceeded, the count stays at the cap, so the branch below reuses the
        // oldest paragraph instead of allocating; with a cap of 50, the 51st add recycles entry 0.
        if(_TotalLines > ParagraphHistory)
        {
            _TotalLines = ParagraphHistory;
        }

        // Choose a free paragraph slot
        if (_Paragraphs.size < _TotalLines) 
        {
            para = new Paragraph();
        } 
        else 
        {
            para = _Paragraphs[0];
            _Paragraphs.RemoveAt(0);
        }

        // Fill in the paragraph's data
        para.USN = USN;
        para.NickName = NickName;
        para.text = text;

        // Add this paragraph to the list
        _Paragraphs.Add(para);

        // Update the visible text
        UpdateVisibleText();
    }

    protected void UpdateVisibleText()
    {
        if(_Paragraphs.size == 0)
            return ;

        // The scroll value picks how many oldest paragraphs to skip: 12 paragraphs, 5 lines and a
        // scroll of 0.5 give round(0.5 × 7) = 4, so paragraphs 4 to 8 are shown.
        int offset = Mathf.Max(0, _Paragraphs.size - ChatItemObjects.Count);
        int start = Mathf.RoundToInt(_Scroll * offset);
        if(start < 0) start = 0;

        // Iterate through all visible labels
        for (int i = Mathf.Min(ChatItemObjects.Count , _Paragraphs.size), b = 0; (i > 0) && (b < _Paragraphs.size); ++b)
        {
            // Change the label's text to match the paragraph
            Paragraph p = _Paragraphs.buffer[b];

            if(start > 0)
            {
                --start;
            }
            else
            {
                // The index is Count - i, so with fewer paragraphs than lines, for example 3
                // paragraphs and 5 lines, they fill slots 2, 3 and 4 and earlier slots keep their
                // old text.
                int SettingIndex = (ChatItemObjects.Count -1) - (i-1);
                ChatItemObjects[SettingIndex].Setting(p);
                --i;
            }
        }

        // Update the scroll bar
        if (scrollBar != null)
        {
            UIScrollBar sb = scrollBar as UIScrollBar;
            // The bar size is the visible fraction, for example 1 - 7/12 for 12 paragraphs and 5
            // lines.
            if (sb != null) sb.barSize = (_Paragraphs.size == 0) ? 1f : 1f - (float)scrollHeight / _Paragraphs.size;
        }
    }
}
