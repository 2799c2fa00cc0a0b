/*
 * Main menu page: opening it announces the main menu, puts the camera in menu mode and starts the
 * ball's automatic rotation. Buttons open the painting, collection or purchase page, and Escape
 * quits.
 */
using UnityEngine;

public class MainPage : MonoBehaviour
{
	void OnPageOpen()
	{
		EventManager.OnEnterMainMenu();
		CameraControl.instance.SwitchToMenuMode();
		Control.instance.EnableAutomaticRotation();
	}

	void OnButton(eButtonID ID)
	{
		if(ID == eButtonID.PaintingMode)
		{
			GameGUI.instance.SwitchToPage(GameGUI.instance.MenuMalowaniePage);
		}

		if(ID == eButtonID.Collection)
		{
			GameGUI.instance.SwitchToPage(GameGUI.instance.MenuKolekcjaPage);
		}

		if(ID == eButtonID.IAPMenu)
		{
			GameGUI.instance.SwitchToPage(GameGUI.instance.MenuIAPPage);
		}

		if(ID == eButtonID.Escape)
		{
			Application.Quit();
		}
	}
}
