/*
 * Checks the state after GameTest starts from Loader: main loaded with its music, empty card text,
 * main page shown, and no fader still running.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
    [Fact]
    public void Launch_loads_main_with_music_and_fades_to_the_main_page()
    {
        Assert.Equal("main", Application.loadedLevelName);
        Assert.True(Printed("Loading level: Loader"));
        Assert.True(Printed("Playing clip: main"));
        Assert.Equal("", PlayerPrefs.GetString("CardText", "unset"));
        Assert.Same(GameGUI.instance.MenuMainPage, Page);
        Assert.False(GlobalFader.instance.renderer.enabled);
        Assert.Null(GameGUI.instance.GetComponent<MenuFader>());
    }
}
