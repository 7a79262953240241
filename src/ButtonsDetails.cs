using UnityEngine;

/// <summary>
/// The category chosen in the makeup or nails scene.
/// </summary>
public class ButtonsDetails : MonoBehaviour
{
    public static ButtonsDetails instance;

    public int CurrentCategoryIndex = -1;
    public int CurrentItemIndex = -1;
    public bool isDrag;
    public bool canDrag;
    public _data_new_string SceneData;
    public MakeupManager makeupManager;
    public NailManager nailsManager;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void InitializeNewCategory(MainBtnDelegate mainButton, _data_new_string additionalData)
    {
    }
}
