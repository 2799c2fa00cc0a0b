/*
 * One component plays one or more card-screen roles, picked by the Send, Exit, Text and Change
 * flags. With Text set, it wraps the saved "CardText" over three TextMesh lines and opens the
 * on-screen keyboard when clicked. It relays the lines out as the text changes and saves the text
 * when the keyboard closes. Send renders the main camera to a JPEG on external storage and adds it
 * to the gallery. Exit fades out and loads "main". Change steps through the card scenes, and some
 * steps depend on purchase flags in PlayerPrefs. The shared blocked flag stops click handling
 * while any of these is under way.
 */
using UnityEngine;
using System.Collections;

public class CardButton : MonoBehaviour
{
	private Camera GUICamera;
	private RaycastHit hit = new RaycastHit();
	private bool picked;

	public bool Send; 
	public bool Exit;
	public bool Text;
	public bool Change;
	
	/// <summary>
	/// Set while the keyboard is open, a photo is being saved or the screen is being left. Click
	/// releases are ignored until it clears, but the Escape key is not checked against it.
	/// </summary>
	private bool blocked;
	
	private bool keyboard;
	iPhoneKeyboard keyboard_object;
	public TextAsset email_iOs;
	
	/// <summary>
	/// The last text laid out on the three lines. Update compares it with the keyboard text so it
	/// only relays out on a change, and it is what gets saved to CardText.
	/// </summary>
	string prev_updated_text;
	
	private int current_line;
	private TextMesh[] Texty;

	void Start()
	{
		// Start expects scene objects named "GUI Camera" and, for Text, "text 1" to "text 3".
		GUICamera = GameObject.Find("GUI Camera").GetComponent<Camera>();
		
		if(Text)
		{
			Texty = new TextMesh[3];
			Texty[0] = GameObject.Find("text 1").GetComponent<TextMesh>();
			Texty[1] = GameObject.Find("text 2").GetComponent<TextMesh>();
			Texty[2] = GameObject.Find("text 3").GetComponent<TextMesh>();
			
			
			string default_text=PlayerPrefs.GetString("CardText");
			
			UpdateTexty(default_text);
			
			prev_updated_text = default_text;
		}
	}
	
	private void UpdateTexty(string text)
	{
		for(int i=0;i!=Texty.Length;i++)
		{
			Texty[i].text = string.Empty;
		}
		
		string[] words = text.Split(' ');
		
		int texty_id = 0;
		int word = 0;

		
		while(word < words.Length && texty_id < Texty.Length)
		{
			bool added = false;
			int word_end = words.Length;
			
			TextMesh line = Texty[texty_id];
			
			while(!added)
			{
				line.text = string.Empty;
				
				for(int k=word;k!=word_end;k++)
				{
					line.text += words[k] + " ";
				}
				
				
				if(line.renderer.bounds.size.x > 3.6f)
				{
					word_end--;
				}else{
					added = true;
				}
				
				if(word_end <= word)
				{
					added = true;
				}
				
			}
			
			word = word_end;
			texty_id++;
		}

		
	}
	
	/// <summary>
	/// Hides the GUI, fades out and loads "main" after 0.5 seconds. _GoToMain is invoked by name,
	/// so renaming it breaks the exit.
	/// </summary>
	private void GoBack()
	{
		GUICamera.enabled = false;
		GlobalFader.instance.FadeIn();
		this.Invoke("_GoToMain",0.5f);
		blocked = true;
	}
	
	void Update()
	{
		
		if(keyboard)
		{
			if(prev_updated_text != keyboard_object.text)
			{
				UpdateTexty(keyboard_object.text);
				
				prev_updated_text = keyboard_object.text;
			}
			
			// Once the keyboard closes, the final text is stored and clicks are accepted again.
			if(!keyboard_object.active)
			{
				PlayerPrefs.SetString("CardText",prev_updated_text);
				
				this.keyboard = false;
				blocked = false;
			}
			
			
		}
		
		if(Exit)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				this.GoBack();
			}
		}
		

		
		if(Input.GetMouseButtonDown(0))
		{
			picked = false;
			// A release only counts if the press started on this collider.
			if(collider.Raycast(this.GUICamera.ScreenPointToRay(Input.mousePosition),out hit,10000))
			{
				picked = true;
			}
			
		}
		
		if(Input.GetMouseButtonUp(0))
		{
			if(!picked || blocked) return;
			
			if(collider.Raycast(this.GUICamera.ScreenPointToRay(Input.mousePosition),out hit,10000))
			{
				

				if(Send)
				{
					GUICamera.enabled = false;
					StartCoroutine(this.MakePhotoAndSend());
					blocked = true;
				}
				
				if(Exit)
				{
					this.GoBack();
				}
				
				if(Text)
				{
					// Clearing prev_updated_text makes the next Update see non-empty keyboard text
					// as changed and relay out the lines.
					this.keyboard_object = iPhoneKeyboard.Open(prev_updated_text);
					
					prev_updated_text = string.Empty;
					this.blocked = true;
					this.keyboard = true;
				}			

				if(Change)
				{
					GUICamera.enabled = false;
					
					blocked = true;
					
					
					// Scene cycle: Card0 to Card1 to Card2. Card2 goes to Card3 if IAP1 is owned,
					// else Card4 if IAP2 is owned, else Card0. Card3 goes to Card4 only with IAP2,
					// and Card4 goes to Card5 only with IAP3; otherwise both go back to Card0.
					// Card5 goes to Card6, then Card6 back to Card0.
					if(Application.loadedLevelName=="Card0")
					{
						Application.LoadLevel("Card1");
					}else if(Application.loadedLevelName=="Card1")
					{
						Application.LoadLevel("Card2");
					}else if(Application.loadedLevelName=="Card2")
					{
						if(PlayerPrefs.GetInt("IAP1",0)==1)
						{
							Application.LoadLevel("Card3");
							
						}else if(PlayerPrefs.GetInt("IAP2",0)==1)
						{
							Application.LoadLevel("Card4");
						}else{
							Application.LoadLevel("Card0");
						}
						
					}else if(Application.loadedLevelName=="Card3")
					{
						if(PlayerPrefs.GetInt("IAP2",0)==1)
						{
							Application.LoadLevel("Card4");
						}else{
							Application.LoadLevel("Card0");
						}
					}else if(Application.loadedLevelName=="Card4")
					{
						if(PlayerPrefs.GetInt("IAP3",0)==1)
						{
							Application.LoadLevel("Card5");
						}else{
							Application.LoadLevel("Card0");
						}
					}else if(Application.loadedLevelName=="Card5")
					{
						
							Application.LoadLevel("Card6");
					}else if(Application.loadedLevelName=="Card6")
					{
						
							Application.LoadLevel("Card0");
					}
				}
				
				
				
				picked = false;
			}
		}
		

		
	}

	void _GoToMain()
	{
		MusicMaster.instance.PlayMain();
		
		Application.LoadLevel("main");
	}

	/// <summary>
	/// Renders the main camera once into a 1024x768 temporary texture and copies it into a
	/// Texture2D. It then encodes a JPEG at quality 80 and writes it to the Baubles folder. The
	/// counter is incremented and stored before the name is built, so the first photo is
	/// Bauble1.jpg.
	/// </summary>
	public IEnumerator MakePhotoAndSend()
	{
	
		RenderTexture _src = RenderTexture.GetTemporary(1024,768,24);
		Camera.main.targetTexture = _src;
		Camera.main.Render();
		
		RenderTexture.active = _src;
		
		Texture2D _tmp = new Texture2D(_src.width, _src.height, TextureFormat.ARGB32, false);
		
		
		// ReadPixels reads from RenderTexture.active, so this must run before active is reset and
		// the texture released.
		_tmp.ReadPixels(new Rect(0, 0, _src.width, _src.height),0,0);
		
		RenderTexture.active = null;
		RenderTexture.ReleaseTemporary(_src);
		
		
		JPGEncoder jpegEncoder = new JPGEncoder(_tmp,80);
		jpegEncoder.doEncoding();
		byte[] jpeg = jpegEncoder.GetBytes();
		Destroy(_tmp);
		
		int bauble_no = PlayerPrefs.GetInt("bauble_no",0);
		PlayerPrefs.SetInt("bauble_no",++bauble_no);
		
		
		string myPath = "/mnt/sdcard/Baubles/";
		string myFile = "Bauble"+bauble_no+".jpg";
		
		if (!System.IO.Directory.Exists(myPath))
		{
			System.IO.Directory.CreateDirectory(myPath);
		}
		
        System.IO.FileStream fs = new System.IO.FileStream(myPath+myFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
        fs.Write(jpeg, 0, jpeg.Length);
		
        fs.Close();
		
		EtceteraAndroid.saveImageToGallery(myPath + myFile,"Bauble");
		EtceteraAndroid.showToast("Image saved to gallery",true);
		
		
		// Waits one frame before the camera target is restored and the GUI and clicks are
		// re-enabled.
		yield return null;
		
		jpeg=null;
		
		Camera.main.targetTexture = null;
		
		GUICamera.enabled = true;
		blocked = false;
		
		_src = RenderTexture.GetTemporary(Screen.width,Screen.height,24);
		Camera.main.targetTexture = _src;
		Camera.main.Render();
		Camera.main.targetTexture = null;
		RenderTexture.ReleaseTemporary(_src);
	}
}
