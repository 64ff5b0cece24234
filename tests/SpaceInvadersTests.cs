/*
 * Runs the SpaceInvaders scene, started through its Start button with a fixed random seed per
 * test. The tests cover the monsters swinging and firing, the ship's double shot and its pause
 * between shots, and hits counting towards a win. They also cover a monster shot that loses the
 * game, obstacles and the tutorial steps. The helpers find monsters by index and shots by side and
 * place the ship at a chosen x.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SpaceInvadersTests
{
    public static LevelController_SpaceInvaders Starten(int saat)
    {
        Umgebung.Zuruecksetzen();
        // The seed is set before the scene loads, so each run draws the same random numbers.
        Random.InitState(saat);
        Umgebung.Laden("SpaceInvaders");
        Umgebung.Befehl("click Start");
        return Umgebung.Finde<LevelController_SpaceInvaders>();
    }

    private static SpaceInvadersMonster[] Monster()
    {
        // Sorted by index, so the array position equals the monster index; for example, [8] is
        // monster 8.
        return Object.FindObjectsOfType<SpaceInvadersMonster>().OrderBy(m => m.index).ToArray();
    }

    private static SpaceInvadersWaffe[] Schuesse(bool vomSchiff)
    {
        return Object.FindObjectsOfType<SpaceInvadersWaffe>().Where(w => w.isSpaceship == vomSchiff).ToArray();
    }

    private static void SchiffNach(float x)
    {
        Transform schiff = Umgebung.Finde<SpaceshipController>().transform;
        // Only x changes. The ship keeps its height, and z is set to 0.
        schiff.position = new Vector3(x, schiff.position.y, 0);
    }

    [Fact]
    public void ZwoelfMonsterPendelnUndSchiessen()
    {
        LevelController_SpaceInvaders lvl = Starten(1);
        // The monsters first move right. After 6 s more all of them move left and some monster
        // shots exist. After 9 s more all of them move right again, and the game is still running.
        Umgebung.Befehl("hold RightArrow 2");
        SpaceInvadersMonster[] m = Monster();
        Assert.Equal(12, m.Length);
        float x = m[0].transform.position.x;
        Umgebung.Befehl("wait 1");
        Assert.True(m[0].transform.position.x > x);
        Umgebung.Befehl("wait 6");
        Assert.All(m, mon => Assert.True(mon.movingLeft));
        Assert.NotEmpty(Schuesse(false));
        Umgebung.Befehl("wait 9");
        Assert.All(m, mon => Assert.False(mon.movingLeft));
        Assert.Equal(State.running, lvl.state);
    }

    [Fact]
    public void LeertasteFeuertZweiSchuesseMitAbklingzeit()
    {
        Starten(2);
        Umgebung.Befehl("wait 1");
        Umgebung.Befehl("key Space");
        // One Space gives two ship shots, sorted here by x so they start at -9 and 9. A second
        // Space right away adds none while the first shots climb. After 1 s those shots are gone
        // and Space fires again.
        SpaceInvadersWaffe[] s = Schuesse(true).OrderBy(w => w.transform.position.x).ToArray();
        Assert.Equal(2, s.Length);
        Assert.Equal(-9, s[0].transform.position.x);
        Assert.Equal(9, s[1].transform.position.x);
        float y = s[0].transform.position.y;
        Umgebung.Befehl("key Space");
        Assert.True(s[0].transform.position.y > y);
        Umgebung.Befehl("wait 1");
        Assert.Empty(Schuesse(true));
        Umgebung.Befehl("key Space");
        Assert.Equal(2, Schuesse(true).Length);
    }

    [Fact]
    public void TrefferZaehltBisZumSieg()
    {
        LevelController_SpaceInvaders lvl = Starten(3);
        SpaceInvadersMonster ziel = Monster()[8];
        Umgebung.Befehl("wait 4");
        SchiffNach(ziel.transform.position.x + 86);
        Umgebung.Befehl("key Space");
        Umgebung.Befehl("wait 1");
        Assert.True(ziel.abgeschossen);
        // The animator records the hash of Trigger_Boom as a string. The collider is off at once,
        // and the object is deactivated 0.5 s later.
        Assert.Equal(Animator.StringToHash("Trigger_Boom").ToString(), ziel.GetComponent<Animator>().letzterTrigger);
        Assert.False(ziel.GetComponent<BoxCollider2D>().enabled);
        Umgebung.Befehl("wait 0.5");
        Assert.False(ziel.gameObject.activeSelf);
        // After reports for indices 0 to 10 the game still runs. The report for index 11 ends it
        // with Gewonnen!, counts a win and shows the start button.
        for (int i = 0; i < 11; i++)
        {
            lvl.monsterAbgeschossen(i);
        }
        Assert.Equal(State.running, lvl.state);
        lvl.monsterAbgeschossen(11);
        Assert.Contains("Gewonnen!", Umgebung.Befehl("wait 2"));
        Assert.Equal(State.succeeded, lvl.state);
        Assert.Equal(1, GlobaleStates.Instance.findGame("SpaceInvaders").wieOftGewonnen);
        Assert.True(lvl.startButton.activeSelf);
    }

    [Fact]
    public void MonsterschussAufsSchiffVerliert()
    {
        LevelController_SpaceInvaders lvl = Starten(4);
        SpaceInvadersMonster m = Monster()[8];
        // The ship is placed under monster 8, which is then made to shoot. The hit loses the game,
        // counts a loss and hides the first disableOnHit object. The start button appears 2.5 s
        // later.
        SchiffNach(m.transform.position.x);
        m.shoot();
        Assert.Contains("Verloren!", Umgebung.Befehl("wait 3"));
        Assert.Equal(State.failed, lvl.state);
        Assert.Equal(1, GlobaleStates.Instance.findGame("SpaceInvaders").wieOftVerloren);
        Assert.False(lvl.spaceship.disableOnHit[0].activeSelf);
        Umgebung.Befehl("wait 2.5");
        Assert.True(lvl.startButton.activeSelf);
    }

    [Fact]
    public void HindernisHaeltSchussAufUndVerschwindet()
    {
        LevelController_SpaceInvaders lvl = Starten(5);
        SpaceInvadersHindernis h = lvl.hindernisse[0];
        // Under the first obstacle, the ship's shot hits it and the obstacle disappears within 0.3
        // s, leaving a single ship shot. Calling start shows the obstacle again.
        SchiffNach(h.transform.position.x);
        Umgebung.Befehl("wait 1");
        Umgebung.Befehl("key Space");
        Umgebung.Befehl("wait 0.3");
        Assert.False(h.gameObject.activeSelf);
        Assert.Single(Schuesse(true));
        lvl.start();
        Assert.True(h.gameObject.activeSelf);
    }

    [Fact]
    public void TutorialStartetSpielUndZeigtSchritte()
    {
        Umgebung.Zuruecksetzen();
        Umgebung.Laden("SpaceInvaders");
        // Clicking Tutorial prints Tutorial0, sets the game running and removes the Tutorial
        // button. The next steps follow about every 3 s, and the last step is gone 3 s after it
        // appears.
        Assert.Contains("Tutorial0", Umgebung.Befehl("click Tutorial"));
        Assert.Equal(State.running, Umgebung.Finde<LevelController_SpaceInvaders>().state);
        Assert.Null(GameObject.Find("Tutorial"));
        Assert.Contains("Tutorial1", Umgebung.Befehl("wait 3.1"));
        Assert.Contains("Tutorial2", Umgebung.Befehl("wait 3.1"));
        Umgebung.Befehl("wait 3");
        Assert.Null(GameObject.Find("Tutorial2"));
    }
}
