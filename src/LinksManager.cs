using UnityEngine;

/// <summary>
/// Store, privacy and ad unit addresses, and the game type, as set in the inspector.
/// </summary>
public class LinksManager : MonoBehaviour
{
    public static LinksManager instance;

    [Header("Links")]
    public string GameUrl;
    public string MoreAppsUrl;
    public string PrivacyUrl;

    [Header("Ad units")]
    public string BannerId;
    public string InterstitialId;
    public string RewardedId;
    public bool isTesting;

    [Header("Game type")]
    public bool FullGame;
    public bool AdsOn;
    public bool ResetIapsOnPlay;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
}
