// The start: loads the Main scene, then reads one command a line from standard input
// (click NAME, drag N [X Y], flip N, wait S, show) and prints each Text that changed.
using System;
using System.Globalization;

public static class Program
{
    public static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        // Host.Start loads Main and runs two frames, so this first Changes call, with nothing
        // recorded yet, prints every Text that is not empty.
        Host.Start("Main");
        Print(Host.Changes());
        string line;
        // The loop ends at end of input, or once the application has asked to quit, which
        // Host.Wait also checks between its frames.
        while (!Host.IsQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            bool done = true;
            switch (words[0])
            {
                case "click":
                    done = words.Length > 1 && Host.Click(words[1]);
                    break;
                case "drag":
                    // X and Y are used only when both are given, so "drag 2 300" drops card 2 at
                    // the default point 960, 700.
                    done = words.Length > 1 && Host.Drag(int.Parse(words[1]), words.Length > 3 ? Number(words[2]) : 960, words.Length > 3 ? Number(words[3]) : 700);
                    break;
                case "flip":
                    done = words.Length > 1 && Host.Flip(int.Parse(words[1]));
                    break;
                case "wait":
                    // With no argument it waits one second, which Host.Wait turns into 50 frames
                    // of 0.02 seconds.
                    Host.Wait(words.Length > 1 ? Number(words[1]) : 1);
                    break;
                case "show":
                    Print(Host.Changes(true));
                    // Changes(true) has already recorded every Text, so the usual diff after the
                    // switch is skipped.
                    continue;
                default:
                    done = false;
                    break;
            }
            // done is false for an unknown command, a missing argument, or a button or card Host
            // could not find; an input that threw still counts as done, since Host logs it and
            // returns true.
            if (!done)
            {
                Console.WriteLine("? " + line + "  (no such command, active button or card)");
            }
            Print(Host.Changes());
        }
        if (Host.IsQuit)
        {
            Console.WriteLine("Application.Quit");
        }
    }

    private static float Number(string word)
    {
        // The invariant culture makes "0.5" parse the same whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Print(System.Collections.Generic.List<string> lines)
    {
        foreach (string line in lines)
        {
            Console.WriteLine(line);
        }
    }
}
