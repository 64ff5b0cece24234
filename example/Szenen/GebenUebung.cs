// Scene builder of the console host: GebenUebung, and the parts every sending game's scene holds.
using UnityEngine;

public static partial class Szenen
{
    public static void GebenUebung()
    {
        Transform leinwand = Bau.Spielszene();
        MorseDecoder decoder = Bau.Decoder("MorseDecoder", leinwand);
        LevelController_GebenUebung controller = GebenSteuerung<LevelController_GebenUebung>(leinwand);
        controller.morse = decoder;
        controller.anzeigeBuchstabe = Bau.Text("AnzeigeBuchstabe", leinwand, string.Empty);
        controller.anzeigePunktStrich = Bau.Text("AnzeigePunktStrich", leinwand, string.Empty);
        controller.morsetaste = Bau.Morsetaste(leinwand, decoder);
        controller.progressBar = Bau.Bild("Fortschrittsbalken", leinwand).gameObject;
        controller.startButton = Bau.Knopf("Start", leinwand, controller.start, "Start").gameObject;
        controller.soundYay = Bau.Klang("Yay", 0.5f);
        controller.soundEhEh = Bau.Klang("EhEh", 0.5f);
    }

    // the level controller (made after the decoder, whose Start it may need first) and the popups of a new letter or game
    private static T GebenSteuerung<T>(Transform leinwand) where T : LevelController
    {
        T controller = Bau.Steuerung<T>(leinwand);
        PopUps(leinwand);
        return controller;
    }

    // the on-screen Morse key of a scene whose scripts don't show it themselves: shown on a phone
    private static void GebenTaste(Transform leinwand, MorseDecoder decoder)
    {
        Bau.Morsetaste(leinwand, decoder).SetActive(GlobaleEinstellungen.Instance.isMobileOrWebPlatform());
    }
}
