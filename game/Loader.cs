/*
 * Persists across scene loads, clears the saved card text, starts the main music and loads "main".
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
	void Start()
	{
		DontDestroyOnLoad(this);
		
		PlayerPrefs.SetString("CardText",string.Empty);
		
		MusicMaster.instance.PlayMain();
		
		Application.LoadLevel("main");
		
	}

	void Update()
	{
	}
}
