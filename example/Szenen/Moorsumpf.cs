// Scene builder of the console host: Moorsumpf (a path of letters across the swamp, walked by ear).
using UnityEngine;
using UnityEngine.UI;

public static partial class Szenen
{
    /// <summary>
    /// Starten registers this method under its own name, because it is public, static,
    /// parameterless and void, so the name is also the scene name the scripts load.
    /// </summary>
    public static void Moorsumpf()
    {
        Transform leinwand = Bau.Spielszene();
        // the swamp (10 x 10 cells of 50) and its player first: the controller's Start reads what theirs set up
        Buchstaben_Moorsumpf sumpf = Bau.Objekt("Sumpf", leinwand, 500, 500).AddComponent<Buchstaben_Moorsumpf>();
        sumpf.gameObject.AddComponent<Image>();
        // The letter and path templates get their Text and Image here, before the game runs, so
        // any copy made of them carries these components.
        sumpf.buchstabePrefab = Bau.Vorlage("Buchstabe").transform;
        sumpf.buchstabePrefab.gameObject.AddComponent<Text>();
        sumpf.pfadPrefab = Bau.Vorlage("Pfad").transform;
        sumpf.pfadPrefab.gameObject.AddComponent<Image>();
        // The player is one cell of 50 by 50 and a child of the swamp, so its position is counted
        // in the swamp's own coordinates.
        GameObject spieler = Bau.Objekt("Spieler", sumpf.transform, 50, 50);
        spieler.AddComponent<AudioSource>();
        Spieler_Moorsumpf spielerMoorsumpf = spieler.AddComponent<Spieler_Moorsumpf>();
        spielerMoorsumpf.walkSpeed = 200;
        spielerMoorsumpf.soundYay = Bau.Klang("Yay", 0.5f);
        spielerMoorsumpf.soundBlubb = Bau.Klang("Blubb", 1);
        spielerMoorsumpf.soundWalk = Bau.Klang("Schritt", 0.3f);
        sumpf.spieler = spieler;
        sumpf.putInForeground = new[] { spieler.transform };

        LevelController_Moorsumpf steuerung = Bau.Steuerung<LevelController_Moorsumpf>(leinwand);
        steuerung.sumpf = sumpf;
        steuerung.morse = Bau.Morse("Morse", leinwand);
        steuerung.textanzeige = Bau.Text("Textanzeige", leinwand, string.Empty);
        // The start and tutorial buttons both call steuerung.start.
        steuerung.startButton = Bau.Knopf("Start", leinwand, steuerung.start, "Start").gameObject;
        Button tutorialKnopf = Bau.Knopf("Tutorial", leinwand, steuerung.start, "Tutorial");
        steuerung.turorialButton = tutorialKnopf.gameObject;
        // the arrows on screen: keys of a Keyboard that send ↑ ↓ ← → to the controller
        GameObject pfeile = Bau.Bild("Pfeile", leinwand).gameObject;
        foreach (string pfeil in new[] { "↑", "↓", "←", "→" })
        {
            // The arrow buttons are given no action here, and each label is also the button's
            // object name.
            Bau.Knopf(pfeil, pfeile.transform, null, pfeil);
        }
        pfeile.AddComponent<Keyboard>();
        // moveOnStart groups the arrows, the start button and the tutorial button.
        steuerung.moveOnStart = new[] { pfeile.transform, steuerung.startButton.transform, tutorialKnopf.transform };
        // Each pair is a tutorial text together with the object it points to.
        TutorialManager tutorial = Bau.Tutorial(leinwand, tutorialKnopf, 3,
            ("Hör den Buchstaben und geh auf das Feld, das ihn trägt.", sumpf.gameObject),
            ("Mit den Pfeiltasten gehst du einen Schritt.", pfeile));
        // This listener is added after Bau.Tutorial returns the manager, so a tutorial click also
        // runs startTutorial(true) alongside the steuerung.start given to Bau.Knopf.
        tutorialKnopf.onClick.AddListener(() => tutorial.startTutorial(true));
    }
}
