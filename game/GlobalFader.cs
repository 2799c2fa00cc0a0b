/*
 * Fades a full-screen renderer's material alpha by 0.1 per frame, so each fade takes about ten
 * frames whatever the frame time. Awake starts it opaque and fading out. FadeInOut fades in,
 * raises OnFadeinout once fully opaque, and then schedules FadeOut after the given delay in
 * seconds.
 */
using UnityEngine;

public class GlobalFader : MonoBehaviour {

    public static GlobalFader instance;

    bool fading;

    Color org_color;
    float alfa;

    float dir;

    bool fadeinout;

    float delay;

	// Use this for initialization
	void Awake () {
        instance = this;

        // The material's starting colour is kept so that every fade changes only its alpha.
        org_color = renderer .material .color;

        renderer.enabled = true;

        alfa = 1;
        dir = -0.1f;
        SetColor();
        fading = true;
	}
	
	// Update is called once per frame
	void Update () {

        if (fading)
        {
            alfa += dir;

            if (dir > 0)
            {
                if (alfa >= 1)
                {
                    fading = false;

                    if (fadeinout)
                    {
                        fadeinout = false;
                        EventManager.OnFadeinout();

                        Invoke("FadeOut", delay);
                        delay = 0;
                    }
                }
            }
            else
            {
                if (alfa <= 0)
                {
                    // The renderer is disabled once it is fully transparent, and FadeIn and
                    // FadeOut re-enable it.
                    renderer.enabled = false;
                    fading = false;
                }

            }

            SetColor();
        }

	}

    public void FadeInOut(float d)
    {
        delay = d;
        fadeinout = true;
        FadeIn();
    }
    
    public void FadeIn()
    {
        renderer.enabled = true;

        alfa = 0;
        dir = 0.1f;
        SetColor();
        fading = true;
    }

    public void FadeOut()
    {
        renderer.enabled = true;

        alfa = 1;
        dir = -0.1f;
        SetColor();
        fading = true;
    }

    void SetColor()
    {
        Color _color = org_color;
        _color.a = alfa;

        renderer.material.color = _color;
    }
}
