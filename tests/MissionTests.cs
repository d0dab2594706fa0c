/*
 * Drives the main menu's battle map and mission list through named UI actions. It checks the
 * rendered screen, the LevelController's state and the mission manager. The helpers read the level
 * panel, the group buttons and the index labels of the active mission rows, so assertions follow
 * what is visible. The tests run from choosing a group, through stars, locks and paging, into the
 * battle scene and back to the menu.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    static LevelController Levels { get { return MainUI.m_Instance.m_MissionListPanel.GetComponent<LevelController>(); } }

    static List<GroupName> Groups()
    {
        return MainUI.m_Instance.selectPanel.GetComponentsInChildren<GroupName>().ToList();
    }

    static List<string> ShownMissions()
    {
        // Only active rows count, so rows hidden on a short page drop out. The result holds index
        // label texts, not level ids.
        return Levels.m_Levels.Where(l => l.activeSelf).Select(l => l.GetComponent<MissionRender>().m_IndexLabel.text).ToList();
    }

    [Fact]
    public void TheBattleMapListsTheGroupsAndATapOpensThatGroupsMissions()
    {
        Do("MainUI.EnterFirstPanel");
        AssertShows("MainUI/SelectPanel/ScrollView/Grid/Group/m_ProcessText = 0/5");
        AssertShows("MainUI/SelectPanel/ScrollView/Grid/Group/m_MissionName = Factory");
        AssertShows("MainUI/SelectPanel/ScrollView/Grid/Group/m_Pg1 [factory_bottom]");
        Assert.Equal(2, Groups().Count);
        Assert.False(MainUI.m_Instance.selectPanel.GetComponentInChildren<UIScrollView>().enabled);

        // The #2 suffix picks the second group: afterwards only Groups()[1] shows its selected
        // marker, and the list loads group B.
        Do("GroupName#2.ButtonSelected");
        Assert.Equal(new[] { false, true }, Groups().Select(g => g.m_Selcted.activeSelf));
        Assert.True(MainUI.m_Instance.m_MissionListPanel.activeSelf);
        Assert.Equal("B", Levels.m_GroupName);
        Assert.Equal(new[] { "1", "2", "3" }, ShownMissions());

        // A group keyed with a space in the table opens as well.
        Managers.Data.levelXML = new TextAsset(Managers.Data.levelXML.text.Replace("<group>B</group>", "<group>B </group>"));
        // Startup runs again so the edited table is parsed anew. The panel then keeps the trailing
        // space in the group name instead of trimming it.
        Managers.Data.Startup(new NetworkService());
        Do("MainUI.OnHome", "MainUI.EnterFirstPanel", "GroupName#2.ButtonSelected");
        Assert.Equal("B ", Levels.m_GroupName);
        Assert.Equal(new[] { "1", "2", "3" }, ShownMissions());
    }

    [Fact]
    public void TheMissionListShowsPassesStarsAndLocksAndAPreviewOfTheRewards()
    {
        LevelVo first = Managers.Data.levelsDic["A"][0];
        // A result of 1,0,1 gives A's first mission two stars, which its pass marker and star
        // markers reflect.
        Managers.Player.ChallengeLevel(first, new[] { 1, 0, 1 });
        Do("MainUI.EnterFirstPanel", "GroupName.ButtonSelected");
        MissionRender[] missions = Levels.m_Levels.Select(l => l.GetComponent<MissionRender>()).ToArray();
        Assert.True(missions[0].m_Pass.activeSelf);
        Assert.Equal(new[] { true, true, false }, missions[0].m_Stars.Select(s => s.activeSelf));
        Assert.False(missions[1].m_Pass.activeSelf);
        // Two stars open mission 2 (1 needed) but not mission 3 (2 needed, and not next).
        Assert.Equal(new[] { false, false, true, true, true }, missions.Take(5).Select(m => m.lockPanel.activeSelf));
        // It opens on the first level the player can battle.
        Assert.True(missions[1].m_SelectObj.activeSelf);
        Assert.Equal(Vector3.one * 1.1f, missions[1].transform.localScale);

        // Clicking the first row moves the selection marker from mission 2 to mission 1 and fills
        // the reward preview. The preview's star markers repeat the 1,0,1 pattern.
        Do("MissionRender#1.OnBtnClick");
        Assert.True(missions[0].m_SelectObj.activeSelf && !missions[1].m_SelectObj.activeSelf);
        AssertShows("MainUI/MissionListPanel/BattleReward/Prize1/Icon [icon_gold]");
        AssertShows("MainUI/MissionListPanel/BattleReward/Prize2/Num = 200");
        AssertShows("MainUI/MissionListPanel/BattleReward/Prize6/Num = 300");
        AssertShows("MainUI/MissionListPanel/BattleReward/Prize8/Icon [icon_silver]");
        AssertShows("MainUI/MissionListPanel/BattleReward/StarTip1 = 120s");
        AssertShows("MainUI/MissionListPanel/BattleReward/StarTip2 = 50%");
        AssertShows("MainUI/MissionListPanel/BattleReward/StarTip3 = 1");
        Assert.Equal(new[] { true, false, true }, Levels.m_BattleReward.m_Star.Select(s => s.gameObject.activeSelf));

        // Factory 1, never played, shows no stars of Town 1.
        Do("GroupName#2.ButtonSelected");
        // The check scans every visible line under the missions list, so any star element left
        // over from group A fails it.
        Assert.DoesNotContain(Screen(), l => l.StartsWith("MainUI/MissionListPanel/Missions/") && l.Contains("Star"));
    }

    [Fact]
    public void AGroupOfOverTwentyMissionsPages()
    {
        // Builds a table of 45 levels in group C with ids 1 to 45. At 20 rows a page this gives
        // three pages: 1-20, 21-40 and 41-45.
        StringBuilder table = new StringBuilder("<levels>");
        for (int id = 1; id <= 45; id++)
            table.Append("<l><i>" + id + "</i><g>C</g><n>Camp</n><k>k</k><id>" + id + "</id><m>m</m><k>k</k><t>t</t><k>k</k><s>0</s><b>b</b><r>r</r><sc>Battle</sc><c>1</c><kill>1</kill><mo>zombie1</mo><boss>empty</boss></l>");
        Managers.Data.levelXML = new TextAsset(table.Append("</levels>").ToString());
        Managers.Data.Startup(new NetworkService());
        MainUI.m_Instance.m_MissionListPanel.SetActive(true);

        Levels.InitBattleList("C");
        Assert.Equal(Enumerable.Range(1, 20).Select(i => i.ToString()), ShownMissions());
        Assert.True(Levels.m_NextPageBtn.activeSelf && Levels.m_PrePageBtn.activeSelf);
        Do("LevelController.NextPage", "LevelController.NextPage");
        Assert.Equal(Enumerable.Range(41, 5).Select(i => i.ToString()), ShownMissions());
        // NextPage on the last page stays there, still showing the 5 rows of missions 41 to 45.
        Do("LevelController.NextPage");
        Assert.Equal(5, ShownMissions().Count);
        Do("LevelController.PrePage");
        Assert.Equal(Enumerable.Range(21, 20).Select(i => i.ToString()), ShownMissions());
        // From the middle page, the first PrePage reaches page one and the second leaves it there.
        Do("LevelController.PrePage", "LevelController.PrePage");
        Assert.Equal("1", ShownMissions()[0]);
    }

    [Fact]
    public void EnterBattleGoesThroughLoadingToTheLevelsScene()
    {
        Do("MainUI.EnterFirstPanel", "GroupName#2.ButtonSelected", "MissionRender#1.OnBtnClick", "BattleReward.EnterBattle");
        // MissionRender#1 in group B sets the current mission to 1 of group B. The Loading scene
        // comes first, and Battle follows after a short wait.
        Assert.Equal(1, Managers.Mission.currMission);
        Assert.Equal("B", Managers.Mission.currLevel.group);
        Assert.Equal("Loading", Host.ActiveScene);
        Do("wait=0.1");
        Assert.Equal(Scenes.Battle, Host.ActiveScene);

        // Extra deaths raised in one attempt don't raise the next attempt's kill target.
        Managers.Mission.deadCreate = 2;
        // After the restart one kill is made. The HUD must read 1 out of the level's own
        // need_kill_num, not a target raised by the deadCreate of 2 set before.
        Do("PlayingUI.Restart", "wait=1.5", "HealthScript.Damage=1000");
        Assert.Equal(Scenes.Battle, Host.ActiveScene);
        AssertShows("UI Root/PlayingUI/HUD/lbl_killNum = 1/" + Managers.Mission.currLevel.need_kill_num);
        // OnStarMission from the menu leads back to the battle scene after the short wait.
        Do("PlayingUI.ReturnToMenu", "wait=0.1", "LevelController.OnStarMission", "wait=0.1");
        Assert.Equal(Scenes.Battle, Host.ActiveScene);
    }

    [Fact]
    public void BackFromABattleTheMenuOpensOnTheGroupJustPlayed()
    {
        Do("MainUI.EnterFirstPanel", "GroupName#2.ButtonSelected", "BattleReward.EnterBattle", "wait=0.5", "PlayingUI.ReturnToMenu", "wait=0.1");
        Assert.Equal("MainUINew", Host.ActiveScene);
        Assert.False(MainUI.m_Instance.m_FirstPanel.activeSelf);
        Assert.True(MainUI.m_Instance.m_MissionListPanel.activeSelf);
        Assert.Equal("B", Levels.m_GroupName);
        Assert.True(Groups()[1].m_Selcted.activeSelf);
        // The menu reopens on the group just played, and the backFromBattle flag is expected to be
        // cleared by then.
        Assert.False(Managers.Mission.backFromBattle);
    }
}
