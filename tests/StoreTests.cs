/*
 * Drives the game with scripted taps and waits through Do, then checks the in-app purchase
 * results: lines logged by the store and ad stubs, the IAP1 to IAP3 PlayerPrefs flags, Inventory
 * IAPs, store button visibility and the current Page. IABAndroid.SetPaidForTest marks products
 * paid before the taps that buy or restore them, and unmarked products log "not bought".
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    const string Pack1 = "lcchristmas.inapp.brushespack01", Pack2 = "lcchristmas.inapp.brushespack02", RemoveAds = "lcchristmas.inapp.removeads";

    static IAPPage Store => GameGUI.instance.MenuIAPPage.GetComponent<IAPPage>();
    static bool[] IAPs => Inventory.instance.IAPs;
    /// <summary>
    /// Host.Lines holds only lines logged since the last start, as the exact one-line checks after
    /// each Restart show, so this counts banner requests in the current run.
    /// </summary>
    static int Banners => Host.Lines.Count(l => l.Contains("AdMob: createBanner"));

    [Fact]
    public void Unpaid_purchase_asks_the_store_and_unlocks_nothing()
    {
        Do("tap 752 32", "wait 1", "tap 272 384", "wait 0.2");

        Assert.Same(GameGUI.instance.MenuIAPPage, Page);
        Assert.True(Printed("IAB: purchaseProduct " + Pack1 + ": not bought"));
        // An unpaid purchase leaves the flag at its default of 0 and keeps the button visible so
        // it can be tried again.
        Assert.Equal(0, PlayerPrefs.GetInt("IAP1", 0));
        Assert.False(IAPs[1]);
        Assert.True(Store.IAPButton1.activeInHierarchy);
    }

    [Fact]
    public void Paid_purchases_unlock_their_packs_and_the_last_one_returns_to_the_main_page()
    {
        foreach (string id in new[] { Pack1, Pack2, RemoveAds }) IABAndroid.SetPaidForTest(id);
        Do("tap 752 32", "wait 1", "tap 272 384", "wait 0.2");

        Assert.Equal(1, PlayerPrefs.GetInt("IAP1", 0));
        Assert.False(Store.IAPButton1.activeInHierarchy);
        Assert.True(Store.IAPButton2.activeInHierarchy);
        Assert.True(IAPs[1]);
        Assert.False(IAPs[2]);
        // Buying pack 1 unlocks patterns 3, 13 and 23.
        Assert.All(new[] { 3, 13, 23 }, id => Assert.True(Inventory.instance.isBought(Inventory.instance.GetFarba(id))));
        Assert.Same(GameGUI.instance.MenuIAPPage, Page);

        // These taps buy the other two products, and once all three flags are set the store
        // returns to the main page.
        Do("tap 512 384", "wait 0.2", "tap 752 384", "wait 1");
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "IAP1", "IAP2", "IAP3" }.Select(f => PlayerPrefs.GetInt(f, 0)));
        Assert.Same(GameGUI.instance.MenuMainPage, Page);

        Do("tap 512 32", "wait 1", "tap 632 32", "wait 0.2", "tap 632 32", "wait 0.2", "tap 632 32", "wait 0.2");
        Assert.Equal(3, Control.instance.selected_ball);
    }

    [Fact]
    public void Restore_sets_the_flags_of_the_paid_products_only()
    {
        IABAndroid.SetPaidForTest(Pack1);
        IABAndroid.SetPaidForTest(RemoveAds);
        Do("tap 752 32", "wait 1", "tap 512 32", "wait 0.2");

        Assert.True(Printed("IAB: restoreTransactions"));
        // Only Pack1 and RemoveAds are paid, giving IAP1 and IAP3 set and IAP2 clear, so only
        // button 2 stays visible.
        Assert.Equal(new[] { 1, 0, 1 }, new[] { "IAP1", "IAP2", "IAP3" }.Select(f => PlayerPrefs.GetInt(f, 0)));
        Assert.Equal(new[] { false, true, false }, new[] { Store.IAPButton1, Store.IAPButton2, Store.IAPButton3 }.Select(b => b.activeInHierarchy));
        Assert.Same(GameGUI.instance.MenuIAPPage, Page);
    }

    [Fact]
    public void Picker_purchase_icon_buys_pack_1_then_pack_2()
    {
        IABAndroid.SetPaidForTest(Pack1);
        // Six free patterns, then the purchase icon at index 6.
        Do("tap 512 32", "wait 1", "tap 152 32", "wait 1.5", "tap 576 720", "wait 0.2");

        Assert.True(Printed("IAB: purchaseProduct " + Pack1 + ": bought"));
        Assert.Equal(1, PlayerPrefs.GetInt("IAP1", 0));
        Assert.True(IAPs[1]);

        // The same icon now offers pack 2, which is unpaid, so nothing unlocks.
        Do("tap 576 720", "wait 0.2");
        Assert.True(Printed("IAB: purchaseProduct " + Pack2 + ": not bought"));
        Assert.False(IAPs[2]);
    }

    [Fact]
    public void Banner_is_sized_and_centred_by_screen_and_density_until_ads_are_removed()
    {
        // With density 2, the phone banner is 640 px wide, giving (800 - 640) / 2 = 80, and the
        // tablet banner is 600 px wide, giving (1024 - 600) / 2 = 212.
        AdMobAndroid.density = 2;
        Restart(800, 480);
        Assert.Equal(new[] { "AdMob: createBanner phone320x50 at 80, 0" }, Host.Lines.Where(l => l.Contains("createBanner")));

        Restart(1024, 768);
        Assert.Equal(new[] { "AdMob: createBanner tablet300x250 at 212, 0" }, Host.Lines.Where(l => l.Contains("createBanner")));

        // Every entry to the main menu asks again.
        Do("tap 752 32", "wait 1", "tap 32 32", "wait 1");
        Assert.Equal(2, Banners);

        IABAndroid.SetPaidForTest(RemoveAds);
        Do("tap 752 32", "wait 1", "tap 752 384", "wait 0.2", "tap 32 32", "wait 1");
        Assert.Same(GameGUI.instance.MenuMainPage, Page);
        // After ads are removed, returning to the main menu requests no new banner.
        Assert.Equal(2, Banners);

        // The removal outlasts a restart, so startup creates no banner.
        Restart();
        Assert.Equal(0, Banners);
    }
}
