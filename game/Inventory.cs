/*
 * Keeps the paint lists and the purchase flags. IAPs[0] is the free tier and is set true, while
 * flags 1 to 3 come from the PlayerPrefs keys "IAP1" to "IAP3". OnPurchaseResult writes those keys
 * on a successful purchase and raises EventManager.OnItemBought. The handler here then reloads the
 * flags and reports when nothing is left to buy. GetFarba searches one list that Awake builds from
 * the three inspector arrays.
 */
using UnityEngine;
using System.Collections.Generic;


public class Inventory : MonoBehaviour {

    public static Inventory instance;

    public Farba[] InventoryWzorki;

    public Farba[] InventoryFarbyKolor;
    public Farba[] InventoryFarbyReflective;

    //0 - free
    public bool[] IAPs;

    List<Farba> Farby = new List<Farba>();

    Farba selected_farba;

    void Awake()
    {
        instance = this;

        IAPs = new bool[4];
        IAPs[0] = true;
        IAPs[1] = false;
        IAPs[2] = false;
        IAPs[3] = false;

        // Stored purchases are applied before anything reads IAPs.
        UpdateUnlockedIDs();
        UpdateFarbyList(); 
    }

	// Use this for initialization
	void Start () {        
	}
	
	// Update is called once per frame
	void Update () {        
	}

    void OnEnable()
    {
        // These subscriptions are paired with the removals in OnDisable, so a disabled inventory
        // receives no purchase or bought events.
        EventManager.onItemBought += OnItemBought;
        IABAndroid.purchaseResultEvent += OnPurchaseResult;
    }

    void OnDisable()
    {
        EventManager.onItemBought -= OnItemBought;        
        IABAndroid.purchaseResultEvent -= OnPurchaseResult;
    }

    void OnPurchaseResult(string product_id, bool bought)
    {
        // The products BuyIAP asks for, in the order of the IAP1-IAP3 flags.
        int _id = System.Array.IndexOf(new string[] { "lcchristmas.inapp.brushespack01", "lcchristmas.inapp.brushespack02", "lcchristmas.inapp.removeads" }, product_id) + 1;

        // A product not in the list gives IndexOf -1 and so an _id of 0, which is ignored.
        if (bought && _id > 0)
        {
            PlayerPrefs.SetInt("IAP" + _id, 1);
            EventManager.OnItemBought();
        }
    }

    void OnItemBought()
    {
        UpdateUnlockedIDs();

        if (!isMoreIAPs())
        {
            EventManager.OnNoMoreIAPS();
        }
    }

    [ContextMenu("X")]
    void PrintMaterialNames()
    {
        Object[] materials = FindObjectsOfType(typeof(Material));

        for (int i = 0; i != materials.Length; i++)
        {
            print(materials[i].name);

        }
    }

    public void UpdateUnlockedIDs()
    {
        // This only sets flags to true, so a flag that is already true stays true.
        if (PlayerPrefs.GetInt("IAP1",0) == 1 )
        {
            IAPs[1] = true;
        }

        if (PlayerPrefs.GetInt("IAP2", 0) == 1)
        {
            IAPs[2] = true;
        }

        if (PlayerPrefs.GetInt("IAP3", 0) == 1)
        {
            IAPs[3] = true;
        }
    }

    void UpdateFarbyList()
    {
        

        // Wzorki come first, then colour paints, then reflective paints. GetFarba returns the
        // first entry with a matching ID.
        for (int i = 0; i != InventoryWzorki.Length; i++)
        {
            Farby.Add(InventoryWzorki[i]);
        }

        for (int i = 0; i != InventoryFarbyKolor.Length; i++)
        {
            Farby.Add(InventoryFarbyKolor[i]);
        }

        for (int i = 0; i != InventoryFarbyReflective.Length; i++)
        {
            Farby.Add(InventoryFarbyReflective[i]);
        }
    }

    //sprawdza czy interesujace nas IAPy farb juz kupilismy (nie uwzgledniamy gratisowych farbozoli)
    public bool isBought(Farba farba)
    {
        // An IAPID outside 0..3 counts as not bought.
        if (farba.IAPID < 0 || farba.IAPID > 3)
        {
            return false;
        }
        return IAPs[farba.IAPID];
    }

    public bool isMoreFarbyIAPs()
    {
        // Only packs 1 and 2 count as paint packs here, and flag 3 is checked on its own by
        // isAdsIAPs.
        return !IAPs[1] || !IAPs[2];
    }

    public bool isMoreIAPs()
    {
        return !IAPs[1] || !IAPs[2] || !IAPs[3];
    }

    public bool isAdsIAPs()
    {
        return !IAPs[3];
    }

    public void BuyNextPack()
    {
        // Buys pack 1 before pack 2, and does nothing if both are owned.
        if (!IAPs[1])
        {
            BuyIAP(1);
            return;
        }

        if (!IAPs[2])
        {
            BuyIAP(2);
            return;
        }
    }

    public void BuyIAP(int id)
    {

        if (id == 1)
        {
            IABAndroid.purchaseProduct("lcchristmas.inapp.brushespack01");
        }
        else if ( id == 2)
        {
            IABAndroid.purchaseProduct("lcchristmas.inapp.brushespack02");
        }
        else if (id == 3)
        {
            IABAndroid.purchaseProduct("lcchristmas.inapp.removeads");	
        }


    }

    public Farba GetFarba(int farba_id)
    {
        for (int i = 0; i != Farby.Count; i++)
        {
            if (Farby[i].ID == farba_id)
            {
                selected_farba = Farby[i];
                return selected_farba;
            }
        }

        // ID 0 returns null without a message, while other missing IDs print one.
        if (farba_id != 0)
        {
            print("Wooooow! nie ma farby");
        }

        return null;
    }

}
