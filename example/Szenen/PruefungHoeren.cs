// Scene builder of the console host: PruefungHoeren (the listening exam).
using UnityEngine;

public static partial class Szenen
{
    public static void PruefungHoeren()
    {
        Transform leinwand = Bau.Spielszene();
        LevelController_PruefungHoeren steuerung = Bau.Steuerung<LevelController_PruefungHoeren>(leinwand);
        // Twenty letters are guessed here, while the sending exam sets ten.
        steuerung.ANZ_ZU_RATEN = 20;
        steuerung.morse = Bau.Morse("Morse", leinwand);
        steuerung.anzeigeBuchstabe = Bau.Text("AnzeigeBuchstabe", leinwand, string.Empty);
        steuerung.keyboard = Bau.Tastatur(leinwand).gameObject;
        steuerung.schleife = Bau.Bild("Schleife", leinwand).gameObject;
        steuerung.startButton = Bau.Knopf("Start", leinwand, steuerung.start, "Start").gameObject;
        // PopUps gets the same canvas once every controller field has been set.
        PopUps(leinwand);
    }
}
