/*
 * Runs the painting page. selected_category chooses patterns (0), diffuse colours (1) or
 * reflective colours (2). Opening the page fills the ItemsSelector with the owned items of that
 * category, plus a purchase icon if more packs exist. The Undo button tracks Control's undo state
 * for the same category, and onUndoChanged keeps it current while the page is enabled. Leaving
 * stores the selection per category so the next open can restore it.
 */
using UnityEngine;


public class FarbyPage : MonoBehaviour
{
	public ItemsSelector Selector;
	public GameObject UndoButton;
	public GameObject FillButton;

	private int selected_category;
	
	void Start()
	{
		OnUndoChanged();
	}
	
	void OnEnable()
	{
		EventManager.onUndoChanged += OnUndoChanged;
	}
	
	void OnDisable()
	{
		EventManager.onUndoChanged -= OnUndoChanged;
	}
	
	void adViewDidChange( bool adDidShow )
	{
	}
	
	
	void Update()
	{

	}

	void OnPageOpen()
	{
		EventManager.OnEnterPaintSelectorMenu();
		Control.instance.EnableAutomaticRotation();
		Control.instance.EnablePainting();
		
		// The selector is filled 0.1 seconds later through Invoke by name, while the Undo button
		// is refreshed at once.
		Invoke("_FillSelector",0.1f);
		
		OnUndoChanged();
		
		CameraControl.instance.SwitchToPainting();
	}
	
	void _FillSelector()
	{
		Selector.Clear();
		
		// The category picks both the inventory list and whether the Fill button shows. It is
		// hidden for patterns and shown for either colour type.
		if(selected_category == 0)
		{
			for(int i=0;i!=Inventory.instance.InventoryWzorki.Length;i++)
			{
				Farba wzorzec = Inventory.instance.InventoryWzorki[i];
				if(Inventory.instance.isBought(wzorzec))
				{
					Selector.AddItem(wzorzec);
				}
			}
			
			this.FillButton.SetActiveRecursively(false);
		}
		
		if(selected_category == 1)
		{
			for(int i=0;i!=Inventory.instance.InventoryFarbyKolor.Length;i++)
			{
				Farba kolor = Inventory.instance.InventoryFarbyKolor[i];
				if(Inventory.instance.isBought(kolor))
				{
					Selector.AddItem(kolor);
				}
			}
			
			this.FillButton.SetActiveRecursively(true);
		}
		
		if(selected_category == 2)
		{
			for(int i=0;i!=Inventory.instance.InventoryFarbyReflective.Length;i++)
			{
				Farba f = Inventory.instance.InventoryFarbyReflective[i];
				if(Inventory.instance.isBought(f))
				{
					Selector.AddItem(f);
				}
			}
			
			this.FillButton.SetActiveRecursively(true);
		}
		
		// The purchase icon is added last, so it sits at the right end of the strip.
		if(Inventory.instance.isMoreFarbyIAPs())
		{
			Selector.AddIAPIcon();
		}
		
		Selector.Ready(selected_category);
	}
	
	void OnPageClose()
	{
		Selector.Clear();
		
		EventManager.OnEnterPaintSelectorMenu();
	}
	
	/// <summary>
	/// Only stores the value. The list and the Undo button change on the next page open or undo
	/// event.
	/// </summary>
	void SetCategory(int category)
	{
		this.selected_category = category;
	}

	void OnUndoChanged()
	{
		bool undo = false;
		
		if(selected_category==0 && Control.instance.isUndoWzorow())
		{
			undo = true;
		}
		
		if(selected_category==1 && Control.instance.isUndoDiffuseKolorow())
		{
			undo = true;
		}
		
		if(selected_category==2 && Control.instance.isUndoReflectionKolorow())
		{
			undo = true;
		}
		
		if(undo)
		{
			this.UndoButton.SetActiveRecursively(true);
		}else{
			this.UndoButton.SetActiveRecursively(false);
		}
	}
	
	void OnButton(eButtonID ID)
	{
		// Leaving clears the undo history and saves the current index under this category for
		// Selector.Ready.
		if(ID == eButtonID.PaintingMode || ID == eButtonID.Escape)
		{
			GameGUI.instance.SwitchToPage(GameGUI.instance.MenuMalowaniePage);
			Control.instance.DisablePainting();
			Control.instance.DisableAutomaticRotation();
			
			Control.instance.ClearUndoHistory();
			
			Selector.Close(selected_category);
		}
		
		if(ID == eButtonID.FillButton)
		{
			Control.instance.FillColor();
		}
		
		if(ID == eButtonID.UndoButton)
		{
			if(selected_category==0)
			{
				Control.instance.UndoWzorki();
			}
			
			if(selected_category==1)
			{
				Control.instance.UndoDiffuseKolory();
			}
			
			if(selected_category==2)
			{
				Control.instance.UndoReflectionKolory();
			}
		}
	}
}
