// Scene builders of the console host: Menu and MenuDemo.
using UnityEngine;
using UnityEngine.UI;

public static partial class Szenen
{
    /// <summary>
    /// The three game lists hold scene names. Menu and MenuDemo share them, and Spielknoepfe turns
    /// each name into one button in its column. Some of the same names are loaded from the Map by
    /// ScreenManager.LoadGame.
    /// </summary>
    private static readonly string[] hoerenSpiele = { "Buchstabenraten", "PruefungHoeren", "FuenfergruppenHoeren", "Moorsumpf", "Bojen", "Mustererkennung", "SchafeFangen", "Fuchsjagd", "Radar" };
    private static readonly string[] gebenSpiele = { "GebenUebung", "PruefungGeben", "FuenfergruppenGeben", "Tunnel", "Fallschirme", "Quiz" };
    private static readonly string[] beidesSpiele = { "Schiffeversenken", "SpaceInvaders", "Sortiermaschine", "EmptyGame" };

    /// <summary>
    /// Builds the full menu. MenuGrundgeruest makes the four screens, then the main, settings,
    /// statistics and progress screens are filled in that order. The popups come last.
    /// </summary>
    public static void Menu()
    {
        Bau.Kamera();
        Transform leinwand = Bau.Leinwand().transform;
        ScreenManager screenManager = MenuGrundgeruest(leinwand);
        // Indexes 0 to 3 follow the fixed name order in MenuGrundgeruest: MainScreen,
        // EinstellungenScreen, StatistikScreen, FortschrittScreen.
        Transform main = screenManager.screens[0].transform;
        Transform einstellungenScreen = screenManager.screens[1].transform;

        MenuController menuController = Bau.Neu<MenuController>("MenuController", main);
        menuController.hoerenSpiele = Spielknoepfe("hoerenSpiele", main, screenManager, hoerenSpiele);
        menuController.gebenSpiele = Spielknoepfe("gebenSpiele", main, screenManager, gebenSpiele);
        menuController.beidesSpiele = Spielknoepfe("beidesSpiele", main, screenManager, beidesSpiele);
        // The cast to RectTransform holds because Bau.Objekt always creates its object with a
        // RectTransform.
        menuController.gameObject.AddComponent<MenuLayouter>().thirdColumn = (RectTransform)menuController.beidesSpiele.transform;
        // SwitchScreen gets the screen object names set in MenuGrundgeruest, so renaming a screen
        // means changing these strings too.
        Bau.Knopf("Einstellungen", main, () => screenManager.SwitchScreen("EinstellungenScreen"), "Einstellungen");
        Bau.Knopf("Statistik", main, () => screenManager.SwitchScreen("StatistikScreen"), "Statistik");
        Bau.Knopf("Fortschritt", main, () => screenManager.SwitchScreen("FortschrittScreen"), "Fortschritt");
        Bau.Knopf("Raumschiff", main, screenManager.LoadRaumschiff, "Raumschiff");
        Button karte = Bau.Knopf("Karte", main, screenManager.LoadMap, "Karte");
        // The map button carries both sprites, one for menu and one for map, and MenuIconAnpasser
        // on it chooses between them.
        MenuIconAnpasser icon = karte.gameObject.AddComponent<MenuIconAnpasser>();
        icon.menuSprite = Bau.Sprite("menu");
        icon.mapSprite = Bau.Sprite("map");
        Bau.Knopf("Beenden", main, screenManager.QuitGame, "Beenden");

        // The debug screen sits on the canvas, outside the four screens, so switching screens
        // leaves it alone. Its starting visibility is read from the saved debuggerVisible setting.
        DebugScreen debug = Bau.DebugBildschirm(leinwand);
        debug.gameObject.SetActive(SingletonSaver<GlobaleEinstellungen>.Instance.debuggerVisible);
        Einstellungen einstellungen = Bau.Neu<Einstellungen>("Einstellungen", einstellungenScreen);
        // MicInput goes on the same object as Einstellungen, which also owns the microphone
        // toggle.
        einstellungen.gameObject.AddComponent<MicInput>();
        einstellungen.debugger = debug.gameObject;
        Transform e = einstellungen.transform;
        // Bau.Regler sets whole numbers and the minimum value before it adds the listener, so
        // building the sliders fires no callback. The listener drops the value. For example,
        // moving the effective speed to 12 calls setEffektivgeschwindigkeit() with no argument.
        // The ranges are 1 to 30, 5 to 40, 1 to 30 and 1 to 50.
        einstellungen.effektivgeschwindigkeit = Bau.Regler("Effektivgeschwindigkeit", e, 1, 30, einstellungen.setEffektivgeschwindigkeit);
        einstellungen.zeichengeschwindigkeit = Bau.Regler("Zeichengeschwindigkeit", e, 5, 40, einstellungen.setZeichengeschwindigkeit);
        einstellungen.gebenGeschwindigkeit = Bau.Regler("GebenGeschwindigkeit", e, 1, 30, einstellungen.setGebenGeschwindigkeit);
        einstellungen.micAmplifier = Bau.Regler("MicAmplifier", e, 1, 50, einstellungen.setMicAmplifier);
        // Both toggles start off. Bau.Schalter sets isOn before it adds the listener, so
        // toggleDebugger and toggleMicInput are not called while the scene is built.
        einstellungen.debuggerCheckbox = Bau.Schalter("Debugger", e, false, einstellungen.toggleDebugger);
        einstellungen.useMicCheckbox = Bau.Schalter("Mikrofon", e, false, einstellungen.toggleMicInput);
        einstellungen.levelHoeren = Bau.Text("LevelHoeren", e, string.Empty);
        einstellungen.levelGeben = Bau.Text("LevelGeben", e, string.Empty);
        Bau.Knopf("LevelUpHoeren", e, einstellungen.levelUpHoeren, "+");
        Bau.Knopf("LevelDownHoeren", e, einstellungen.levelDownHoeren, "-");
        Bau.Knopf("LevelUpGeben", e, einstellungen.levelUpGeben, "+");
        Bau.Knopf("LevelDownGeben", e, einstellungen.levelDownGeben, "-");
        Bau.Knopf("ResetBuchstaben", e, einstellungen.resetBuchstaben, "Buchstaben zurücksetzen");
        Bau.Knopf("ResetLevel", e, einstellungen.resetLevel, "Level zurücksetzen");
        Bau.Knopf("UnlockLevel", e, einstellungen.unlockLevel, "Alle Level");
        Bau.Knopf("ResetStates", e, einstellungen.resetStates, "Spiele zurücksetzen");
        Bau.Knopf("AlleSpieleFreischalten", e, einstellungen.alleSpieleFreischalten, "Alle Spiele freischalten");
        Bau.Knopf("AllesZuruecksetzen", e, einstellungen.allesZuruecksetzen, "Alles zurücksetzen");
        Bau.Knopf("KarteMenu", e, einstellungen.toggleMapMenu, "Karte/Menü");
        Bau.Knopf("DemoReihenfolge", e, einstellungen.demoEinstellungen, "Demo-Reihenfolge");
        Bau.Knopf("EigeneReihenfolge", e, einstellungen.eigeneEinstellungen, "Eigene Reihenfolge");
        Bau.Knopf("Deutsch", e, () => einstellungen.changeLanguage("de_de"), "Deutsch");
        Bau.Knopf("English", e, () => einstellungen.changeLanguage("en_us"), "English");
        Bau.Knopf("EinstellungenZurueck", e, () => screenManager.SwitchScreen("MainScreen"), "Zurück");

        // Screen 2 holds the statistics list. Its rows are cloned from itemPrefab into the Content
        // object made just below.
        Transform statistik = screenManager.screens[2].transform;
        StatisticsScrollList liste = Bau.Neu<StatisticsScrollList>("StatisticsScrollList", statistik);
        liste.contentPanel = Bau.Objekt("Content", liste.transform).transform;
        // The row template comes from Bau.Vorlage, so it has no parent and is marked istVorlage.
        liste.itemPrefab = StatistikZeile();
        // The statistics screen has its own Morse generator, built at the global speeds and with
        // an AudioSource.
        Bau.Morse("StatistikMorse", statistik);
        Bau.Knopf("StatistikZurueck", statistik, () => screenManager.SwitchScreen("MainScreen"), "Zurück");

        Transform fortschritt = screenManager.screens[3].transform;
        ProgressManager progress = Bau.Neu<ProgressManager>("ProgressManager", fortschritt);
        progress.hoeren = Fortschrittsregler("FortschrittHoeren", progress.transform);
        progress.geben = Fortschrittsregler("FortschrittGeben", progress.transform);
        // There are six markers per slider. Marker i is labelled with the key chapter.(i+1), so i
        // = 0 reads chapter.1 and i = 5 reads chapter.6.
        progress.markerHoeren = new GameObject[6];
        progress.markerGeben = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            progress.markerHoeren[i] = Kapitelmarker("MarkerHoeren" + i, progress.hoeren.transform, i);
            progress.markerGeben[i] = Kapitelmarker("MarkerGeben" + i, progress.geben.transform, i);
        }
        Bau.Knopf("FortschrittZurueck", fortschritt, () => screenManager.SwitchScreen("MainScreen"), "Zurück");

        // The popups are added after all four screens, directly on the canvas.
        PopUps(leinwand);
    }

    /// <summary>
    /// Builds the demo menu on the same skeleton. Only screen 0 is filled; the other three screens
    /// are created inactive and stay empty, and no button here switches to them.
    /// </summary>
    public static void MenuDemo()
    {
        Bau.Kamera();
        Transform leinwand = Bau.Leinwand().transform;
        ScreenManager screenManager = MenuGrundgeruest(leinwand);
        Transform main = screenManager.screens[0].transform;
        MenuController menuController = Bau.Neu<MenuController>("MenuController", main);
        menuController.hoerenSpiele = Spielknoepfe("hoerenSpiele", main, screenManager, hoerenSpiele);
        menuController.gebenSpiele = Spielknoepfe("gebenSpiele", main, screenManager, gebenSpiele);
        menuController.beidesSpiele = Spielknoepfe("beidesSpiele", main, screenManager, beidesSpiele);
        Bau.Knopf("Beenden", main, screenManager.QuitGame, "Beenden");

        // The demo settings keep only the level texts, two speed sliders, the microphone toggle
        // and the level buttons. The slider ranges match the full menu's sliders.
        DemoEinstellungen demo = Bau.Neu<DemoEinstellungen>("DemoEinstellungen", main);
        demo.hoeren = Bau.Text("LevelHoeren", demo.transform, string.Empty);
        demo.geben = Bau.Text("LevelGeben", demo.transform, string.Empty);
        demo.zeichengeschwindigkeit = Bau.Regler("Zeichengeschwindigkeit", demo.transform, 5, 40, demo.setZeichengeschwindigkeit);
        demo.gebenGeschwindigkeit = Bau.Regler("GebenGeschwindigkeit", demo.transform, 1, 30, demo.setGebenGeschwindigkeit);
        demo.useMicCheckbox = Bau.Schalter("Mikrofon", demo.transform, false, demo.toggleMicInput);
        // MicInput sits beside DemoEinstellungen, as it does beside Einstellungen in the full
        // menu.
        demo.gameObject.AddComponent<MicInput>();
        Bau.Knopf("LevelUpHoeren", demo.transform, demo.levelUpHoeren, "+");
        Bau.Knopf("LevelDownHoeren", demo.transform, demo.levelDownHoeren, "-");
        Bau.Knopf("LevelUpGeben", demo.transform, demo.levelUpGeben, "+");
        Bau.Knopf("LevelDownGeben", demo.transform, demo.levelDownGeben, "-");
        PopUps(leinwand);
    }

    // the ScreenManager with its screens (MainScreen shown), background music and sound effects
    private static ScreenManager MenuGrundgeruest(Transform leinwand)
    {
        // The manager also gets its music and effects sources there. This method adds only the
        // screens array.
        ScreenManager screenManager = Bildschirmverwalter();
        screenManager.screens = new GameObject[4];
        string[] namen = { "MainScreen", "EinstellungenScreen", "StatistikScreen", "FortschrittScreen" };
        for (int i = 0; i < namen.Length; i++)
        {
            screenManager.screens[i] = Bau.Objekt(namen[i], leinwand);
            // Only index 0 starts active, so MainScreen is shown and the other three screens are
            // hidden.
            screenManager.screens[i].SetActive(i == 0);
        }
        return screenManager;
    }

    // the ScreenManager (scene loading) with its background music, which fades out before a scene switch, and sound effects
    private static ScreenManager Bildschirmverwalter()
    {
        // The ScreenManager has no parent, so it is a root object of the scene rather than part of
        // the canvas.
        ScreenManager screenManager = Bau.Neu<ScreenManager>("ScreenManager", null);
        screenManager.backgroundMusic = Bau.Neu<AudioSource>("Hintergrundmusik", screenManager.transform);
        screenManager.audioEffectsSource = Bau.Neu<AudioSource>("Soundeffekte", screenManager.transform);
        return screenManager;
    }

    // a button per game, named by its scene, labelled with its name, loading it through the ScreenManager
    private static GameObject Spielknoepfe(string name, Transform eltern, ScreenManager screenManager, string[] spiele)
    {
        GameObject spalte = Bau.Objekt(name, eltern);
        foreach (string spiel in spiele)
        {
            // Each lambda captures szene from its own iteration, so the Bojen button loads Bojen.
            string szene = spiel;
            // The button object is named by the scene. The label comes from lang.gs(szene) and is
            // read once, while the scene is built.
            Bau.Knopf(szene, spalte.transform, () => screenManager.LoadGame(szene), SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs(szene));
        }
        return spalte;
    }

    private static GameObject StatistikZeile()
    {
        // Unlike the popup templates, this row template is left active.
        GameObject zeile = Bau.Vorlage("StatisticsItem");
        StatisticsItem item = zeile.AddComponent<StatisticsItem>();
        // The play button is built with a null label, so its only Text is the letter added next.
        // Its click calls item.morseBuchstabe.
        item.button = Bau.Knopf("Abspielen", zeile.transform, item.morseBuchstabe, null);
        item.buchstabe = Bau.Text("Buchstabe", item.button.transform, string.Empty);
        item.anzahlHoeren = Bau.Text("AnzahlHoeren", zeile.transform, string.Empty);
        item.prozentHoeren = Bau.Text("ProzentHoeren", zeile.transform, string.Empty);
        item.farbeHoeren = Bau.Bild("FarbeHoeren", zeile.transform);
        item.anzahlGeben = Bau.Text("AnzahlGeben", zeile.transform, string.Empty);
        item.prozentGeben = Bau.Text("ProzentGeben", zeile.transform, string.Empty);
        item.farbeGeben = Bau.Bild("FarbeGeben", zeile.transform);
        return zeile;
    }

    private static Slider Fortschrittsregler(string name, Transform eltern)
    {
        Slider regler = Bau.Neu<Slider>(name, eltern);
        // With N letters in reihenfolge, the slider runs from the Slider's default minimum of 0 up
        // to N.
        regler.maxValue = SingletonSaver<GlobaleEinstellungen>.Instance.reihenfolge.Length;
        return regler;
    }

    // a chapter's marker on a progress slider, labelled with the chapter as its picture here
    private static GameObject Kapitelmarker(string name, Transform regler, int kapitel)
    {
        Image marker = Bau.Bild(name, regler);
        // The label key counts chapters from 1, while kapitel counts from 0.
        Bau.Text(name + "Text", marker.transform, SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("chapter." + (kapitel + 1)));
        return marker.gameObject;
    }

    // the PopUpManager with its four popup prefabs (hidden until shown) and its sound
    private static void PopUps(Transform leinwand)
    {
        // The PopUpManager sits on the canvas and has an AudioSource of its own.
        PopUpManager manager = Bau.Neu<PopUpManager>("PopUpManager", leinwand);
        manager.gameObject.AddComponent<AudioSource>();
        NeuerBuchstabe neuerBuchstabe = PopUpVorlage<NeuerBuchstabe>("NeuerBuchstabe", PopUp.PopUpType.NeuerBuchstabe);
        neuerBuchstabe.buchstabeAnzeige = Bau.Text("NeuerBuchstabeText", neuerBuchstabe.transform, string.Empty);
        neuerBuchstabe.morse = Bau.Morse("NeuerBuchstabeMorse", neuerBuchstabe.transform);
        NeuesSpiel neuesSpiel = PopUpVorlage<NeuesSpiel>("NeuesSpiel", PopUp.PopUpType.NeuesSpiel);
        neuesSpiel.spielAnzeige = Bau.Text("NeuesSpielText", neuesSpiel.transform, string.Empty);
        Bedingung bedingung = PopUpVorlage<Bedingung>("Bedingung", PopUp.PopUpType.Bedingung);
        bedingung.bedingungText = Bau.Text("BedingungText", bedingung.transform, string.Empty);
        NeuesSpiel neuesKapitel = PopUpVorlage<NeuesSpiel>("NeuesKapitel", PopUp.PopUpType.NeuesKapitel);
        neuesKapitel.spielAnzeige = Bau.Text("NeuesKapitelText", neuesKapitel.transform, string.Empty);
        // The array order is NeuerBuchstabe, NeuesSpiel, Bedingung, NeuesKapitel. The chapter
        // popup reuses the NeuesSpiel component and is told apart by its popUpType.
        manager.popUpPrefabs = new PopUp[] { neuerBuchstabe, neuesSpiel, bedingung, neuesKapitel };
    }

    private static T PopUpVorlage<T>(string name, PopUp.PopUpType typ) where T : PopUp
    {
        // Bau.Vorlage gives an unparented template object, and deactivating it keeps it hidden
        // until it is shown.
        GameObject vorlage = Bau.Vorlage(name);
        vorlage.SetActive(false);
        vorlage.AddComponent<Image>();
        T popUp = vorlage.AddComponent<T>();
        popUp.popUpType = typ;
        // Each popup's sound is a silent 0.5 s clip, which Bau.Klang makes as 22050 mono samples
        // at 44100 Hz.
        popUp.sound = Bau.Klang(name, 0.5f);
        // The Button is added after the PopUp component, so its click listener can point at
        // popUp.OnClick.
        vorlage.AddComponent<Button>().onClick.AddListener(popUp.OnClick);
        return popUp;
    }
}
