// Scene builder of the console host: FuenfergruppenGeben.
using UnityEngine;

public static partial class Szenen
{
    /// <summary>
    /// Builds the sending version of the five-letter groups. The decoder is made first, and
    /// GebenSteuerung then creates the controller together with the popups.
    /// </summary>
    public static void FuenfergruppenGeben()
    {
        Transform leinwand = Bau.Spielszene();
        MorseDecoder decoder = Bau.Decoder("MorseDecoder", leinwand);
        LevelController_FuenfergruppenGeben controller = GebenSteuerung<LevelController_FuenfergruppenGeben>(leinwand);
        controller.morse = decoder;
        // This debugText is a child of the debug screen that Bau.Steuerung made, so it is shown
        // and hidden along with that screen.
        controller.debugText = Bau.Text("DebugText", controller.debugScreen.transform, string.Empty);
        controller.anzeigeErgebnis = Bau.Text("Ergebnis", leinwand, string.Empty);
        // Bau.Morsetaste also stores the key in decoder.morsetaste, so the decoder and the
        // controller hold the same button object.
        controller.morsetaste = Bau.Morsetaste(leinwand, decoder);
        controller.startButton = Bau.Knopf("Start", leinwand, controller.start, "Start").gameObject;
        controller.finishButton = Bau.Knopf("Fertig", leinwand, controller.submit, "Fertig").gameObject;
        controller.papier = Bau.Bild("Papier", leinwand).gameObject;
        // The expected text and the player's keyed text are both children of the paper image, so
        // they move and hide with it.
        controller.correctInput = Bau.Text("Vorlage", controller.papier.transform, string.Empty);
        controller.playerInput = Bau.Text("Eingabe", controller.papier.transform, string.Empty);
    }
}
