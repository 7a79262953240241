using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Remembers which locked item the unlock panel is about, and unlocks it once a video paid for it.
/// </summary>
public class ItemToUnlock : MonoBehaviour
{
    public static ItemToUnlock instance;

    int ItemIndex, CategoryIndex, BuildIndex;
    Image LockImage;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// buildIndex is the scene whose IAPItems row holds the item; -1 means the current scene.
    /// </summary>
    public void SaveItemToUnlock(int itemIndex, Image lockImage, int categoryIndex, int buildIndex)
    {
        ItemIndex = itemIndex;
        LockImage = lockImage;
        CategoryIndex = categoryIndex;
        BuildIndex = buildIndex;
    }

    public void UnlockItem()
    {
        int sceneIndex = BuildIndex == -1 ? IAPDataManager.instance.GetCurrentSceneIndex() : BuildIndex - 1;
        IAPDataManager.instance.SetStatus(ItemIndex, CategoryIndex, false, sceneIndex);
        LockImage.gameObject.SetActive(false);
        CustomIAP.UnlockItemPanelManager.instance.TurnOffAllPanels();
    }

    /// <summary>
    /// After the full game is bought, no item button of the scene shows a lock.
    /// </summary>
    public void UnlockAllCurrentSecondary()
    {
        foreach (var button in FindObjectsOfType<SecondaryBtnDelegate>())
            button.LockImage.gameObject.SetActive(false);
        foreach (var button in FindObjectsOfType<SecondaryButtonsDelegateDressup>())
            button.LockImage.gameObject.SetActive(false);
        foreach (var button in FindObjectsOfType<RingSecondaryDelegate>())
            button.LockImage.gameObject.SetActive(false);
    }
}
