/*
 * Shows one Themes object and hides the rest; the index wraps, so with three themes SetTheme(3)
 * selects 0.
 */
using UnityEngine;

public class ThemeMaster : MonoBehaviour
{
	public static ThemeMaster instance;

	public GameObject[] Themes;
	public int selected_theme;

	void Awake()
	{
		instance = this;
	}

	public void SetTheme(int id)
	{
		selected_theme = id % Themes.Length;

		for(int i=0;i!=Themes.Length;i++)
		{
			Themes[i].SetActiveRecursively(i == selected_theme);
		}
	}
}
