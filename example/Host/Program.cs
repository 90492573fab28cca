// The start: plays the Unity player's part. Loads the boot scene, runs 120 frames, prints the screen, then runs
// the commands read from stdin (one a line), printing the screen after each. It holds no game logic and no layout.
using System;
using System.Globalization;
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Every frame advances by this fixed step, so 60 frames are one second of game time and the
    /// 120 boot frames are two.
    /// </summary>
    const float Step = 1f / 60f;

    public static void Main()
    {
        EngineLoop.LoadScene("Scenes/Main.scene");
        Frames(120);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped with no echo and no screen print.
            if (a.Length == 0 || a[0].StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            if (a[0] == "quit")
            {
                EngineLoop.Quit();
                return;
            }
            // A failing command, such as an unknown word, a missing argument or a bad number,
            // prints one [Host] line instead of ending the run, and the screen still prints after
            // it.
            try
            {
                Run(a, line.Trim());
            }
            catch (Exception e)
            {
                Console.WriteLine("[Host] " + e.Message);
            }
            Print();
        }
    }

    static void Run(string[] a, string line)
    {
        switch (a[0])
        {
            case "frames":
                Frames(int.Parse(a[1]));
                break;
            case "click":
            case "hold":
                GObject obj = Find(a[1]);
                // hold passes its third word to SimulateClick and click passes 0; a false result
                // is only reported, and one frame runs either way.
                if (!obj.SimulateClick(a[0] == "hold" ? F(a[2]) : 0f))
                {
                    Console.WriteLine("[Host] " + a[1] + " cannot be touched now");
                }
                Frames(1);
                break;
            case "type":
                // The text is cut from the line rather than taken from a, so inner spaces survive:
                // for "type a/b Hi  there" the search from index 5 finds a/b at 5, and the rest
                // after its 3 characters, trimmed, is "Hi  there".
                Find(a[1]).text = line.Substring(line.IndexOf(a[1], 5) + a[1].Length).Trim();
                break;
            case "press":
                GameObject go = GameObject.Find(a[1]);
                if (go == null)
                {
                    throw new Exception("no active object " + a[1]);
                }
                // If the object has no Button component, this call throws, and Main reports it
                // like any other failure.
                go.GetComponent<Button>().OnPointerClick(null);
                Frames(1);
                break;
            case "touch":
                Finger(new Vector2(F(a[1]), F(a[2])), TouchPhase.Began);
                break;
            case "drag":
                Vector2 from = new Vector2(F(a[1]), F(a[2])), to = new Vector2(F(a[3]), F(a[4]));
                int n = int.Parse(a[5]);
                Finger(from, TouchPhase.Began);
                // i runs from 1 to n, so the last move lands on the end point: (0,0) to (100,0)
                // with n = 4 passes 25, 50, 75 and 100, and the finger stays down until release.
                for (int i = 1; i <= n; i++)
                {
                    Finger(Vector2.Lerp(from, to, (float)i / n), TouchPhase.Moved);
                }
                break;
            case "release":
                // With no current touch, the release goes to a default Touch at (0,0).
                Touch last = Input.touchCount > 0 ? Input.GetTouch(0) : new Touch();
                Finger(last.position, TouchPhase.Ended);
                break;
            case "key":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1], true);
                Input.SetKey(key, true);
                Frames(1);
                Input.SetKey(key, false);
                break;
            default:
                throw new Exception("unknown command " + a[0]);
        }
    }

    static void Finger(Vector2 position, TouchPhase phase)
    {
        Input.SetTouches(new Touch { fingerId = 0, position = position, phase = phase });
        Frames(1);
    }

    static GObject Find(string path)
    {
        GObject obj = GRoot.inst.FindByPath(path);
        if (obj == null)
        {
            throw new Exception("nothing at " + path);
        }
        return obj;
    }

    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            EngineLoop.Frame(Step);
        }
    }

    static void Print()
    {
        Console.WriteLine("--- screen ---");
        Console.Write(GRoot.inst.DumpTree());
        Console.WriteLine("--------------");
    }
}
