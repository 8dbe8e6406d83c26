// Runs the start's own host on input lines and returns what it printed.
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Run
{
    /// <summary>The command lines of an input file under example/Play, its comments left out.</summary>
    public static string[] Input(string file) =>
        Array.FindAll(File.ReadAllLines("../../../../../example/Play/" + file), l => !l.StartsWith("#"));

    public static string Play(params string[] lines) => Output(true, lines);
    /// <summary>Runs more lines on the running host and returns what they printed.</summary>
    public static string More(params string[] lines) => Output(false, lines);

    static string Output(bool start, string[] lines)
    {
        var old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try
        {
            if (start) Host.Start();
            foreach (var l in lines)
            {
                var e = Host.Command(l);
                if (e != null) Console.WriteLine("error: " + e);
            }
        }
        finally { Console.SetOut(old); }
        return w.ToString();
    }
}
