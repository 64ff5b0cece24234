// Scene builder of the console host: EmptyGame, the template game, with its controller, a start button and the
// debug screen (whose win and fail buttons end it).
using UnityEngine;

public static partial class Szenen
{
    public static void EmptyGame()
    {
        Transform leinwand = Bau.Spielszene();
        LevelController_EmptyGame controller = Bau.Steuerung<LevelController_EmptyGame>(leinwand);
        Bau.Knopf("Start", leinwand, controller.start, "Start");
    }
}
