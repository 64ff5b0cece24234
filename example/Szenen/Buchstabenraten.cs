// Scene builder of the console host: Buchstabenraten (a letter sounds, the player types it).
using UnityEngine;

public static partial class Szenen
{
    /// <summary>
    /// Builds the letter-guessing scene. Bau.Steuerung already adds the controller's AudioSource
    /// and debug screen, so only the game's own parts follow.
    /// </summary>
    public static void Buchstabenraten()
    {
        Transform leinwand = Bau.Spielszene();
        LevelController_Buchstabenraten steuerung = Bau.Steuerung<LevelController_Buchstabenraten>(leinwand);
        steuerung.morse = Bau.Morse("Morse", leinwand);
        steuerung.anzeigeBuchstabe = Bau.Text("AnzeigeBuchstabe", leinwand, string.Empty);
        steuerung.keyboard = Bau.Tastatur(leinwand).gameObject;
        steuerung.keyboardOnOffButton = Bau.Knopf("TastaturAnAus", leinwand, steuerung.toggleKeyboardVisible, "Tastatur").gameObject;
        // The keyboard on/off button starts inactive, so it stays hidden until the controller's
        // scripts activate it.
        steuerung.keyboardOnOffButton.SetActive(false);
        steuerung.progressBar = Bau.Bild("Fortschritt", leinwand).gameObject;
        steuerung.startButton = Bau.Knopf("Start", leinwand, steuerung.start, "Start").gameObject;
        steuerung.soundYay = Bau.Klang("Yay", 0.5f);
        steuerung.soundEhEh = Bau.Klang("EhEh", 0.5f);
        // The alien is an Animator on its own canvas object, handed to the controller as
        // alienAmim.
        steuerung.alienAmim = Bau.Neu<Animator>("Alien", leinwand);
        // The popups are added last, as in the other listening scenes, under the same canvas.
        PopUps(leinwand);
    }
}
