using UnityEngine;
using GoogleMobileAds.Api;

public class RewardedControl : MonoBehaviour
{
    public static RewardBasedVideoAd rewardBasedVideo;
	string adUnitId;
   //This is a script used for an reward based video ad
    public static RewardedControl instance;

	public enum RewardedVideoStates
	{
		Watching, //this means the user is watching the rewarded video
		EndRewarded, //this means the user has watched the whole video and was rewarded
		EndNotRewarded,//this means that the user has not watched the whole video and therefore is not rewarded
		Closed
	};
	public static RewardedVideoStates RewardState;
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}
	void Start()
    {
		string appId = "ca-app-pub-0000000000000000~0000000000";
		#if UNITY_ANDROID

		if (Application.platform == RuntimePlatform.Android)
		{
			if (LinksManager.instance.isTesting)
			{
				// This is a test Id for reward based videos
				adUnitId = "ca-app-pub-0000000000000000/0000000000";
			}
			else
			{
				adUnitId = LinksManager.instance.RewardedId;

			}
		}
		else
		{
			adUnitId = "unexpected_platform";
		}

	

		// Initialize the Google Mobile Ads SDK.
		MobileAds.Initialize(appId);
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		// Called when the ad is opened.
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;

		// Called when the user should be rewarded for watching the video.
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

		// Called when the ad is closed.
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;



		#endif
		RequestRewardBasedVideo();
	}
	public void RequestRewardBasedVideo()
	{
		

		#if UNITY_ANDROID

		AdRequest request = null;

		if(GameManager.instance.Settings.CurrentArea==0)	//0-Non EU|childUnder13 | no ad choice = false
        {
			request = new AdRequest.Builder().Build();
		}
		else if (GameManager.instance.Settings.CurrentArea == 1)
        {
			if(GameManager.instance.Settings.PersonalizedAds == true)
            {
				request = new AdRequest.Builder().Build();
			}
            else
            {
				request = new AdRequest.Builder().AddExtra("npa", "1").Build();
			}
			

		}
		rewardBasedVideo.LoadAd(request, adUnitId);
		#endif
	}
	public void HandleRewardBasedVideoOpened(object sender, System.EventArgs args)
	{
		RewardState = RewardedVideoStates.Watching;
	}

	public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
	{
		RequestRewardBasedVideo();
		if (RewardState != RewardedVideoStates.EndRewarded)
		{
			RewardState = RewardedVideoStates.EndNotRewarded;
		}

	}

	public void HandleRewardBasedVideoRewarded(object sender, Reward args)
	{
		//Here is where we code what to do if the game rewards the user
		RewardState = RewardedVideoStates.EndRewarded;
		string type = args.Type;
		double amount = args.Amount;
	}
}
