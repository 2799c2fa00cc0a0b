/*
 * Routes GUI input to the active page object and swaps pages with a fade. SwitchToPage records the
 * target and adds a MenuFader on the active page with argument 0. FadeOutDone then moves the GUI
 * camera onto the target, sends OnPageClose to the old page and broadcasts OnPageOpen to the new
 * one and its children. It then adds another MenuFader with argument 1. Button presses, including
 * Escape, reach the active page as an OnButton message.
 */
using UnityEngine;

public class GameGUI : MonoBehaviour {

    public static GameGUI instance;
    public Camera GUICamera;

    public GameObject MenuEmptyPage;
    public GameObject MenuMainPage;
    public GameObject MenuMalowaniePage;
    public GameObject MenuKolekcjaPage;
    public GameObject MenuFarbyPickerPage;
    public GameObject MenuPhotoPage;
    public GameObject MenuIAPPage;

    public GameObject AktywnyPage;
    public GameObject TargetPage;



    //edit mode local selection
    int preview_edit_selection;

    float button_response_delay;

    [HideInInspector]
    public bool interstitial_ready;

    void Awake()
    {
        instance = this;

        GUICamera.orthographicSize = 12;

        // Starting from the empty page gives the first SwitchToPage a page to fade out and close.
        AktywnyPage = MenuEmptyPage;
        GUICamera.transform.position = AktywnyPage.transform.position;

        SwitchToPage(MenuMainPage);

    }

    void Start()
    {
    }

	// Update is called once per frame
	void Update () 
    {
        // After a press, further presses are ignored for 0.05 s. The counter is set to exactly 0
        // once it runs out, because ButtonPressed only accepts presses at 0.
        if (button_response_delay > 0)
        {
            button_response_delay -= Time.deltaTime;
        }
        else
        {
            button_response_delay = 0;
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            ButtonPressed(eButtonID.Escape);
        }

	}

    public void ButtonPressed(eButtonID ID)
    {
        if (AktywnyPage != null && button_response_delay == 0)
        {
            AktywnyPage.SendMessage("OnButton", ID, SendMessageOptions.DontRequireReceiver);
            button_response_delay = 0.05f;
        }
    }

    public void SwitchToPage(GameObject page)
    {
        TargetPage = page;

        MenuFader _mf = gameObject.AddComponent<MenuFader>();
        _mf.StartFader (AktywnyPage,0);
    }

    public void FadeOutDone()
    {
        _FadeOutDone();
    }

    private void _FadeOutDone()
    {
        GUICamera.transform.position = TargetPage.transform.position;
        AktywnyPage.SendMessage("OnPageClose", SendMessageOptions.DontRequireReceiver);

        AktywnyPage = TargetPage;
        AktywnyPage.BroadcastMessage("OnPageOpen", SendMessageOptions.DontRequireReceiver);

        AktywnyPage.SendMessage("UpdateGlue", SendMessageOptions.DontRequireReceiver);

        MenuFader _mf = gameObject.AddComponent<MenuFader>();
        _mf.StartFader(AktywnyPage, 1);
    }

    public void ChangeEditedMenu(int delta)
    {

        IconGlueMaster[] _icons = gameObject.GetComponentsInChildren<IconGlueMaster>(true);

        preview_edit_selection += delta;

        // With 3 icons, stepping back from 0 gives -1, which is set to 2. Stepping forward from 2
        // gives 3, and 3 % 3 = 0.
        if (preview_edit_selection < 0)
        {
            preview_edit_selection = _icons.Length - 1;
        }

        preview_edit_selection = preview_edit_selection % _icons .Length ;

        // Only the selected icon keeps UpdateMe set.
        for (int i = 0; i != _icons.Length; i++)
        {
            _icons[i].UpdateMe = false;
        }

        AktywnyPage = _icons[preview_edit_selection].gameObject;
        GUICamera.transform.position = AktywnyPage.transform.position;
        AktywnyPage.SendMessage("UpdateGlue",SendMessageOptions.DontRequireReceiver );

        _icons[preview_edit_selection].UpdateMe = true;
    }
}
