using UnityEngine;

/// <summary>
/// The photo room's snapshot frame.
/// </summary>
public class ScreenShotFrame : MonoBehaviour
{
    public static ScreenShotFrame instance;

    public GameObject Holder;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ActivateFrame()
    {
    }

    public void DeActivateFrame(bool keep)
    {
    }
}
