/*
 * Plays the empty game through the host with the debugger switched on: Start sets the level
 * running, DebugWin makes it succeeded and the game won, DebugFail makes it failed, and the
 * counters then read 3 plays, 1 win, 1 loss.
 */
using Xunit;

public class EmptyGameTests
{
    [Fact]
    public void StartUndDebugSiegUndNiederlageZaehlen()
    {
        Umgebung.Zuruecksetzen();
        GlobaleEinstellungen.Instance.toggleDebugger(true);
        Umgebung.Laden("EmptyGame");
        LevelController lvl = Umgebung.Finde<LevelController_EmptyGame>();
        Game game = GlobaleStates.Instance.findGame("EmptyGame");
        Umgebung.Befehl("click Start");
        Assert.Equal(State.running, lvl.state);
        Umgebung.Befehl("click DebugWin");
        Assert.Equal(State.succeeded, lvl.state);
        Assert.True(game.erfolgreich);
        Umgebung.Befehl("click DebugFail");
        Assert.Equal(State.failed, lvl.state);
        Assert.Equal((3, 1, 1), (game.wieOftGespielt, game.wieOftGewonnen, game.wieOftVerloren));
    }
}
