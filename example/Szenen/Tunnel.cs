// Scene builder of the console host: Tunnel.
using UnityEngine;
using UnityEngine.UI;

public static partial class Szenen
{
    public static void Tunnel()
    {
        Transform leinwand = Bau.Spielszene();
        MorseDecoder decoder = Bau.Decoder("MorseDecoder", leinwand);
        GebenTaste(leinwand, decoder);

        // the field (10 by 8 letters, a cell a tenth of its size) before the player and the controller: their Starts
        // use its fields and paths
        GameObject feld = Bau.Objekt("Sumpf", leinwand, 1000, 1000);
        Buchstaben_Tunnel sumpf = feld.AddComponent<Buchstaben_Tunnel>();
        sumpf.buchstabePrefab = Bau.Vorlage("Buchstabe").AddComponent<Text>().transform;
        sumpf.pfadPrefab = Bau.Vorlage("Pfad").AddComponent<Image>().transform;
        Image ziel = Bau.Bild("Ziel", feld.transform);
        ziel.transform.localPosition = new Vector3(900, 300, 0);
        Spieler_Tunnel spieler = Bau.Neu<Spieler_Tunnel>("Spieler", feld.transform);
        spieler.gameObject.AddComponent<Image>();
        spieler.gameObject.AddComponent<AudioSource>();
        spieler.walkSpeed = 400;
        spieler.soundWalk = Bau.Klang("Schritt", 0.5f);
        spieler.soundYay = Bau.Klang("Yay", 0.5f);
        sumpf.spieler = spieler.gameObject;
        sumpf.putInForeground = new[] { ziel.transform, spieler.transform };

        LevelController_Tunnel controller = GebenSteuerung<LevelController_Tunnel>(leinwand);
        controller.decoder = decoder;
        controller.sumpf = sumpf;
        controller.textanzeige = Bau.Text("Textanzeige", leinwand, string.Empty);
        controller.startButton = Bau.Knopf("Start", leinwand, controller.start, "Start").gameObject;

        // the tutorial button starts the game with the tutorial: how the player walks, then the goal
        Button tutorialKnopf = Bau.Knopf("Tutorial", leinwand, controller.start, "Tutorial");
        controller.turorialButton = tutorialKnopf.gameObject;
        TutorialManager tutorial = Bau.Tutorial(leinwand, tutorialKnopf, 4,
            ("Morse den Buchstaben eines Nachbarfelds: ist der Weg offen, gehst du dorthin.", spieler.gameObject),
            ("Finde den Weg durch den Tunnel bis zum Ziel.", ziel.gameObject));
        tutorialKnopf.onClick.AddListener(() => tutorial.startTutorial(true));
    }
}
