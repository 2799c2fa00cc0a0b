/*
 * Tests saving a bauble. BallReady stores the save and its thumbnail, a pause keeps work in
 * progress across a restart, and the collection lists, loads and deletes saves. BallSave also
 * round-trips through SetObject and GetObject. PaintRedSecondShape is shared with CardTests: it
 * paints red with Fill and moves to shape 1.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>Main page → painting menu → colours picker, Fill red → back → next shape (1).</summary>
    internal static readonly string[] PaintRedSecondShape =
        { "tap 512 32", "wait 1", "tap 272 32", "wait 2", "tap 992 32", "wait 0.2", "tap 32 32", "wait 1", "tap 632 32", "wait 0.2" };
    static readonly Color red = new Color(1, 0, 0, 1);
    static Control C => Control.instance;
    static SaveGame S => SaveGame.instance;

    [Fact]
    public void BallReady_saves_xml_png_and_id_then_opens_the_collection()
    {
        Do(PaintRedSecondShape);
        Do("tap 992 32", "wait 1");
        // With a single save, the PlayerPrefs SaveIDs string equals its guid.
        string guid = Assert.Single(S.SaveIDs);
        Assert.Equal(guid, PlayerPrefs.GetString("SaveIDs"));
        BallSave save = (BallSave)BallPreview.GetObject(guid, typeof(BallSave));
        Assert.Equal(1, save.ornament_id);
        Assert.All(save.DiffuseKolory, c => Assert.Equal(red, c));
        Texture2D png = new Texture2D(2, 2);
        // The thumbnail is written to the test's data folder as the guid plus ".png", and it is
        // 128 pixels wide.
        Assert.True(png.LoadImage(File.ReadAllBytes(Path.Combine(data, guid + ".png"))));
        Assert.Equal(128, png.width);
        Assert.Same(GameGUI.instance.MenuKolekcjaPage, Page);
    }

    [Fact]
    public void work_in_progress_is_kept_when_the_app_pauses_and_restored_after_a_restart()
    {
        Assert.Equal("Ball 1", C.Ball.name);
        Assert.All(C.DiffuseKolory.GetData(), c => Assert.Equal(Color.white, c));
        Do(PaintRedSecondShape);
        // Restart starts a fresh game on the same data folder. The shape and colours must come
        // back from what was stored around the pause.
        Do("pause");
        Restart();
        Assert.Equal(1, C.selected_ball);
        Assert.All(C.DiffuseKolory.GetData(), c => Assert.Equal(red, c));
    }

    [Fact]
    public void collection_lists_loads_and_deletes_saved_baubles()
    {
        // Makes two saves: an unpainted shape 0, then shape 1 after the 632,32 tap.
        Do("tap 512 32", "wait 1", "tap 992 32", "wait 2", "tap 32 32", "wait 1",
           "tap 512 32", "wait 1", "tap 632 32", "wait 0.2", "tap 992 32", "wait 2");
        ItemsSelector selector = GameGUI.instance.MenuKolekcjaPage.GetComponent<KolekcjaPage>().Selector;
        string first = S.SaveIDs[0], second = S.SaveIDs[1];
        Assert.Equal(2, selector.GetItemsNo());
        // The newest save is the one selected.
        Assert.Equal(second, Field<GameObject>(selector, "selected_item").GetComponent<SelectorItem>().GUID);
        // The tap at 96,720 loads the first save, and with it shape 0.
        Do("tap 96 720", "wait 0.2");
        Assert.Equal((first, 0), (S.loaded_ball_guid, C.selected_ball));
        C.LoadSave(second);
        Assert.Equal((second, 1), (S.loaded_ball_guid, C.selected_ball));
        // The second save is loaded, and these taps delete it. Its id, PlayerPrefs key and
        // thumbnail all disappear, and the loaded guid falls back to the first save.
        Do("tap 32 32", "wait 1", "tap 272 32", "wait 2", "tap 512 32", "wait 2");
        Assert.Equal(Screen.height - 80, C.MinGrabPos);
        Assert.Equal(new[] { first }, S.SaveIDs);
        Assert.False(PlayerPrefs.HasKey(second));
        Assert.False(File.Exists(Path.Combine(data, second + ".png")));
        Assert.Equal(1, selector.GetItemsNo());
        Assert.Equal(first, S.loaded_ball_guid);
        // Deleting the last save returns to the main page.
        Do("tap 512 32", "wait 2");
        Assert.Empty(S.SaveIDs);
        Assert.Same(GameGUI.instance.MenuMainPage, Page);
    }

    [Fact]
    public void BallSave_round_trips_and_missing_saves_read_as_null()
    {
        // A key or thumbnail that does not exist reads as null.
        Assert.Null(BallPreview.GetObject("no such key", typeof(BallSave)));
        Assert.Null(SaveGame.GetExternalPNG(System.Guid.NewGuid().ToString()));
        Pasek[] paski = { new Pasek { Tekstura = "Wzor4", TilingX = 2, OffsetY = 0.25f, ScaleY = 0.125f } };
        BallSave save = new BallSave
        {
            DiffuseKolory = new[] { new Color(1, 0.8f, 0, 1) }, ReflectiveKolory = new[] { new Color(0, 0, 1, 0.5f) },
            DiffuseWzorki = paski, BumpWzorki = paski, ReflectionWzorki = paski, ornament_id = 7,
        };
        BallPreview.SetObject("ball", save);
        // In strict mode every member must match, so colours, stripes and ornament_id all survive
        // the round trip.
        Assert.Equivalent(save, BallPreview.GetObject("ball", typeof(BallSave)), strict: true);
    }
}
