// Scene builder of the console host: FuenfergruppenHoeren (groups of five letters sound, the player writes them down).
using UnityEngine;

public static partial class Szenen
{
    /// <summary>
    /// Builds the listening version of the five-letter groups: a Morse generator plays the groups,
    /// and the player types them on the on-screen Tastatur.
    /// </summary>
    public static void FuenfergruppenHoeren()
    {
        Transform leinwand = Bau.Spielszene();
        LevelController_FuenfergruppenHoeren steuerung = Bau.Steuerung<LevelController_FuenfergruppenHoeren>(leinwand);
        // Unlike FuenfergruppenGeben, this debugText sits directly on the canvas, not inside the
        // debug screen object.
        steuerung.debugText = Bau.Text("DebugText", leinwand, string.Empty);
        steuerung.morse = Bau.Morse("Morse", leinwand);
        steuerung.anzeigeErgebnis = Bau.Text("Ergebnis", leinwand, string.Empty);
        steuerung.keyboard = Bau.Tastatur(leinwand).gameObject;
        steuerung.startButton = Bau.Knopf("Start", leinwand, steuerung.start, "Start").gameObject;
        steuerung.finishButton = Bau.Knopf("Fertig", leinwand, steuerung.submit, "Fertig").gameObject;
        // The InputFieldMorse starts with no Text, so its text field is set on the next line to a
        // Text child of its own object.
        steuerung.inputField = Bau.Neu<InputFieldMorse>("InputFieldMorse", leinwand);
        steuerung.inputField.text = Bau.Text("Eingabe", steuerung.inputField.transform, string.Empty);
        // EingabeMarkiert and Richtig are separate canvas texts for the player's input and the
        // correct groups, apart from the input field.
        steuerung.playerInput = Bau.Text("EingabeMarkiert", leinwand, string.Empty);
        steuerung.correctInput = Bau.Text("Richtig", leinwand, string.Empty);
        PopUps(leinwand);
    }
}
