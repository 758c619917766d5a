/*
 * Drives one on-screen box that shows a tutorial comment, a helper text or a run of cut-scene
 * sprites, with one of the three child objects active at a time. Comments are localized strings
 * read by index. Each click moves to the next consecutive index until the count is reached, then
 * the box closes and sets an end flag that IsCommentEnd reports once. LocalizationIndex remembers
 * the string being shown, so showing the same index again is ignored until ShowOff resets it to
 * -1.
 */
using YMDebugDLL;
using Shared;
using UnityEngine;

public class YMUICommentBox : MonoBehaviour
{
    public GameObject CommentObject;
    public GameObject HelperObject;
    public GameObject CutSecenes;

    bool ShowBox;

    int _CommentCount;
    int _CurrentComment;
    int _CommentNumber;
    /// <summary>
    /// -1 means no indexed text is shown; ShowOff sets it back to -1.
    /// </summary>
    int LocalizationIndex = -1;

    public bool SHOW
    {
        get
        {
            return ShowBox;
        }
    }

    public bool SHOW_CutScene
    {
        get
        {
            return IsCutScene;
        }
    }
        
    bool IsCutScene;
    bool CommentEnd;
    int CutScenesCount;
    int CurrentCut;
    float _Delay;    

    void Update()
    {
    }

    public void ShowCommentBox(int Index, string Comment, int CommentCount, float Delay = 0.0f)
    {
        if (CommentObject == null || HelperObject == null || CutSecenes == null)
        {
            return;
        }

        // Showing the same index again resets nothing, so repeated calls do not restart a sequence
        // already on screen.
        if (LocalizationIndex == Index)
        {
            return;
        }

        _CommentNumber = Index;
        _CommentCount = CommentCount;
        // For example, Index 100 with CommentCount 3 shows strings 100, 101 and 102 over two
        // clicks, and the third click closes the box.
        _CurrentComment = 1;

        // A Delay of 0 leaves _Delay as it was; CommentClick clears it once its time has passed.
        if (Delay != 0.0f)
        {
            _Delay = Time.time + Delay;
        }

        ShowBox = true;
        CommentObject.SetActive(true);
        HelperObject.SetActive(false);
        CutSecenes.SetActive(false);


        LocalizationIndex = Index;
        string Desc = YMDataManager.GetInstance().GetString(LocalizationIndex, Comment, YMLanguageType.Language);
        CommentObject.GetComponentInChildren<UILabel>().text = Desc;
    }

    public void ShowHelperBox(int Index, string Comment)
    {
        if (CommentObject == null || HelperObject == null || CutSecenes == null)
        {
            return;
        }

        if (LocalizationIndex == Index)
        {
            return;
        }

        ShowBox = true;
        CommentObject.SetActive(false);
        HelperObject.SetActive(true);
        CutSecenes.SetActive(false);

        LocalizationIndex = Index;
        string Desc = YMDataManager.GetInstance().GetString(LocalizationIndex, Comment, YMLanguageType.Language);
        HelperObject.GetComponentInChildren<UILabel>().text = Desc;
    }

    /// <summary>
    /// Shows raw text without localization and leaves LocalizationIndex untouched, so the duplicate
    /// check does not apply.
    /// </summary>
    public void ShowHelperBox(string Comment)
    {
        if (CommentObject == null || HelperObject == null || CutSecenes == null)
        {
            return;
        }

        ShowBox = true;
        CommentObject.SetActive(false);
        HelperObject.SetActive(true);
        CutSecenes.SetActive(false);
        HelperObject.GetComponentInChildren<UILabel>().text = Comment;
    }

    public void ShowCutScenes(int Count)
    {
        CurrentCut = 1;
        CutScenesCount = Count;

        ShowBox = true;
        IsCutScene = true;

        CommentObject.SetActive(false);
        HelperObject.SetActive(false);
        CutSecenes.SetActive(true);

        // With Count 1 the test 1 < 1 fails, so the sprite keeps its current name; with Count 3 it
        // shows TutorialCut1.
        if (CurrentCut < CutScenesCount)
        {
            string CutSceneSpriteName = "TutorialCut" + CurrentCut.ToString();
            CutSecenes.GetComponentInChildren<UISprite>().spriteName = CutSceneSpriteName;
        }                
    }

    public void ShowOff()
    {
        ShowBox = false;
        // Reset before the null check so the duplicate guard clears even when objects are missing.
        LocalizationIndex = -1;

        if (CommentObject == null || HelperObject == null)
        {
            return;
        }
        CommentObject.SetActive(false);
        HelperObject.SetActive(false);
        CutSecenes.SetActive(false);
    }

    public void CutScenesClick()
    {
        // With Count 3, two clicks show cuts 2 and 3, and the third click ends the cut scene.
        if (CurrentCut < CutScenesCount)
        {
            ++CurrentCut;
            string CutSceneSpriteName = "TutorialCut" + CurrentCut.ToString();
            CutSecenes.GetComponentInChildren<UISprite>().spriteName = CutSceneSpriteName;
        }
        else
        {
            IsCutScene = false;
            CommentEnd = true;
            ShowOff();
        }
    }

    public void CommentClick()
    {
        if (_Delay != 0.0f)
        {
            // Clicks before the delay time are ignored.
            if (Time.time < _Delay)
            {
                return;
            }
            _Delay = 0.0f;
        }

        if (_CommentCount > _CurrentComment)
        {
            ++_CurrentComment;
            // The next comment is the next table index; the fallback text is used if that index
            // has no entry.
            ++LocalizationIndex;
            string Desc = YMDataManager.GetInstance().GetString(LocalizationIndex, "에러:테이블 내용없음", YMLanguageType.Language);
            CommentObject.GetComponentInChildren<UILabel>().text = Desc;
        }
        else
        {
            CommentEnd = true;
            ShowOff();
        }
    }

    /// <summary>
    /// Returns true once per finished sequence and clears the flag, so a caller polling every frame
    /// sees the end only once.
    /// </summary>
    public bool IsCommentEnd()
    {
        if (!CommentEnd)
        {
            return false;
        }

        CommentEnd = false;
        return true;
    }

    public int GetCommentCount()
    {
        // Returns the starting index given to ShowCommentBox, not the comment count.
        return _CommentNumber;
    }
}
