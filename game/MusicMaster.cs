/*
 * Keeps one music player alive across scene loads, reachable through instance, and plays the main
 * or card clip on its object's AudioSource.
 */
using UnityEngine;

public class MusicMaster : MonoBehaviour
{
	public static MusicMaster instance;

	public AudioClip MainClip;
	public AudioClip CardClip;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void PlayMain()
	{
		Play(MainClip);
	}

	public void PlayCard()
	{
		Play(CardClip);
	}

	private void Play(AudioClip clip)
	{
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clip;
		source.Play();
	}
}
