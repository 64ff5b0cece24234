// Scene builder of the console host: EmptyGame, the template game, with its controller, a start button and the
// debug screen (whose win and fail buttons end it).
using UnityEngine;

public static partial class Szenen
{
    public static void EmptyGame()
    {
        Bau.Kamera();
        Transform leinwand = Bau.Leinwand().transform;
        LevelController_EmptyGame controller = Bau.Neu<LevelController_EmptyGame>("LevelController", null);
        controller.gameObject.AddComponent<AudioSource>();
        Bau.Knopf("Start", leinwand, controller.start, "Start");
        controller.debugScreen = Bau.DebugBildschirm(leinwand).gameObject;
    }
}
