/*
 * Serializable record for one game scene: its unlock flag and win/loss counters are persisted as
 * XML, while the name, condition text and callbacks exist only at runtime and are never written.
 * gameLaden either loads the scene through GameManager or, for a locked game, saves and shows a
 * condition popup.
 */
using System;
using System.Xml.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine;

[Serializable]
public class Game
{
    [NonSerialized, XmlIgnore]
    public ScreenManager screenManager;

    [XmlAttribute("sceneName")]
    public string sceneName;
    [XmlIgnore]
    public string bedingungText;
    [XmlIgnore]
    public string gameName;
    /// <summary>
    /// Used by XmlSerializer before it fills in the stored elements, so a game read without a
    /// freigeschaltet element counts as unlocked.
    /// </summary>
    public Game() { sceneName = "SceneName"; freigeschaltet = true; erfolgreich = false; wieOftGespielt = 0; wieOftGewonnen = 0; wieOftVerloren = 0; }

    /// <summary>
    /// Counters and erfolgreich keep their defaults of 0 and false here.
    /// </summary>
    public Game(string gameName, string sceneName, string bedingungText, bool freigeschaltet, BoolDelegateVoid bedingungenErfuellt)
    {
        this.gameName = gameName;
        this.sceneName = sceneName;
        this.bedingungText = bedingungText;
        this.freigeschaltet = freigeschaltet;
        this.bedingungenErfuellt = bedingungenErfuellt;
    }

    [XmlIgnore]
    public  BoolDelegateVoid bedingungenErfuellt;

    [XmlElement("freigeschaltet")]
    public bool freigeschaltet;

    [XmlElement("erfolgreich")]
    public bool erfolgreich;

    [XmlElement("wieOftGespielt")]
    public int wieOftGespielt;
    [XmlElement("wieOftGewonnen")]
    public int wieOftGewonnen;
    [XmlElement("wieOftVerloren")]
    public int wieOftVerloren;
    
    [XmlIgnore]
    public VoidDelegateVoid successAction;
    [XmlIgnore]
    public VoidDelegateVoid failAction;

    public void Awake()
    {}

    public void gameLaden(PopUpManager pum, bool force)
    {
        // Demo builds and force bypass the lock, so any game can be started that way.
        if (freigeschaltet || SingletonSaver<GlobaleEinstellungen>.Instance.isDemo || force)
        {
            GameManager.Instance.ForceLoadScene(sceneName);          
        }
        else
        {
            // A locked game still saves before showing the popup, and no scene is loaded.
            GameManager.Instance.Save();
            if (pum)
            {
                Bedingung popupvar = (Bedingung)pum.createPopUp(PopUp.PopUpType.Bedingung);
                if (popupvar)
                {
                    popupvar.SetBedingung(bedingungText);
                    pum.displaySinglePopUpNow(popupvar);
                }
            }
            else
            {
                Debug.LogWarning("There is no Popupmanager in this Scene, but tried to access it");
            }
        }
    }
}
