using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour {
    public static GameManager instance = null;

    [System.NonSerialized]
    public int Clicks = 5;
    // this var is used to limit the number of dress for a scene
    [System.NonSerialized]
    public int MaxOutfits;
    //if this is true admob ads are on
    public static bool areAdsOn;
    public static float LoadingBarPos;//Is used to store the loading bar information

    public static int CurrentScene; //is different from sceneManager.getactivescene becase this way we can access it from spalsh
    public static int CurrentPersonaj;
    [Header("Settings file")]
    public SettingsData Settings;



    public static AspectRatios AspectRatio;
    public enum AspectRatios
    {
        Normal,
        High,
        Wide

    }
    private float currentAspectRatio;
    //Awake

    void Awake()
    {
        instance = this;
        Input.multiTouchEnabled = false;
        Camera MainCamera= GameObject.Find("Main Camera").GetComponent<Camera>();
        // 0.5625 is 9:16 portrait; narrower screens count as High, anything wider as Wide, and the
        // exact float match decides Normal.
        if (MainCamera.aspect == 0.5625f)
        {
            AspectRatio = AspectRatios.Normal;
        }
        else if(MainCamera.aspect<0.5625f)
        {
            AspectRatio = AspectRatios.High;
        }
        else
        {
            AspectRatio = AspectRatios.Wide;
        }
		LockSceneVerifyer();

    }

    void Start()
    {
		GameObject.Find("Version").GetComponent<Text>().text = "Vers.: " + Application.version;
    }
    private void LockSceneVerifyer()
	{
        
            // The key reads 0 until first set, so these unlocks are written once per install and
            // never again.
            if (PlayerPrefs.GetInt("AreSceneLocksSet") == 0)
            {
                PlayerPrefs.SetInt("AreSceneLocksSet", 1);
                PlayerPrefs.SetInt("DressupBridesMaind", 1);
                PlayerPrefs.SetInt("Nails", 1);
                PlayerPrefs.SetInt("Ring", 1);
            }
        
    }
    public void VerifyforArea()
    {
        // -1 marks that no area has been chosen yet; only then is the consent popup shown.
        if (Settings.CurrentArea == -1)
        {
            AskLocationScript.ToggleAskLocation(true); //This will show the popup for GDPR
        }

    }

    public class SettingsData
    {
        public bool PersonalizedAds;
        public int CurrentArea;
        [Header("Sound settings")]
        public float SoundVolume;
        public float MusicVolume;
    }
}
