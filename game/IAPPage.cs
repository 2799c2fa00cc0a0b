/*
 * Purchase page with one button per pack 1 to 3, each hidden once Inventory.IAPs marks it owned.
 * Clicks go to Inventory.BuyIAP or to restoring Android transactions. The page refreshes on
 * onItemBought and returns to the main menu on onNoMoreIAPS.
 */
using UnityEngine;

public class IAPPage : MonoBehaviour
{
	public GameObject IAPButton1;
	public GameObject IAPButton2;
	public GameObject IAPButton3;
	
	public GameObject RestoreTransactions;

	void Start()
	{
	}


	void Update()
	{

	}
	
	void OnEnable()
	{
		EventManager.onItemBought += OnItemBought;
		EventManager.onNoMoreIAPS += OnNoMoreIAPS;
	}
	
	void OnDisable()
	{
		EventManager.onItemBought -= OnItemBought;
		EventManager.onNoMoreIAPS -= OnNoMoreIAPS;
	}
	
	void OnItemBought()
	{
		print("OnItemBought 2");
		
		// Unlocked IDs are refreshed before the buttons, so a just-bought pack disappears at once.
		Inventory.instance.UpdateUnlockedIDs();
		OnPageOpen();
	}
	
	void OnNoMoreIAPS()
	{
		print("OnNoMoreIAPS");
		GameGUI.instance.SwitchToPage( GameGUI.instance.MenuMainPage );
	}

	void OnPageOpen()
	{
		// IAPs is read at indices 1 to 3 only.
		IAPButton1.SetActiveRecursively(!Inventory.instance.IAPs[1]);
		IAPButton2.SetActiveRecursively(!Inventory.instance.IAPs[2]);
		IAPButton3.SetActiveRecursively(!Inventory.instance.IAPs[3]);
	}
	
	void OnButton(eButtonID ID)
	{
		if(ID == eButtonID.MainMenu || ID == eButtonID.Escape)
		{
			GameGUI.instance.SwitchToPage( GameGUI.instance.MenuMainPage );
		}
		
		if(ID == eButtonID.RestoreTransactions)
		{
			print("Restoring transactions...");
			IABAndroid.restoreTransactions();
			
			print("Restoring transactions... 2");
		}
		
		if(ID == eButtonID.IAP1)
		{
			Inventory.instance.BuyIAP(1);
		}
		
		if(ID == eButtonID.IAP2)
		{
			Inventory.instance.BuyIAP(2);
		}
		
		if(ID == eButtonID.IAP3)
		{
			Inventory.instance.BuyIAP(3);
		}
	}
}
