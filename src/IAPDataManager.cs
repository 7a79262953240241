/*
 * Keeps, per scene, the list of lockable items with their unlock method and locked flag, and
 * answers lock queries from the scene UI. Awake loads the list from the saved file if one exists,
 * otherwise from a bundled text asset where everything starts locked. SetStatus changes entries in
 * memory and SaveFile writes them back; DataManager calls SaveFile on quit and pause. PlayerPrefs
 * keys "full" and "noads" override the stored data: a full game reports nothing locked, and no-ads
 * treats rewarded locks as open.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class IAPDataManager : MonoBehaviour
{
    public static IAPDataManager instance;
    /// <summary>
    /// Outer index is the scene index (build index minus one, see GetCurrentSceneIndex); each inner
    /// list is one line of the file, holding the items of all categories in file order.
    /// </summary>
    public List<List<IAPItem>> IAPData;
    public List<IAPScene> ScenesIap;
    public Sprite LockSecondarySprite, RewardedSecondarySprite;
    string FilePath = string.Empty;
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        FilePath = Application.persistentDataPath + "/IAPItems.txt";
        // The flag chooses the saved file over the bundled asset.
        LoadFile(File.Exists(FilePath));
    }
    void Start()
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            LoadIapPrefs();
        }
    }
    /// <summary>
    /// When running on iPhone, first copies LinksManager flags into PlayerPrefs, with
    /// ResetIapsOnPlay clearing both; then reads them back into LinksManager. Example: full 0 and
    /// noads 1 give FullGame false and AdsOn false.
    /// </summary>
    void LoadIapPrefs()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (LinksManager.instance.FullGame)
            {
                PlayerPrefs.SetInt("noads", 1);
                PlayerPrefs.SetInt("full", 1);
            }
            else
            {
                PlayerPrefs.SetInt("full", 0);
            }
            if (!LinksManager.instance.FullGame)
            {
                if (!LinksManager.instance.AdsOn)
                {
                    PlayerPrefs.SetInt("noads", 1);
                }
                else
                    PlayerPrefs.SetInt("noads", 0);
            }

            if (LinksManager.instance.ResetIapsOnPlay)
            {
                PlayerPrefs.SetInt("noads", 0);
                PlayerPrefs.SetInt("full", 0);
            }
        }
        LinksManager.instance.FullGame = (PlayerPrefs.GetInt("full") == 1) ? true : false; //I will get the game type from here
        if (LinksManager.instance.FullGame)
        {
            LinksManager.instance.AdsOn = false;
        }
        else
        {
            LinksManager.instance.AdsOn = (PlayerPrefs.GetInt("noads") == 1) ? false : true;
        }

    }
    /// <summary>
    /// Line format: comma-separated category columns, each holding pipe-separated items
    /// "index.type", plus ".locked" in the saved file. The bundled asset has an extra first column
    /// and a first line, both skipped, hence Y = 1 and the second ReadLine.
    /// </summary>
    void LoadFile(bool saved)
    {
        IAPData = new List<List<IAPItem>>();
        StreamReader theReader = null;
        int Y = 0;
        if (!saved)
        {
            Y = 1;
            TextAsset file = Resources.Load<TextAsset>("IAPData/IAPItems");
            if (file == null)
            {
                Debug.LogError("Not ok");
                return;
            }
            theReader = new StreamReader(new MemoryStream(file.bytes));
        }
        else
        {
            theReader = new StreamReader(FilePath,
            System.Text.Encoding.Default);
        }
          
        string[] Tokens = theReader.ReadLine().Split(","[0]);
        if (!saved)
        {
            Tokens = theReader.ReadLine().Split(","[0]);
        }
       
        while (Tokens != null)
        {
            
            List<IAPItem> ActorsItem = new List<IAPItem>();
            // Example with the bundled layout: "x,3.0|5.1,2.2" skips column 0, gives items 3
            // (Rewarded) and 5 (InApp) in category 0 and item 2 (Both) in category 1, all locked.
            for (int i = Y; i < Tokens.Length; i++)
            {
                string[] Tokens2 = Tokens[i].Split("|"[0]);
                foreach (string item in Tokens2)
                {
                    // Empty pieces, such as from a trailing pipe, are skipped.
                    if (item == string.Empty)
                    {
                        continue;
                    }
                    IAPItem LockItem = new IAPItem();
                    string[] Tokens3 = item.Split("."[0]);
                    LockItem.ItemIndex = int.Parse(Tokens3[0]);
                    int lockType = int.Parse(Tokens3[1]);
                    if (lockType == 0)
                    {
                        LockItem.LockType = LockTypes.Rewarded;
                    }
                    else if (lockType == 1)
                    {
                        LockItem.LockType = LockTypes.InApp;
                    }
                    else if (lockType == 2)
                    {
                        LockItem.LockType = LockTypes.Both;
                    }
                    else
                    {
                        // An unknown type only logs; the item keeps the enum default, Rewarded.
                        Debug.LogError("The format is incorrect");
                    }
                    if (saved)
                    {
                        LockItem.isLocked = int.Parse(Tokens3[2]) == 1 ? true : false;
                    }
                    else
                    {
                        LockItem.isLocked = true;
                    }

                    // Subtracting Y makes the first real column category 0 in both file layouts.
                    LockItem.ItemCategoryIndex = i - Y;
                    ActorsItem.Add(LockItem);
                }
            }
            IAPData.Add(ActorsItem);
            try
            {
                // At end of file ReadLine returns null, Split throws, and the catch ends the loop.
                Tokens = theReader.ReadLine().Split(","[0]);
            }
            catch
            {
                break;
            }
        }
        theReader.Close();
    }
    /// <summary>
    /// Writes one line per scene in the saved layout, with no leading column, which LoadFile reads
    /// back with Y = 0.
    /// </summary>
    public void SaveFile()
    {
        if (IAPData.Count == 0)
            return;
        FilePath = Application.persistentDataPath + "/IAPItems.txt";
        StreamWriter sw = File.CreateText(FilePath);
        string lineToWrite;
        foreach (List<IAPItem> actors in IAPData)
        {
            lineToWrite = string.Empty;
            for (int i = 0; i < actors.Count; i++)
            {
                lineToWrite += actors[i].ItemIndex + ".";
                if (actors[i].LockType == LockTypes.Rewarded)
                {
                    lineToWrite += "0.";
                }
                else if (actors[i].LockType == LockTypes.InApp)
                {
                    lineToWrite += "1.";
                }
                else if (actors[i].LockType == LockTypes.Both)
                {
                    lineToWrite += "2.";
                }

                if (actors[i].isLocked)
                {
                    lineToWrite += "1";
                }
                else
                {
                    lineToWrite += "0";
                }

                // The separator depends on the next item: the same category joins with a pipe, a
                // new category with a comma. E.g. items (cat 0, 3, Rewarded, locked), (cat 0, 5,
                // InApp, open), (cat 1, 2, Both, locked) give "3.0.1|5.1.0,2.2.1".
                if ((i + 1) != actors.Count)
                {
                    if (actors[i].ItemCategoryIndex == actors[i + 1].ItemCategoryIndex)
                    {
                        lineToWrite += "|"; //buton diferit - index secundar
                    }
                    else
                    {
                        lineToWrite += ",";//new category - index principal
                    }

                }
            }
            sw.WriteLine(lineToWrite);
        }
        sw.Close();
    }
    /// <summary>
    /// Returns the unlock method to show for a button: None for a full game, Rewarded for a scene
    /// with no data, and None when no-ads covers a rewarded item or when no entry matches.
    /// </summary>
    public LockTypes GetLockType(int sceneIndex, int categoryIndex, int buttonIndex)
    {
        
        if (PlayerPrefs.GetInt("full") == 1)
        {
            return LockTypes.None;
        }
        if (sceneIndex >= IAPData.Count)
        {
            return LockTypes.Rewarded;
        }
        for (int i = 0; i < IAPData[sceneIndex].Count; i++)
        {
            if (IAPData[sceneIndex][i].ItemCategoryIndex == categoryIndex)
            {
                if (IAPData[sceneIndex][i].ItemIndex == buttonIndex)
                {
                    if (PlayerPrefs.GetInt("noads") == 1 && IAPData[sceneIndex][i].LockType == IAPDataManager.LockTypes.Rewarded)
                    {
                        
                        return LockTypes.None;
                    }
                    return IAPData[sceneIndex][i].LockType;
                    
                }
            }
        }
        return LockTypes.None;
    }
    /// <summary>
    /// Both and None have no sprite and return null.
    /// </summary>
    public Sprite GetLockSprite(LockTypes lockType)
    {
        if (lockType == LockTypes.Rewarded)
        {
            return RewardedSecondarySprite;
        }
        if (lockType == LockTypes.InApp)
        {
            return LockSecondarySprite;
        }
        return null;
    }
    public int GetCurrentSceneIndex()
    {
        // Build index 1 maps to IAPData[0].
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex-1;
    }
    /// <summary>
    /// True means the item is still locked. A full game, a scene beyond the data, a no-ads rewarded
    /// item, or no matching entry all count as open.
    /// </summary>
    public bool GetStatus(int itemIndex, int categoryIndex, int buildIndex=-1)
    {
        if (PlayerPrefs.GetInt("full")==1)
        {
            return false;
        }
        if(buildIndex==-1)
        {
            buildIndex = GetCurrentSceneIndex();
        }
        if (buildIndex >= IAPData.Count)
        {
            return false;
        }
        for (int i = 0; i < IAPData[buildIndex].Count; i++)
        {
            if (IAPData[buildIndex][i].ItemCategoryIndex == categoryIndex)
            {
                if (IAPData[buildIndex][i].ItemIndex == itemIndex)
                {
                    if(IAPData[buildIndex][i].LockType == LockTypes.Rewarded)
                    {
                        if(PlayerPrefs.GetInt("noads")==1)
                        {
                            return false;
                        }
                    }
                    return IAPData[buildIndex][i].isLocked;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Fuction to set status of an object
    /// </summary>
    /// <param name="itemIndex"></param>
    /// <param name="categoryIndex"></param>
    /// <param name="status"></param>
    /// <param name="buildIndex"></param>
    public void SetStatus(int itemIndex, int categoryIndex, bool status,int buildIndex)
    {
        // A scene outside the data is ignored; every entry matching both indices is updated, not
        // only the first.
        if(buildIndex>=IAPData.Count)
        {
            return;
        }
        for (int i = 0; i < IAPData[buildIndex].Count; i++)
        {
            if (IAPData[buildIndex][i].ItemCategoryIndex == categoryIndex)
            {
                if (IAPData[buildIndex][i].ItemIndex == itemIndex)
                {
                        IAPData[buildIndex][i].isLocked = status;
                }
            }
        }
    }
    public enum LockTypes
    {
        Rewarded,
        InApp,
        Both,
        None
    }
    [System.Serializable]
    public class IAPItem
    {
        public int ItemCategoryIndex;
        public int ItemIndex;
        public LockTypes LockType;
        /// <summary>
        /// New items start locked; LoadFile sets the flag explicitly either way.
        /// </summary>
        public bool isLocked = true;
    }

    public class IAPScene
    {
        public int SceneBuildIndex;
        public LockTypes LockType;
        public bool isLocked = true;
    }
}
