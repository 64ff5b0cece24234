// Scene builder of the console host: GebenUebung, and the parts every sending game's scene holds.
using UnityEngine;

public static partial class Szenen
{
    public static void GebenUebung()
    {
        Bau.Kamera();
        Transform leinwand = Bau.Leinwand().transform;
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

    // the level controller with its AudioSource (made after the decoder, whose Start it may need first), the
    // DebugScreen, the back button and the popups of a new letter or game
    private static T GebenSteuerung<T>(Transform leinwand) where T : LevelController
    {
        T controller = Bau.Neu<T>("LevelController", null);
        controller.gameObject.AddComponent<AudioSource>();
        controller.debugScreen = Bau.DebugBildschirm(leinwand).gameObject;
        Bau.Knopf("Zurueck", leinwand, () => GameManager.Instance.LoadMenuOrMap(), "Zurück");
        PopUps(leinwand);
        return controller;
    }

    // the on-screen Morse key of a scene whose scripts don't show it themselves: shown on a phone
    private static void GebenTaste(Transform leinwand, MorseDecoder decoder)
    {
        Bau.Morsetaste(leinwand, decoder).SetActive(GlobaleEinstellungen.Instance.isMobileOrWebPlatform());
    }
}
