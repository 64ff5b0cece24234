// Scene builder of the console host: Mustererkennung (which of five sequences does the sounding string hold).
using UnityEngine;
using UnityEngine.UI;

public static partial class Szenen
{
    /// <summary>
    /// Starten registers this builder under this name, like every other public static parameterless
    /// void method of Szenen.
    /// </summary>
    public static void Mustererkennung()
    {
        Transform leinwand = Bau.Spielszene();
        LevelController_Mustererkennung steuerung = Bau.Steuerung<LevelController_Mustererkennung>(leinwand);
        steuerung.morse = Bau.Morse("Morse", leinwand);
        // The same decoder goes to the controller and to the Morse key below, so both work on one
        // instance.
        steuerung.decoder = Bau.Decoder("Decoder", leinwand);
        steuerung.textAnzeige = Bau.Text("Textanzeige", leinwand, string.Empty);
        steuerung.textPanel = Bau.Bild("TextPanel", leinwand).gameObject;
        // The pattern list and the answer are children of textPanel, so deactivating the panel
        // hides both.
        steuerung.possibleTexts = Bau.Text("Muster", steuerung.textPanel.transform, string.Empty);
        steuerung.answer = Bau.Text("Antwort", steuerung.textPanel.transform, string.Empty);
        steuerung.morseButton = Bau.Morsetaste(leinwand, steuerung.decoder);
        steuerung.muteButton = Bau.Knopf("Stumm", leinwand, steuerung.toggleMute, "Stumm").gameObject;
        steuerung.startButton = Bau.Knopf("Start", leinwand, steuerung.start, "Start").gameObject;
        // Here the tutorial button calls startTutorial directly, no listener is added, and the
        // manager returned by Bau.Tutorial is not kept.
        Button tutorialKnopf = Bau.Knopf("Tutorial", leinwand, steuerung.startTutorial, "Tutorial");
        steuerung.tutorailButton = tutorialKnopf.gameObject;
        Bau.Tutorial(leinwand, tutorialKnopf, 4,
            ("Eine dieser Folgen steckt im Gehörten.", steuerung.textPanel),
            ("Schalte stumm und gib die Folge mit der Leertaste.", steuerung.muteButton));
    }
}
