// The start: plays the game's frames while it reads commands on standard input, one a line.
// Options: --size WxH (1024x768 by default), --data DIR (the data folder, ./data by default).
using System;
using System.IO;

public static class Program
{
    public static int Main(string[] args)
    {
        int width = 1024, height = 768;
        string data = "data";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--size")
            {
                string[] wh = args[i + 1].Split('x');
                width = int.Parse(wh[0]);
                height = int.Parse(wh[1]);
            }
            else if (args[i] == "--data") data = args[i + 1];
            else { Console.Error.WriteLine("usage: example [--size WxH] [--data DIR] < commands"); return 2; }
        }
        Player.Start(Path.GetFullPath(data), width, height);
        string line;
        while (!UnityEngine.Host.quit && (line = Console.ReadLine()) != null)
            if (!Player.Run(line)) Console.Error.WriteLine("unknown command: " + line);
        return 0;
    }
}
