// Scene builder of the console host: PruefungGeben.
using UnityEngine;

public static partial class Szenen
{
    public static void PruefungGeben()
    {
        Transform leinwand = Bau.Spielszene();
        MorseDecoder decoder = Bau.Decoder("MorseDecoder", leinwand);
        // the decoder's own speed gives the exam's time to begin a letter (warten)
        decoder.gebenGeschwindigkeit = 5;
        LevelController_PruefungGeben controller = GebenSteuerung<LevelController_PruefungGeben>(leinwand);
        controller.ANZ_ZU_RATEN = 10;
        controller.morse = decoder;
        controller.anzeigeBuchstabe = Bau.Text("AnzeigeBuchstabe", leinwand, string.Empty);
        controller.anzeigePunktStrich = Bau.Text("AnzeigePunktStrich", leinwand, string.Empty);
        controller.morsetaste = Bau.Morsetaste(leinwand, decoder);
        controller.schleife = Bau.Bild("Schleife", leinwand).gameObject;
        controller.startButton = Bau.Knopf("Start", leinwand, controller.start, "Start").gameObject;
    }
}
