/*
 * Tests the card screen that opens from a saved bauble. They cover its opening, where the preview
 * shows the saved bauble, and text typed over three lines. They also cover cycling the card levels
 * that purchase flags unlock, sending a 1024x768 photo, and leaving back to main with its music.
 * OpenCard replays the painting script from SaveTests and then taps 992,32 twice. The assertions
 * read the Host's printed lines, PlayerPrefs and live objects found by name.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CardTests : GameTest
{
    /// <summary>Saves a red bauble of the second shape and turns it into a card.</summary>
    static void OpenCard()
    {
        Do(SaveTests.PaintRedSecondShape);
        // After painting, the first tap at 992,32 saves the bauble and opens the collection, as
        // SaveTests checks. The second tap loads the card level.
        Do("tap 992 32", "wait 2", "tap 992 32", "wait 1");
    }

    /// <summary>
    /// Counts every "Playing clip: main" line so far. A test can take the count before an action
    /// and expect exactly one more afterwards.
    /// </summary>
    static int MainClips => Host.Lines.Count(l => l == "Playing clip: main");

    [Fact]
    public void MakePhoto_loads_Card0_with_the_selected_bauble()
    {
        OpenCard();
        Assert.Equal("Card0", Application.loadedLevelName);
        Assert.True(Printed("AdMob: destroyBanner"));
        Assert.True(Printed("Playing clip: card"));
        // With a single save, SaveIDs holds just that one guid, so it can be compared directly
        // with PreviewBall.
        string guid = PlayerPrefs.GetString("SaveIDs");
        Assert.Equal(guid, PlayerPrefs.GetString("PreviewBall"));
        BallPreview preview = GameObject.Find("BallPreview").GetComponent<BallPreview>();
        // Shape names are the index plus one, so "Ball 2" is shape 1, the one picked by the 632,32
        // tap in PaintRedSecondShape.
        Assert.All(preview.BallPivots, p => Assert.Equal("Ball 2", p.GetComponentInChildren<MeshCollider>().name));
        BallSave save = (BallSave)BallPreview.GetObject(guid, typeof(BallSave));
        Assert.Equal(save.DiffuseKolory, preview.DiffuseKolory.GetData());
        Assert.Equal(save.ReflectiveKolory, preview.ReflectionKolory.GetData());
        // Stripes are objects, so they are compared member by member. Strict mode also fails on
        // extra members.
        Assert.Equivalent(save.BumpWzorki, preview.BumpPaski.GetData(), strict: true);
    }

    [Fact]
    public void card_text_wraps_over_three_lines_and_is_kept_when_the_keyboard_closes()
    {
        OpenCard();
        const string sentence = "Merry Christmas and a happy new year to all of you from the whole family";
        Do("tap 368 64", "wait 0.2");
        Assert.True(Printed("Keyboard opened"));
        Do("type " + sentence);
        GameObject[] lines = { GameObject.Find("text 1"), GameObject.Find("text 2"), GameObject.Find("text 3") };
        // A width between 0.1 and 3.6 on each line shows that all three lines received words and
        // none grew wider than 3.6.
        Assert.All(lines, l => Assert.InRange(l.renderer.bounds.size.x, 0.1f, 3.6f));
        // Trimming each line and joining with single spaces must rebuild the sentence exactly. So
        // the wrap may break only at spaces and may lose no word.
        Assert.Equal(sentence, string.Join(" ", lines.Select(l => l.GetComponent<TextMesh>().text.Trim())));
        Assert.Equal(sentence, PlayerPrefs.GetString("CardText"));
    }

    [Fact]
    public void Change_cycles_the_cards_the_purchases_unlock()
    {
        OpenCard();
        // With no purchases, the button at 640,64 steps through three levels: Card0 to Card1,
        // Card2, then back to Card0.
        foreach (string card in new[] { "Card1", "Card2", "Card0" }) Change(card);
        // The flags are written straight into PlayerPrefs. The next pass expects seven levels,
        // Card0 to Card6, before wrapping.
        foreach (string iap in new[] { "IAP1", "IAP2", "IAP3" }) PlayerPrefs.SetInt(iap, 1);
        foreach (string card in new[] { "Card1", "Card2", "Card3", "Card4", "Card5", "Card6", "Card0" }) Change(card);
    }

    static void Change(string card)
    {
        Do("tap 640 64", "wait 0.5");
        Assert.Equal(card, Application.loadedLevelName);
    }

    [Fact]
    public void Send_saves_a_1024x768_jpeg_to_the_gallery_and_brings_the_GUI_back()
    {
        OpenCard();
        // Stores a random number in [1000, 1000000) as bauble_no. The expected path is then built
        // from whatever number the send leaves behind.
        PlayerPrefs.SetInt("bauble_no", new System.Random().Next(1000, 1000000));
        Do("tap 912 64", "wait 0.5");
        string file = "/mnt/sdcard/Baubles/Bauble" + PlayerPrefs.GetInt("bauble_no") + ".jpg";
        Texture2D photo = new Texture2D(2, 2);
        Assert.True(photo.LoadImage(File.ReadAllBytes(file)));
        File.Delete(file);
        Assert.Equal((1024, 768), (photo.width, photo.height));
        Assert.True(Printed("Gallery: save " + file));
        Assert.True(Printed("Toast:"));
        // After the shot, the GUI camera is on again and the main camera renders to the screen
        // rather than to a texture.
        Assert.True(GameObject.Find("GUI Camera").GetComponent<Camera>().enabled);
        Assert.Null(Camera.main.targetTexture);
        Do("tap 912 64", "wait 0.5");
        string second = "/mnt/sdcard/Baubles/Bauble" + PlayerPrefs.GetInt("bauble_no") + ".jpg";
        // A second send must use a new number, so it writes a different file instead of replacing
        // the first.
        Assert.NotEqual(file, second);
        File.Delete(second);
    }

    [Fact]
    public void Exit_and_Escape_fade_out_of_the_card_to_main_with_its_music()
    {
        OpenCard();
        foreach (string leave in new[] { "tap 96 64", "key Escape" })
        {
            // The count is taken again on each pass because the first pass has already played the
            // main clip once.
            int clips = MainClips;
            Do(leave, "wait 0.2");
            // The fader is already showing 0.2 s after leaving, while the level is still the card.
            Assert.True(GlobalFader.instance.renderer.enabled);
            Do("wait 1");
            Assert.Equal(("main", clips + 1), (Application.loadedLevelName, MainClips));
            // Gets back onto the card after reaching main, so the Escape pass also starts from
            // Card0.
            Do("wait 2", "tap 272 32", "wait 2", "tap 992 32", "wait 1");
        }
    }
}
