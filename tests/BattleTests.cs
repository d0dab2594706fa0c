using System.Collections.Generic;
using System.Linq;
using ChartboostSDK;
using TacticalAI;
using UnityEngine;
using Xunit;

/// <summary>
/// Battle tests: each enters a mission from the menu and drives the scene with Do steps and waits.
/// </summary>
public class BattleTests : GameTest
{
    static PlayingUI Hud { get { return Find<PlayingUI>(); } }
    static PlayerController Player { get { return PlayerController._Instance; } }

    static void EnterBattle(int mission = 1)
    {
        // The last wait gives the battle scene time to come up before anything is checked.
        Do("MainUI.EnterFirstPanel", "GroupName.ButtonSelected", "MissionRender#" + mission + ".OnBtnClick", "BattleReward.EnterBattle", "wait=1.5");
    }

    static List<HealthScript> Enemies()
    {
        return Host.SceneObjects().Select(go => go.GetComponent<HealthScript>()).Where(h => h != null).ToList();
    }

    static void Kill(bool head = false)
    {
        // The flag is static and read when the damage lands, so it is reset at once to keep later
        // hits body shots.
        EnemyController.shootHead = head;
        // 1000 is more than the health of any monster these missions put up, so each call kills
        // one.
        Do("HealthScript.Damage=1000");
        EnemyController.shootHead = false;
    }

    static int Shown(GameObject[] marks) { return marks.Count(m => m.activeSelf); }

    [Fact]
    public void TheBattleStartsWithTheHudAndTheLevelsMonsters()
    {
        int gold = Owned(PlayerManager.goldId);
        EnterBattle();
        AssertShows("UI Root/PlayingUI/HUD/lbl_hp = 100/100");
        // Only two monsters stand at the start; the third, the boss, appears after the first kill.
        AssertShows("UI Root/PlayingUI/HUD/lbl_killNum = 0/3");
        AssertShows("UI Root/PlayingUI/HUD/lbl_level = 1");
        AssertShows("UI Root/PlayingUI/HUD/weaponAmmo1 = 12/999");
        AssertShows("UI Root/PlayingUI/HUD/Weapon2/Ammo = 5/5");
        AssertShows("UI Root/PlayingUI/HUD/Weapon2/Pic [weapon_2]");
        AssertShows("UI Root/PlayingUI/HUD/playerMoney = " + gold);
        Assert.False(Hud.weapon3.activeSelf);
        vp_FPPlayerEventHandler events = Player.GetComponent<vp_FPPlayerEventHandler>();
        Assert.Equal(1, events.CurrentWeaponIndex.Get());
        Assert.Equal(999, events.CurrentWeaponClipCount.Get());

        List<HealthScript> enemies = Enemies();
        Assert.Equal(new[] { "Zombie01(Clone)", "Zombie02(Clone)" }, enemies.Select(e => e.name));
        Assert.Equal(new[] { 100f, 150f }, enemies.Select(e => e.maxHealth));
        // This zombie stands right by the player, which is why its drops are picked up at once
        // later on.
        Assert.Equal(new Vector3(0, 0, 0.8f), enemies[0].transform.position);
        Assert.Equal(15f, enemies[1].GetComponent<GunScript>().bulletObject.GetComponent<BulletScript>().damage);
        AssertShows("Enemy_info(Clone)/HP = Zombie\\n100%");
        Do("GunScript#2.Shoot=Player", "wait=0.1");
        // The second zombie's bullet does 15, so 100 health falls to 85.
        AssertShows("UI Root/PlayingUI/HUD/lbl_hp = 85/100");
    }

    [Fact]
    public void HitsShowTheEnemysStateAndKillsCountSpawnAndStreak()
    {
        EnterBattle();
        // A destroyed effect leaves its stage's body to show.
        Object.DestroyImmediate(Enemies()[0].GetComponent<EnemyController>().m_HideBody[1].effectPart[0]);
        Do("HealthScript.Damage=60");
        Assert.True(Hud.enemyHpBar.gameObject.activeSelf);
        // 60 damage off 100 health leaves 40, shown as 0.4 on the bar and 40% over the enemy.
        Assert.Equal(0.4f, Hud.enemyHpBar.value, 3);
        AssertShows("UI Root/PlayingUI/HUD/EnemyDamage1 = -60");
        AssertShows("Enemy_info(Clone)/HP = Zombie\\n40%");
        AssertShows("Zombie01(Clone)/Body_Hurt [Body_Hurt]");
        Assert.DoesNotContain("Zombie01(Clone)/Body_Whole [Body_Whole]", Screen());
        Do("HealthScript.Damage=20");
        // 80 damage in all moves the body on to the next stage.
        AssertShows("Zombie01(Clone)/Body_Torn [Body_Torn]");
        AssertShows("UI Root/PlayingUI/HUD/EnemyDamage2 = -20");
        Do("wait=2.1");
        Assert.False(Hud.enemyHpBar.gameObject.activeSelf);
        // Each damage number hides when its tween ends, free for the next hits.
        Assert.DoesNotContain(Screen(), l => l.Contains("EnemyDamage"));

        Kill();
        AssertShows("UI Root/PlayingUI/HUD/EnemyDamage1 = -1000");
        AssertShows("UI Root/PlayingUI/HUD/lbl_killNum = 1/3");
        Assert.Equal(1, Shown(Hud.m_Legendary));
        Assert.Equal(new[] { "Zombie02(Clone)", "Boss01(Clone)" }, Enemies().Select(e => e.name));
        // Zombies always drop gold or silver, picked up at once by the player beside them.
        Do("wait=0.6");
        Assert.Contains(Screen(), l => l == "UI Root/PlayingUI/HUD/m_GetMoney = 10" || l == "UI Root/PlayingUI/HUD/m_GetSilver = 20");

        int silver = int.Parse(Hud.m_GetSilver.text);
        Kill(true);
        // A head shot also counts toward the streak, giving a second mark.
        Assert.Equal(2, Shown(Hud.m_Legendary));
        Assert.True(Hud.sp_headShoot.activeSelf && Hud.sp_headShoot.GetComponent<AudioSource>().isPlaying);
        Do("wait=0.6");
        Assert.True(int.Parse(Hud.m_GetSilver.text) >= silver + 8);

        // More than 10 s after the last kill the streak starts again, without a mark.
        Do("wait=11");
        Hud.m_Legendary[2].SetActive(false);
        Kill();
        // The third mark was hidden by hand, so a reset streak shows no new one: still two.
        Assert.Equal(2, Shown(Hud.m_Legendary));
    }

    [Fact]
    public void AStreakShowsAtMostSixMarksAndCountsOnce()
    {
        EnterBattle(5);
        // Mission 5 needs 7 kills, one more than there are marks.
        Assert.Equal(7, Managers.Mission.currLevel.need_kill_num);
        for (int i = 0; i < 7; i++)
            Kill();
        Assert.Equal(6, Shown(Hud.m_Legendary));
        // The streak record goes up once, however many kills past the sixth mark.
        Assert.Equal(1, Managers.Player.GetPlayerRecord((int)PlayerRecord.SuperPass));
    }

    [Fact]
    public void ADelayedPickupNeedsThePlayerToStay()
    {
        // Each zombie drops a fragment, which waits for the player to stay a second.
        MonsterVo zombie1 = Managers.Data.monsters["zombie1"], zombie2 = Managers.Data.monsters["zombie2"];
        zombie1.dropItems = new[] { 4001 };
        zombie1.dropItemNums = new[] { 2 };
        zombie2.dropItems = new[] { 4002 };
        zombie2.dropItemNums = new[] { 1 };
        zombie2.dropRatio = 100;
        EnterBattle();
        // The first zombie dies beside the player; half way through the one-second wait the icon
        // is about half full.
        Kill();
        Do("wait=0.5");
        Assert.True(Hud.m_PickUpDelayObj.activeSelf);
        Assert.InRange(Hud.m_PickUpDelayIcon.fillAmount, 0.4f, 0.6f);
        Do("wait=0.6");
        Assert.False(Hud.m_PickUpDelayObj.activeSelf);
        AssertShows("UI Root/PlayingUI/HUD/AddItem/Count = +2");
        AssertShows("UI Root/PlayingUI/HUD/AddItem/Icon [icon_part1]");

        Kill();
        Do("wait=0.3");
        // Moving far off before the second ends cancels the wait and leaves the drop lying.
        Player.transform.position = new Vector3(20, 0, 0);
        Do("wait=0.1");
        Assert.False(Hud.m_PickUpDelayObj.activeSelf);
        Assert.NotNull(Find<ItemPickup>());

        Kill();
        // The player is still away, so only the two fragments of the first kill are ever taken.
        Do("wait=6.5");
        Assert.Equal(2, Managers.Player.m_Fragment[4001].num);
        Assert.False(Managers.Player.m_Fragment.ContainsKey(4002));
    }

    [Fact]
    public void AWinRecordsTheBattleGrantsTheRewardsAndRaisesThePlayer()
    {
        Managers.Player.money = 500;
        EnterBattle();
        int ads = ADManager.self.interstitial.timesShown;
        // The second weapon wields so the bullet purchase below has a gun to fill.
        Do("PlayingUI.OnSetNextWeapon");
        Kill();
        Kill(true);
        Kill();
        Assert.True(Hud.sp_win.activeSelf);
        // A message during the wait leaves the win panel to come.
        Do("PlayingUI.OnBuyBullet");
        AssertShows("UI Root/PlayingUI/HUD/Message = + 30 ammo");
        Assert.Equal(1, Managers.Player.GetPlayerRecord("zombie1"));
        Assert.Equal(1, Managers.Player.GetPlayerRecord("boss1"));
        Assert.Equal(1, Managers.Player.GetPlayerRecord((int)PlayerRecord.ShootHead));
        Assert.Equal(3, Managers.Player.GetPlayerRecord((int)PlayerRecord.KillZombieNum));
        Assert.Equal(1, Managers.Player.GetRankData(1).winTimes);
        Do("wait=5");
        Assert.True(Hud.winPanel.activeSelf && !Hud.playingUI.activeSelf);
        WinPanelController win = Hud.winPanel.GetComponent<WinPanelController>();
        AssertShows("UI Root/PlayingUI/WinPanel/m_LastHealth = 100%");
        AssertShows("UI Root/PlayingUI/WinPanel/m_HeadShot = 1");
        // Only the first three characters are fixed, as the seconds depend on how long the kills
        // took.
        Assert.Equal("0:1", win.m_BattleTime.text.Substring(0, 3));
        Assert.Equal(3, Shown(win.m_Stars));
        Assert.False(win.m_BackBtn.activeSelf);
        AssertShows("UI Root/PlayingUI/WinPanel/RewardNum6 = 300");
        AssertShows("UI Root/PlayingUI/WinPanel/RewardIcon8 [icon_silver]");
        Assert.Equal(new[] { 1, 1, 1 }, Managers.Player.GetCurrentLevelInfo("A", 1).lastStar);
        Assert.True(Managers.Player.GetPlayerRecord((int)PlayerRecord.BattleTime) >= 1);
        Assert.Equal(2, Managers.Player.playerLevel);
        // Level 2 shows 170 of 200 experience in the header below.
        Assert.Equal(170, Managers.Player.currExp);
        Do("wait=1");
        Assert.True(win.m_BackBtn.activeSelf && win.m_NextLevelBtn.activeSelf && win.m_RestartBtn.activeSelf);
        // One interstitial more once the win panel is up.
        Assert.Equal(ads + 1, ADManager.self.interstitial.timesShown);
        // 500, less 120 for the bullets, 100 + 300 for the time and headshot stars, 50 normal, and the gold picked up.
        Assert.Equal(830 + int.Parse(Hud.m_GetMoney.text), Managers.Player.money);
        Assert.True(Managers.Player.m_Fragment[4001].num >= 2 && Managers.Player.GetOtherItem(PlayerManager.genageId).num >= 1);

        Do("PlayingUI.ReturnToMenu", "wait=0.1");
        AssertShows("MainUI/Header/m_PlayerLevel = LV:2");
        AssertShows("MainUI/Header/m_Exp = 170/200");
        AssertShows("MainUI/Header/m_CurrHP = 120");
    }

    [Fact]
    public void ThePlayersDeathShowsTheLossPanelAfterThreeSeconds()
    {
        EnterBattle();
        int ads = ADManager.self.interstitial.timesShown;
        // 150 damage against 100 health stops at 0, not below.
        Do("PlayerDamageManager.DamagePlayer=150");
        AssertShows("UI Root/PlayingUI/HUD/lbl_hp = 0/100");
        Assert.True(Hud.sp_loss.activeSelf);
        Assert.Equal(1, Managers.Player.GetRankData(1).lossTimes);
        Do("wait=3");
        Assert.True(Hud.lossPanel.activeSelf && !Hud.playingUI.activeSelf && !Hud.sp_loss.activeSelf);
        Assert.Equal(ads + 1, ADManager.self.interstitial.timesShown);
    }

    [Fact]
    public void MedkitsHealHalfGrenadesAndBarrelsBlowUpTheEnemiesNear()
    {
        int medkits = Owned(PlayerManager.medicalId), grenades = Owned(PlayerManager.genageId);
        Managers.Player.AddItem(PlayerManager.medicalId, 2);
        Managers.Player.AddItem(PlayerManager.genageId, 1);
        EnterBattle();
        // 70 damage leaves 30, and the medkit heals half of 100: 30 + 50 = 80.
        Do("PlayerDamageManager.DamagePlayer=70", "PlayingUI.OnUseMedical");
        AssertShows("UI Root/PlayingUI/HUD/lbl_hp = 80/100");
        AssertShows("UI Root/PlayingUI/HUD/m_MediNum = " + (medkits + 1));
        // With auto-use on, 40 damage takes 80 to 40, a medkit then heals 50 to 90, and the count
        // falls back to the start.
        Do("PlayingUI.AutoUseMedical", "PlayerDamageManager.DamagePlayer=40");
        AssertShows("UI Root/PlayingUI/HUD/lbl_hp = 90/100");
        Assert.Equal(medkits, Owned(PlayerManager.medicalId));
        Assert.Equal(1, PlayerPrefs.GetInt("AutoUseMedical"));

        // The grenade costs one at once but blows up only after its fuse, killing both zombies
        // near the player.
        Do("key=Genage");
        AssertShows("UI Root/PlayingUI/HUD/m_GenageNum = " + grenades);
        Assert.Equal(2, Enemies().Count);
        Do("wait=2.1");
        AssertShows("UI Root/PlayingUI/HUD/lbl_killNum = 2/3");
        Assert.Equal(new[] { "Boss01(Clone)" }, Enemies().Select(e => e.name));

        // The boss stands behind the barrel: the pistol's shots meet the barrel.
        GameObject barrel = Host.SceneObjects().Find(go => go.name == "Barrel");
        // Two pistol shots into the boss take it to 400; the third meets the barrel, which blows
        // up and kills the boss.
        Do("key=Attack", "wait=0.3", "key=Attack", "wait=0.3");
        Assert.Equal(400f, Enemies()[0].health);
        Do("key=Attack", "wait=0.1");
        Assert.False(barrel.activeSelf);
        Assert.Empty(Enemies());
        Assert.True(Hud.sp_win.activeSelf);
    }

    [Fact]
    public void AnEmptyWeaponOffersBulletsForMoney()
    {
        Managers.Player.money = 500;
        EnterBattle();
        Do("PlayingUI.OnSetNextWeapon");
        // Ten shots 0.2 s apart empty the second weapon's clip and reserve, five and five.
        for (int i = 0; i < 10; i++)
            Do("key=Attack", "wait=0.2");
        Do("wait=0.1");
        vp_FPPlayerEventHandler events = Player.GetComponent<vp_FPPlayerEventHandler>();
        Assert.Equal(0, events.CurrentWeaponAmmoCount.Get() + events.CurrentWeaponClipCount.Get());
        Assert.True(Hud.weaponSelect2.activeSelf && !Hud.weaponSelect1.activeSelf);
        AssertShows("UI Root/PlayingUI/HUD/BuyBullet1/Cost = 120");
        AssertShows("UI Root/PlayingUI/HUD/BuyBullet1/Add = +30");
        // Bought with the pistol wielded, the bullets are still the empty weapon's.
        Do("PlayingUI.OnSetNextWeapon", "wait=0.1", "PlayingUI.OnBuyBullet");
        Assert.Equal(380, Managers.Player.money);
        Assert.False(Hud.m_WeaponBuyBullet1.activeSelf);
        AssertShows("UI Root/PlayingUI/HUD/Message = + 30 ammo");
        AssertShows("UI Root/PlayingUI/HUD/Weapon2/Ammo = 0/30");
        Do("PlayingUI.OnSetNextWeapon", "wait=0.1", "key=Attack", "wait=0.1");
        // The wielded weapon reloads 5 from the 30 bought, then fires one: 4 in the clip, 25 left.
        AssertShows("UI Root/PlayingUI/HUD/Weapon2/Ammo = 4/25");

        Managers.Player.money = 0;
        // With no money the purchase is refused and only the message shows.
        Do("PlayingUI.OnBuyBullet");
        AssertShows("UI Root/PlayingUI/HUD/Message = Money Not Enough");
    }

    [Fact]
    public void WeaponsSwitchTheSniperZoomsAndEachGunTakesItsLevel()
    {
        Managers.Player.unlockWeapon(16);
        Managers.Player.equipWeaponId2 = 16;
        Managers.Player.upGradeWeapon(0, 2);
        EnterBattle();
        // Weapon 16, unlocked and equipped in the second slot, appears as the HUD's third weapon.
        AssertShows("UI Root/PlayingUI/HUD/Weapon3/Ammo = 5/20");
        Do("PlayingUI.OnSetNextWeapon", "wait=0.1");
        Assert.True(Hud.crosshair.activeSelf && !Hud.btn_zoom.activeSelf);
        Do("PlayingUI.OnSetNextWeapon", "wait=0.1");
        Assert.True(Hud.btn_zoom.activeSelf && !Hud.crosshair.activeSelf);
        Assert.True(Hud.weaponSelect3.activeSelf);
        Do("key=Zoom");
        Assert.True(Hud.sniper_crosshair.activeSelf);
        // Firing drops the scope until the sniper is ready again, 1.5 s later.
        Do("key=Attack", "wait=0.3");
        Assert.False(Hud.sniper_crosshair.activeSelf);
        Do("wait=1.6");
        Assert.True(Hud.sniper_crosshair.activeSelf);

        vp_FPWeaponShooter sniper = Player.transform.Find("Weapon16").GetComponent<vp_FPWeaponShooter>();
        Assert.Equal(1.5f, sniper.ProjectileFiringRate);
        Assert.Equal(170f, sniper.ProjectilePrefab.GetComponent<vp_FXBullet>().Damage);
        Do("PlayingUI.OnSetNextWeapon", "wait=0.1");
        vp_FPWeaponShooter pistol = Player.transform.Find("Weapon0").GetComponent<vp_FPWeaponShooter>();
        Assert.True(pistol.gameObject.activeSelf && !sniper.gameObject.activeSelf);
        // The pistol at level 2 takes 15 off the nearest monster, no faster than once in 0.18 s.
        HealthScript target = Enemies()[0];
        float hp = target.health;
        // Three attacks in one frame land as one shot, since the pistol waits 0.18 s between
        // shots.
        Do("key=Attack", "key=Attack", "key=Attack");
        Assert.Equal(hp - 15, target.health);
        Do("wait=0.2", "key=Attack");
        Assert.Equal(hp - 30, target.health);
    }

    [Fact]
    public void SettingsPauseTheBattleAndLeaveForTheMenuOrTheNextLevel()
    {
        EnterBattle();
        Do("PlayingUI.OpenSetting");
        // Opening the settings stops game time and shows a Chartboost interstitial.
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Interstitial Pause", Chartboost.shown);
        Do("PlayingUI.OnSensitivityChg=0.6", "PlayingUI.OnVolumeChg=0.2");
        Assert.Equal(0.4f, Hud.touchLook.RotationSensitivity.y, 3);
        Assert.Equal(0.2f, AudioListener.volume);
        Do("PlayingUI.CloseSetting");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Hud.settingPanel.activeSelf);

        // The next level loads in the same battle scene, with mission 2 set before it.
        Do("PlayingUI.GotoNext", "wait=0.1");
        Assert.Equal(2, Managers.Mission.currLevel.mission_id);
        Assert.Equal(Scenes.Battle, Host.ActiveScene);
        Do("wait=1.5");
        AssertShows("UI Root/PlayingUI/HUD/lbl_level = 2");
        // Leaving from the paused settings gives time back its normal scale and opens the mission
        // list in the menu.
        Do("PlayingUI.OpenSetting", "PlayingUI.ExitFromSetting", "wait=0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("MainUINew", Host.ActiveScene);
        Assert.True(MainUI.m_Instance.m_MissionListPanel.activeSelf);
    }
}
