/*
 * Holds the user's settings (training speeds, language, sound, microphone, tone pitch) in a
 * singleton built on SingletonSaver, and defines the letter order that drives level progress. init
 * sets the save file name and data container, runs the MorseDictionary constructor, builds Lang
 * and then calls the base load. getData and setData copy the saved fields between the singleton
 * and an EinstellungenData object. changeLanguage switches Lang and renames every game held by
 * GlobaleStates, so GlobaleStates must already have its games array.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;


public class GlobaleEinstellungen : SingletonSaver<GlobaleEinstellungen>
{

    public bool isDemo = false;

    public bool usingMap = false;

    public event VoidDelegateVoid OnLanguageChange;

    public string languageCode;

    public Lang lang;

    public int effektivgeschwindigkeit;

    public int zeichengeschwindigkeit;

    public int gebenGeschwindigkeit;

    public bool customLetters;
    public bool soundEffectsOn;
    public bool musicOn;
    public bool morseMithoeren;

    /// <summary>
    /// Letters in the order they are unlocked: GlobaleStates builds alleBuchstaben in this order
    /// and takes the first level entries as the active letters, so level 3 means k, m, u. Its 41
    /// entries set the highest level.
    /// </summary>
    public string[] reihenfolge = { "k", "m", "u", "r", "e", "s", "n", "a", "p", "t", "l", "w", "i", ".", "j", "z", "=", "f", "o", "y", ",", "v", "g", "5", "/", "q", "9", "2", "h", "3", "8", "b", "?", "4", "7", "c", "1", "d", "6", "0", "x" };


    public int morsePitch;

    public bool useMicInput;

    public int micAmplifier;

    public bool debuggerVisible = false;

    public int sperreUmgehenCounter;
    public DateTime expiryDate = new DateTime(2019, 12, 31);

    /// <summary>
    /// Runs after init and load, so the loaded languageCode is applied here and the game names get
    /// translated once GlobaleStates.games exists.
    /// </summary>
    void Start()
    {
        changeLanguage(languageCode);
    }

    /// <summary>
    /// Lang is built from languageCode before load, so it starts with whatever value the field
    /// already holds; Start switches it to the loaded code afterwards. The MorseDictionary instance
    /// is not kept; only its constructor runs.
    /// </summary>
    public override void init()
    {
        fileName = "Einstellungen";
        serializedData = new EinstellungenData();

        new MorseDictionary();

        lang = new Lang(languageCode);

        this.load();
    }

    /// <summary>
    /// The lang null check lets this run both before and after init has created Lang. usingMap and
    /// debuggerVisible are reset here but are not part of EinstellungenData, so they are never
    /// saved.
    /// </summary>
    public override void setToDefaults()
    {
        this.effektivgeschwindigkeit = 5;
        this.zeichengeschwindigkeit = 15;
        this.gebenGeschwindigkeit = 5;
        this.customLetters = false;
        this.languageCode = "de_de";
        this.musicOn = true;
        this.soundEffectsOn = true;
        this.morseMithoeren = true;
        this.morsePitch = 500;
        this.useMicInput = false;
        this.micAmplifier = 10;
        this.usingMap = true;
        if (this.lang == null)
        {
            this.lang = new Lang(languageCode);
        }
        else
        {
            this.lang.setLanguage(this.languageCode);
        }

        this.debuggerVisible = false;

    }

    /// <summary>
    /// Reads through Instance rather than this; both are the same object only while this is the
    /// live singleton.
    /// </summary>
    public override SingletonSaverData getData()
    {
        EinstellungenData data = new EinstellungenData();

        data.effektivgeschwindigkeit = GlobaleEinstellungen.Instance.effektivgeschwindigkeit;

        data.zeichengeschwindigkeit = GlobaleEinstellungen.Instance.zeichengeschwindigkeit;

        data.gebenGeschwindigkeit = GlobaleEinstellungen.Instance.gebenGeschwindigkeit;

        data.customLetters = GlobaleEinstellungen.Instance.customLetters;

        data.languageCode = GlobaleEinstellungen.Instance.languageCode;

        data.musicOn = GlobaleEinstellungen.Instance.musicOn;
        data.soundEffectsOn = GlobaleEinstellungen.Instance.soundEffectsOn;
        data.morseMithoeren = GlobaleEinstellungen.Instance.morseMithoeren;

        data.morsePitch = GlobaleEinstellungen.Instance.morsePitch;

        data.useMicInput = GlobaleEinstellungen.Instance.useMicInput;

        data.micAmplifier = GlobaleEinstellungen.Instance.micAmplifier;

        return data;
    }

    public override void setData(SingletonSaverData data)
    {
        // An object that is not an EinstellungenData makes this cast throw InvalidCastException.
        EinstellungenData einstellungenData = (EinstellungenData)data;

        GlobaleEinstellungen.Instance.effektivgeschwindigkeit = einstellungenData.effektivgeschwindigkeit;

        GlobaleEinstellungen.Instance.zeichengeschwindigkeit = einstellungenData.zeichengeschwindigkeit;

        GlobaleEinstellungen.Instance.gebenGeschwindigkeit = einstellungenData.gebenGeschwindigkeit;

        GlobaleEinstellungen.Instance.customLetters = einstellungenData.customLetters;

        // Only the code is stored here; Lang keeps its old language until changeLanguage runs,
        // which Start does.
        GlobaleEinstellungen.Instance.languageCode = einstellungenData.languageCode;

        GlobaleEinstellungen.Instance.musicOn = einstellungenData.musicOn;
        GlobaleEinstellungen.Instance.soundEffectsOn = einstellungenData.soundEffectsOn;
        GlobaleEinstellungen.Instance.morseMithoeren = einstellungenData.morseMithoeren;

        GlobaleEinstellungen.Instance.morsePitch = einstellungenData.morsePitch;

        GlobaleEinstellungen.Instance.useMicInput = einstellungenData.useMicInput;

        GlobaleEinstellungen.Instance.micAmplifier = einstellungenData.micAmplifier;
    }

    public void toggleDebugger(bool visible)
    {
        this.debuggerVisible = visible;
    }

    public void toggleUseMicInput(bool useMic)
    {
        this.useMicInput = useMic;
    }

    public bool isMobilePlatform()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as isMobilePlatform but also true for WebGL builds.
    /// </summary>
    public bool isMobileOrWebPlatform()
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WebGLPlayer)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lang is switched before the loop so gs returns strings in the new language; each game's
    /// display name is looked up with its sceneName as the key.
    /// </summary>
    public void changeLanguage(string newLanguage)
    {
        lang.setLanguage(newLanguage);
        this.languageCode = newLanguage;
        foreach (Game game in GlobaleStates.Instance.games)
        {
            game.gameName = lang.gs(game.sceneName);
            if(OnLanguageChange != null)
            {
                OnLanguageChange();
            }
        }
    }

    /// <summary>
    /// The same flag goes to all four autorotate directions, and the orientation is then set to
    /// AutoRotation so those flags take effect.
    /// </summary>
    public void enableRotation(bool enable)
    {
        Screen.autorotateToLandscapeLeft = enable;
        Screen.autorotateToLandscapeRight = enable;
        Screen.autorotateToPortrait = enable;
        Screen.autorotateToPortraitUpsideDown = enable;

        Screen.orientation = ScreenOrientation.AutoRotation;
    }

}

/// <summary>
/// XML form of the saved settings; each element name matches its field name, and only the fields
/// listed here survive a save and load.
/// </summary>
[System.Serializable]
[XmlRoot("Einstellungen")]
public class EinstellungenData : SingletonSaverData
{
    [XmlElement("effektivgeschwindigkeit")]
    public int effektivgeschwindigkeit;

    [XmlElement("zeichengeschwindigkeit")]
    public int zeichengeschwindigkeit;

    [XmlElement("gebenGeschwindigkeit")]
    public int gebenGeschwindigkeit;

    [XmlElement("customLetters")]
    public bool customLetters;

    [XmlElement("languageCode")]
    public string languageCode;

    [XmlElement("soundEffectsOn")]
    public bool soundEffectsOn;

    [XmlElement("musicOn")]
    public bool musicOn;

    [XmlElement("morseMithoeren")]
    public bool morseMithoeren;

    [XmlElement("morsePitch")]
    public int morsePitch;

    [XmlElement("useMicInput")]
    public bool useMicInput;

    [XmlElement("micAmplifier")]
    public int micAmplifier;
}
