using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes on seeded prefs and drives them with its own commands.
/// </summary>
static class Play
{
    /// <summary>
    /// prefs: "key=value;key=value", whole numbers as ints.
    /// </summary>
    public static void Start(string prefs = "")
    {
        PlayerPrefs.DeleteAll();
        foreach (string[] kv in Array.ConvertAll(prefs.Split(';', StringSplitOptions.RemoveEmptyEntries), p => p.Split('=')))
        {
            if (int.TryParse(kv[1], out int i)) PlayerPrefs.SetInt(kv[0], i);
            else PlayerPrefs.SetString(kv[0], kv[1]);
        }
        Program.Start();
    }

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    public static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Array.ForEach(commands, Program.Run);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static T Get<T>(string path) { return Host.Find(path).GetComponent<T>(); }
    public static bool Active(string path) { return Host.Find(path).activeSelf; }
    public static string Text(string path) { return Get<Text>(path).text; }
    public static int Pref(string key) { return PlayerPrefs.GetInt(key); }
}
