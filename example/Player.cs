// The host's side of a run: it starts the game from the "Loader" scene and turns the start's
// commands into input and frames.
using System;
using System.Globalization;
using UnityEngine;

public static class Player
{
    public static void Start(string dataPath, int width = 1024, int height = 768)
    {
        Host.Reset(dataPath);
        Screen.SetResolution(width, height, false);
        Scenes.Register();
        Application.LoadLevel("Loader");
        Host.Frame();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i != count && !Host.quit; i++) Host.Frame();
    }

    /// <summary>
    /// Rounds up to whole frames: 2 seconds at a deltaTime of 0.02 gives 100 frames, and 0.03
    /// seconds gives 2.
    /// </summary>
    public static void Wait(float seconds) => Frames((int)Math.Ceiling(seconds / Time.deltaTime));

    /// <summary>
    /// Sets the pointer position and the finger state, then runs one frame so the game reads both
    /// together.
    /// </summary>
    static void Finger(bool down, float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.fingerDown = down;
        Host.Frame();
    }

    public static void Tap(float x, float y)
    {
        Finger(true, x, y);
        Finger(false, x, y);
    }

    /// <summary>Down at the first point, ten frames of moving, up at the second.</summary>
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        // i runs from 0 through 10, so the finger is down for 11 frames: from x1=0 to x2=100 it
        // stands at 0, 10, …, 100.
        for (int i = 0; i <= 10; i++) Finger(true, x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10);
        Finger(false, x2, y2);
    }

    /// <summary>Runs one command line; false when it isn't one.</summary>
    public static bool Run(string line)
    {
        // Splits off the command word; the rest is split again on spaces with empty entries
        // dropped, while "type" takes the rest whole so its spaces survive.
        string[] w = line.Trim().Split(' ', 2);
        string[] a = w.Length > 1 ? w[1].Split(' ', StringSplitOptions.RemoveEmptyEntries) : new string[0];
        // A missing argument or an unparsable number throws rather than making Run return false.
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "tap": Tap(F(0), F(1)); break;
            case "drag": Drag(F(0), F(1), F(2), F(3)); break;
            case "key": Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), a[0])); Host.Frame(); break;
            case "wait": Wait(F(0)); break;
            case "type": iPhoneKeyboard.Type(w.Length > 1 ? w[1] : ""); Host.Frame(); break;
            case "shake":
                // Holds a strong acceleration for five frames, then puts it back to -1 for one
                // more frame.
                Input.acceleration = new Vector3(0, 0, -3);
                Frames(5);
                Input.acceleration = new Vector3(0, 0, -1);
                Host.Frame();
                break;
            case "pause": Host.Pause(true); Host.Frame(); break;
            case "resume": Host.Pause(false); Host.Frame(); break;
            // A blank or all-space line counts as a command that does nothing.
            case "": break;
            default: return false;
        }
        return true;
    }
}
