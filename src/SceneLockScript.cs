using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using CustomIAP;

/// <summary>
/// Keeps a locked scene behind its lock until a scene video or a purchase opens it. The scene's PlayerPrefs
/// key is 1 while it is locked; with "full" or "noads" bought it opens.
/// </summary>
public class SceneLockScript : MonoBehaviour
{
    public static SceneLockScript instance;

    public GameObject Lock;
    public float LockAnimationTime = 0.5f;
    public bool isOn;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // A lock that is gone no longer holds Escape in the scenes that follow.
    void OnDestroy()
    {
        isOn = false;
    }

    void Start()
    {
        if (IsLocked())
        {
            StartCoroutine(LockAnimation(true));
        }
    }

    bool IsLocked()
    {
        return PlayerPrefs.GetInt(SceneManager.GetActiveScene().name) == 1 && PlayerPrefs.GetInt("full") == 0 && PlayerPrefs.GetInt("noads") == 0;
    }

    void Update()
    {
        // A finished scene video writes 0 under the scene's key, and a purchase opens every scene.
        if (isOn && !IsLocked())
        {
            StartCoroutine(LockAnimation(false));
        }
    }

    /// <summary>
    /// Shows the lock and, once it is in place, offers to play the scene for free; declining the video
    /// comes back here.
    /// </summary>
    public IEnumerator LockAnimation(bool on)
    {
        isOn = on;
        Lock.SetActive(on);
        if (on)
        {
            yield return new WaitForSeconds(LockAnimationTime);
            UnlockItemPanelManager.instance.DoLockAnimationOnRewardedClose = true;
            UnlockItemPanelManager.instance.TurnOnPanel(UnlockItemPanelManager.PanelTypes.ShopPlayForFree);
        }
    }
}
