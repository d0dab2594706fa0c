using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void PreloadStartsTheManagersAndOpensTheMainMenu()
    {
        Assert.Equal("MainUINew", UnityEngine.Host.ActiveScene);
        AssertShows("MainUI/Header/m_PlayerLevel = LV:1");
        AssertShows("MainUI/Header/m_CurrHP = 100");
        AssertShows("MainUI/Header/m_PlayerIcon [honor_1]");
        AssertShows("MainUI/Header/version = Ver:1.0");
    }
}
