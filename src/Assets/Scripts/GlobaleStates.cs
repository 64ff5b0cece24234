/*
 * Tracks learning progress: listening and sending levels, the letter sets derived from them,
 * mini-game unlock states, chapters and ship and fuel progress, saved to XML through
 * SingletonSaver and StatesData. Level changes rebuild the letter arrays from
 * GlobaleEinstellungen.reihenfolge and call checkStatesForUpgrade, which may advance the chapter,
 * unlocks games whose conditions now hold and refreshes the PopUpManager, MenuController and
 * ActionItemControllers found in the scene. It relies on GlobaleEinstellungen being set up first,
 * since it reads its lang, reihenfolge, customLetters and speed fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml.Serialization;


public class GlobaleStates : SingletonSaver<GlobaleStates>
{
    /// <summary>
    /// Number of reihenfolge letters unlocked for listening. levelUpHoeren stops at
    /// alleBuchstaben.Length and levelDownHoeren stops at 1.
    /// </summary>
    public int levelHoeren;

    public int levelGeben;

    /// <summary>
    /// One Buchstabe per reihenfolge entry, saved as a whole; its hoeren and geben flags pick the
    /// letters when customLetters is on.
    /// </summary>
    public Buchstabe[] alleBuchstaben;

    /// <summary>
    /// Derived from levelHoeren or the hoeren flags and not saved; it is rebuilt by
    /// hoerenBuchstabenSetzen.
    /// </summary>
    public Buchstabe[] hoerenBuchstaben;

    public Buchstabe[] gebenBuchstaben;

    public Game[] games;

    public Chapter[] chapters;

    public int currentChapterId;

    /// <summary>
    /// The progress value and the shown value are kept and saved separately, so the shown value can
    /// trail the real one.
    /// </summary>
    public int fortschrittRaumschiff;

    public int fortschrittRaumschiffAngezeigt;

    public int fortschrittTreibstoff;
    public int fortschrittTreibstoffAngezeigt;

    /// <summary>
    /// Caps applied by treibstoffUp and raumschiffUp.
    /// </summary>
    public const int VOLLER_TREIBSTOFF = 100;
    public const int VOLLES_RAUMSCHIFF = 50;

    /// <summary>
    /// The games are built before load so that setData can find each saved game by sceneName and
    /// copy its progress onto the freshly built list.
    /// </summary>
    public override void init()
    {
        fileName = "States";
        serializedData = new StatesData();
        gamesZuruecksetzen();
        this.load();
    }

    /// <summary>
    /// Order matters: levels come before letters because buchstabenZuruecksetzen reads them;
    /// chapters come before games because the unlock check run by gamesZuruecksetzen reads chapters
    /// and currentChapterId; and raumschiffZuruecksetzen loops over chapters.
    /// </summary>
    public override void setToDefaults()
    {
        this.levelZuruecksetzen();
        this.buchstabenZuruecksetzen();
        this.kapitelZuruecksetzen();
        this.gamesZuruecksetzen();
        this.raumschiffZuruecksetzen();
        this.kapitelZuruecksetzen();

    }

    /// <summary>
    /// Games are copied into new Game objects with only sceneName, flags and counters, while
    /// alleBuchstaben and chapters are stored as the live arrays.
    /// </summary>
    public override SingletonSaverData getData()
    {
        StatesData data = new StatesData();

        data.levelHoeren = GlobaleStates.Instance.levelHoeren;

        data.levelGeben = GlobaleStates.Instance.levelGeben;

        // Uses the position of the scene's PlayerController when one exists, otherwise the last
        // position GameManager recorded.
        PlayerController PC = UnityEngine.Object.FindObjectOfType<PlayerController>();
        if (PC != null)
        {
            data.spielerPosX = PC.transform.position.x;
            data.spielerPosY = PC.transform.position.y;
        }
        else
        {
            data.spielerPosX = GameManager.Instance.lastKnownPosition.x;
            data.spielerPosY = GameManager.Instance.lastKnownPosition.y;
        }

        data.alleBuchstaben = GlobaleStates.Instance.alleBuchstaben;

        data.games = new Game[GlobaleStates.Instance.games.Length];
        for (int i = 0; i < data.games.Length; i++)
        {
            data.games[i] = new Game();
            data.games[i].sceneName = GlobaleStates.Instance.games[i].sceneName;
            data.games[i].freigeschaltet = GlobaleStates.Instance.games[i].freigeschaltet;
            data.games[i].erfolgreich = GlobaleStates.Instance.games[i].erfolgreich;
            data.games[i].wieOftGespielt = GlobaleStates.Instance.games[i].wieOftGespielt;
            data.games[i].wieOftGewonnen = GlobaleStates.Instance.games[i].wieOftGewonnen;
            data.games[i].wieOftVerloren = GlobaleStates.Instance.games[i].wieOftVerloren;
        }

        data.chapters = GlobaleStates.Instance.chapters;

        data.currentChapterid = GlobaleStates.Instance.currentChapterId;

        data.fortschrittRaumschiff = GlobaleStates.Instance.fortschrittRaumschiff;

        data.fortschrittRaumschiffAngezeigt = GlobaleStates.Instance.fortschrittRaumschiffAngezeigt;

        data.fortschrittTreibstoff = GlobaleStates.Instance.fortschrittTreibstoff;

        data.fortschrittTreibstoffAngezeigt = GlobaleStates.Instance.fortschrittTreibstoffAngezeigt;

        return data;
    }

    public override void setData(SingletonSaverData data)
    {
        StatesData statesData = (StatesData)data;

        GlobaleStates.Instance.levelHoeren = statesData.levelHoeren;

        GlobaleStates.Instance.levelGeben = statesData.levelGeben;

        // The saved position becomes both the spawn target and the last known position, so a save
        // made before a player exists keeps this value.
        GameManager.Instance.positionGoingTo = new Vector2(statesData.spielerPosX, statesData.spielerPosY);
        GameManager.Instance.lastKnownPosition = GameManager.Instance.positionGoingTo;

        GlobaleStates.Instance.alleBuchstaben = statesData.alleBuchstaben;
        // Runs after alleBuchstaben is replaced so that the derived arrays point at the loaded
        // Buchstabe objects; -1 selects the flag-based letter sets.
        this.hoerenBuchstabenSetzen(GlobaleEinstellungen.Instance.customLetters ? -1 : this.levelHoeren);
        this.gebenBuchstabenSetzen(GlobaleEinstellungen.Instance.customLetters ? -1 : this.levelGeben);

        // Saved games with no matching sceneName are dropped, games not in the save keep their
        // defaults, and a missing or empty list resets all games.
        if (statesData.games != null && statesData.games.Length > 0)
        {
            foreach (Game game in statesData.games)
            {
                Game targetGame = this.findGame(game.sceneName);
                if (targetGame != null)
                {
                    targetGame.freigeschaltet = game.freigeschaltet;
                    targetGame.erfolgreich = game.erfolgreich;
                    targetGame.wieOftGespielt = game.wieOftGespielt;
                    targetGame.wieOftGewonnen = game.wieOftGewonnen;
                    targetGame.wieOftVerloren = game.wieOftVerloren;
                }
            }
        } else
        {
            this.gamesZuruecksetzen();
        }

        // Chapters always come from createChapters, so chapter requirements follow the code; from
        // the save, only the collected fuel and ship records are copied, matched by id.
        GlobaleStates.Instance.chapters = Chapter.createChapters();
        if (statesData.chapters != null)
        {
            for (int i = 0; i < statesData.chapters.Length; i++)
            {
                foreach (Chapter chapter in GlobaleStates.Instance.chapters)
                {
                    if (chapter.id == statesData.chapters[i].id)
                    {
                        chapter.treibstoffGeholt = statesData.chapters[i].treibstoffGeholt;
                        chapter.raumschiffGeholt = statesData.chapters[i].raumschiffGeholt;
                    }
                }
            }
        }
        GlobaleStates.Instance.currentChapterId = statesData.currentChapterid;

        GlobaleStates.Instance.fortschrittRaumschiff = statesData.fortschrittRaumschiff;

        GlobaleStates.Instance.fortschrittRaumschiffAngezeigt = statesData.fortschrittRaumschiffAngezeigt;

        GlobaleStates.Instance.fortschrittTreibstoff = statesData.fortschrittTreibstoff;

        GlobaleStates.Instance.fortschrittTreibstoffAngezeigt = statesData.fortschrittTreibstoffAngezeigt;
    }

    /// <summary>
    /// Returns false once every letter is unlocked. Example: levelHoeren 2 becomes 3,
    /// hoerenBuchstaben becomes k, m, u, and the pop-up announces u, the last entry. It then runs
    /// the unlock check with pop-ups.
    /// </summary>
    public bool levelUpHoeren()
    {
        if (levelHoeren < alleBuchstaben.Length)
        {
            this.levelHoeren++;
            hoerenBuchstabenSetzen(GlobaleEinstellungen.Instance.customLetters ? -1 : this.levelHoeren);
            PopUpManager PUM = UnityEngine.Object.FindObjectOfType<PopUpManager>();
            if (PUM)
            {
                PUM.addPopUpNeuerBuchstabe(this.hoerenBuchstaben[this.hoerenBuchstaben.Length - 1].buchstabe);
                PUM.displayPopUps();
            }
            GlobaleStates.Instance.checkStatesForUpgrade(true);
            return true;
        }
        return false;
    }

    public bool levelUpGeben()
    {
        if (levelGeben < alleBuchstaben.Length)
        {
            this.levelGeben++;
            this.gebenBuchstabenSetzen(GlobaleEinstellungen.Instance.customLetters ? -1 : this.levelGeben);
            PopUpManager PUM = UnityEngine.Object.FindObjectOfType<PopUpManager>();
            if (PUM)
            {
                PUM.addPopUpNeuerBuchstabe(this.gebenBuchstaben[this.gebenBuchstaben.Length - 1].buchstabe);
                PUM.displayPopUps();
            }
            GlobaleStates.Instance.checkStatesForUpgrade(true);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Never goes below 1 and runs no unlock check.
    /// </summary>
    public void levelDownHoeren()
    {
        if (levelHoeren > 1)
        {
            this.levelHoeren--;
            this.hoerenBuchstabenSetzen(GlobaleEinstellungen.Instance.customLetters ? -1 : this.levelHoeren);
        }
    }

    public void levelDownGeben()
    {
        if (levelGeben > 1)
        {
            this.levelGeben--;
            this.gebenBuchstabenSetzen(GlobaleEinstellungen.Instance.customLetters ? -1 : this.levelGeben);
        }
    }

    /// <summary>
    /// A level of 0 or less selects every letter whose hoeren flag is set, in alleBuchstaben order.
    /// A positive level takes the first min(level, alleBuchstaben.Length) entries of reihenfolge,
    /// looked up with findByBuchstabe. The bound uses alleBuchstaben.Length while the index goes
    /// into reihenfolge; both have the same length after buchstabenZuruecksetzen.
    /// </summary>
    public void hoerenBuchstabenSetzen(int level)
    {
        List<Buchstabe> target = new List<Buchstabe>();
        if (level <= 0)
        {
            for (int i = 0; i < alleBuchstaben.Length; i++)
            {
                if (alleBuchstaben[i].hoeren)
                {
                    target.Add(alleBuchstaben[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < level && i < alleBuchstaben.Length; i++)
            {
                target.Add(Buchstabe.findByBuchstabe(GlobaleEinstellungen.Instance.reihenfolge[i]));
            }
        }
        hoerenBuchstaben = target.ToArray();
    }

    /// <summary>
    /// Same selection as hoerenBuchstabenSetzen, but uses the geben flag and writes
    /// gebenBuchstaben.
    /// </summary>
    public void gebenBuchstabenSetzen(int level)
    {
        List<Buchstabe> target = new List<Buchstabe>();
        if (level <= 0)
        {
            for (int i = 0; i < alleBuchstaben.Length; i++)
            {
                if (alleBuchstaben[i].geben)
                {
                    target.Add(alleBuchstaben[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < level && i < alleBuchstaben.Length; i++)
            {
                target.Add(Buchstabe.findByBuchstabe(GlobaleEinstellungen.Instance.reihenfolge[i]));
            }
        }
        gebenBuchstaben = target.ToArray();
    }

    /// <summary>
    /// Creates new Buchstabe objects, which drops any saved flags, then rebuilds both active sets
    /// from the current levels.
    /// </summary>
    public void buchstabenZuruecksetzen()
    {
        alleBuchstaben = new Buchstabe[GlobaleEinstellungen.Instance.reihenfolge.Length];
        for (int i = 0; i < alleBuchstaben.Length; i++)
        {
            alleBuchstaben[i] = new Buchstabe(GlobaleEinstellungen.Instance.reihenfolge[i]);
        }
        this.gebenBuchstabenSetzen(GlobaleEinstellungen.Instance.customLetters ? -1 : this.levelGeben);
        this.hoerenBuchstabenSetzen(GlobaleEinstellungen.Instance.customLetters ? -1 : this.levelHoeren);
    }

    /// <summary>
    /// Level 2 starts both modes with k and m.
    /// </summary>
    public void levelZuruecksetzen()
    {
        this.levelHoeren = 2;
        this.levelGeben = 2;
    }

    /// <summary>
    /// Unlocks every letter by level only; the letter arrays keep their old contents until the next
    /// call of a ...BuchstabenSetzen method.
    /// </summary>
    public void levelFreischalten()
    {
        this.levelHoeren = SingletonSaver<GlobaleStates>.Instance.alleBuchstaben.Length;
        this.levelGeben = SingletonSaver<GlobaleStates>.Instance.alleBuchstaben.Length;
    }

    /// <summary>
    /// Rebuilds the game list with translated names. Each condition delegate reads currentChapterId
    /// and other state when it is called, not when it is built. The closing unlock check runs
    /// without pop-ups, and the delegates that call findGame need those games to be in this array.
    /// </summary>
    public void gamesZuruecksetzen()
    {
        // Games that need a set of send letters unlock only when all of these are in
        // gebenBuchstaben.
        string[] neededForSchiffeversenken = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "0", "1", "2", "3", "4", "5", "6", "7", "8", "9"};
        string[] neededForQuiz = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "y", "z", "1", "2", "3", "4", "5", "7", "8", "9", ".", ",", "?"};


        this.games = new Game[] {
                new Game(GlobaleEinstellungen.Instance.lang.gs("EmptyGame"), "EmptyGame", "condition.chapter.3", false,
                    delegate () { return this.currentChapterId >= 3; }),          
                new Game(GlobaleEinstellungen.Instance.lang.gs("Buchstabenraten"), "Buchstabenraten", "condition.no_condition", true,
                    delegate () { return true; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("GebenUebung"), "GebenUebung", "condition.chapter.1", false,
                    delegate () { return this.currentChapterId >= 1; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("PruefungHoeren"), "PruefungHoeren", "condition.no_condition", true,
                    delegate () { return true; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("PruefungGeben"), "PruefungGeben", "condition.no_condition", true,
                    delegate () { return true; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("FuenfergruppenHoeren"), "FuenfergruppenHoeren", "condition.FuenfergruppenHoeren", false,
                    delegate () { return GlobaleStates.Instance.findGame("Buchstabenraten").erfolgreich; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("FuenfergruppenGeben"), "FuenfergruppenGeben", "condition.FuenfergruppenGeben", false,
                    delegate () { return GlobaleStates.Instance.findGame("GebenUebung").erfolgreich; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("Moorsumpf"), "Moorsumpf", "condition.chapter.1", false,
                    delegate () { return this.currentChapterId >= 1; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("SchafeFangen"), "SchafeFangen", "condition.FuenfergruppenHoeren", false,
                    delegate () { return GlobaleStates.Instance.findGame("Buchstabenraten").erfolgreich; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("Fuchsjagd"), "Fuchsjagd", "condition.chapter.2", false,
                    delegate () { return this.currentChapterId >= 2; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("Fallschirme"), "Fallschirme", "condition.FuenfergruppenGeben", false,
                    delegate () { return this.currentChapterId >= 1 && GlobaleStates.Instance.findGame("GebenUebung").erfolgreich; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("Schiffeversenken"), "Schiffeversenken", "condition.Schiffeversenken", false,
                    delegate () { return this.currentChapterId >= 5 && gebenBuchstabenFreigeschaltet(neededForSchiffeversenken); }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("Radar"),  "Radar", "condition.chapter.5", true,
                    delegate () { return this.currentChapterId >= 5; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("Sortiermaschine"), "Sortiermaschine", "condition.no_condition", true,
                    delegate () { return this.currentChapterId >= 0; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("Quiz"),  "Quiz", "condition.Quiz", false,
                    delegate () { return this.currentChapterId >= 4 && gebenBuchstabenFreigeschaltet(neededForQuiz); }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("Tunnel"), "Tunnel", "condition.chapter.2", false,
                    delegate () { return this.currentChapterId >= 2; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("Bojen"),  "Bojen", "condition.chapter.3", false,
                    delegate () { return this.currentChapterId >= 3; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("Mustererkennung"), "Mustererkennung", "condition.chapter.3", false,
                    delegate () { return this.currentChapterId >= 3; }),
                new Game(GlobaleEinstellungen.Instance.lang.gs("SpaceInvaders"), "SpaceInvaders", "condition.no_condition", false,
                    delegate () { return true; }),
        };

        GlobaleStates.Instance.checkStatesForUpgrade(false);
    }

    /// <summary>
    /// Counts down once for each active send letter found in the wanted list and is true when the
    /// count reaches zero. Example: wanted a, b with active k, m, a leaves 1, so the result is
    /// false.
    /// </summary>
    public bool gebenBuchstabenFreigeschaltet(string[] gewuenschteBuchstaben)
    {
        int counter = gewuenschteBuchstaben.Length;
        for (int i = 0; i < GlobaleStates.Instance.gebenBuchstaben.Length; i++)
        {       
            if (Array.Exists(gewuenschteBuchstaben, element => element == GlobaleStates.Instance.gebenBuchstaben[i].buchstabe))
            {
                counter--;
            }
        }
        if( counter == 0)
        {
            return true;
        }
        return false;
    }

    public void alleSpieleFreischalten()
    {
        foreach (Game game in this.games)
        {
            game.freigeschaltet = true;
        }
    }

    /// <summary>
    /// Adds and caps at VOLLER_TREIBSTOFF, so 99 plus 5 gives 100.
    /// </summary>
    public void treibstoffUp(int amount)
    {
        fortschrittTreibstoff += amount;
        if(fortschrittTreibstoff > VOLLER_TREIBSTOFF)
        {
            fortschrittTreibstoff = VOLLER_TREIBSTOFF;
        }
    }

    public void raumschiffUp(int amount)
    {
        fortschrittRaumschiff += amount;
        if(fortschrittRaumschiff > VOLLES_RAUMSCHIFF)
        {
            fortschrittRaumschiff = VOLLES_RAUMSCHIFF;
        }
    }

    /// <summary>
    /// Each allowed reward raises the global counter by 1 and records it per scene in the current
    /// chapter's list: a new entry with 1 the first time, then an increment. currentChapterId must
    /// be a valid index into chapters.
    /// </summary>
    public void treibstoffundTeileUp(Game game)
    {
        if (Chapter.isTreibstoffAllowed(game.sceneName))
        {
            treibstoffUp(1);
            if(!Chapter.containsKey(chapters[currentChapterId].treibstoffGeholt, game.sceneName)) {
                chapters[currentChapterId].treibstoffGeholt.Add(new KeyValuePair<string, int>(game.sceneName, 1));
            } else {
                Chapter.incrementValue(chapters[currentChapterId].treibstoffGeholt, game.sceneName, 1);
            }
        }
        
        if(Chapter.isRaumschiffAllowed(game.sceneName))
        {
            raumschiffUp(1);
            if (!Chapter.containsKey(chapters[currentChapterId].raumschiffGeholt, game.sceneName))
            {
                chapters[currentChapterId].raumschiffGeholt.Add(new KeyValuePair<string, int>(game.sceneName, 1));
            } else {
                Chapter.incrementValue(chapters[currentChapterId].raumschiffGeholt, game.sceneName, 1);
            }
        }
    }

    /// <summary>
    /// Needs chapters to be set, because the loop replaces every chapter's reward lists.
    /// </summary>
    public void raumschiffZuruecksetzen()
    {
        fortschrittRaumschiff = 0;
        fortschrittRaumschiffAngezeigt = 0;
        fortschrittTreibstoff = 0;
        fortschrittTreibstoffAngezeigt = 0;
    
        foreach(Chapter ch in chapters)
        {
            ch.raumschiffGeholt = new List<KeyValuePair<string, int>>();
            ch.treibstoffGeholt = new List<KeyValuePair<string, int>>();
        }
    }

    /// <summary>
    /// Advances only if a next chapter exists. Moving to id 2 queues the pop-up key chapter.3. The
    /// speed step runs even without an advance and only raises each speed to the chapter's minimum,
    /// never lowering it.
    /// </summary>
    public void kapitelUp(bool showPopUps)
    {
        if (currentChapterId + 1 < chapters.Length)
        {
            currentChapterId++;
            PopUpManager PUM = UnityEngine.Object.FindObjectOfType<PopUpManager>();
            if (showPopUps && PUM)
            {
                PUM.addPopUpNeuesKapitel("chapter." + (currentChapterId + 1));
            }
        }
        GlobaleEinstellungen.Instance.zeichengeschwindigkeit = Mathf.Max(GlobaleEinstellungen.Instance.zeichengeschwindigkeit, this.chapters[this.currentChapterId].zeichengeschwindigkeit);
        GlobaleEinstellungen.Instance.effektivgeschwindigkeit = Mathf.Max(GlobaleEinstellungen.Instance.effektivgeschwindigkeit, this.chapters[this.currentChapterId].effektivgeschwindigkeit);
        GlobaleEinstellungen.Instance.gebenGeschwindigkeit = Mathf.Max(GlobaleEinstellungen.Instance.gebenGeschwindigkeit, this.chapters[this.currentChapterId].gebenGeschwindigkeit);
    }

    /// <summary>
    /// Unlike kapitelUp, this sets the speeds directly to chapter 0's values, so they can go down.
    /// </summary>
    public void kapitelZuruecksetzen()
    {
        chapters = Chapter.createChapters();
        this.currentChapterId = 0;
        GlobaleEinstellungen.Instance.zeichengeschwindigkeit = this.chapters[this.currentChapterId].zeichengeschwindigkeit;
        GlobaleEinstellungen.Instance.effektivgeschwindigkeit = this.chapters[this.currentChapterId].effektivgeschwindigkeit;
        GlobaleEinstellungen.Instance.gebenGeschwindigkeit = this.chapters[this.currentChapterId].gebenGeschwindigkeit;
    }

    /// <summary>
    /// Advances at most one chapter per call, and only when both levels meet the next chapter's
    /// minimums. Games unlock once, after the chapter step so a new chapter counts at once. A
    /// pop-up is queued only for games never played, and the scene's menu buttons and active action
    /// items are then refreshed.
    /// </summary>
    public void checkStatesForUpgrade(bool showPopUps)
    {
        PopUpManager PUM = UnityEngine.Object.FindObjectOfType<PopUpManager>();
        if (currentChapterId + 1 < chapters.Length && levelHoeren >= chapters[currentChapterId + 1].levelHoerenMin && levelGeben >= chapters[currentChapterId + 1].levelGebenMin)
        {
            kapitelUp(showPopUps);
        }                       
        foreach (Game game in games)
        {
            if (!game.freigeschaltet && game.bedingungenErfuellt())
            {                       
                game.freigeschaltet = true;
                if (showPopUps && PUM && game.wieOftGespielt < 1)
                {                   
                    PUM.addPopUpNeuesSpiel(game.sceneName);
                }
            }
        }
        if (PUM)
        {
            PUM.displayPopUps();
        }

        MenuController MC = UnityEngine.Object.FindObjectOfType<MenuController>();
        if (MC)
        {
            MC.UpdateButtons();
        }

        ActionItemController[] AICs = UnityEngine.Object.FindObjectsOfType<ActionItemController>();
        foreach(ActionItemController aic in AICs)
        {
            if(aic && aic.isActiveAndEnabled)
            {
                aic.updateDescription();
            }

        }


    }

    public Game[] getGames()
    {
        return games;
    }

    /// <summary>
    /// Linear search by sceneName that returns null when nothing matches; the unlock delegates use
    /// its result without a null check.
    /// </summary>
    public Game findGame(String sceneName)
    {
        foreach (Game game in games)
        {
            if (game.sceneName == sceneName)
            {
                return game;
            }
        }
        return null;
    }
}

/// <summary>
/// XML form of the progress save. The element names match the field names, including the lowercase
/// id in currentChapterid. The derived letter arrays are not included.
/// </summary>
[System.Serializable]
[XmlRoot("States")]
public class StatesData : SingletonSaverData
{

    [XmlElement("levelHoeren")]
    public int levelHoeren;

    [XmlElement("levelGeben")]
    public int levelGeben;

    [XmlElement("spielerPosX")]
    public float spielerPosX;

    [XmlElement("spielerPosY")]
    public float spielerPosY;

    [XmlElement("fortschrittRaumschiff")]
    public int fortschrittRaumschiff;

    [XmlElement("fortschrittTreibstoff")]
    public int fortschrittTreibstoff;

    [XmlElement("fortschrittRaumschiffAngezeigt")]
    public int fortschrittRaumschiffAngezeigt;

    [XmlElement("fortschrittTreibstoffAngezeigt")]
    public int fortschrittTreibstoffAngezeigt;

    [XmlArray("games")]
    [XmlArrayItem("game")]
    public Game[] games;

    [XmlArray("chapters")]
    [XmlArrayItem("chapter")]
    public Chapter[] chapters;

    [XmlElement("currentChapterid")]
    public int currentChapterid;

    [XmlArray("buchstaben")]
    [XmlArrayItem("buchstabe")]
    public Buchstabe[] alleBuchstaben;
}
