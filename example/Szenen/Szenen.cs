// The scene builders of the console host: one public static method per scene the scripts load, named as the scene.
// Each creates just the objects its scripts look up; Unity's scene files are not here.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Szenen
{
    // registers every builder; the first scene also holds the boot objects, as the game's first scene does
    public static bool Starten(string ersteSzene, bool demo)
    {
        MethodInfo erste = null;
        foreach (MethodInfo m in typeof(Szenen).GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
        {
            if (m.GetParameters().Length == 0 && m.ReturnType == typeof(void))
            {
                Laufzeit.SzeneRegistrieren(m.Name, (Action)Delegate.CreateDelegate(typeof(Action), m));
                if (m.Name == ersteSzene)
                {
                    erste = m;
                }
            }
        }
        if (erste == null)
        {
            return false;
        }
        Action bauer = (Action)Delegate.CreateDelegate(typeof(Action), erste);
        Laufzeit.SzeneRegistrieren(ersteSzene, () =>
        {
            Booten(demo);
            bauer();
        });
        Laufzeit.SzeneLaden(ersteSzene);
        Laufzeit.SzeneRegistrieren(ersteSzene, bauer);
        return true;
    }

    // GameManager, GlobaleEinstellungen (languageCode de_de) and GlobaleStates, in that order, awake before the
    // rest of the first scene is built, as the builders read them
    private static void Booten(bool demo)
    {
        GameObject gameManager = new GameObject("GameManager");
        gameManager.AddComponent<GameManager>();
        GameObject einstellungen = new GameObject("GlobaleEinstellungen");
        einstellungen.AddComponent<GlobaleEinstellungen>().languageCode = "de_de";
        einstellungen.GetComponent<GlobaleEinstellungen>().isDemo = demo;
        GameObject states = new GameObject("GlobaleStates");
        states.AddComponent<GlobaleStates>();
        Laufzeit.SofortErwecken(gameManager);
        Laufzeit.SofortErwecken(einstellungen);
        Laufzeit.SofortErwecken(states);
    }
}
