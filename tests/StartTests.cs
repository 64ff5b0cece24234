using Xunit;

public class StartTests
{
    [Fact]
    public void MenuStartet()
    {
        Umgebung.Zuruecksetzen();
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
