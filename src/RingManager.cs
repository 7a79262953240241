/*
 * Edits a ring through a working copy of the saved ring data and draws it. Awake uses LoadSave to
 * copy DataManager.instance.Ring into the fields ending in LS, draws them with LoadScene, and then
 * clears the static MainIndex. Shuffle, AddSmallStone and ResetScene change only the working copy
 * and redraw, and SaveScene writes it back to DataManager. LoadScene also refreshes the Reset
 * button and, while the secondary controller is on, the glow for the category that MainIndex
 * selects.
 */
using CaptureAndSaveLib;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RingManager : MonoBehaviour
{
    public static RingManager instance;

    public Image RingBase, RingTop, RingStoneBig;
    public Transform RingStoneSmallParent;
    public _data_ring_string RingData;

    /// <summary>
    /// Set by LoadScene to the working value of the category chosen by MainIndex, or 0.
    /// </summary>
    public static int SecondaryIndex;

    public int RingColorLS, RingShapeLS, RingStoneBigLS;

    public List<Vector3> RingStoneSmallLS;
    public List<Vector2> RingStoneSmallParametersLS;
    public GameObject SmallStonePrefab;
    /// <summary>
    /// Static, so it keeps its value across scene loads until Awake sets it to -1 after the first
    /// LoadScene.
    /// </summary>
    public static int MainIndex = -1;

    public Transform TrashCan;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // LoadSave must run first, because LoadScene draws from the working fields it fills.
        LoadSave();
        LoadScene(true);

        MainIndex = -1;
    }

    /// <summary>
    /// Copies the items into new lists, so edits to the working stones do not reach DataManager
    /// until SaveScene.
    /// </summary>
    void LoadSave()
    {
        RingColorLS = DataManager.instance.Ring.ColorIndex;
        RingShapeLS = DataManager.instance.Ring.ShapeIndex;
        RingStoneBigLS = DataManager.instance.Ring.BigStoneIndex;

        RingStoneSmallLS = new List<Vector3>();
        RingStoneSmallParametersLS = new List<Vector2>();
        foreach (var item in DataManager.instance.Ring.SmallStonesPositions)
        {
            RingStoneSmallLS.Add(item);
        }
        foreach (var item in DataManager.instance.Ring.SmallStonesParameters)
        {
            RingStoneSmallParametersLS.Add(item);
        }
    }

    /// <summary>
    /// Passing false redraws only the band, the big stone and the glow, and leaves the existing
    /// stone objects as they are.
    /// </summary>
    void LoadScene(bool WithSmallStones)
    {
        VerifyForReset();

        // Example: color 2 and shape 1 give entry 11. That entry is the front sprite for RingTop
        // and the back sprite for RingBase.
        int IndexA = RingColorLS + 9 * RingShapeLS;

        RingTop.sprite = Resources.Load<Sprite>(RingData.FrontSprites[IndexA]);
        RingBase.sprite = Resources.Load<Sprite>(RingData.BackSprites[IndexA]);
        if (RingStoneBigLS == 0)
        {
            RingStoneBig.gameObject.SetActive(false);
        }
        else
        {
            RingStoneBig.gameObject.SetActive(true);
            RingStoneBig.sprite = Resources.Load<Sprite>(RingData.BigStones[RingStoneBigLS - 1]);
        }

        if (RingSecondaryControler.instance.IsOn == true)
        {
            // MainIndex 1 picks the shape, 2 the color and 3 the big stone; any other value gives
            // 0, and 0 hides the glow.
            if (MainIndex == 1)
            {
                SecondaryIndex = RingShapeLS;
            }
            else if (MainIndex == 2)
            {
                SecondaryIndex = RingColorLS;
            }
            else if (MainIndex == 3)
            {
                SecondaryIndex = RingStoneBigLS;
            }
            else
            {
                SecondaryIndex = 0;
            }

            if (SecondaryIndex == 0)
            {
                RingSecondaryControler.instance.Glow.gameObject.SetActive(false);
            }
            else
            {
                RingSecondaryControler.instance.Glow.gameObject.SetActive(true);
            }
        }

        if (WithSmallStones == true)
        {
            // When the working list has no stones, every child of the parent except the one named
            // DummyImage is destroyed.
            if (RingStoneSmallLS.Count == 0)
            {
                foreach (Transform item in RingStoneSmallParent)
                {
                    if (item.name == "DummyImage")
                        continue;
                    Destroy(item.gameObject);
                }
            }
            for (int i = 0; i < RingStoneSmallLS.Count; i++)
            {
                GameObject Instance = Instantiate(SmallStonePrefab, RingStoneSmallParent);
                Instance.transform.localPosition = new Vector3(RingStoneSmallLS[i].x, RingStoneSmallLS[i].y, 0);
                Instance.GetComponent<Image>().sprite = Resources.Load<Sprite>(RingData.SmallStones[(int)RingStoneSmallLS[i].z - 1]);
                Instance.transform.localScale = new Vector3(RingStoneSmallParametersLS[i].x, RingStoneSmallParametersLS[i].x, 1);
                Instance.transform.rotation = Quaternion.Euler(new Vector3(0, 0, RingStoneSmallParametersLS[i].y));
                // Each stone's index matches its position in the two working lists.
                Instance.GetComponent<SmallStoneScript>().index = i;
            }
        }
    }

    public void SaveScene()
    {
        DataManager.instance.Ring.ColorIndex = RingColorLS;
        DataManager.instance.Ring.ShapeIndex = RingShapeLS;
        DataManager.instance.Ring.BigStoneIndex = RingStoneBigLS;

        DataManager.instance.Ring.SmallStonesPositions = new List<Vector3>();
        DataManager.instance.Ring.SmallStonesParameters = new List<Vector2>();

        foreach (var item in RingStoneSmallLS)
        {
            DataManager.instance.Ring.SmallStonesPositions.Add(item);
        }
        foreach (var item in RingStoneSmallParametersLS)
        {
            DataManager.instance.Ring.SmallStonesParameters.Add(item);
        }
    }

    /// <summary>
    /// Returns null and changes nothing when verifyPosition rejects the point. A new stone gets
    /// parameters (1, 0), meaning scale 1 and no rotation, and its index is its position in the
    /// working lists.
    /// </summary>
    public GameObject AddSmallStone(Vector3 NewStone)
    {
        if (!verifyPosition(NewStone.x, NewStone.y))
            return null;

        RingStoneSmallLS.Add(NewStone);
        RingStoneSmallParametersLS.Add(new Vector2(1, 0));

        GameObject Instance = Instantiate(SmallStonePrefab, RingStoneSmallParent);
        Instance.transform.localPosition = new Vector3(NewStone.x, NewStone.y, 0);
        Instance.GetComponent<Image>().sprite = Resources.Load<Sprite>(RingData.SmallStones[(int)NewStone.z - 1]);
        Instance.GetComponent<SmallStoneScript>().index = RingStoneSmallLS.Count - 1;
        return Instance;
    }

    public float AmountToCorrectDirection = 0.5f;
    public Vector2 AddedDirection;

    /// <summary>
    /// Accepts a point only inside the box x -160 to 160, y -55 to 12, and inside two slanted edges
    /// on each side, mirrored about x = 0. A slanted-edge rejection sets AddedDirection to move y
    /// by AmountToCorrectDirection back inward. Acceptance and box rejections leave it at zero.
    /// Example: x 100, y 10 gives 3700 + 1600 = 5300 &gt; 1920, so it is rejected with (0, -0.5). x
    /// 20, y 5 gives 1540 and 60, so it is accepted.
    /// </summary>
    public bool verifyPosition(float x, float y)
    {
        AddedDirection = Vector2.zero;

        if (y > 12)
            return false;
        if (y < -55)
            return false;
        if (x > 160)
            return false;
        if (x < -160)
            return false;

        // At x = 0 neither branch runs, so only the box limits apply.
        if (x > 0)
        {
            if (x * 37 + y * 160 > 1920)
            {
                Debug.Log(x + "  //  " + y + "up - right");
                AddedDirection = new Vector2(0, -AmountToCorrectDirection);
                return false;
            }
            if (x + 8 * y < -280)
            {
                Debug.Log(x + "  //  " + y + "down - right");
                AddedDirection = new Vector2(0, +AmountToCorrectDirection);
                return false;
            }
        }
        else if (x < 0)
        {
            if (x * -37 + y * 160 > 1920)
            {
                Debug.Log(x + "  //  " + y + "up - left");
                AddedDirection = new Vector2(0, -AmountToCorrectDirection);
                return false;
            }
            if (x - 8 * y > 280)
            {
                Debug.Log(x + "  //  " + y + "down - left");
                AddedDirection = new Vector2(0, +AmountToCorrectDirection);
                return false;
            }
        }

        return true;
    }

    public void Shuffle()
    {
        AudioManager.instance.PlayClip("particule");

        // Integer Random.Range excludes its upper bound, so each draw is 1 to 8 and never 0. A
        // value is drawn again while IAPDataManager.instance.GetStatus returns true for it.
        int Auxiliar = Random.Range(1, 9);
        while (IAPDataManager.instance.GetStatus(Auxiliar, (int)CategoryTag.RingColor, -1))
        {
            Auxiliar = Random.Range(1, 9);
        }
        RingColorLS = Auxiliar;

        Auxiliar = Random.Range(1, 9);
        while (IAPDataManager.instance.GetStatus(Auxiliar, (int)CategoryTag.RingShape, -1))
        {
            Auxiliar = Random.Range(1, 9);
        }
        RingShapeLS = Auxiliar;

        Auxiliar = Random.Range(1, 9);
        while (IAPDataManager.instance.GetStatus(Auxiliar, (int)CategoryTag.RingMaterials, -1))
        {
            Auxiliar = Random.Range(1, 9);
        }
        RingStoneBigLS = Auxiliar;

        // Passing false keeps the small stones already placed.
        LoadScene(false);
        ParticleManager.SpawnAtPosition(new Vector3(0, 0, -2.8f), 0.5f);
    }

    public Button Reset;

    /// <summary>
    /// Clears only the working copy; DataManager keeps the saved ring until SaveScene runs.
    /// </summary>
    public void ResetScene()
    {
        RingColorLS = 0;
        RingShapeLS = 0;
        RingStoneBigLS = 0;

        RingStoneSmallLS = new List<Vector3>();
        RingStoneSmallParametersLS = new List<Vector2>();
        OptiuniPietreController.instance.StopPanel();

        StartCoroutine(AnimateReset());
    }

    /// <summary>
    /// Redraws behind a black fade. One second after the fade starts, LoadScene(true) removes the
    /// stones because the working list is now empty, and then the fade is turned off.
    /// </summary>
    IEnumerator AnimateReset()
    {
        BannerControl.HideBannerAd();
        TranzitieScript.ToggleBlackFadeTranzition(true);
        yield return new WaitForSeconds(1);
        LoadScene(true);
        TranzitieScript.ToggleBlackFadeTranzition(false);
    }
    

    /// <summary>
    /// Enables Reset when any working ring value is non-zero or any small stone exists.
    /// </summary>
    public void VerifyForReset()
    {
        if (RingColorLS != 0)
        {
            Reset.interactable = true;
        }
        else if (RingShapeLS != 0)
        {
            Reset.interactable = true;
        }
        else if (RingStoneBigLS != 0)
        {
            Reset.interactable = true;
        }
        else if (RingStoneSmallLS.Count != 0)
        {
            Reset.interactable = true;
        }
        else
        {
            Reset.interactable = false;
        }
    }
}
