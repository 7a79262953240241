using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item panel of the makeup and nails scenes.
/// </summary>
public class SecondaryBtnController : MonoBehaviour
{
    public static SecondaryBtnController instance;

    public Transform Glow;
    public Transform Dummy;
    public List<Transform> DummyNailPlacers;
    public bool areSecondaryButtonsAnimating;
    public bool areSecondaryButtonsShowing;
    public bool areSecondaryButtonsLoaded;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public IEnumerator LoadSecondaryButtons(int buttonArrayIndex, _data_new_string additionalData)
    {
        yield break;
    }
}
