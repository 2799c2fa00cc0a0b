using UnityEngine;

public class AdMobAndroidAdapter : MonoBehaviour
{
	public string adMobPubliserId;
	
	bool _bannerCreated;
	
	
	// Use this for initialization
	void Start()
	{
        DontDestroyOnLoad( gameObject );
		
		// initialize the AdMob plugin with your publisher ID from their website
		AdMobAndroid.init( adMobPubliserId );
		
		_bannerCreated = false;
		
		EventManager.onEnterMainMenu += OnEnterMainMenu;
	}


	void OnDisable()
	{
		EventManager.onEnterMainMenu -= OnEnterMainMenu;
	}


	void OnEnterMainMenu()
	{
		if( Inventory.instance.isAdsIAPs() )
			createBanner();
	}


	void OnApplicationPause( bool isPaused )
	{
	}


	void createBanner()
	{
		// Half the banner width is scaled by density to centre it in pixels: 1080 wide at density
		// 2 gives x = 540 - 300 = 240.
		float density = AdMobAndroid.getScreenDensity();
		if( isTablet() )
			AdMobAndroid.createBanner( AdMobAndroidAd.tablet300x250, Screen.width / 2 - 150 * density, 0 );
		else
			AdMobAndroid.createBanner( AdMobAndroidAd.phone320x50, Screen.width / 2 - 160 * density, 0 );
	}


	bool isTablet()
	{
		// treat any screen with a side of at least 1000 pixels as a tablet
		if( Screen.width >= 1000 || Screen.height >= 1000 )
			return true;

		return false;
	}
}
