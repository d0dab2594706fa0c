/*
 * Checks the state right after startup: the main menu scene, the header labels, and how the level
 * table is ordered and linked.
 */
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

    [Fact]
    public void TheLevelsStandInMissionOrderAndAGroupsLastLevelIsItsOwnNext()
    {
        DataManager data = Managers.Data;
        // The factory group's rows stand in reverse order in the table.
        Assert.Equal(new[] { 1, 2, 3 }, data.levelsDic["B"].ConvertAll(l => l.mission_id));
        // GetNextLevel returns the following mission for 2, giving 3, but returns mission 5 as its
        // own next.
        Assert.Equal(3, data.GetNextLevel("A", 2).mission_id);
        Assert.Equal(5, data.GetNextLevel("A", 5).mission_id);
    }
}
