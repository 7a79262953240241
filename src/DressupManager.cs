/*
 * Drives a dress-up scene: it copies one character's saved choice indices into a working list,
 * turns each index into a sprite path from a data asset, and shows, hides or fills the scene's
 * images to match. Startup runs as a coroutine that loads sprites asynchronously, and then shows
 * makeup images once from another character's saved data and from PNG files on disk. Reset and
 * shuffle rewrite the working list and reload the images behind a black fade. Shuffle waits on a
 * flag set by the async reload. Changes reach DataManager only when SaveScene copies the list
 * back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DressupManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake only while empty, so the first manager to wake stays the shared one.
    /// </summary>
    public static DressupManager instance;

    [Header("Game data")]
    public _data_new_string DressupData;
    /// <summary>
    /// When null, every makeup step is skipped and only the dress slots are drawn.
    /// </summary>
    public _data_new_string MakeupData;
    [Header("Scene images")]
    public List<Image> ModifImages;
    /// <summary>
    /// Shared by two users: the extra images for GroomDressupNew slots 1 and 4 use entries 0 and 1,
    /// and makeup slot i uses entry i.
    /// </summary>
    public List<Image> StaticImages;

    /// <summary>
    /// Working copy of the saved choice per slot, where -1 means nothing is chosen for that slot.
    /// </summary>
    public List<int> LocalSave;
    public UnityEngine.UI.Button Reset;
    /// <summary>
    /// Row of DataManager.instance.Data that is read in Awake and written by SaveScene.
    /// </summary>
    private int DressupIndex;
    public UnityEngine.UI.Extensions.HorizontalScrollSnap Scroll;
    /// <summary>
    /// Shared by AsyncLoadScene and LoadScene, so makeup is drawn at most once per manager.
    /// </summary>
    private bool isMakeupLoaded = false;
    /// <summary>
    /// True while AsyncLoadScene is drawing the dress and makeup images.
    /// </summary>
    public bool isLoading;
    [Header("Hide elements")]
    public List<int> DressIndexToHideOnShoes;
    public List<int> FustaIndexToHideOnShoes;

    void Awake()
    {
        if (instance == null)
            instance = this;

        // Build indices 2, 3 and 4 pick the character row. Any other scene leaves DressupIndex at
        // its default of 0.
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            DressupIndex = (int)CharIndex.Bride;

        }
        else if (SceneManager.GetActiveScene().buildIndex == 3)
        {
            DressupIndex = (int)CharIndex.Miri;

        }
        else if (SceneManager.GetActiveScene().buildIndex == 4)
        {
            DressupIndex = (int)CharIndex.Pers2;

        }
        // Copied element by element, so edits in the scene stay local until SaveScene writes them
        // back.
        LocalSave = new List<int>();
        for (int a = 0; a < DataManager.instance.Data[DressupIndex].Length; a++)
        {
            LocalSave.Add(DataManager.instance.Data[DressupIndex][a]);
        }

        // The listener only clears LocalSave and redraws. It never calls SaveScene.
        Reset.onClick.AddListener(() => { ResetScene(); });


        // Drawing starts in a coroutine so sprite loads can spread over frames instead of blocking
        // Awake.
        StartCoroutine(AsyncLoadScene());
        
    }

    public void AnimateButtons() {
        Scroll.GoToScreen(0);
    }

    /// <summary>
    /// Startup draw. It waits a frame at a time on every Resources.LoadAsync call and ends by
    /// turning off the scene-load transition.
    /// </summary>
    IEnumerator AsyncLoadScene()
    {
        isLoading = true;
        // Runs before any sprite loads, so the Reset button already matches the saved choices
        // while images stream in.
        VerifyForReset();

        // Main index 0 has no slot. Main index n selects slot n - 1, and the glow is shown only
        // when that slot holds a choice.
        if (MainButtonControllerDressup.CurrentMainIndex >= 1)
        {
        SecondaryButtonsControllerDressup.instance.CurrentSecondaryIndex = LocalSave[MainButtonControllerDressup.CurrentMainIndex - 1];
            if (SecondaryButtonsControllerDressup.instance.CurrentSecondaryIndex == -1)
            {

                SecondaryButtonsControllerDressup.instance.Glow.gameObject.SetActive(false);
            }
            else
            {

                SecondaryButtonsControllerDressup.instance.Glow.gameObject.SetActive(true);
            }
        }

        // decal is a running sum of Decals, so it gives slot i's start in the flat list. With
        // Decals {0, 4, 6}: slot 0 starts at 0 and a choice of 2 reads entry 2; slot 1 starts at 4
        // and a choice of 1 reads entry 5.
        int decal = 0;
        for (int i = 0; i < LocalSave.Count; i++)
        {
            decal += DressupData.Decals[i];
            if (LocalSave[i] == -1)
            {
                // With no choice in slot 1 or 4, the matching extra image for the groom is hidden
                // so an earlier one does not linger.
                if (DressupData.name == "GroomDressupNew")
                {
                    if (i == 1)
                    {
                        StaticImages[0].gameObject.SetActive(false);
                    }
                    else if (i == 4)
                    {
                        StaticImages[1].gameObject.SetActive(false);
                    }
                }

                // Defaults[i] == 1 shows the slot's fallback sprite. Any other value hides the
                // slot.
                if (DressupData.Defaults[i] == 1)
                {

                    ModifImages[i].gameObject.SetActive(true);
                    // The fallback is the entry just before the next slot's start: decal +
                    // Decals[i + 1] - 1. With Decals {0, 4, 6} this gives 3 for slot 0 and 9 for
                    // slot 1. It needs Decals to have an entry past the last slot.
                    ResourceRequest req = Resources.LoadAsync<Sprite>(DressupData.ModifiableImages[decal + DressupData.Decals[i + 1] - 1]);
                    
                    // Yields one frame per poll until the request finishes, so the sprite is
                    // assigned only once loaded.
                    while (!req.isDone)
                    {
                        yield return null;
                    }

                    ModifImages[i].sprite = (Sprite)req.asset;
                }
                else
                {
                    
                    ModifImages[i].gameObject.SetActive(false);
                }

            }
            else
            {

                ModifImages[i].gameObject.SetActive(true);
                // The saved value is an offset within the slot's block, added to the block's
                // start.
                ResourceRequest req = Resources.LoadAsync<Sprite>(DressupData.ModifiableImages[decal + LocalSave[i]]);

                while (!req.isDone)
                {
                    yield return null;
                }

                ModifImages[i].sprite = (Sprite)req.asset;




                // Only this asset's slots 1 and 4 carry a second image, taken from
                // AdditionalImages.
                if (DressupData.name == "GroomDressupNew")
                {
                    if (i == 1)
                    {
                        

                        
                            // An empty path means the chosen item has no extra image, so
                            // StaticImages[0] is hidden.
                            if (DressupData.AdditionalImages[LocalSave[i]] != string.Empty)
                            {

                                StaticImages[0].gameObject.SetActive(true);
                                req = Resources.LoadAsync<Sprite>(DressupData.AdditionalImages[LocalSave[i]]);
                                while (!req.isDone)
                                {
                                    yield return null;
                                }

                                StaticImages[0].sprite = (Sprite)req.asset;
                            }
                            else
                            {

                                StaticImages[0].gameObject.SetActive(false);
                            }
                        

                    }
                    else if (i == 4)
                    {
                        

                        
                            // Slot 4 reads AdditionalImages twelve entries past the chosen index,
                            // with the same empty-path rule applied to StaticImages[1].
                            if (DressupData.AdditionalImages[LocalSave[i]+12] != string.Empty)
                            {

                                StaticImages[1].gameObject.SetActive(true);
                                req = Resources.LoadAsync<Sprite>(DressupData.AdditionalImages[LocalSave[i] + 12]);
                                while (!req.isDone)
                                {
                                    yield return null;
                                }

                                StaticImages[1].sprite = (Sprite)req.asset;
                            }
                            else
                            {

                                StaticImages[1].gameObject.SetActive(false);
                            }
                        

                    }
                   
                    
                }
            }
        }

        // Makeup choices come from the CharIndex.Mireasa row, whatever DressupIndex is. The flag
        // stops a second pass.
        if (MakeupData != null && isMakeupLoaded == false)
        {
            decal = 0;
            isMakeupLoaded = true;
            string destination = Application.persistentDataPath + "/Makeup";
            // Makeup slots are read directly from DataManager.instance.Data[CharIndex.Mireasa], not
            // from LocalSave, so Reset and Shuffle do not touch them.
            for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Mireasa].Length; i++)
            {
                decal += MakeupData.Decals[i];


                // The first three makeup slots use the same -1 / default / chosen rule as the
                // dress slots, but load synchronously.
                if (i == 0 || i == 1 || i == 2)
                {

                    if (DataManager.instance.Data[(int)CharIndex.Mireasa][i] == -1)
                    {
                        if (MakeupData.Defaults[i] == 1)
                        {
                            StaticImages[i].gameObject.SetActive(true);
                            // Slots 0 to 2 take their path from DressupData.AdditionalImages, while
                            // their offsets come from MakeupData.Decals.
                            StaticImages[i].sprite = Resources.Load<Sprite>(DressupData.AdditionalImages[decal + MakeupData.Decals[i + 1] - 1]);
                        }
                        else
                        {
                            StaticImages[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {

                        StaticImages[i].gameObject.SetActive(true);
                        StaticImages[i].sprite = Resources.Load<Sprite>(DressupData.AdditionalImages[decal + DataManager.instance.Data[(int)CharIndex.Mireasa][i]]);
                    }
                }

                else
                {
                    // From makeup slot 3 on, a PNG saved under persistentDataPath
                    // ("Makeup" + slot index + ".png") wins over the saved index and over the
                    // default.
                    if (System.IO.File.Exists(destination + i + ".png"))
                    {
                        byte[] bytes;
                        bytes = System.IO.File.ReadAllBytes(destination + i + ".png");
                        // The 2x2 size is only a start. LoadImage resizes the texture to the
                        // decoded PNG.
                        Texture2D texture = new Texture2D(2, 2, TextureFormat.BGRA32, false);
                        texture.LoadImage(bytes);
                        // Uses the full texture with a bottom-left pivot (Vector2.zero).
                        StaticImages[i].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                        StaticImages[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        if (DataManager.instance.Data[(int)CharIndex.Mireasa][i] == -1)
                        {
                            if (MakeupData.Defaults[i] == 1)
                            {
                                StaticImages[i].gameObject.SetActive(true);
                                StaticImages[i].sprite = Resources.Load<Sprite>(MakeupData.ModifiableImages[decal + MakeupData.Decals[i + 1] - 1]);
                            }
                            else
                            {
                                StaticImages[i].gameObject.SetActive(false);
                            }
                        }

                    }
                }
            }
        }
        // Cleared before the end-of-frame wait, so isLoading is already false when the transition
        // is turned off.
        isLoading = false;
        yield return new WaitForEndOfFrame();
        // Runs after the frame has been drawn with the new images.
        TranzitieScript.instance.TurnOffClassicOnSceneLoad();
    }

    /// <summary>
    /// Synchronous redraw used after a reset: dress slots through LoadDinamic, then the makeup pass
    /// if it has not run yet.
    /// </summary>
    void LoadScene()
    {
        LoadDinamic();
        // The flag is shared with AsyncLoadScene, so whichever reaches its makeup step first draws
        // makeup and the other skips it.
        if (MakeupData != null && isMakeupLoaded == false)
        {
            int decal = 0;
            isMakeupLoaded = true;
            string destination = Application.persistentDataPath + "/Makeup";
            for (int i = 0; i < DataManager.instance.Data[(int)CharIndex.Mireasa].Length; i++)
            {
                decal += MakeupData.Decals[i];

                if (i == 0 || i == 1 || i == 2)
                {

                    if (DataManager.instance.Data[(int)CharIndex.Mireasa][i] == -1)
                    {
                        if (MakeupData.Defaults[i] == 1)
                        {
                            StaticImages[i].gameObject.SetActive(true);
                            StaticImages[i].sprite = Resources.Load<Sprite>(DressupData.AdditionalImages[decal + MakeupData.Decals[i + 1] - 1]);
                        }
                        else
                        {
                            StaticImages[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {

                        StaticImages[i].gameObject.SetActive(true);
                        StaticImages[i].sprite = Resources.Load<Sprite>(DressupData.AdditionalImages[decal + DataManager.instance.Data[(int)CharIndex.Mireasa][i]]);
                    }
                }

                else
                {
                    // Only the PNG override is applied here for slots 3 and up. No saved index or
                    // default is read for them.
                    if (System.IO.File.Exists(destination + i + ".png"))
                    {
                        byte[] bytes;
                        bytes = System.IO.File.ReadAllBytes(destination + i + ".png");
                        Texture2D texture = new Texture2D(2, 2, TextureFormat.BGRA32, false);
                        texture.LoadImage(bytes);
                        StaticImages[i].sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                        StaticImages[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Blocking version of the dress-slot draw, using Resources.Load, that ends by updating the
    /// Reset button.
    /// </summary>
    public void LoadDinamic() {
        if (MainButtonControllerDressup.CurrentMainIndex >= 1)
        {
            SecondaryButtonsControllerDressup.instance.CurrentSecondaryIndex = LocalSave[MainButtonControllerDressup.CurrentMainIndex - 1];
            if (SecondaryButtonsControllerDressup.instance.CurrentSecondaryIndex == -1)
            {

                SecondaryButtonsControllerDressup.instance.Glow.gameObject.SetActive(false);
            }
            else
            {

                SecondaryButtonsControllerDressup.instance.Glow.gameObject.SetActive(true);
            }
        }
        int decal = 0;
        for (int i = 0; i < LocalSave.Count; i++)
        {
            decal += DressupData.Decals[i];
            if (LocalSave[i] == -1)
            {

                if (DressupData.name == "GroomDressupNew")
                {
                    if (i == 1)
                    {
                        StaticImages[0].gameObject.SetActive(false);
                    }
                    else if (i == 4)
                    {
                        StaticImages[1].gameObject.SetActive(false);
                    }
                }
                if (DressupData.Defaults[i] == 1)
                {

                    ModifImages[i].gameObject.SetActive(true);
                    ModifImages[i].sprite = Resources.Load<Sprite>(DressupData.ModifiableImages[decal + DressupData.Decals[i + 1] - 1]);

                }
                else
                {
                   
                    ModifImages[i].gameObject.SetActive(false);
                }
                
               
            }
            else
            {

                ModifImages[i].gameObject.SetActive(true);
                ModifImages[i].sprite = Resources.Load<Sprite>(DressupData.ModifiableImages[decal + LocalSave[i]]);

                if (DressupData.name == "GroomDressupNew")
                {
                    if (i == 1)
                    {

                        if (DressupData.AdditionalImages[LocalSave[i]] != string.Empty)
                        {

                            StaticImages[0].gameObject.SetActive(true);
                            StaticImages[0].sprite = Resources.Load<Sprite>(DressupData.AdditionalImages[LocalSave[i]]);
                        }
                        else
                        {

                            StaticImages[0].gameObject.SetActive(false);
                        }
                    }
                    else if (i == 4)
                    {


                        if (DressupData.AdditionalImages[LocalSave[i] + 12] != string.Empty)
                        {

                            StaticImages[1].gameObject.SetActive(true);
                            StaticImages[1].sprite = Resources.Load<Sprite>(DressupData.AdditionalImages[LocalSave[i] + 12]);
                        }
                        else
                        {

                            StaticImages[1].gameObject.SetActive(false);
                        }
                    }


                }

            }
        }

        // Run after the redraw so the button reflects the LocalSave that was just drawn.
        VerifyForReset();
    }

    /// <summary>
    /// Raised for the whole run of LoadDinamicAsync and polled by AnimateShuffle to know when the
    /// redraw is done.
    /// </summary>
    bool isLoadingDinamic;

    /// <summary>
    /// Same slot rules as LoadDinamic, but each sprite loads asynchronously, and the Reset button
    /// and flag are updated only after the last load.
    /// </summary>
    IEnumerator LoadDinamicAsync()
    {
        isLoadingDinamic = true;
        if (MainButtonControllerDressup.CurrentMainIndex >= 1)
        {
            SecondaryButtonsControllerDressup.instance.CurrentSecondaryIndex = LocalSave[MainButtonControllerDressup.CurrentMainIndex - 1];
            if (SecondaryButtonsControllerDressup.instance.CurrentSecondaryIndex == -1)
            {

                SecondaryButtonsControllerDressup.instance.Glow.gameObject.SetActive(false);
            }
            else
            {

                SecondaryButtonsControllerDressup.instance.Glow.gameObject.SetActive(true);
            }
        }

        int decal = 0;
        for (int i = 0; i < LocalSave.Count; i++)
        {
            decal += DressupData.Decals[i];
            if (LocalSave[i] == -1)
            {
                if (DressupData.name == "GroomDressupNew")
                {
                    if (i == 1)
                    {
                        StaticImages[0].gameObject.SetActive(false);
                    }
                    else if (i == 4)
                    {
                        StaticImages[1].gameObject.SetActive(false);
                    }
                }
                
                if (DressupData.Defaults[i] == 1)
                {

                    ModifImages[i].gameObject.SetActive(true);
                    ResourceRequest req = Resources.LoadAsync<Sprite>(DressupData.ModifiableImages[decal + DressupData.Decals[i + 1] - 1]);

                    while (!req.isDone)
                    {
                        yield return null;
                    }

                    ModifImages[i].sprite = (Sprite)req.asset;

                }
                else
                {
                    
                    ModifImages[i].gameObject.SetActive(false);
            }
                
            }
            else
            {

                ModifImages[i].gameObject.SetActive(true);
                ResourceRequest req = Resources.LoadAsync<Sprite>(DressupData.ModifiableImages[decal + LocalSave[i]]);

                while (!req.isDone)
                {
                    yield return null;
                }

                ModifImages[i].sprite = (Sprite)req.asset;

                if (DressupData.name == "GroomDressupNew")
                {
                    if (i == 1)
                    {
                        if (DressupData.AdditionalImages[LocalSave[i]] != string.Empty)
                        {

                            StaticImages[0].gameObject.SetActive(true);
                            req = Resources.LoadAsync<Sprite>(DressupData.AdditionalImages[LocalSave[i]]);

                            while (!req.isDone)
                            {
                                yield return null;
                            }

                            StaticImages[0].sprite = (Sprite)req.asset;
                        }
                        else
                        {

                            StaticImages[0].gameObject.SetActive(false);
                        }
                    }
                    else if (i == 4)
                    {


                        if (DressupData.AdditionalImages[LocalSave[i] + 12] != string.Empty)
                        {

                            StaticImages[1].gameObject.SetActive(true);
                            req = Resources.LoadAsync<Sprite>(DressupData.AdditionalImages[LocalSave[i] + 12]);

                            while (!req.isDone)
                            {
                                yield return null;
                            }

                            StaticImages[1].sprite = (Sprite)req.asset;
                        }
                        else
                        {

                            StaticImages[1].gameObject.SetActive(false);
                        }


                    }


                }

            }
        }

        VerifyForReset();

       isLoadingDinamic = false;

    }

    /// <summary>
    /// The only write-back of LocalSave into DataManager, covering the first LocalSave.Count
    /// entries of the character's row.
    /// </summary>
    public void SaveScene()
    {


        for (int a = 0; a < LocalSave.Count; a++)
        {
            DataManager.instance.Data[DressupIndex][a] = LocalSave[a];
        }

    }

    /// <summary>
    /// Fills LocalSave with random choices based on the dress asset's name, then plays a sound and
    /// redraws behind a fade. For other asset names only the sound and redraw happen.
    /// </summary>
    public void Shuffle()
    {
        int a;
        if (DressupData.name == "GroomDressupNew")
        {
            bool pantalon = false;
            // Coin flip: Random.Range(0, 2) returns 0 or 1, so each outfit branch has an even
            // chance.
            if (Random.Range(0, 2) == 0)
            {

                pantalon = true;
            }

            for (int b = 0; b < LocalSave.Count; b++)
            {
                // In the pantalon branch, slots 2 and 3 are both cleared.
                if (b == 2 && pantalon == true)
                {

                    LocalSave[b] = -1;
                    // Advancing b here makes the loop's own increment skip slot 3, so that slot is
                    // not rerolled.
                    b += 1;
                    LocalSave[b] = -1;

                }
                else
                {
                    // In the other branch, slot 7 is cleared and the loop stops, so slots after 7
                    // keep their previous values.
                    if (b == 7 && pantalon == false)
                    {

                        LocalSave[b] = -1;
                        break;
                    }
                    
                    a = Random.Range(0, DressupData.CategoryNo);
                    // Rerolls while GetStatus(a + 1, b, -1) returns true, so each slot needs at
                    // least one index in 0..CategoryNo-1 that returns false for the loop to end.
                    while (IAPDataManager.instance.GetStatus(a + 1, b, -1))
                    {
                        a = Random.Range(0, DressupData.CategoryNo);
                    }

                    LocalSave[b] = a;
                }
            }
        }
        else if (DressupData.name == "BridesMaidDressupNew" || DressupData.name == "BrideDressupNew")
        {
            // Coin flip between the two layouts for slots 1 to 3.
            bool manusi = false;
            if (Random.Range(0, 2) == 0)
            {
                manusi = true;
            }

            for (int b = 0; b < LocalSave.Count; b++)
            {
                // When manusi is set, slot 1 gets a random choice and slots 2 and 3 are cleared.
                // The two extra b increments make the loop resume at slot 4.
                if (b == 1 && manusi == true)
                {

                    a = Random.Range(0, DressupData.CategoryNo);
                    while (IAPDataManager.instance.GetStatus(a + 1, b, -1))
                    {
                        a = Random.Range(0, DressupData.CategoryNo);
                    }

                    LocalSave[b] = a;

                    b += 1;
                    LocalSave[b] = -1;
                    b += 1;
                    LocalSave[b] = -1;

                }
                else if (b == 1 && manusi == false)
                {

                    // When manusi is not set, slot 1 is cleared and slots 2 and 3 fall through to
                    // random choices.
                    LocalSave[b] = -1;
                }
                else
                {

                    a = Random.Range(0, DressupData.CategoryNo);
                    while (IAPDataManager.instance.GetStatus(a + 1, b, -1))
                    {
                        a = Random.Range(0, DressupData.CategoryNo);
                    }

                    LocalSave[b] = a;
                }
            }
        }
        // Plays for every asset name, even when no branch changed LocalSave.
        AudioManager.instance.PlayClip("categorii");
        StartCoroutine(AnimateShuffle());
    }

    /// <summary>
    /// The Reset button is enabled when any slot holds a choice. An all -1 or empty LocalSave
    /// disables it.
    /// </summary>
    public void VerifyForReset()
    {
        foreach (int a in LocalSave)
        {
            if (a != -1)
            {
                Reset.interactable = true;
                return;
            }
        }
        Reset.interactable = false;
    }

    /// <summary>
    /// Clears every slot to -1 at once. The images update only after the fade in AnimateReset.
    /// </summary>
    public void ResetScene()
    {
        for (int a = 0; a < LocalSave.Count; a++)
        {
            LocalSave[a] = -1;
        }

        StartCoroutine(AnimateReset());
    }

    /// <summary>
    /// Hides the banner ad, fades to black, waits, redraws synchronously through LoadScene, then
    /// fades back.
    /// </summary>
    IEnumerator AnimateReset()
    {
        BannerControl.HideBannerAd();

        TranzitieScript.ToggleBlackFadeTranzition(true);
        // WaitForSeconds uses scaled time, so the pause depends on Time.timeScale.
        yield return new WaitForSeconds(1f);

        LoadScene();
        TranzitieScript.ToggleBlackFadeTranzition(false);

    }

    /// <summary>
    /// Same fade sequence as AnimateReset, but the redraw is async and the fade lifts only after it
    /// finishes.
    /// </summary>
    IEnumerator AnimateShuffle()
    {
        BannerControl.HideBannerAd();

        TranzitieScript.ToggleBlackFadeTranzition(true);
        yield return new WaitForSeconds(1f);


        // StartCoroutine runs LoadDinamicAsync up to its first yield, so isLoadingDinamic is
        // already true when the poll below starts.
        StartCoroutine(LoadDinamicAsync());

        while (isLoadingDinamic == true)
        {
            yield return null;
        }

        TranzitieScript.ToggleBlackFadeTranzition(false);
    }
}
