using System.Collections.Generic;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void StartupFillsEveryLookupFromTheShippedTables()
    {
        DataManager data = Managers.Data;
        Assert.Equal(ManagerStatus.Started, data.status);
        // The factory group's rows stand in reverse order in the table.
        Assert.Equal(new[] { 1, 2, 3 }, data.levelsDic["B"].ConvertAll(l => l.mission_id));
        Assert.Equal(new[] { 1, 5, 10 }, data.m_ItemShops[3001].ConvertAll(s => s.num));
        Assert.Equal(3, data.GetNextLevel("A", 2).mission_id);
        Assert.Equal(5, data.GetNextLevel("A", 5).mission_id);
        Assert.Null(data.GetNextLevel("Z", 1));
        Assert.Equal(15, data.GetWeaponVoById(0, 2).power);
        Assert.Null(data.GetWeaponVoById(0, 9));
        Assert.Equal("Zombie", data.monsters["zombie1"].name);
        Assert.Equal(new[] { 1001, 1002 }, data.monsters["zombie1"].dropItems);
        Assert.Equal(7, data.dailysRewards.Count);
        Assert.Equal(2, data.achieveDic[4].Count);
        Assert.Equal(100, data.m_PlayerLevel[0].needExp);
        Assert.Equal("1001", data.GetGoogleVoByID(2).rewardId);
        Assert.Equal(5, data.missions.Count);
        Assert.Equal(120, data.GetFirstPrizeById("A", 1).useTime);
        Assert.Equal("50,100", data.GetNormalPrizeById("B", 3).rewardNum);
        Assert.Throws<KeyNotFoundException>(() => data.GetProItem(9999));
    }
}
