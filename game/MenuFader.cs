/*
 * Fades every renderer of a page, inactive ones included, by 0.1 alpha a frame. Mode 1 fades in
 * from 0 and mode 0 fades out from 1, then tells GameGUI. StartFader must run before the first
 * Update, which reads renderers, and the component removes itself once alpha reaches mode.
 */
using UnityEngine;

public class MenuFader : MonoBehaviour
{
	private Renderer[] renderers;
	private int mode;
	private float alfa;

	public void StartFader(GameObject page, int mode)
	{
		this.mode = mode;
		renderers = page.GetComponentsInChildren<Renderer>(true);

		alfa = 1 - mode;
		SetAlfa();
	}

	void Update()
	{
		if(mode == 0)
		{
			alfa = Mathf.Clamp(alfa - 0.1f,0,1);
		}else{
			alfa = Mathf.Clamp(alfa + 0.1f,0,1);
		}

		SetAlfa();

		if(alfa == mode)
		{
			if(mode == 0)
			{
				GameGUI.instance.FadeOutDone();
			}

			Destroy(this);
		}
	}

	void SetAlfa()
	{
		for(int i=0;i!=renderers.Length;i++)
		{
			Color c = renderers[i].material.color;
			c.a = alfa;
			renderers[i].material.color = c;
		}
	}
}
