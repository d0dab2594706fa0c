/*
 * Checks that player state survives a Restart, that loading rejects a save file holding other
 * types, and that the rank screen shows each mission's wins and losses.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

public class SaveTests : GameTest
{
    [Fact]
    public void EveryChangeIsSavedAndARestartRestoresIt()
    {
        PlayerManager p = Managers.Player;
        int gold = Owned(PlayerManager.goldId), silver = Owned(PlayerManager.silverId), grenades = Owned(PlayerManager.genageId);
        // Each call below changes a different part of the player state, so one restart checks that
        // every part is written and read back.
        p.addMoney(-100);
        p.addSilver(250);
        p.AddPlayerExp(150);
        p.unlockWeapon(5);
        p.upGradeWeapon(5, 3);
        p.AddItem(PlayerManager.genageId, 4);
        p.AddItem(4002, 6);
        p.ChallengeLevel(Managers.Data.levelsDic["A"][0], new[] { 1, 0, 1 });
        p.ChargeAchievement(3, 1);
        p.AddPlayerRecord("zombie2", 5);
        p.SetWinOrLossCount(2, true);
        p.SetWinOrLossCount(2, false);
        p.SetWinOrLossCount(2, true);

        Restart();
        p = Managers.Player;
        // Spending 100 gold is also logged as a CostGold record of 100. The 150 exp is expected to
        // end at level 2 with 50 left over.
        Assert.Equal(gold - 100, p.money);
        Assert.Equal(silver + 250, p.silver);
        Assert.Equal(2, p.playerLevel);
        Assert.Equal(50, p.currExp);
        Assert.Equal(3, p.GetWeaponById(5).lev);
        Assert.Equal(1, p.GetWeaponById(2).lev);
        Assert.Equal(grenades + 4, Owned(PlayerManager.genageId));
        Assert.Equal(6, p.m_Fragment[4002].num);
        Assert.Equal(2, p.GetCurrentStarNum("A", 1));
        Assert.Equal(2, p.GetAchievementId(3));
        Assert.Equal(5, p.GetPlayerRecord("zombie2"));
        Assert.Equal(100, p.GetPlayerRecord((int)PlayerRecord.CostGold));
        // Win, loss and win on mission 2 give 2 wins and 1 loss.
        Assert.Equal(2, p.GetRankData(2).winTimes);
        Assert.Equal(1, p.GetRankData(2).lossTimes);
        Assert.Single(p.m_GetRewardDays);
        Assert.False(p.isFirstTime);
    }

    [Fact]
    public void ASaveNamingAnyOtherTypeIsRefused()
    {
        Dictionary<string, object> state = new Dictionary<string, object>();
        state.Add("equipWeaponId", 2);
        // The second is a core collection whose type argument is another type.
        foreach (object other in new object[] { new Weapon(2, 1), new Dictionary<System.Version, int>() })
        {
            state["levelData"] = other;
            // Overwrites game.dat with a BinaryFormatter dictionary whose levelData entry is first
            // a Weapon and then a Version-keyed dictionary. LoadGameState is expected to throw
            // SerializationException for each.
            using (FileStream file = File.Create(Path.Combine(DataPath, "game.dat")))
                new BinaryFormatter().Serialize(file, state);
            Assert.Throws<SerializationException>(() => Managers.Player.LoadGameState());
        }
    }

    [Fact]
    public void TheRankScreenShowsAMissionsWinsAndLosses()
    {
        RankUIController rank = Find<RankUIController>();
        Assert.Equal(Managers.Data.missions.Count, rank.grid.transform.childCount);
        AssertShows("MainUI/FirstPanel/RankPanel/Grid/Rank/lbl_title = Ground Zero");
        AssertShows("MainUI/FirstPanel/RankPanel/lbl_win = Win:0");
        Managers.Player.SetWinOrLossCount(3, false);
        // OnListSelect=3 selects the third rank row, child index 2. The labels switch to mission
        // 3's record: no wins and one loss.
        Do("RankUIController.OnListSelect=3");
        AssertShows("MainUI/FirstPanel/RankPanel/lbl_win = Win:0");
        AssertShows("MainUI/FirstPanel/RankPanel/lbl_loss = Lose:1");
        Assert.True(rank.grid.transform.GetChild(2).GetComponent<RankRender>().seleced.activeSelf);
        Assert.False(rank.grid.transform.GetChild(0).GetComponent<RankRender>().seleced.activeSelf);
    }
}
