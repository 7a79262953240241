/*
 * Keeps the per-category makeup and dressup choices of one character view, shows them as UI
 * sprites and writes them back on save. Awake copies the saved choices from DataManager into the
 * two local lists. LoadSceneAsync, started from Start and again after a reset or shuffle, turns
 * those lists, the drawn textures and the PNG files under the persistent data path into sprites.
 * ChangeSprite shows the stored item of the open category, while ResetScene and Shuffle rewrite
 * the lists and reload behind a black fade. SaveScene copies the lists back and writes or deletes
 * the drawn PNGs. Categories whose main button has a DragParent are drawn by hand and keep their
 * state in DrawTextures rather than in item indices.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class MakeupManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake only; any later instance leaves it pointing at the first one.
    /// </summary>
    public static MakeupManager instance;

    [Header("Modifiable Images")]
    public List<Image> MakeupImages;

    [Header("Static Images")]
    public List<Image> DressupImages;

    [Header("Saved Data")]
    public _data_new_string MakeupData;
    /// <summary>
    /// Only its Decals, Defaults and CategoryNo are read; the dressup sprite paths themselves come
    /// from MakeupData.AdditionalImages.
    /// </summary>
    public _data_new_string DressupData;
    /// <summary>
    /// One entry per makeup category, copied from DataManager.Data[CharIndex.Mireasa]; -1 means no
    /// item chosen, otherwise the item's offset within its category.
    /// </summary>
    public List<int> LocalSaveMakeup;
    /// <summary>
    /// One entry per dressup category, copied from DataManager.Data[CharIndex.Bride], with the same
    /// -1 rule as the makeup list.
    /// </summary>
    public List<int> LocalSaveDressup;
    /// <summary>
    /// Indexed like the makeup categories; holds the hand-drawn texture of a category whose main
    /// button has a DragParent, and null means nothing is drawn, which makes SaveScene delete that
    /// category's PNG.
    /// </summary>
    public List<Texture2D> DrawTextures;

    public Button ResetBtn;

    /// <summary>
    /// True while LoadSceneAsync runs; AnimateReset and AnimateShuffle poll it to wait for the
    /// reload to finish.
    /// </summary>
    private bool isLoadingScene;

    private void Awake()
    {
        if (instance == null)
            instance = this;

        ResetBtn.onClick.AddListener(() =>
        {
            ResetScene();
        });

        // Copies are taken so that edits stay local until SaveScene writes them back into
        // DataManager.
        LocalSaveMakeup = new List<int>();
        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Mireasa].Length; i++)
        {
            LocalSaveMakeup.Add(DataManager.instance.Data[(int)CharIndex.Mireasa][i]);
        }
        LocalSaveDressup = new List<int>();
        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Bride].Length; i++)
        {
            LocalSaveDressup.Add(DataManager.instance.Data[(int)CharIndex.Bride][i]);
        }
    }

    void Start()
    {
        // The first load runs without isReset, so drawn categories read their saved PNG files.
        StartCoroutine(LoadSceneAsync());
    }

    /// <summary>
    /// Writes the local lists into DataManager.Data and mirrors DrawTextures to Makeup&lt;i&gt;.png
    /// files. Drawn categories store -1, since their state lives only in the PNG. Loop bounds come
    /// from DataManager's array lengths, so LocalSaveMakeup, LocalSaveDressup and MainButtons must
    /// be at least as long.
    /// </summary>
    public void SaveScene()
    {
        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Mireasa].Length; i++)
        {
            if (MainBtnController.instance.MainButtons[i].DragParent != null)
            {
                DataManager.instance.Data[(int)CharIndex.Mireasa][i] = -1;
            }
            else
            {
                DataManager.instance.Data[(int)CharIndex.Mireasa][i] = LocalSaveMakeup[i];
            }
        }

        for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Bride].Length; i++)
        {
            DataManager.instance.Data[(int)CharIndex.Bride][i] = LocalSaveDressup[i];
        }

        // A null texture deletes the old PNG, so a cleared drawing is not read back on the next
        // load.
        for (int i = 0; i < DrawTextures.Count; i++)
        {
            if (DrawTextures[i] == null)
            {
                if (File.Exists(Application.persistentDataPath + "/Makeup" + i + ".png"))
                {
                    System.IO.File.Delete(Application.persistentDataPath + "/Makeup" + i + ".png");
                }
            }
            else
            {
                byte[] bytes = DrawTextures[i].EncodeToPNG();

                File.WriteAllBytes(Application.persistentDataPath + "/Makeup" + i + ".png", bytes);
            }
        }
    }

    #region LOAD
    /// <summary>
    /// Rebuilds every makeup and dressup image from the local lists, one category after another,
    /// yielding each frame until a Resources.LoadAsync request is done. With isReset true, drawn
    /// categories without a texture fall back to their default image, or are hidden, instead of
    /// reading their saved PNG.
    /// </summary>
    IEnumerator LoadSceneAsync(bool isReset = false)
    {
        isLoadingScene = true;

        int decal = 0;
        string path = Application.persistentDataPath + "/Makeup";

        // With a category open, points CurrentItemIndex at that category's stored item and shows
        // the glow only when an item is chosen.
        if (ButtonsDetails.instance.CurrentCategoryIndex >= 0)
        {
            // The scene name decides which list the category index refers to.
            if (ButtonsDetails.instance.SceneData.name == "BrideMakeupBigNew")
            {
                ButtonsDetails.instance.CurrentItemIndex = LocalSaveMakeup[ButtonsDetails.instance.CurrentCategoryIndex];
            }
            else
            {
                ButtonsDetails.instance.CurrentItemIndex = LocalSaveDressup[ButtonsDetails.instance.CurrentCategoryIndex];
            }

            if (ButtonsDetails.instance.CurrentItemIndex == -1)
            {
                SecondaryBtnController.instance.Glow.gameObject.SetActive(false);
            }
            else
            {
                SecondaryBtnController.instance.Glow.gameObject.SetActive(true);
            }
        }


        for (int i = 0; i < LocalSaveMakeup.Count; i++)
        {
            // After this line decal is the sum of Decals[0..i], the offset of category i's first
            // image. For example, Decals {0, 5, 3} gives 0 for category 0 and 5 for category 1.
            decal += MakeupData.Decals[i];
            // In a drawn category the image comes from DrawTextures, the saved PNG or the default,
            // and never from LocalSaveMakeup.
            if (MainBtnController.instance.MainButtons[i].DragParent != null)
            {
                if (DrawTextures[i] != null)
                {
                    MakeupImages[i].sprite = Sprite.Create(DrawTextures[i], new Rect(0.0f, 0.0f, DrawTextures[i].width, DrawTextures[i].height), Vector2.zero);
                    MakeupImages[i].gameObject.SetActive(true);
                }
                else if (isReset == true)
                {
                    if (MakeupData.Defaults[i] == 1)
                    {
                        MakeupImages[i].gameObject.SetActive(true);
                        // decal + Decals[i + 1] - 1 is the last path before the next category
                        // starts, and serves as the category's default image. With Decals {0, 5,
                        // 3}, category 0 uses index 4 and category 1 uses index 7.
                        ResourceRequest req = Resources.LoadAsync<Sprite>(MakeupData.ModifiableImages[decal + MakeupData.Decals[i + 1] - 1]);
                        while (!req.isDone)
                            yield return null;
                        MakeupImages[i].sprite = req.asset as Sprite;
                    }
                    else
                    {
                        MakeupImages[i].gameObject.SetActive(false);
                        MakeupImages[i].sprite = null;
                    }
                }
                else
                {
                    // On a normal load a sprite that is already set is kept; only empty images
                    // read the PNG or the default.
                    if (MakeupImages[i].sprite == null)
                    {
                        if (File.Exists(path + i + ".png"))
                        {
                            var bytes = File.ReadAllBytes(path + i + ".png");
                            // LoadImage replaces the 2x2 size with the PNG's own dimensions.
                            Texture2D tex = new Texture2D(2, 2, TextureFormat.BGRA32, false);
                            tex.LoadImage(bytes);

                            MakeupImages[i].sprite = Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), Vector2.zero);
                            MakeupImages[i].gameObject.SetActive(true);
                            // Storing the texture lets SaveScene and VerifyForReset treat the
                            // drawing as present.
                            DrawTextures[i] = tex;
                        }
                        else if (MakeupData.Defaults[i] == 1)
                        {
                            MakeupImages[i].gameObject.SetActive(true);
                            ResourceRequest req = Resources.LoadAsync<Sprite>(MakeupData.ModifiableImages[decal + MakeupData.Decals[i + 1] - 1]);
                            while (!req.isDone)
                                yield return null;
                            MakeupImages[i].sprite = req.asset as Sprite;
                        }
                        else
                        {
                            MakeupImages[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                // In an item-based category, -1 shows the default image if the category has one,
                // and otherwise clears and hides the image.
                if (LocalSaveMakeup[i] == -1)
                {
                    if (MakeupData.Defaults[i] == 1 && MainBtnController.instance.MainButtons[i].DragParent == null)
                    {
                        MakeupImages[i].gameObject.SetActive(true);
                        ResourceRequest req = Resources.LoadAsync<Sprite>(MakeupData.ModifiableImages[decal + MakeupData.Decals[i + 1] - 1]);
                        while (!req.isDone)
                            yield return null;
                        MakeupImages[i].sprite = req.asset as Sprite;
                    }
                    else
                    {
                        MakeupImages[i].sprite = null;
                        MakeupImages[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    MakeupImages[i].gameObject.SetActive(true);
                    // A chosen item sits at its offset from the category start; item 1 of category
                    // 1 with Decals {0, 5, 3} is path 6.
                    ResourceRequest req = Resources.LoadAsync<Sprite>(MakeupData.ModifiableImages[decal + LocalSaveMakeup[i]]);
                    while (!req.isDone)
                        yield return null;
                    MakeupImages[i].sprite = req.asset as Sprite;
                }
            }
        }

        // Dressup offsets are counted again from zero.
        decal = 0;

        for (int i = 0; i < LocalSaveDressup.Count; i++)
        {
            decal += DressupData.Decals[i];
            // Categories with no image assigned are skipped, but their Decals entry has already
            // been added to the offset.
            if (DressupImages[i] != null)
            {
                if (LocalSaveDressup[i] == -1)
                {
                    if (DressupData.Defaults[i] == 1)
                    {
                        DressupImages[i].gameObject.SetActive(true);
                        // Dressup paths come from MakeupData.AdditionalImages, indexed with
                        // DressupData's offsets and defaults.
                        ResourceRequest req = Resources.LoadAsync<Sprite>(MakeupData.AdditionalImages[decal + DressupData.Decals[i + 1] - 1]);
                        while (!req.isDone)
                            yield return null;
                        DressupImages[i].sprite = req.asset as Sprite;
                    }
                    else
                    {
                        DressupImages[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    DressupImages[i].gameObject.SetActive(true);
                    ResourceRequest req = Resources.LoadAsync<Sprite>(MakeupData.AdditionalImages[decal + LocalSaveDressup[i]]);
                    while (!req.isDone)
                        yield return null;
                    DressupImages[i].sprite = req.asset as Sprite;
                }
            }
        }

        isLoadingScene = false;

        // Runs after loading, so the reset button reflects the state that was just loaded.
        VerifyForReset();
    }
    #endregion

    #region RESET
    /// <summary>
    /// Sets item-based categories to -1 and drops drawn textures, but resets only dressup
    /// categories 0, 4, 5 and 9; the other dressup categories keep their items. VerifyForReset
    /// checks the same four indices and Shuffle randomises them.
    /// </summary>
    public void ResetScene()
    {
        for (int i = 0; i < LocalSaveMakeup.Count; i++)
        {
            if (MainBtnController.instance.MainButtons[i].DragParent == null)
            {
                LocalSaveMakeup[i] = -1;
            }
            else
            {
                DrawTextures[i] = null;
            }
        }
        LocalSaveDressup[0] = -1;
        LocalSaveDressup[4] = -1;
        LocalSaveDressup[5] = -1;
        LocalSaveDressup[9] = -1;

        SwipeTrail.instance.ResetDraw();

        StartCoroutine(AnimateReset());
    }

    /// <summary>
    /// Fades to black, waits one second, reloads with isReset and waits on isLoadingScene before
    /// preparing drawing again and fading back. StartCoroutine runs LoadSceneAsync up to its first
    /// yield at once, so isLoadingScene is already true when polling starts, or already false if
    /// nothing had to load asynchronously.
    /// </summary>
    IEnumerator AnimateReset()
    {
        BannerControl.HideBannerAd();

        TranzitieScript.ToggleBlackFadeTranzition(true);

        yield return new WaitForSeconds(1f);

        StartCoroutine(LoadSceneAsync(true));

        while (isLoadingScene == true)
            yield return null;

        // Prepares drawing again for the open category now that its image has been reset.
        PrepareMakeupForDraw();

        TranzitieScript.ToggleBlackFadeTranzition(false);
    }
    #endregion

    #region CHANGE SPRITE
    /// <summary>
    /// Hands the texture of the current makeup category's chosen item to SwipeTrail as the drawing
    /// source. Returns without action when no category is open, the index is outside the makeup
    /// list or no item is chosen. The path index is the one LoadSceneAsync uses: the sum of
    /// Decals[0..category] plus the item.
    /// </summary>
    public void PrepareMakeupForDraw()
    {
        if (ButtonsDetails.instance.CurrentCategoryIndex < 0 || ButtonsDetails.instance.CurrentCategoryIndex >= LocalSaveMakeup.Count)
            return;

        if (LocalSaveMakeup[ButtonsDetails.instance.CurrentCategoryIndex] == -1)
            return;

        int strength = 20;
        int decal = 0;

        for (int i = 0; i <= ButtonsDetails.instance.CurrentCategoryIndex; i++)
            decal += MakeupData.Decals[i];

        if (LocalSaveMakeup[ButtonsDetails.instance.CurrentCategoryIndex] != -1)
            decal += LocalSaveMakeup[ButtonsDetails.instance.CurrentCategoryIndex];

        // Main buttons with ButtonArrayIndex 5 draw with strength 30 instead of 20.
        if (MainBtnController.instance.MainButtons[ButtonsDetails.instance.CurrentCategoryIndex].ButtonArrayIndex ==5)
        {
            strength = 30;
        }

        Sprite tempSprite = Resources.Load<Sprite>(MakeupData.ModifiableImages[decal]);
        SwipeTrail.instance.InitializeDraw(tempSprite.texture, MakeupImages[ButtonsDetails.instance.CurrentCategoryIndex], MainBtnController.instance.MainButtons[ButtonsDetails.instance.CurrentCategoryIndex].Varf, strength, true);
    }

    /// <summary>
    /// Picks a random item for every makeup category and for dressup categories 0, 4, 5 and 9,
    /// drawing again while IAPDataManager.GetStatus returns true for the pick, then reloads behind
    /// a fade. Integer Random.Range excludes its upper bound, so picks run from 0 to CategoryNo -
    /// 1, and the same bound applies to every category.
    /// </summary>
    public void Shuffle()
    {
        int decal = 0, randomIndex = 0;

        for (int i = 0; i < LocalSaveMakeup.Count; i++)
        {
            decal += MakeupData.Decals[i];

            randomIndex = Random.Range(0, MakeupData.CategoryNo);
            while (IAPDataManager.instance.GetStatus(randomIndex + 1, i, -1))
                randomIndex = Random.Range(0, MakeupData.CategoryNo);

            // Item-based categories get the index. Drawn categories get that item's texture as
            // their drawing, which LoadSceneAsync then shows through its DrawTextures branch.
            if (MainBtnController.instance.MainButtons[i].DragParent == null)
            {
                LocalSaveMakeup[i] = randomIndex;
            }
            else
            {
                DrawTextures[i] = Resources.Load<Sprite>(MakeupData.ModifiableImages[randomIndex + decal]).texture;
            }
        }

        int[] tempIndex = { 0, 4, 5, 9 };

        for (int i = 0; i < tempIndex.Length; i++)
        {
            randomIndex = Random.Range(0, DressupData.CategoryNo);
            while (IAPDataManager.instance.GetStatus(randomIndex + 1, tempIndex[i], 1))
                randomIndex = Random.Range(0, DressupData.CategoryNo);

            LocalSaveDressup[tempIndex[i]] = randomIndex;
        }

        AudioManager.instance.PlayClip("categorii");

        SwipeTrail.instance.Varf = null;

        StartCoroutine(AnimateShuffle());
    }
    /// <summary>
    /// Uses the same fade and wait as AnimateReset but loads without isReset, so drawn categories
    /// show the textures Shuffle put into DrawTextures. It then turns drawing off instead of
    /// preparing it.
    /// </summary>
    IEnumerator AnimateShuffle()
    {
        BannerControl.HideBannerAd();

        TranzitieScript.ToggleBlackFadeTranzition(true);

        yield return new WaitForSeconds(1f);

        StartCoroutine(LoadSceneAsync(false));

        while (isLoadingScene == true)
            yield return null;

        SwipeTrail.instance.canDraw = false;

        TranzitieScript.ToggleBlackFadeTranzition(false);
    }

    /// <summary>
    /// Enables the reset button when anything ResetScene would clear is set: an item-based makeup
    /// category with an item, a drawn category with a texture, or dressup category 0, 4, 5 or 9
    /// with an item. The makeup loop stops at the first match.
    /// </summary>
    public void VerifyForReset()
    {
        Debug.Log("Verify for reset");

        bool interactable = false;

        for (int i = 0; i < LocalSaveMakeup.Count; i++)
        {
            if (MainBtnController.instance.MainButtons[i].DragParent == null)
            {
                if (LocalSaveMakeup[i] != -1)
                {
                    interactable = true;

                    break;
                }
            }
            else
            {
                if (DrawTextures[i] != null)
                {
                    interactable = true;

                    break;
                }
            }
        }

        if (LocalSaveDressup[0] != -1)
            interactable = true;
        else if(LocalSaveDressup[4] != -1)
            interactable = true;
        else if(LocalSaveDressup[5] != -1)
            interactable = true;
        else if(LocalSaveDressup[9] != -1)
            interactable = true;

        ResetBtn.interactable = interactable;
    }

    /// <summary>
    /// Shows the stored item of the current category on its image, using the dressup lists when the
    /// scene is BrideDressupNew and the makeup lists otherwise, then refreshes the reset button. An
    /// index at or above CategoryNo is logged and returns early, which skips VerifyForReset.
    /// </summary>
    public void ChangeSprite()
    {
        if (ButtonsDetails.instance.SceneData.name == "BrideDressupNew")
        {
            if (LocalSaveDressup[ButtonsDetails.instance.CurrentCategoryIndex] >= DressupData.CategoryNo)
            {
                Debug.Log("Item index is too big");
                return;
            }
	
            if (LocalSaveDressup[ButtonsDetails.instance.CurrentCategoryIndex] == -1)
            {
                if (DressupData.Defaults[ButtonsDetails.instance.CurrentCategoryIndex] == 1)
                {
                    int decal = 0;

                    // Summing through Decals[category + 1] and subtracting one gives the
                    // category's default image, the same index LoadSceneAsync uses.
                    for (int i = 0; i <= ButtonsDetails.instance.CurrentCategoryIndex + 1; i++)
                        decal += DressupData.Decals[i];

                    decal -= 1;

                    // Only the sprite is set here; the image's active state is left as it was.
                    DressupImages[ButtonsDetails.instance.CurrentCategoryIndex].sprite = Resources.Load<Sprite>(MakeupData.AdditionalImages[decal]);
                }
                else
                {
                    DressupImages[ButtonsDetails.instance.CurrentCategoryIndex].gameObject.SetActive(false);
                }
            }
            else
            {
                int decal = 0;

                for (int i = 0; i <= ButtonsDetails.instance.CurrentCategoryIndex; i++)
                    decal += DressupData.Decals[i];

                decal += LocalSaveDressup[ButtonsDetails.instance.CurrentCategoryIndex];

                DressupImages[ButtonsDetails.instance.CurrentCategoryIndex].sprite = Resources.Load<Sprite>(MakeupData.AdditionalImages[decal]);
                DressupImages[ButtonsDetails.instance.CurrentCategoryIndex].gameObject.SetActive(true);

                AudioManager.instance.PlayClip("particule");

                // Each of the four dressup categories that reset and shuffle handle has its own
                // particle index from 8 to 11; any other category uses 0.
                int particleIndex = 0;
                if (ButtonsDetails.instance.CurrentCategoryIndex == 0)
                {
                    particleIndex = 8;
                }
                else if (ButtonsDetails.instance.CurrentCategoryIndex == 5)
                {
                    particleIndex = 9;
                }
                else if (ButtonsDetails.instance.CurrentCategoryIndex == 4)
                {
                    particleIndex = 10;
                }
                else if (ButtonsDetails.instance.CurrentCategoryIndex == 9)
                {
                    particleIndex = 11;
                }
                
                ParticleManager.SpawnParticles(particleIndex);
            }
        }
        else
        {
            if (LocalSaveMakeup[ButtonsDetails.instance.CurrentCategoryIndex] >= MakeupData.CategoryNo)
            {
                Debug.Log("Item index is too big");
                return;
            }

            if (LocalSaveMakeup[ButtonsDetails.instance.CurrentCategoryIndex] == -1)
            {
                if (MakeupData.Defaults[ButtonsDetails.instance.CurrentCategoryIndex] == 1)
                {
                    int decal = 0;

                    for (int i = 0; i <= ButtonsDetails.instance.CurrentCategoryIndex + 1; i++)
                        decal += MakeupData.Decals[i];

                    decal -= 1;

                    MakeupImages[ButtonsDetails.instance.CurrentCategoryIndex].sprite = Resources.Load<Sprite>(MakeupData.ModifiableImages[decal]);
                }
                else
                {
                    MakeupImages[ButtonsDetails.instance.CurrentCategoryIndex].gameObject.SetActive(false);
                }
            }
            else
            {
                int decal = 0;
                for (int i = 0; i <= ButtonsDetails.instance.CurrentCategoryIndex; i++)
                    decal += MakeupData.Decals[i];

                decal += LocalSaveMakeup[ButtonsDetails.instance.CurrentCategoryIndex];

                MakeupImages[ButtonsDetails.instance.CurrentCategoryIndex].sprite = Resources.Load<Sprite>(MakeupData.ModifiableImages[decal]);
                MakeupImages[ButtonsDetails.instance.CurrentCategoryIndex].gameObject.SetActive(true);

                AudioManager.instance.PlayClip("particule");
                // Makeup categories use their own category index as the particle index.
                ParticleManager.SpawnParticles(ButtonsDetails.instance.CurrentCategoryIndex);
            }
        }
		VerifyForReset();
    }
    #endregion
}
