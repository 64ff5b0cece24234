// Building blocks for the scene builders of the console host: the objects a Unity scene would hold, with blank art and
// sound placeholders, and buttons, sliders and toggles wired to the methods the scene calls.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Bau
{
    public static GameObject Objekt(string name, Transform eltern)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (eltern != null)
        {
            go.transform.SetParent(eltern, false);
        }
        return go;
    }

    public static GameObject Objekt(string name, Transform eltern, float breite, float hoehe)
    {
        GameObject go = Objekt(name, eltern);
        ((RectTransform)go.transform).sizeDelta = new Vector2(breite, hoehe);
        return go;
    }

    public static T Neu<T>(string name, Transform eltern) where T : Component
    {
        return Objekt(name, eltern).AddComponent<T>();
    }

    // a prefab asset: not in the scene, only its clones are
    public static GameObject Vorlage(string name)
    {
        GameObject go = Objekt(name, null);
        go.istVorlage = true;
        return go;
    }

    public static Canvas Leinwand()
    {
        return Neu<Canvas>("Canvas", null);
    }

    public static Camera Kamera()
    {
        return Neu<Camera>("Main Camera", null);
    }

    public static Text Text(string name, Transform eltern, string inhalt)
    {
        Text text = Neu<Text>(name, eltern);
        text.text = inhalt;
        return text;
    }

    public static Image Bild(string name, Transform eltern)
    {
        return Neu<Image>(name, eltern);
    }

    public static Sprite Sprite(string name)
    {
        return new Sprite(name);
    }

    public static AudioClip Klang(string name, float sekunden)
    {
        return AudioClip.Create(name, (int)(sekunden * 44100), 1, 44100, false);
    }

    // a button with its image and label (none when beschriftung is null)
    public static Button Knopf(string name, Transform eltern, UnityAction aktion, string beschriftung)
    {
        GameObject go = Objekt(name, eltern);
        go.AddComponent<Image>();
        Button knopf = go.AddComponent<Button>();
        if (beschriftung != null)
        {
            Text(name + "Text", go.transform, beschriftung);
        }
        if (aktion != null)
        {
            knopf.onClick.AddListener(aktion);
        }
        return knopf;
    }

    // a labelled slider: the label first, as the scripts take the first Text and Slider below the group
    public static GameObject Regler(string name, Transform eltern, float min, float max, UnityAction aktion)
    {
        GameObject gruppe = Objekt(name, eltern);
        Text(name + "Text", gruppe.transform, string.Empty);
        Slider regler = Neu<Slider>(name + "Slider", gruppe.transform);
        regler.minValue = min;
        regler.maxValue = max;
        regler.wholeNumbers = true;
        regler.value = min;
        if (aktion != null)
        {
            regler.onValueChanged.AddListener(wert => aktion());
        }
        return gruppe;
    }

    // a toggle with its checkmark image as first child
    public static Toggle Schalter(string name, Transform eltern, bool an, UnityAction<bool> aktion)
    {
        Toggle schalter = Neu<Toggle>(name, eltern);
        schalter.isOn = an;
        Bild(name + "Haken", schalter.transform);
        if (aktion != null)
        {
            schalter.onValueChanged.AddListener(aktion);
        }
        return schalter;
    }

    // a Morse sender at the speeds of the settings, with its (silent) speaker
    public static MorseGenerator Morse(string name, Transform eltern)
    {
        GameObject go = Objekt(name, eltern);
        go.AddComponent<AudioSource>();
        MorseGenerator morse = go.AddComponent<MorseGenerator>();
        morse.globaleEinstellungen = true;
        return morse;
    }

    // the receiver of the player's keying: MorseDecoder with its MorseGenerator and AudioSource, its lamp and texts
    public static MorseDecoder Decoder(string name, Transform eltern)
    {
        MorseGenerator generator = Morse(name, eltern);
        MorseDecoder decoder = generator.gameObject.AddComponent<MorseDecoder>();
        decoder.globaleEinstellungen = true;
        decoder.blink = Bild(name + "Blink", generator.transform).gameObject;
        decoder.buchstabeAnzeige = Text(name + "Buchstabe", generator.transform, string.Empty);
        decoder.punktStrichAnzeige = Text(name + "PunktStrich", generator.transform, string.Empty);
        return decoder;
    }

    // the on-screen Morse key: an EventTrigger hands its pointer down and up to the decoder's OnMorsetasteDown/Up
    public static GameObject Morsetaste(Transform eltern, MorseDecoder decoder)
    {
        Button knopf = Knopf("Morsetaste", eltern, null, "Morsetaste");
        EventTrigger trigger = knopf.gameObject.AddComponent<EventTrigger>();
        EventTrigger.Entry runter = new EventTrigger.Entry();
        runter.eventID = EventTriggerType.PointerDown;
        runter.callback.AddListener(daten => decoder.OnMorsetasteDown());
        trigger.triggers.Add(runter);
        EventTrigger.Entry hoch = new EventTrigger.Entry();
        hoch.eventID = EventTriggerType.PointerUp;
        hoch.callback.AddListener(daten => decoder.OnMorsetasteUp());
        trigger.triggers.Add(hoch);
        decoder.morsetaste = knopf;
        return knopf.gameObject;
    }

    // the on-screen keyboard for typing: a key per character of the letter order, space and backspace
    public static Keyboard Tastatur(Transform eltern)
    {
        GameObject tastatur = Objekt("Keyboard", eltern);
        foreach (string zeichen in SingletonSaver<GlobaleEinstellungen>.Instance.reihenfolge)
        {
            Knopf(zeichen, tastatur.transform, null, zeichen.ToUpper());
        }
        Knopf("space", tastatur.transform, null, "space");
        Knopf("backspace", tastatur.transform, null, "backspace");
        return tastatur.AddComponent<Keyboard>();
    }

    // the debug screen with its texts and a button for each of its methods
    public static DebugScreen DebugBildschirm(Transform eltern)
    {
        GameObject go = Objekt("DebugScreen", eltern);
        DebugScreen debug = go.AddComponent<DebugScreen>();
        debug.fps = Text("DebugFps", go.transform, string.Empty);
        debug.pfad = Text("DebugPfad", go.transform, string.Empty);
        debug.hoeren = Text("DebugHoeren", go.transform, string.Empty);
        debug.geben = Text("DebugGeben", go.transform, string.Empty);
        debug.eff = Text("DebugEff", go.transform, string.Empty);
        debug.zch = Text("DebugZch", go.transform, string.Empty);
        Knopf("DebugWin", go.transform, debug.win, "Win");
        Knopf("DebugFail", go.transform, debug.fail, "Fail");
        Knopf("DebugSave", go.transform, debug.Save, "Save");
        Knopf("DebugLoad", go.transform, debug.Load, "Load");
        Knopf("DebugLevelUpHoeren", go.transform, debug.levelUpHoeren, "H+");
        Knopf("DebugLevelDownHoeren", go.transform, debug.levelDownHoeren, "H-");
        Knopf("DebugLevelUpGeben", go.transform, debug.levelUpGeben, "G+");
        Knopf("DebugLevelDownGeben", go.transform, debug.levelDownGeben, "G-");
        Knopf("DebugResetBuchstaben", go.transform, debug.resetBuchstaben, "Reset Buchstaben");
        Knopf("DebugResetLevel", go.transform, debug.resetLevel, "Reset Level");
        Knopf("DebugResetStates", go.transform, debug.resetStates, "Reset States");
        Knopf("DebugAlleSpiele", go.transform, debug.alleSpieleFreischalten, "Alle Spiele");
        Knopf("DebugMapMenu", go.transform, debug.toggleMapMenu, "Map/Menu");
        Knopf("DebugDeutsch", go.transform, () => debug.changeLanguage("de_de"), "Deutsch");
        Knopf("DebugEnglisch", go.transform, () => debug.changeLanguage("en_us"), "English");
        Schalter("DebugSichtbar", go.transform, true, debug.toggleDebugger);
        return debug;
    }

    // a game scene's frame: camera, canvas and the back button (to the menu or the map, as the game's own Escape)
    public static Transform Spielszene()
    {
        Kamera();
        Transform leinwand = Leinwand().transform;
        Knopf("Zurueck", leinwand, () => GameManager.Instance.LoadMenuOrMap(), "Zurück");
        return leinwand;
    }

    // the level controller with its AudioSource and its debug screen
    public static T Steuerung<T>(Transform leinwand) where T : LevelController
    {
        T steuerung = Neu<T>("LevelController", leinwand);
        steuerung.gameObject.AddComponent<AudioSource>();
        steuerung.debugScreen = DebugBildschirm(leinwand).gameObject;
        return steuerung;
    }

    // the TutorialManager: a step per hint, shown in turn for sekunden each, blinking its target's image
    public static TutorialManager Tutorial(Transform eltern, Button knopf, int sekunden, params (string hinweis, GameObject ziel)[] schritte)
    {
        TutorialManager tutorial = Neu<TutorialManager>("TutorialManager", eltern);
        tutorial.tutorialButton = knopf.gameObject;
        tutorial.steps = new TutorialManager.TutorialStep[schritte.Length];
        for (int i = 0; i < schritte.Length; i++)
        {
            Blinker blinker = schritte[i].ziel.GetComponent<Blinker>();
            if (blinker == null)
            {
                blinker = schritte[i].ziel.AddComponent<Blinker>();
            }
            tutorial.steps[i] = new TutorialManager.TutorialStep();
            tutorial.steps[i].gameObjects = new[] { Text("Tutorial" + i, tutorial.transform, schritte[i].hinweis).gameObject };
            tutorial.steps[i].blinkers = new[] { blinker };
            tutorial.steps[i].sekundenZumNaechsten = sekunden;
        }
        return tutorial;
    }
}
