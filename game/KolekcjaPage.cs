/*
 * Collection page of saved balls. Opening fills the selector with one photo per save and selects
 * the last one. Leaving, deleting and taking a photo each set locked, which ignores further
 * buttons until the page opens again. Delete and exit both run a fade, and onFadeinout then either
 * rebuilds the list or closes the selector. The photo button stores the loaded ball as PreviewBall
 * and loads Card0 after a 0.5 second fade.
 */
using UnityEngine;


public class KolekcjaPage : MonoBehaviour
{
	public ItemsSelector Selector;
	
	private bool locked;
	
	private bool delete_ball;
	private bool exit;

	void OnEnable()
	{
		EventManager.onFadeinout += OnFadeinout;
	}
	
	void OnDisable()
	{
		EventManager.onFadeinout -= OnFadeinout;
	}
	
	void Start()
	{
		
	}


	void Update()
	{
	}
	
	/// <summary>
	/// After a delete the list is rebuilt. After an exit the selector is closed and MinGrabPos goes
	/// back to the full screen height.
	/// </summary>
	void OnFadeinout()
	{
		if(delete_ball)
		{
			OnPageOpen();
		}
		
		if(exit)
		{
			Selector.Close(0);
			Control.instance.MinGrabPos = Screen.height;
		}
	}

	void OnPageOpen()
	{
		EventManager.OnEnterCollectionMenu();
		Control.instance.EnableAutomaticRotation();
		
		Invoke("_FillSelector",0.1f);
		
		CameraControl.instance.SwitchToNormal();
		
		Control.instance.MinGrabPos = Screen.height - 80;
		
		locked = false;
		exit = false;
	}
	
	void _FillSelector()
	{
		Selector.Clear();

		for(int i=0;i!=SaveGame.instance.SaveIDs.Count;i++)
		{
			string s = SaveGame.instance.SaveIDs[i];

			Texture2D t = SaveGame.GetExternalPNG(s);
			
			// A save is listed only if it has both an external PNG and a PlayerPrefs entry.
			if(t != null && PlayerPrefs.HasKey(s))
			{
				Selector.AddPhoto(t,s);
			}
		}
		
		Selector.Ready(0);
		if(Selector.GetItemsNo() > 0)
		{
			// Overrides the index Ready restored with the last listed item.
			Selector.SelectItem(Selector.GetItemsNo()-1);
		}
	}
	
	void OnButton(eButtonID ID)
	{
		if(locked) return;
	
		if(ID == eButtonID.MainMenu || ID == eButtonID.Escape)
		{
			delete_ball = false;
			exit = true;
			GameGUI.instance.SwitchToPage( GameGUI.instance.MenuMainPage );
			GlobalFader.instance.FadeInOut(0.1f);
			
			locked = true;
		}
		
		if(ID == eButtonID.DeleteBall)
		{
			delete_ball = true;
			
			SaveGame.instance.DeleteBall();
			
			// Deleting the last ball leaves for the main menu instead of rebuilding an empty list.
			if(SaveGame.instance.SaveIDs.Count == 0)
			{
				Selector.Unselect();
				
				delete_ball = false;
				exit = true;
				
				GameGUI.instance.SwitchToPage( GameGUI.instance.MenuMainPage );
				
				GlobalFader.instance.FadeInOut(0.1f);

			}else{
				GlobalFader.instance.FadeInOut(0.1f);
			}
			
			locked = true;
			
		}
		
		if(ID == eButtonID.MakePhoto)
		{
			AdMobAndroid.destroyBanner();
			
			GlobalFader.instance.FadeIn();
			Invoke("_GoToCard",0.5f);
			
			PlayerPrefs.SetString("PreviewBall",SaveGame.instance.loaded_ball_guid);
			
			Control.instance.MinGrabPos = Screen.height;
			
			locked = true;
		}
	}
	
	void _GoToCard()
	{
		if(MusicMaster.instance!=null)
		{
			MusicMaster.instance.PlayCard();
		}
		
		Application.LoadLevel("Card0");
	}
}
