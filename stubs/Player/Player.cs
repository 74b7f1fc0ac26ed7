// The host's part (stand-in for the Unity player): data paths, the first scene ("GameMain" with xClientProxy), frames, quit,
// and the platform's messages and the player's touches, stick and back key read from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

static class Player
{
    // dotnet run --project stubs/Player -- [--frames N] [--streaming DIR] [--persistent DIR] [--temp DIR] [--fps N]
    static int Main(string[] args)
    {
        int frames = -1, fps = 30;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string v = args[i + 1];
            switch (args[i])
            {
                case "--frames": frames = int.Parse(v); break;
                case "--fps": fps = int.Parse(v); break;
                case "--streaming": Application.SetStreamingAssetsPath(v); break;
                case "--persistent": Application.SetPersistentDataPath(v); break;
                case "--temp": Application.SetTemporaryCachePath(v); break;
                default: Console.Error.WriteLine("unknown argument " + args[i]); return 2;
            }
        }
        bool stop = false;
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };

        // The platform's messages, one a line: "focus" (OnApplicationFocus(true)), "memwarning" (GetMemWarning to GameMain),
        // "press X Y", "move X Y", "release" (a finger at screen pixel X,Y), "stick AX AY", "stick" (every enabled
        // EasyJoystick pushed to an axis, let go) and "back" (the back key); each is delivered before the next frame.
        var messages = new ConcurrentQueue<string>();
        new Thread(() => { string line; while ((line = Console.ReadLine()) != null) messages.Enqueue(line.Trim()); }) { IsBackground = true }.Start();

        GameObject gameMain = new GameObject("GameMain");
        gameMain.AddComponent<xClientProxy>();
        var clock = Stopwatch.StartNew();
        for (int n = 0; (frames < 0 || n < frames) && !PlayerLoop.QuitRequested && !stop; n++)
        {
            double start = clock.Elapsed.TotalMilliseconds;
            while (messages.TryDequeue(out string message))
            {
                string[] w = message.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                string name = w.Length > 0 ? w[0] : "";
                bool point = Point(w, out Vector2 at);
                if (message == "focus") PlayerLoop.SendApplicationFocus(true);
                else if (message == "memwarning") gameMain.SendMessage("GetMemWarning");
                else if (name == "press" && point) { PlayerLoop.SendMouseButtonDown(); UICamera.Press(at); }
                else if (name == "move" && point) UICamera.Move(at);
                else if (message == "release") UICamera.Release();
                else if (name == "stick" && (point || w.Length == 1))
                {
                    foreach (EasyJoystick stick in UnityEngine.Object.FindObjectsOfType<EasyJoystick>())
                        if (stick.enabled) stick.Touch(point, at);
                }
                else if (message == "back") PlayerLoop.SendBackKey();
                else if (message.Length > 0) Console.Error.WriteLine("unknown message " + message);
            }
            PlayerLoop.RunFrame();
            int rest = (int)(1000.0 / fps - (clock.Elapsed.TotalMilliseconds - start));
            if (rest > 0) Thread.Sleep(rest);
        }
        PlayerLoop.SendApplicationQuit();
        return 0;
    }

    /// <summary>"word X Y": the point (X, Y).</summary>
    static bool Point(string[] w, out Vector2 at)
    {
        at = Vector2.zero;
        if (w.Length != 3 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            || !float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) return false;
        at = new Vector2(x, y);
        return true;
    }
}
