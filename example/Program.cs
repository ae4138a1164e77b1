// Plays the game as the engine would: about 30 frames a second, a typed line taken at the next frame.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Console.WriteLine("Type a handler (HomePlayTapped, ChallengePlayTapped, InGamePlayTapped...), Escape, or a field and value (CurrentScore 40).");
        var lines = new BlockingCollection<string>();
        // Console.ReadLine blocks, so input is read on a background thread into a queue and the
        // frame loop never waits for a line; IsBackground lets the process end while that read is
        // still pending.
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        Scene.Load();
        string shown = null;
        while (!EngineLoop.QuitCalled)
        {
            EngineLoop.RunFrame(1 / 30f);
            var state = Scene.Describe();
            if (state != shown) Console.WriteLine(shown = state);
            Thread.Sleep(33);
            // At most one typed line is handled per frame; once input has ended and the queue is
            // drained, the loop stops even though Application.Quit was never called.
            if (lines.TryTake(out var typed)) Scene.Take(typed);
            else if (lines.IsCompleted) break;
        }
        if (EngineLoop.QuitCalled) Console.WriteLine("Application.Quit called: the game ends.");
    }
}
