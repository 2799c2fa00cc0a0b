/*
 * Tests the menus and the controls around them. They cover page switching and camera distance,
 * spinning and nudging the ball, and the global fader. They also cover icons glued to the screen
 * edge, the bake camera across pause and resume, editor messages, and the ButtonPressed debounce.
 * Commands use pixel positions on the default 1024x768 screen. State is read back from the
 * GameGUI, Control, CameraControl and GlobalFader singletons.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static GameGUI G => GameGUI.instance;
    /// <summary>
    /// This is the camera's local z, about -12 on the main page and -10 in the painting menu.
    /// </summary>
    static float CamZ => CameraControl.instance.transform.localPosition.z;

    [Fact]
    public void Taps_and_Escape_switch_pages_that_open_close_glue_and_move_the_camera()
    {
        // A precision of 1 compares to one decimal place, so the eased camera only has to come
        // close to -12.
        Assert.Equal(-12, CamZ, 1);
        // A drag at the top bar leaves the main page in place.
        Do("drag 512 32 512 300", "wait 1");
        Assert.Same(G.MenuMainPage, Page);
        Do("tap 512 32", "wait 2");
        Assert.Same(G.MenuMalowaniePage, Page);
        Assert.Equal(-10, CamZ, 1);
        Do("tap 272 32", "wait 1");
        Assert.Same(G.MenuFarbyPickerPage, Page);
        ItemsSelector s = G.MenuFarbyPickerPage.GetComponent<FarbyPage>().Selector;
        // The picker's selector holds items only while the picker is open. Escape empties it, as
        // the check after the next step shows.
        Assert.NotEqual(0, s.GetItemsNo());
        Do("key Escape", "wait 1");
        Assert.Same(G.MenuMalowaniePage, Page);
        Assert.Equal(0, s.GetItemsNo());
        Do("key Escape", "wait 2");
        Assert.Same(G.MenuMainPage, Page);
        Assert.Equal(-12, CamZ, 1);
    }

    [Fact]
    public void Ball_spins_turns_by_drag_below_MinGrabPos_and_is_nudged_by_tap_or_shake()
    {
        Transform p = Control.instance.CameraPivot.transform;
        Vector3 f = p.forward;
        Do("wait 0.5");
        // Half a second with no input changes forward.x, so the pivot turns on its own.
        Assert.NotEqual(f.x, p.forward.x);
        Do("drag 512 300 512 400", "wait 2");
        float y = p.forward.y;
        // A 100-pixel vertical drag in the middle tilts the view so that forward.y moves past
        // ±0.2.
        Assert.True(Math.Abs(y) > 0.2f);
        Do("tap 272 32", "wait 1");
        // In the picker, MinGrabPos is 768 - 80 = 688. The drag starting at row 760 must then
        // leave the tilt unchanged to two decimals.
        Assert.Equal(Screen.height - 80, Control.instance.MinGrabPos);
        Do("drag 512 760 512 700", "wait 1");
        Assert.Equal(y, p.forward.y, 2);

        Rigidbody r = Control.instance.BallPivot.rigidbody;
        Vector3 v = r.velocity;
        // A tap on the ball and a shake each change the rigidbody's velocity.
        Do("tap 512 384");
        Assert.NotEqual(v, r.velocity);
        v = r.velocity;
        Do("shake");
        Assert.NotEqual(v, r.velocity);
    }

    [Fact]
    public void FadeInOut_covers_raises_onFadeinout_then_fades_out_after_the_delay()
    {
        int n = 0;
        EventManager.VoidHandler h = () => n++;
        EventManager.onFadeinout += h;
        // FadeInOut(0.5) has the cover showing by 0.2 s, with no event yet. At 0.5 s the event has
        // been raised once at full alpha. One second later the renderer is off at alpha 0, and the
        // event has not been raised again.
        GlobalFader.instance.FadeInOut(0.5f);
        Renderer r = GlobalFader.instance.renderer;
        Do("wait 0.2");
        Assert.True(r.enabled);
        Assert.Equal(0, n);
        Do("wait 0.3");
        Assert.Equal(1, n);
        Assert.Equal(1, r.material.color.a, 2);
        Do("wait 1");
        // The handler is removed so the static event keeps nothing from this test.
        EventManager.onFadeinout -= h;
        Assert.Equal(1, n);
        Assert.False(r.enabled);
        Assert.Equal(0, r.material.color.a, 2);
    }

    /// <summary>
    /// Finds a painting-page button by its ID among active children only.
    /// </summary>
    static GameObject Icon(eButtonID id) =>
        G.MenuMalowaniePage.GetComponentsInChildren<Button>().First(b => b.ID == id).gameObject;

    /// <summary>
    /// The world x of the screen's right edge, as seen by the GUI camera.
    /// </summary>
    static float RightEdge => G.GUICamera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;

    [Fact]
    public void Icons_are_glued_by_screen_size_and_the_drawer_toggles()
    {
        Do("tap 512 32", "wait 1");
        IconGlue d = G.MenuMalowaniePage.GetComponentInChildren<YesNoToggle>().ParentIcon;
        Do("tap 32 384", "wait 1");
        // The tap at 32,384 opens the drawer to LocalDelta.x 1. The tap at 96,384 closes it back
        // to 0.
        Assert.Equal(1, d.LocalDelta.x, 2);
        Do("tap 96 384", "wait 1");
        Assert.Equal(0, d.LocalDelta.x, 2);

        Vector3 a = Icon(eButtonID.BallReady).transform.position;
        Assert.Equal(RightEdge, Icon(eButtonID.BallReady).renderer.bounds.max.x, 2);
        // Restarts on the same data folder at 1280x720. The painting-menu tap moves from 512 to
        // 640 because 512/1024·1280 = 640.
        Restart(1280, 720);
        Do("tap 640 30", "wait 1");
        Assert.Same(G.MenuMalowaniePage, Page);
        Renderer b = Icon(eButtonID.BallReady).renderer;
        Assert.NotEqual(a, b.transform.position);
        // The icon has moved, but its right bound still lies on the new right edge.
        Assert.Equal(RightEdge, b.bounds.max.x, 2);
    }

    [Fact]
    public void BakeCamera_renders_again_0_2_s_after_pause_and_resume()
    {
        Camera c = Control.instance.DiffuseBaker.BakeCam;
        int n = c.renders;
        // During the pause there are no renders. The first render comes 0.1 s after resume and the
        // next 0.2 s after that, giving n+1 and then n+2.
        Do("pause", "wait 0.1");
        Assert.Equal(n, c.renders);
        Do("wait 0.2", "resume", "wait 0.1");
        Assert.Equal(n + 1, c.renders);
        Do("wait 0.2");
        Assert.Equal(n + 2, c.renders);
    }

    [Fact]
    public void Editor_calls_place_stripes_step_the_edited_menu_list_materials_and_bake()
    {
        PositionStripes ps = Control.instance.DiffuseBaker.GetComponent<PositionStripes>();
        // With StartZ 3 and DeltaZ 0.5, stripe 0 sits at 3 - 0.25 = 2.75. Stripe 31 sits at 2.75 -
        // 31·0.5 = -12.75, and its y scale is -0.5.
        ps.StartZ = 3;
        ps.DeltaZ = 0.5;
        ps.SendMessage("UpdateStripes");
        Assert.Equal(2.75f, ps.Stripes[0].transform.localPosition.z, 3);
        Assert.Equal(-12.75f, ps.Stripes[31].transform.localPosition.z, 3);
        Assert.Equal(-0.5f, ps.Stripes[31].transform.localScale.y, 3);

        IconGlueMaster[] m = G.GetComponentsInChildren<IconGlueMaster>(true);
        // Stepping +1, -2 and then +1 lands on the main, IAP and empty pages. Each step puts the
        // GUI camera on the page.
        G.ChangeEditedMenu(1);
        Assert.Same(G.MenuMainPage, Page);
        G.ChangeEditedMenu(-2);
        Assert.Same(G.MenuIAPPage, Page);
        G.ChangeEditedMenu(1);
        Assert.Same(G.MenuEmptyPage, Page);
        Assert.Equal(Page.transform.position, G.GUICamera.transform.position);
        // UpdateMe must be true only on the IconGlueMaster whose object is the page being shown.
        Assert.Equal(m.Select(x => x.gameObject == Page), m.Select(x => x.UpdateMe));

        Inventory.instance.SendMessage("PrintMaterialNames");
        Assert.Contains("Theme 0", Host.Lines);

        BakeCamera bake = Control.instance.BumpBaker;
        Assert.Same(bake.BakeCam.targetTexture, bake.getBakedTexture());
        // KillMe does not remove the object at once. By 0.03 s later it is destroyed, so it
        // converts to false.
        bake.KillMe();
        Assert.True(bake.gameObject);
        Do("wait 0.03");
        Assert.False(bake.gameObject);
    }

    [Fact]
    public void A_second_ButtonPressed_within_0_05_s_is_ignored()
    {
        G.ButtonPressed(eButtonID.PaintingMode);
        // The second press comes in the same instant and is dropped, so the target stays the
        // painting page. After 0.1 s the press is taken.
        G.ButtonPressed(eButtonID.Collection);
        Assert.Same(G.MenuMalowaniePage, G.TargetPage);
        Do("wait 0.1");
        G.ButtonPressed(eButtonID.Collection);
        Assert.Same(G.MenuKolekcjaPage, G.TargetPage);
    }
}
