/*
 * Tests painting. They cover stepping through ball shapes over owned packs and the brush picker's
 * items with its per-category choice. They also cover colour and pattern stripes painted by drags,
 * undo history, clearing, themes, and clipping at the ball's ends. Private state is read through
 * Field: the chosen brush, the selector's items and each master's history. Stripes are read
 * through GetData. Buy sets an IAP flag and calls UpdateUnlockedIDs right after, so the next step
 * runs with that pack counted.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PaintingTests : GameTest
{
    static Control Control => Control.instance;
    static FarbyPage Picker => GameGUI.instance.MenuFarbyPickerPage.GetComponent<FarbyPage>();
    /// <summary>
    /// The ID of the brush in Control's private wybrana_farba field.
    /// </summary>
    static int Brush => Field<Farba>(Control, "wybrana_farba").ID;
    static List<GameObject> Items => Field<List<GameObject>>(Picker.Selector, "items");
    static Color[] Colours => Control.DiffuseKolory.GetData();
    static string[] Layer(PaskiMaster paski) => paski.GetData().Select(p => p.Tekstura).ToArray();
    /// <summary>
    /// The number of snapshots in a master's private history collection.
    /// </summary>
    static int History(object master) => Field<System.Collections.ICollection>(master, "history").Count;
    /// <summary>
    /// White is the unpainted stripe colour, and Red is what Fill paints in these tests.
    /// </summary>
    static readonly Color White = new Color(1, 1, 1, 1), Red = new Color(1, 0, 0, 1);

    // From the main page to the painting menu, then the picker by Farby1 (152), Farby2 (272) or Farby3 (392).
    static void OpenPicker(int x) => Do("tap 512 32", "wait 1", $"tap {x} 32", "wait 1.5");
    /// <summary>
    /// Goes back to the painting menu with 32,32, then opens another picker.
    /// </summary>
    static void Reopen(int x) => Do("tap 32 32", "wait 1", $"tap {x} 32", "wait 1.5");
    static void Buy(int pack)
    {
        PlayerPrefs.SetInt("IAP" + pack, 1);
        Inventory.instance.UpdateUnlockedIDs();
    }

    [Fact]
    public void WybierzMnie_steps_the_shape_over_the_owned_packs_and_wraps()
    {
        Do("tap 512 32", "wait 1");
        // Taps the shape button at 632,32 n times and records selected_ball after each tap.
        int[] Steps(int n) => Enumerable.Range(0, n).Select(_ => { Do("tap 632 32", "wait 0.2"); return Control.selected_ball; }).ToArray();
        // With no pack, shapes 0 to 2 are owned. Pack 1 adds 3 to 5 and pack 2 adds 6 to 8. Index
        // 8 is named "Ball 9", and the next step wraps to 0.
        Assert.Equal(new[] { 1, 2, 0 }, Steps(3));
        Buy(1);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 0 }, Steps(6));
        Buy(2);
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, Steps(8));
        Assert.StartsWith("Ball 9", Control.Ball.name);
        Assert.Equal(new[] { 0 }, Steps(1));
        Assert.StartsWith("Ball 1", Control.Ball.name);
        // Only one MeshCollider is left under the pivot, so switching does not leave the old shape
        // behind.
        Assert.Same(Control.Ball, Control.BallPivot.GetComponentsInChildren<MeshCollider>().Single().gameObject);
    }

    [Fact]
    public void SwitchBall_back_from_the_first_shape_wraps_to_the_last_owned_one()
    {
        // Each pair gives a pack and the last shape index it makes owned. Stepping back from shape
        // 0 must land on that last index. SelectBall(0) resets before the next pair.
        foreach ((int pack, int last) in new[] { (0, 2), (1, 5), (2, 8) })
        {
            if (pack > 0) Buy(pack);
            Control.SwitchBall(-1);
            Assert.StartsWith("Ball " + (last + 1), Control.Ball.name);
            Control.SelectBall(0);
        }
    }

    [Fact]
    public void Picker_lists_owned_brushes_then_the_purchase_icon_and_remembers_the_choice_per_category()
    {
        OpenPicker(152);
        Assert.Same(Picker.gameObject, Page);
        // The 152 picker lists owned brushes 1, 2, 5, 6, 7 and 8, and ends with the purchase icon,
        // ID -1.
        Assert.Equal(new[] { 1, 2, 5, 6, 7, 8, -1 }, Items.Select(i => i.GetComponent<SelectorItem>().ID));
        // The Fill button is hidden in this picker and shown in the 272 one.
        Assert.False(Picker.FillButton.active);
        Assert.Equal(1, Brush);
        // The tap at 176,720 hits the second item, brush 2.
        Do("tap 176 720", "wait 0.2");
        Assert.Equal(2, Brush);
        // Material 1's alpha marks the selection: 0 on the first item and 1 on the chosen second
        // one.
        Assert.Equal(new[] { 0f, 1f }, Items.Take(2).Select(i => i.renderer.materials[1].GetColor("_Color").a));
        Do("drag 500 720 300 720", "wait 1");
        // A 200-pixel drag left scrolls the selector to x = -2 without changing the brush.
        Assert.Equal(-2, Picker.Selector.transform.localPosition.x, 1);
        Assert.Equal(2, Brush);
        Reopen(272);
        Assert.Equal(7, Picker.Selector.GetItemsNo());
        Assert.True(Picker.FillButton.active);
        // Each picker keeps its own choice: 11 in the 272 picker and 21 in the 392 one. Back in
        // 152 it is still 2.
        Assert.Equal(11, Brush);
        Reopen(392);
        Assert.Equal(21, Brush);
        Reopen(152);
        Assert.Equal(2, Brush);
    }

    [Fact]
    public void A_drag_blends_the_touched_colour_stripe_with_one_snapshot_and_Fill_colours_all()
    {
        OpenPicker(272);
        // A drag at the middle row touches stripe 16 of 32. The short 4-pixel move leaves a blend,
        // with green strictly between 0 and 1.
        Do("drag 512 384 512 380", "wait 0.2");
        Assert.InRange(Colours[16].g, 0.01f, 0.99f);
        // Stripe 16 fills texture rows 32 and 33, so stripe i covers rows 2i and 2i+1. Pixels 0
        // and 7 are both in it.
        Assert.Equal(Colours[16], Control.DiffuseKolory.Target.GetPixel(0, 32));
        Assert.Equal(Colours[16], Control.DiffuseKolory.Target.GetPixel(7, 33));
        Assert.All(Colours.Where((c, i) => i != 16), c => Assert.Equal(White, c));
        // The whole drag is stored as one snapshot.
        Assert.Equal(1, History(Control.DiffuseKolory));
        // In the colour picker, 992,32 is Fill. It paints all 32 stripes red.
        Do("tap 992 32", "wait 0.2");
        Assert.All(Colours, c => Assert.Equal(Red, c));
        Reopen(392);
        Do("drag 512 384 512 380");
        Assert.Equal(Red, Control.ReflectionKolory.GetData()[16]);
        // In the 392 picker, the drag sets reflection stripe 16 and leaves stripe 15 at
        // DefaultColor.
        Assert.Equal(Control.ReflectionKolory.DefaultColor, Control.ReflectionKolory.GetData()[15]);
    }

    [Fact]
    public void Releasing_a_pattern_pastes_its_layers_on_the_touched_stripes_and_clears_the_marker()
    {
        OpenPicker(152);
        Do("drag 512 384 512 380");
        // Wzor1 spans two stripes. Stripes 16 and 17 each show half of it, with scale 0.5 and
        // offsets 0.5 and 0.
        Assert.Equal(new[] { 16, 17 }, Enumerable.Range(0, 32).Where(i => Layer(Control.DiffusePaski)[i] == "Wzor1"));
        Assert.Equal(new[] { 0.5f, 0f }, Control.DiffusePaski.GetData().Skip(16).Take(2).Select(p => p.OffsetY));
        Assert.All(Control.DiffusePaski.GetData().Skip(16).Take(2), p => Assert.Equal(0.5f, p.ScaleY));
        // After release, every marker pixel is fully transparent.
        Assert.All(Control.TeksturaMarkera.GetPixels(), p => Assert.Equal(0f, p.a));
        Assert.All(Layer(Control.BumpPaski), Assert.Empty);
        Do("tap 32 32", "wait 1");
        Buy(2);
        Do("tap 152 32", "wait 1.5", "tap 256 720", "wait 0.2", "drag 512 384 512 380");
        Assert.Equal(4, Brush);
        // Brush 4 spans eight stripes, 16 to 23, on the diffuse, bump and reflection layers alike.
        Assert.Equal(Enumerable.Repeat("Wzor4_bump", 8), Layer(Control.BumpPaski).Skip(16).Take(8));
        Assert.Equal(Enumerable.Repeat("Wzor4_refl", 8), Layer(Control.ReflectionPaski).Skip(16).Take(8));
        // Offsets follow (n-1-k)/n for the k-th of n stripes. Wzor1 gives 1/2 and 0. Here n = 8
        // and k = 0 give 0.875.
        Assert.Equal(0.875f, Control.ReflectionPaski.GetData()[16].OffsetY);
        Assert.Equal("Wzor4", Layer(Control.DiffusePaski)[23]);
    }

    [Fact]
    public void Undo_shows_with_history_restores_the_last_touch_and_leaving_the_picker_drops_it()
    {
        OpenPicker(272);
        Assert.False(Picker.UndoButton.active);
        // The two drags touch stripe 16 first and then stripe 9, the later drag at row 500.
        Do("drag 512 384 512 380", "wait 0.2", "drag 512 500 512 496", "wait 0.2");
        Assert.True(Picker.UndoButton.active);
        // One undo clears stripe 9 and keeps 16. The second undo empties the history and hides the
        // button.
        Do("tap 872 32", "wait 0.2");
        Assert.Equal(White, Colours[9]);
        Assert.NotEqual(White, Colours[16]);
        Do("tap 872 32", "wait 0.2");
        Assert.All(Colours, c => Assert.Equal(White, c));
        Assert.False(Picker.UndoButton.active);
        Reopen(152);
        Do("drag 512 384 512 380", "wait 0.2", "drag 512 500 512 496", "wait 0.2", "tap 872 32", "wait 0.2");
        Assert.Equal("Wzor1", Layer(Control.DiffusePaski)[16]);
        Assert.Equal("", Layer(Control.DiffusePaski)[9]);
        // After two pattern drags and one undo, each of the three layers holds one snapshot.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Control.DiffusePaski, Control.BumpPaski, Control.ReflectionPaski }.Select(History));
        Assert.True(Picker.UndoButton.active);
        // Reopening the picker empties all three histories and hides Undo.
        Reopen(152);
        Assert.False(Picker.UndoButton.active);
        Assert.Equal(0, History(Control.DiffusePaski) + History(Control.BumpPaski) + History(Control.ReflectionPaski));
    }

    [Fact]
    public void ClearAll_at_a_fresh_start_and_Clear_empties_patterns_and_resets_colours()
    {
        Assert.Equal(0, Control.selected_ball);
        Assert.StartsWith("Ball 1", Control.Ball.name);
        Assert.Equal(new[] { true, false, false }, ThemeMaster.instance.Themes.Select(t => t.active));
        Assert.All(Colours, c => Assert.Equal(White, c));
        OpenPicker(272);
        Do("drag 512 384 512 380");
        Reopen(152);
        // Back in the painting menu, 872,32 clears both patterns and colours.
        Do("drag 512 384 512 380", "tap 32 32", "wait 1", "tap 872 32", "wait 0.2");
        Assert.All(Layer(Control.DiffusePaski), Assert.Empty);
        Assert.All(Colours, c => Assert.Equal(White, c));
    }

    [Fact]
    public void ThemeButton_shows_only_the_next_theme_and_wraps()
    {
        Do("tap 512 32", "wait 1");
        foreach (int theme in new[] { 1, 2, 0 })
        {
            // The tap at 752,32 moves to the next theme and leaves only that theme active.
            Do("tap 752 32", "wait 0.2");
            Assert.Equal(theme, ThemeMaster.instance.selected_theme);
            Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == theme), ThemeMaster.instance.Themes.Select(t => t.active));
        }
    }

    [Fact]
    public void Undo_history_keeps_the_last_ten_snapshots()
    {
        // Takes 12 snapshots: stripe 0 red at i/20, and a two-stripe Wzor1 pasted at stripe i.
        for (int i = 0; i != 12; i++)
        {
            Control.DiffuseKolory.SetKolorStripe(new Color(i / 20f, 0, 0, 1), 0, false);
            Control.DiffuseKolory.UpdateHistory();
            Control.DiffusePaski.SetPasek(Inventory.instance.GetFarba(1), i);
            Control.DiffusePaski.UpdateHistory();
        }
        for (int i = 0; i != 10; i++)
        {
            Control.DiffuseKolory.Undo();
            Control.DiffusePaski.Undo();
        }
        Assert.False(Control.DiffuseKolory.isUndo() || Control.DiffusePaski.isUndo());
        // Ten undos use up the history. The state left is from i = 2 (red 2/20 = 0.1), so only the
        // last ten snapshots were kept.
        Assert.Equal(0.1f, Colours[0].r);
        // The state from i = 2 has pastes at stripes 0, 1 and 2, each two stripes long, which
        // fills stripes 0 to 3.
        Assert.Equal(4, Layer(Control.DiffusePaski).Count(t => t != ""));
    }

    [Fact]
    public void SetPasek_clips_the_rows_outside_the_ball()
    {
        Farba brush = Inventory.instance.GetFarba(2);
        Control.DiffusePaski.SetPasek(brush, 30);
        Control.DiffusePaski.SetPasek(brush, -2);
        Pasek[] stripes = Control.DiffusePaski.GetData();
        // Brush 2 spans four stripes. Pasting at 30 keeps 30 and 31 and drops rows 32 and 33.
        // Pasting at -2 drops rows -2 and -1 and keeps 0 and 1.
        Assert.Equal(new[] { 0, 1, 30, 31 }, Enumerable.Range(0, 32).Where(i => stripes[i].Tekstura == "Wzor2"));
        // With n = 4 the offsets are 0.75, 0.5, 0.25 and 0. Stripes 30 and 31 get the first two,
        // and stripes 0 and 1 the last two.
        Assert.Equal(new[] { 0.25f, 0f, 0.75f, 0.5f }, new[] { 0, 1, 30, 31 }.Select(i => stripes[i].OffsetY));
    }
}
