// Test helpers: one boot of the game per test run, saves in a temporary folder; tests load their scene through the
// host's builders and drive frames and input through the engine stand-in (or the host's typed commands).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Umgebung
{
    /// <summary>
    /// A fresh folder for each run, so the first boot finds no saves.
    /// </summary>
    public static readonly string daten = Path.Combine(Path.GetTempPath(), "MemoSonicTests-" + Guid.NewGuid().ToString("N"));
    private static bool gestartet;

    // what the boot printed (a first start: no saves yet)
    public static string start;

    public static void Starten()
    {
        // The host boots once per run; later calls do nothing.
        if (!gestartet)
        {
            gestartet = true;
            Konsole.Starten(new[] { "--data", daten });
            start = Konsole.Ausgabe();
        }
    }

    // settings and states back to their defaults, the menu scene loaded
    public static void Zuruecksetzen()
    {
        Starten();
        GlobaleEinstellungen.Instance.setToDefaults();
        GlobaleStates.Instance.setToDefaults();
        Laden("Menu");
    }

    // the scene built by the host, awake and started
    public static void Laden(string szene)
    {
        Starten();
        SceneManager.LoadScene(szene);
        Konsole.Laufen(2 * Laufzeit.schritt);
        // The load's output is read and dropped, so the next command gives back only its own
        // output.
        Konsole.Ausgabe();
    }

    // a typed command of the host; gives what it printed
    public static string Befehl(string zeile)
    {
        Starten();
        return Konsole.Ausfuehren(zeile);
    }

    public static T Finde<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
