/*
 * Takes a scene name from the first argument, defaulting to ecosystem; any other name exits with
 * 1. It builds that scene and steps it for the given simulated seconds at a fixed 30 frames a
 * second. Before each frame it runs the scene's input hook, and at the end of each whole second it
 * prints every non-empty UI Text and each drawn GUI label.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Runs a scene for a number of simulated seconds: DemoParticleExample <scene> [seconds]
public static class Program
{
    public const int FramesPerSecond = 30;

    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "ecosystem";
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 60;
        Action beforeFrame = null;
        switch (scene)
        {
            case "ecosystem": EcosystemScene.Build(); beforeFrame = EcosystemScene.FollowWithMouse; break;
            case "shooter": ShooterScene.Build(); beforeFrame = ShooterScene.Play; break;
            default:
                Console.Error.WriteLine("usage: DemoParticleExample ecosystem|shooter [seconds]");
                return 1;
        }
        Run(seconds, beforeFrame);
        return 0;
    }

    // Frames of fixed time; the Texts and GUI labels are printed once a simulated second.
    public static void Run(float seconds, Action beforeFrame)
    {
        // Seconds are rounded to whole frames: 2.5 s gives 75 frames, which print at frames 30 and
        // 60 only, so the last half second runs but is not printed.
        int frames = (int)Math.Round(seconds * FramesPerSecond);
        for (int i = 1; i <= frames; i++)
        {
            if (beforeFrame != null) beforeFrame();
            EngineHost.Frame(1f / FramesPerSecond);
            if (i % FramesPerSecond == 0) Print(i / FramesPerSecond);
        }
    }

    static void Print(int second)
    {
        Console.WriteLine("=== " + second + " s ===");
        foreach (Text t in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
            if (t.text != "") Console.WriteLine("[" + t.name + "]\n" + t.text);
        foreach (string label in EngineHost.Drawn) Console.WriteLine(label);
    }
}
