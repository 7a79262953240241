using UnityEngine;

/// <summary>
/// The category chosen in the makeup or nails scene. Only the manager of the scene is set, which
/// is how the item buttons tell the two scenes apart.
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

    /// <summary>
    /// The category is the button's ButtonArrayIndex and its data the button's additional data,
    /// or the scene's own. The item is the saved one: bride dress-up categories shown in the
    /// makeup scene keep theirs in LocalSaveDressup. A drag tool can be pulled only when its
    /// category has an item.
    /// </summary>
    public void InitializeNewCategory(MainBtnDelegate mainButton, _data_new_string additionalData)
    {
        CurrentCategoryIndex = mainButton.ButtonArrayIndex;
        isDrag = mainButton.DragParent != null;

        if (makeupManager != null)
        {
            SceneData = additionalData != null ? additionalData : makeupManager.MakeupData;
            if (SceneData.name == "BrideDressupNew")
                CurrentItemIndex = makeupManager.LocalSaveDressup[CurrentCategoryIndex];
            else
                CurrentItemIndex = makeupManager.LocalSaveMakeup[CurrentCategoryIndex];
        }
        else if (nailsManager != null)
        {
            SceneData = additionalData != null ? additionalData : nailsManager.NailData;
            CurrentItemIndex = nailsManager.LocalSave[CurrentCategoryIndex];
        }

        canDrag = isDrag && CurrentItemIndex != -1;

        // The makeup remover works only on painted categories, so it is greyed out on the others.
        if (DemachiantScript.instance != null)
        {
            DemachiantScript.instance.VerifyForDemachiant();
        }
    }
}
