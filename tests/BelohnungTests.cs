using System.Collections.Generic;
using Xunit;

public class BelohnungTests
{
    private static void Gewinnen(LevelController_SpaceInvaders lvl, int mal)
    {
        for (int n = 0; n < mal; n++)
        {
            lvl.start();
            // Shooting all twelve monsters of a round counts as one win here.
            for (int i = 0; i < 12; i++)
            {
                lvl.monsterAbgeschossen(i);
            }
        }
    }

    private static void Pruefen(int treibstoff, int teile, int kapitel, int holte, int holteTeile)
    {
        GlobaleStates s = GlobaleStates.Instance;
        Assert.Equal((treibstoff, teile), (s.fortschrittTreibstoff, s.fortschrittRaumschiff));
        Assert.Contains(new KeyValuePair<string, int>("SpaceInvaders", holte), s.chapters[kapitel].treibstoffGeholt);
        Assert.Contains(new KeyValuePair<string, int>("SpaceInvaders", holteTeile), s.chapters[kapitel].raumschiffGeholt);
    }

    [Fact]
    public void SiegeBringenTreibstoffUndTeileBisZumKapitellimit()
    {
        LevelController_SpaceInvaders lvl = SpaceInvadersTests.Starten(6);
        Gewinnen(lvl, 4);
        // Four wins give only three fuel and two parts, because the first chapter's limit caps
        // them.
        Pruefen(3, 2, 0, 3, 2);
        GlobaleStates s = GlobaleStates.Instance;
        s.kapitelUp(false);
        Gewinnen(lvl, 3);
        // After the chapter step, three wins add two fuel and one part, counted for chapter 1.
        Pruefen(5, 3, 1, 2, 1);
        s.save();
        s.raumschiffZuruecksetzen();
        s.load();
        // After raumschiffZuruecksetzen, load must bring back the totals and both chapters'
        // counts.
        Pruefen(5, 3, 1, 2, 1);
        Pruefen(5, 3, 0, 3, 2);
    }

    [Fact]
    public void SpielErstAbSeinemKapitelBelohntUndTankVoll()
    {
        Umgebung.Zuruecksetzen();
        Umgebung.Laden("EmptyGame");
        LevelController lvl = Umgebung.Finde<LevelController_EmptyGame>();
        GlobaleStates s = GlobaleStates.Instance;
        lvl.start();
        lvl.success();
        // In the first chapter a win brings nothing.
        Assert.Equal((0, 0), (s.fortschrittTreibstoff, s.fortschrittRaumschiff));
        s.kapitelUp(false);
        s.kapitelUp(false);
        s.kapitelUp(false);
        s.fortschrittTreibstoff = GlobaleStates.VOLLER_TREIBSTOFF;
        lvl.start();
        lvl.success();
        // In chapter 3 a win brings a part. Fuel stays at full, yet the fetch is still counted.
        Assert.Equal((GlobaleStates.VOLLER_TREIBSTOFF, 1), (s.fortschrittTreibstoff, s.fortschrittRaumschiff));
        Assert.Contains(new KeyValuePair<string, int>("EmptyGame", 1), s.chapters[3].treibstoffGeholt);
    }
}
