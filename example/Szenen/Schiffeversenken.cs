// Scene builder of the console host: Schiffeversenken.
using UnityEngine;
using UnityEngine.UI;

public static partial class Szenen
{
    public static void Schiffeversenken()
    {
        Transform leinwand = Bau.Spielszene();
        // The ScreenManager has no parent, and it switches screens by the names "MainScreen" and
        // "EinstellungenScreen", which must stay equal to the object names below.
        ScreenManager screenManager = Bau.Neu<ScreenManager>("ScreenManager", null);
        GameObject main = Bau.Objekt("MainScreen", leinwand);
        GameObject einstellungen = Bau.Objekt("EinstellungenScreen", leinwand);
        // Only the main screen is active at start.
        einstellungen.SetActive(false);
        screenManager.screens = new[] { main, einstellungen };
        Transform m = main.transform;
        // The decoder and the sending key sit under the main screen, so they are hidden along with
        // it while the settings are shown.
        MorseDecoder decoder = Bau.Decoder("MorseDecoder", m);
        GebenTaste(m, decoder);

        // The controller is built under the canvas, not under the main screen, so it stays active
        // when the settings screen replaces the main one.
        LevelController_Schiffeversenken controller = GebenSteuerung<LevelController_Schiffeversenken>(leinwand);
        // Both delays are set before the switches below read them as their starting values, so
        // this order matters; computerGegenComputer keeps whatever value it already has.
        controller.computerVerzoegert = true;
        controller.schiessenVerzoegert = true;
        controller.morse = decoder;
        controller.textanzeige = Bau.Text("Textanzeige", m, string.Empty);
        controller.zielTextAnzeige = Bau.Text("Ziel", m, string.Empty);
        controller.spielerTextAnzeige = Bau.Text("Spieler", m, string.Empty);
        // Each lambda captures the controller: false plays against the computer and true is the
        // two-player game.
        controller.startButtonEinzel = Bau.Knopf("StartEinzel", m, () => controller.starteSpiel(false), "Gegen den Computer").gameObject;
        controller.startButtonMehrspieler = Bau.Knopf("StartMehrspieler", m, () => controller.starteSpiel(true), "Zwei Spieler").gameObject;
        controller.ansichtWechselnButton = Bau.Knopf("AnsichtWechseln", m, controller.ansichtWechseln, "Ansicht wechseln").gameObject;
        GameObject schiessen = Bau.Knopf("Schiessen", m, controller.shoot, "Schießen").gameObject;
        Bau.Knopf("Einstellungen", m, () => screenManager.SwitchScreen("EinstellungenScreen"), "Einstellungen");

        // the board: ships of both players, the marks (clones of kreuzKreisPrefab) and the hit or splash
        RectTransform brett = (RectTransform)Bau.Objekt("Spielbrett", m, 500, 500).transform;
        // The two fleets, the marks and the hit or splash object all share the board as parent.
        controller.kreuzeKreiseSpielbrett = brett;
        controller.schiffeSpieler0 = Flotte("Schiff0_", brett);
        controller.schiffeSpieler1 = Flotte("Schiff1_", brett);
        // The mark template gets only a SpriteRenderer; the cross, circle and empty sprites go to
        // the controller.
        GameObject kreuzKreis = Bau.Vorlage("KreuzKreis");
        kreuzKreis.AddComponent<SpriteRenderer>();
        controller.kreuzKreisPrefab = kreuzKreis;
        controller.boomPlatsch = Bau.Objekt("BoomPlatsch", brett);
        controller.boomPlatsch.AddComponent<Animator>();
        controller.spriteKreuz = Bau.Sprite("Kreuz");
        controller.spriteKreis = Bau.Sprite("Kreis");
        controller.spriteLeer = Bau.Sprite("Leer");
        controller.soundPeng = Bau.Klang("Peng", 0.5f);
        controller.soundBoom = Bau.Klang("Boom", 1);
        controller.soundPlatsch = Bau.Klang("Platsch", 1);
        controller.soundBlubb = Bau.Klang("Blubb", 1);
        // The shoot button appears in both lists, once for the start of the game and once for a
        // change of view.
        controller.beiStartSichtbarMachen = new[] { brett.gameObject, schiessen, controller.ansichtWechselnButton, controller.zielTextAnzeige.gameObject };
        controller.beiAnzeigewechselSichtbarMachen = new[] { schiessen };

        Transform e = einstellungen.transform;
        // The switch's new value an is ignored, and each change calls the controller's toggle
        // method instead.
        Bau.Schalter("ComputerVerzoegert", e, controller.computerVerzoegert, an => controller.toggleVerzoegerungComputer());
        Bau.Schalter("SchiessenVerzoegert", e, controller.schiessenVerzoegert, an => controller.toggleVerzoegerungSchiessen());
        Bau.Schalter("ComputerGegenComputer", e, controller.computerGegenComputer, an => controller.toggleComputerGegenComputer());
        Bau.Knopf("EinstellungenZurueck", e, () => screenManager.SwitchScreen("MainScreen"), "Zurück");
    }

    // ten ships (5, 4, 4, 3, 3, 3, 2, 2, 2, 2 fields) on the board
    private static Schiff[] Flotte(string name, Transform brett)
    {
        // One fleet covers 5+4+4+3+3+3+2+2+2+2 = 30 fields across ten ships.
        int[] laengen = { 5, 4, 4, 3, 3, 3, 2, 2, 2, 2 };
        Schiff[] flotte = new Schiff[laengen.Length];
        for (int i = 0; i < laengen.Length; i++)
        {
            // The prefix joined with the index gives names such as "Schiff1_3" for i = 3, which
            // has laenge 3.
            flotte[i] = Bau.Neu<Schiff>(name + i, brett);
            flotte[i].gameObject.AddComponent<Image>();
            flotte[i].laenge = laengen[i];
        }
        return flotte;
    }
}
