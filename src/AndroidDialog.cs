using UnityEngine;

/// <summary>
/// A message to the player about what was saved on the device.
/// </summary>
public class AndroidDialog : MonoBehaviour
{
    public static AndroidDialog instance;

    public enum DialogTypes
    {
        Photo
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void showDialog(DialogTypes type)
    {
    }
}
