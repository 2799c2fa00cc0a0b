/*
 * Painting page: opening it announces the painting menu, sets the normal camera and sets Control's
 * save_temp flag. A paint-category button first sends SetCategory with 0, 1 or 2 to the picker
 * page and only then opens it, so the category is set before the page shows. PaintingMode opens
 * the picker without one. Other buttons switch the ball, step the theme (ThemeMaster wraps past
 * the last), clear, save and open the collection, or return to the main menu.
 */
using UnityEngine;

public class MalowaniePage : MonoBehaviour
{
	void OnPageOpen()
	{
		EventManager.OnEnterPaintingMenu();
		CameraControl.instance.SwitchToNormal();
		Control.instance.save_temp = true;
	}

	void OnButton(eButtonID ID)
	{
		if(ID == eButtonID.Farby1)
		{
			GameGUI.instance.MenuFarbyPickerPage.SendMessage("SetCategory",0);
		}

		if(ID == eButtonID.Farby2)
		{
			GameGUI.instance.MenuFarbyPickerPage.SendMessage("SetCategory",1);
		}

		if(ID == eButtonID.Farby3)
		{
			GameGUI.instance.MenuFarbyPickerPage.SendMessage("SetCategory",2);
		}

		if(ID == eButtonID.Farby1 || ID == eButtonID.Farby2 || ID == eButtonID.Farby3 || ID == eButtonID.PaintingMode)
		{
			GameGUI.instance.SwitchToPage(GameGUI.instance.MenuFarbyPickerPage);
		}

		if(ID == eButtonID.WybierzMnie)
		{
			Control.instance.SwitchBall(1);
		}

		if(ID == eButtonID.ThemeButton)
		{
			ThemeMaster.instance.SetTheme(ThemeMaster.instance.selected_theme + 1);
		}

		if(ID == eButtonID.Clear)
		{
			Control.instance.Clear();
		}

		if(ID == eButtonID.BallReady)
		{
			SaveGame.instance.SaveBall();
			GameGUI.instance.SwitchToPage(GameGUI.instance.MenuKolekcjaPage);
		}

		if(ID == eButtonID.MainMenu || ID == eButtonID.Escape)
		{
			GameGUI.instance.SwitchToPage(GameGUI.instance.MenuMainPage);
		}
	}
}
