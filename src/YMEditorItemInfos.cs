/*
 * A Unity component holding editable counts of money and ten resources. On its first Update it
 * builds a map-data path from the loaded scene's name and passes it to MapLoad.
 * pathForDocumentsFile maps a file name to a per-platform folder: a Documents folder derived from
 * the data path on iPhone, the parent of the persistent data folder on Android, and the parent of
 * the data folder elsewhere.
 */
using UnityEngine;
using System.IO;
using System;
using Shared;

public class YMEditorItemInfos : MonoBehaviour 
{
    #region 보유 수량
    public int Money;
    public int Rock;
    public int Coal;
    public int Copper;
    public int Iron;
    public int Silver;
    public int Gold;
    public int Emerald;
    public int Ruby;
    public int Sapphire;
    public int Diamond;
    #endregion

    private bool _FirstUdpate = true;

    void Start()
    {
    }

    void Update()
    {
        if (_FirstUdpate)
        {
            _FirstUdpate = false;

            string FilePath = GetFileName();

            MapLoad(FilePath);
        }
    }

    private void MapLoad(string FilePath)
    {
    }

    private string GetFileName()
    {
        string SceneName = Application.loadedLevelName;
        int StartIndex = SceneName.LastIndexOf("/") + 1;
        int EndIndex = SceneName.LastIndexOf("Editor");
        int Cut = SceneName.Length - EndIndex;
        // Keeps the text between the last slash and the last "Editor": for "Mine01Editor",
        // StartIndex is 0, EndIndex 6 and Cut 6, giving "Mine01" and the path "MapData/Mine01". A
        // name without "Editor" gives a negative length, and Substring throws.
        string LookUpName = SceneName.Substring(StartIndex, SceneName.Length - StartIndex - Cut);
        string FilePath = "MapData/" + LookUpName;

        return FilePath;
    }

    // Returns the path to the file once it's placed in the Documents directory of the device
    public string pathForDocumentsFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(Path.Combine(path, "Documents"), filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
        else
        {
            string path = Application.dataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
    }
}
