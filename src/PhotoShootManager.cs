/*
 * Shows the saved customizations of several characters and a ring, lets the user choose which
 * characters are visible, and can wipe all saved progress. Awake wires the buttons and calls
 * LoadScene, which reads choices from DataManager.instance and turns them into sprites through the
 * _data_new_string and _data_ring_string tables and PNG files in the persistent data path. Start
 * then calls VerifyForReset, which enables Reset only when some choice, ring value or saved file
 * differs from the empty state. GlobalReset clears that shared state and those files, then loads
 * another scene.
 */
using CaptureAndSaveLib;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PhotoShootManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static PhotoShootManager instance;

    /// <summary>
    /// Bride Data
    /// </summary>
    [Header("Bride Data")]
    public _data_new_string BrideDressup;
    public _data_new_string BrideMakeup;
    public _data_ring_string Ring;
    public _data_new_string NailsData;

    /// <summary>
    /// Indexed in step with the Bride row of DataManager.instance.Data: image i shows the choice
    /// stored in slot i, so the list needs at least as many entries as that row.
    /// </summary>
    public List<Image> BrideDressupImages;
    /// <summary>
    /// Indexed in step with the Mireasa row of DataManager.instance.Data.
    /// </summary>
    public List<Image> BrideMakeupImages;
    /// <summary>
    /// Indexed by RingPart: Base takes the ring's front sprite and Materials takes the big stone.
    /// </summary>
    public List<Image> BrideRingImages;
    /// <summary>
    /// Three entries, filled from the NailsLeft0 to NailsLeft2 PNG files.
    /// </summary>
    public List<Image> BrideNailsImages;


    /// <summary>
    /// Groom Data
    /// </summary>
    [Header("Groom Data")]
    public _data_new_string GroomDressup;

    /// <summary>
    /// Indexed in step with the Miri row, plus entries 8 and 9 for the extra sprites tied to slots
    /// 1 and 4.
    /// </summary>
    public List<Image> GroomImages;


    /// <summary>
    /// Pers2 Data
    /// </summary>
    [Header("Pers2 Data")]
    public _data_new_string Pers2Dressup;

    public List<Image> Pers2Images;

    /// <summary>
    /// Instantiated under RingStoneSmallParent once for each saved small stone.
    /// </summary>
    public GameObject SmallStonePrefab;
    public Transform RingStoneSmallParent;

    [Header("Animations")]
    public Animator CharBtnsAnim;
    public Button CharBtn;

    [Header("Toggles")]
    public Button MireasaBtn;
    public Button MireBtn;
    public Button Pers2Btn;

    [Header("Personaje")]
    public GameObject Mireasa;
    public GameObject Mire;
    public GameObject Pers2;
    /// <summary>
    /// Put on a character button's image while that character is visible; set back to null when it
    /// is hidden.
    /// </summary>
    public Material OnMaterial;

    /// <summary>
    /// Made interactable by VerifyForReset only when there is something to reset.
    /// </summary>
    public Button Reset;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Each character button asks ToggleChar to flip its character and sets its own material
        // from the returned visibility. The mark therefore follows the character even when
        // ToggleChar refuses the flip.
        CharBtn.onClick.AddListener(() =>
        {
            ToggleCharBtns();
        });

        MireasaBtn.onClick.AddListener(() =>
        {
            if(ToggleChar(0))
            {
                MireasaBtn.GetComponent<Image>().material = OnMaterial;
            }
            else
            {
                MireasaBtn.GetComponent<Image>().material = null;
            }
        });

        MireBtn.onClick.AddListener(() =>
        {
            if (ToggleChar(1))
            {
                MireBtn.GetComponent<Image>().material = OnMaterial;
            }
            else
            {
                MireBtn.GetComponent<Image>().material = null;
            }
        });

        Pers2Btn.onClick.AddListener(() =>
        {
            if (ToggleChar(2))
            {
                Pers2Btn.GetComponent<Image>().material = OnMaterial;
            }
            else
            {
                Pers2Btn.GetComponent<Image>().material = null;
            }
        });

        // Runs in Awake, so the images are filled before the first frame; DataManager.instance
        // must already exist by then.
        LoadScene();
    }

    private void Start()
    {
        // Runs in Start, after LoadScene has already run in Awake.
        VerifyForReset();
    }

    /// <summary>
    /// For each dressup-style slot i, Auxiliar is the running sum of Decals[0..i], which marks
    /// where slot i's block begins in ModifiableImages. A saved value v selects Auxiliar + v. A
    /// value of -1 means no choice: the image shows entry Auxiliar + Decals[i + 1] - 1 when
    /// Defaults[i] is 1 and is hidden otherwise. Example with Decals {0, 3, 4} at slot 1: a saved 2
    /// gives 3 + 2 = 5, and an unsaved slot gives 3 + 4 - 1 = 6.
    /// </summary>
    private void LoadScene()
    {
        int Auxiliar = 0;
        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Bride].Length; i++)
        {
            // Added before use, so slot i's offset already includes Decals[i].
            Auxiliar += BrideDressup.Decals[i];
            
            if (DataManager.instance.Data[(int)CharIndex.Bride][i] == -1)
            {
                if (BrideDressup.Defaults[i] == 1)
                {
                    BrideDressupImages[i].gameObject.SetActive(true);
                    BrideDressupImages[i].sprite = Resources.Load<Sprite>(BrideDressup.ModifiableImages[Auxiliar + BrideDressup.Decals[i + 1] - 1]);
                }
                else
                {
                    BrideDressupImages[i].gameObject.SetActive(false);
                }
            }
            else
            {
                BrideDressupImages[i].gameObject.SetActive(true);
                BrideDressupImages[i].sprite = Resources.Load<Sprite>(BrideDressup.ModifiableImages[Auxiliar + DataManager.instance.Data[(int)CharIndex.Bride][i]]);
            }
        }

        Auxiliar = 0;

        // Makeup slots can have a PNG stored as Makeup{i}.png under the persistent data path.
        var path = Application.persistentDataPath + "/Makeup";
        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Mireasa].Length; i++)
        {
            Auxiliar += BrideMakeup.Decals[i];

            // Slots 0, 1 and 2 skip the file check and take their sprites from
            // BrideDressup.AdditionalImages; every other slot prefers a saved file.
            if (i != 0 && i != 1 && i != 2)
            {
                if (File.Exists(path + i + ".png"))
                {
                    // A saved file takes priority over the stored choice. The texture starts at
                    // 2x2, and LoadImage resizes it to the PNG's size.
                    byte[] bytes = File.ReadAllBytes(path + i + ".png");
                    Texture2D texture = new Texture2D(2, 2, TextureFormat.BGRA32, false);
                    texture.LoadImage(bytes);
                    // A pivot of Vector2.zero puts the sprite's origin at its bottom-left corner.
                    BrideMakeupImages[i].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);

                    BrideMakeupImages[i].gameObject.SetActive(true);

                    // Skips the stored choice for this slot once the file has been shown.
                    continue;
                }
                else
                {
                    // Without a file, only an unset slot (-1) is handled here; a slot with a
                    // stored value keeps its image as the scene has it.
                    if (DataManager.instance.Data[(int)CharIndex.Mireasa][i] == -1)
                    {
                        if (BrideMakeup.Defaults[i] == 1)
                        {
                            BrideMakeupImages[i].gameObject.SetActive(true);
                            BrideMakeupImages[i].sprite = Resources.Load<Sprite>(BrideMakeup.ModifiableImages[Auxiliar + BrideMakeup.Decals[i + 1] - 1]);
                            Debug.Log(BrideMakeup.ModifiableImages[Auxiliar + BrideMakeup.Decals[i + 1] - 1]);
                        }
                        else
                        {
                            BrideMakeupImages[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                if (DataManager.instance.Data[(int)CharIndex.Mireasa][i] == -1)
                {
                    if (BrideMakeup.Defaults[i] == 1)
                    {
                        BrideMakeupImages[i].gameObject.SetActive(true);
                        BrideMakeupImages[i].sprite = Resources.Load<Sprite>(BrideDressup.AdditionalImages[Auxiliar + BrideMakeup.Decals[i + 1] - 1]);
                    }
                    else
                    {
                        BrideMakeupImages[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    BrideMakeupImages[i].gameObject.SetActive(true);
                    BrideMakeupImages[i].sprite = Resources.Load<Sprite>(BrideDressup.AdditionalImages[Auxiliar + DataManager.instance.Data[(int)CharIndex.Mireasa][i]]);
                }
            }
        }

        // Front sprites are indexed by ColorIndex + 9 * ShapeIndex. For example, color 2 and shape
        // 1 give entry 11.
        int IndexA = DataManager.instance.Ring.ColorIndex + 9 * DataManager.instance.Ring.ShapeIndex;

        BrideRingImages[(int)RingPart.Base].sprite = Resources.Load<Sprite>(Ring.FrontSprites[IndexA]);

        // BigStoneIndex 0 means no big stone. Other values are 1-based into Ring.BigStones, so 3
        // loads BigStones[2].
        if (DataManager.instance.Ring.BigStoneIndex == 0)
        {
            BrideRingImages[(int)RingPart.Materials].gameObject.SetActive(false);
        }
        else
        {
            BrideRingImages[(int)RingPart.Materials].gameObject.SetActive(true);
            BrideRingImages[(int)RingPart.Materials].sprite = Resources.Load<Sprite>(Ring.BigStones[DataManager.instance.Ring.BigStoneIndex - 1]);
        }

        int Iterator = 0;
        // SmallStonesPositions and SmallStonesParameters are read in step through Iterator, so the
        // parameter list needs the same order and at least as many entries. A position's x and y
        // place the stone, and its z is a 1-based index into Ring.SmallStones. A parameter's x
        // scales both axes and its y is the rotation in degrees about z.
        foreach (var item in DataManager.instance.Ring.SmallStonesPositions)
        {
            GameObject Instance = Instantiate(SmallStonePrefab, RingStoneSmallParent);
            // The stone script is switched off in this view, while index still ties the object to
            // its saved entry.
            Instance.GetComponent<SmallStoneScript>().enabled = false;
            Instance.transform.localPosition = new Vector3(item.x, item.y, 0);
            Instance.GetComponent<Image>().sprite = Resources.Load<Sprite>(Ring.SmallStones[(int)item.z - 1]);
            Instance.transform.localScale = new Vector3(DataManager.instance.Ring.SmallStonesParameters[Iterator].x, DataManager.instance.Ring.SmallStonesParameters[Iterator].x, 1);
            Instance.transform.rotation = Quaternion.Euler(new Vector3(0, 0, DataManager.instance.Ring.SmallStonesParameters[Iterator].y));
            Instance.GetComponent<SmallStoneScript>().index = Iterator;
            Iterator++;
        }

        // Only the NailsLeft files are shown here. A missing file clears that nail image's sprite
        // and hides it.
        path = Application.persistentDataPath + "/NailsLeft";
        for (int i = 0; i < 3; i++)
        {
            if (File.Exists(path + i + ".png"))
            {
                byte[] bytes = File.ReadAllBytes(path + i + ".png");
                Texture2D texture = new Texture2D(2, 2, TextureFormat.BGRA32, false);
                texture.LoadImage(bytes);
                BrideNailsImages[i].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);

                BrideNailsImages[i].gameObject.SetActive(true);
            }
            else
            {
                BrideNailsImages[i].sprite = null;
                BrideNailsImages[i].gameObject.SetActive(false);
            }
        }

        Auxiliar = 0;
        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Miri].Length; i++)
        {
            Auxiliar += GroomDressup.Decals[i];

            if (DataManager.instance.Data[(int)CharIndex.Miri][i] == -1)
            {
                if (GroomDressup.Defaults[i] == 1)
                {
                    GroomImages[i].gameObject.SetActive(true);
                    GroomImages[i].sprite = Resources.Load<Sprite>(GroomDressup.ModifiableImages[Auxiliar + GroomDressup.Decals[i + 1] - 1]);
                }
                else
                {
                    GroomImages[i].gameObject.SetActive(false);
                }
            }
            else
            {
                GroomImages[i].gameObject.SetActive(true);
                GroomImages[i].sprite = Resources.Load<Sprite>(GroomDressup.ModifiableImages[Auxiliar + DataManager.instance.Data[(int)CharIndex.Miri][i]]);

                // Groom slots 1 and 4 also drive extra images 8 and 9. Slot 1 reads
                // AdditionalImages[v], and slot 4 reads AdditionalImages[v + 12], so v = 3 reads
                // entry 15. An empty string hides the extra image.
                if (i == 1)
                {
                    if (GroomDressup.AdditionalImages[DataManager.instance.Data[(int)CharIndex.Miri][i]] != string.Empty)
                    {
                        GroomImages[8].gameObject.SetActive(true);
                        GroomImages[8].sprite = Resources.Load<Sprite>(GroomDressup.AdditionalImages[DataManager.instance.Data[(int)CharIndex.Miri][i]]);
                    }
                    else
                    {
                        GroomImages[8].gameObject.SetActive(false);
                    }
                }
                else if (i == 4)
                {
                    if (GroomDressup.AdditionalImages[DataManager.instance.Data[(int)CharIndex.Miri][i] + 12] != string.Empty)
                    {
                        GroomImages[9].gameObject.SetActive(true);
                        GroomImages[9].sprite = Resources.Load<Sprite>(GroomDressup.AdditionalImages[DataManager.instance.Data[(int)CharIndex.Miri][i] + 12]);
                    }
                    else
                    {
                        GroomImages[9].gameObject.SetActive(false);
                    }
                }
            }
        }

        Auxiliar = 0;
        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Pers2].Length; i++)
        {
            Auxiliar += Pers2Dressup.Decals[i];

            if (DataManager.instance.Data[(int)CharIndex.Pers2][i] == -1)
            {
                if (Pers2Dressup.Defaults[i] == 1)
                {
                    Pers2Images[i].gameObject.SetActive(true);
                    Pers2Images[i].sprite = Resources.Load<Sprite>(Pers2Dressup.ModifiableImages[Auxiliar + Pers2Dressup.Decals[i + 1] - 1]);
                }
                else
                {
                    Pers2Images[i].gameObject.SetActive(false);
                }
            }
            else
            {
                Pers2Images[i].gameObject.SetActive(true);
                Pers2Images[i].sprite = Resources.Load<Sprite>(Pers2Dressup.ModifiableImages[Auxiliar + DataManager.instance.Data[(int)CharIndex.Pers2][i]]);
            }
        }

        
    }

    /// <summary>
    /// Chooses an animation from the exact anchored x of the button panel. At -180 it plays
    /// CharBtnsOn, at 183 it plays CharBtnsOff, and at any other x, such as a position between the
    /// two, the click is ignored.
    /// </summary>
    public void ToggleCharBtns()
    {
        if (CharBtnsAnim.GetComponent<RectTransform>().anchoredPosition.x != -180 && CharBtnsAnim.GetComponent<RectTransform>().anchoredPosition.x != 183)
            return;

        if (CharBtnsAnim.GetComponent<RectTransform>().anchoredPosition.x == -180)
        {
            CharBtnsAnim.Play("CharBtnsOn", 0, 0);
        }
        else if (CharBtnsAnim.GetComponent<RectTransform>().anchoredPosition.x == 183)
        {
            CharBtnsAnim.Play("CharBtnsOff", 0, 0);
        }
    }

    /// <summary>
    /// Flips one character's visibility but never hides the last visible one, then returns whether
    /// that character ends up visible. A hidden character is shown only when another is already
    /// visible. A visible one is hidden only when it is not the only one visible. Example: with
    /// only Mire visible, index 1 is refused and returns true, while index 0 shows Mireasa and
    /// returns true. An index outside 0 to 2 returns false.
    /// </summary>
    public bool ToggleChar(int index)
    {
        int activeCount = 0;
        if (Mireasa.activeSelf)
            activeCount++;
        if (Mire.activeSelf)
            activeCount++;
        if (Pers2.activeSelf)
            activeCount++;

        if (index == 0)
        {
            // The first clause shows a hidden character when at least one other is visible. The
            // second clause hides a visible character unless it is the only one.
            if (activeCount >= 1 && Mireasa.activeSelf == false || activeCount != 1 && Mireasa.activeSelf == true)
            {
                Mireasa.SetActive(!Mireasa.activeSelf);
            }
            return Mireasa.activeSelf;
        }
        else if (index == 1)
        {
            if (activeCount >= 1 && Mire.activeSelf == false || activeCount != 1 && Mire.activeSelf == true)
            {
                Mire.SetActive(!Mire.activeSelf);
            }
            return Mire.activeSelf;
        }
        else if (index == 2)
        {
            if (activeCount >= 1 && Pers2.activeSelf == false || activeCount != 1 && Pers2.activeSelf == true)
            {
                Pers2.SetActive(!Pers2.activeSelf);
            }
            return Pers2.activeSelf;
        }

        return false;
    }

    /// <summary>
    /// Sets the Bride, Mireasa, Miri and Pers2 rows to -1 and deletes the saved Makeup, NailsLeft
    /// and NailsRight PNG files. It also zeroes the ring and gives it new empty stone lists and
    /// sets both tutorial flags to 0. After that it hides the banner and loads the HairSalon scene.
    /// </summary>
    public void GlobalReset()
    {
        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Bride].Length; i++)
        {
            DataManager.instance.Data[(int)CharIndex.Bride][i] = -1;
        }

        var path = Application.persistentDataPath + "/Makeup";
        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Mireasa].Length; i++)
        {
            DataManager.instance.Data[(int)CharIndex.Mireasa][i] = -1;

            // The file is deleted only if it exists, so a slot without a saved file is simply
            // skipped.
            if (File.Exists(path + i + ".png"))
            {
                File.Delete(path + i + ".png");
            }
        }

        DataManager.instance.Ring.ColorIndex = 0;
        DataManager.instance.Ring.ShapeIndex = 0;
        DataManager.instance.Ring.BigStoneIndex = 0;
        DataManager.instance.Ring.SmallStonesPositions = new List<Vector3>();
        DataManager.instance.Ring.SmallStonesParameters = new List<Vector2>();

        path = Application.persistentDataPath + "/NailsLeft";
        var path2 = Application.persistentDataPath + "/NailsRight";
        for (int i = 0; i < 3; i++)
        {
            if (File.Exists(path + i + ".png"))
            {
                File.Delete(path + i + ".png");
            }
            if(File.Exists(path2 + i + ".png"))
            {
                File.Delete(path2 + i + ".png");
            }
        }

        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Miri].Length; i++)
        {
            DataManager.instance.Data[(int)CharIndex.Miri][i] = -1;
        }

        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Pers2].Length; i++)
        {
            DataManager.instance.Data[(int)CharIndex.Pers2][i] = -1;
        }

        // Setting the tutorial flags to 0 lets the nails and ring tutorials be treated as unseen
        // again.
        PlayerPrefs.SetInt("TutorialNails", 0);
        PlayerPrefs.SetInt("TutorialRing", 0);

        BannerControl.HideBannerAd();
        // The scene change comes last, after all shared state and files have been cleared.
        LoadSceneManager.instance.LoadScene((int)Shops.HairSalon, true);

    }

    /// <summary>
    /// Enables Reset when anything differs from what GlobalReset leaves behind: a set slot in
    /// Bride, Mireasa, Miri or Pers2, a Makeup or nail PNG on disk, a non-zero ring value or a
    /// small stone, or a set nail style or nail color. Each later group is checked only while
    /// nothing has been found yet.
    /// </summary>
    public void VerifyForReset()
    {
        
        bool interactable = false;
        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Bride].Length; i++)
        {
            if (DataManager.instance.Data[(int)CharIndex.Bride][i] != -1)
            {
                interactable = true;
                break;
            }
        }

        if (!interactable)
        {
            var path = Application.persistentDataPath + "/Makeup";
            for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Mireasa].Length; i++)
            {
                if (DataManager.instance.Data[(int)CharIndex.Mireasa][i] != -1)
                {
                    interactable = true;
                    break;
                }

                // A saved file counts even when the stored choice for that slot is -1.
                if (File.Exists(path + i + ".png"))
                {
                    interactable = true;
                    break;
                }
            }
        }

        if (!interactable)
        {
            if (DataManager.instance.Ring.ColorIndex != 0)
            {
                interactable = true;
            }
            if (DataManager.instance.Ring.ShapeIndex != 0)
            {
                interactable = true;
            }
            if (DataManager.instance.Ring.BigStoneIndex != 0)
            {
                interactable = true;
            }
            if (DataManager.instance.Ring.SmallStonesPositions.Count != 0)
            {
                interactable = true;
            }
        }

        if (!interactable)
        {
            var path = Application.persistentDataPath + "/NailsLeft";
            var path2 = Application.persistentDataPath + "/NailsRight";
            for (int i = 0; i < 3; i++)
            {
                if (File.Exists(path + i + ".png"))
                {
                    interactable = true;
                    break;
                }
                if (File.Exists(path2 + i + ".png"))
                {
                    interactable = true;
                    break;
                }
            }

            // Only the NailStyle and NailColor entries of the Nails row are checked here.
            if (DataManager.instance.Data[(int)CharIndex.Nails][(int)CustomizationType.NailStyle] != -1)
            {
                interactable = true;
            }
            if (DataManager.instance.Data[(int)CharIndex.Nails][(int)CustomizationType.NailColor] != -1)
            {
                interactable = true;
            }
        }

        if (!interactable)
        {
            for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Miri].Length; i++)
            {
                if (DataManager.instance.Data[(int)CharIndex.Miri][i] != -1)
                {
                    interactable = true;
                    break;
                }
            }
        }

        if (!interactable)
        {
            for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Pers2].Length; i++)
            {
                if (DataManager.instance.Data[(int)CharIndex.Pers2][i] != -1)
                {
                    interactable = true;
                    break;
                }
            }
        }

        // Applied once at the end, so Reset stays off when every check finds the empty state.
        Reset.interactable = interactable;
    }
}
