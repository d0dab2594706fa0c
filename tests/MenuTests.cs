/*
 * Tests the main menu through MainUI: the header figures, the handlers that switch panels, the
 * back key, settings and their saving at quit, system messages and the weekly daily reward. Do
 * takes handler names, some with an argument after '=', and key presses. Restart starts the game
 * again on the same data to check what was stored.
 */
using System;
using System.Linq;
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    static MainUI Ui { get { return MainUI.m_Instance; } }

    /// <summary>
    /// Checks activeSelf only, so an object under an inactive parent still counts as shown; each
    /// message names the object that failed.
    /// </summary>
    static void AssertOnly(GameObject shown, params GameObject[] hidden)
    {
        Assert.True(shown.activeSelf, shown.name + " shows");
        foreach (GameObject go in hidden)
            Assert.False(go.activeSelf, go.name + " is hidden");
    }

    [Fact]
    public void TheHeaderShowsThePlayerAndFollowsRefreshMoney()
    {
        int gold = Owned(PlayerManager.goldId), silver = Owned(PlayerManager.silverId);
        int medkits = Owned(PlayerManager.medicalId), grenades = Owned(PlayerManager.genageId);
        Managers.Player.AddItem(PlayerManager.medicalId, 2);
        Managers.Player.AddItem(PlayerManager.genageId, 3);
        Managers.Player.addMoney(100);
        Managers.Player.addSilver(50);
        AssertShows("MainUI/Header/playerMoney = " + (gold + 100));
        AssertShows("MainUI/Header/playerSilver = " + (silver + 50));
        AssertShows("MainUI/Header/playerMedical = " + (medkits + 2));
        AssertShows("MainUI/Header/playerGerge = " + (grenades + 3));
        // A new player has 0 of 100 experience, so the slider sits at 0.
        AssertShows("MainUI/Header/m_Exp = 0/100");
        Assert.Equal(0f, Ui.m_ExpSlider.value);
    }

    [Fact]
    public void EachHandlerShowsItsPanelAndHidesTheOthers()
    {
        // Each check names the panel that must now show and the ones this step must have hidden;
        // OnShop, for example, hides missionSelect but keeps shopSelect up.
        Do("MainUI.EnterFirstPanel");
        AssertOnly(Ui.selectPanel, Ui.m_FirstPanel, Ui.weaponPanel);
        Assert.True(Ui.m_HeadPanel.activeSelf && Ui.missionSelect.activeSelf);
        Do("MainUI.OnShop");
        AssertOnly(Ui.shopPanel, Ui.missionSelect);
        Assert.True(Ui.shopSelect.activeSelf);
        Do("MainUI.OnWeapon");
        AssertOnly(Ui.weaponPanel, Ui.shopPanel, Ui.shopSelect);
        Do("MainUI.OnBag");
        AssertOnly(Ui.m_BagPanel, Ui.weaponPanel, Ui.weaponSelect);
        Do("MainUI.OnAchieve");
        AssertOnly(Ui.m_AchievePanel, Ui.m_BagPanel);
        Do("MainUI.OnShowItemsPanel");
        AssertOnly(Ui.m_ItemPanel, Ui.m_AchievePanel);
        Do("MainUI.OnLevel");
        AssertOnly(Ui.levelPanel, Ui.m_ItemPanel, Ui.itemSelect);
        Do("MainUI.OnHome");
        AssertOnly(Ui.m_HeadPanel, Ui.levelPanel, Ui.selectPanel);
        Do("MainUI.OnWeapon", "MainUI.OnHideWeaponPanel");
        AssertOnly(Ui.m_HeadPanel, Ui.weaponPanel, Ui.weaponSelect);
        Do("MainUI.OnBag", "MainUI.OnHideBagPanel", "MainUI.OnAchieve", "MainUI.OnHideAchievePanel", "MainUI.OnShowItemsPanel", "MainUI.OnHideItemsPanel");
        AssertOnly(Ui.m_HeadPanel, Ui.m_BagPanel, Ui.m_AchievePanel, Ui.m_ItemPanel, Ui.itemSelect);
        Do("MainUI.BackLoadPanel");
        AssertOnly(Ui.m_FirstPanel, Ui.m_HeadPanel);
        Do("MainUI.EnterShop");
        AssertOnly(Ui.shopPanel, Ui.m_FirstPanel, Ui.settingPanel);
        Do("MainUI.JumpToSetting");
        AssertOnly(Ui.settingPanel, Ui.shopPanel);
        Assert.True(Ui.selectPanel.activeSelf);
        Do("MainUI.JumpToStore");
        AssertOnly(Ui.shopPanel, Ui.settingPanel);
        Do("MainUI.HideDailyPanel");
        AssertOnly(Ui.m_HeadPanel, Ui.shopPanel, Ui.selectPanel);
    }

    [Fact]
    public void TheBackKeyAsksToQuitOnTheFirstPanelAndQuitsOnTheSecondPress()
    {
        Assert.NotNull(ADManager.self.bannerView);
        // The first Escape on the first panel opens the quit panel, drops the banner and shows
        // Chartboost's Quit interstitial.
        Do("key=Escape");
        Assert.True(Ui.quitPanel.activeSelf);
        Assert.Null(ADManager.self.bannerView);
        Assert.Contains("Interstitial Quit", Chartboost.shown);
        Do("MainUI.hideQuitPanel");
        Assert.False(Ui.quitPanel.activeSelf);
        // The first Escape opens the quit panel again; the second, with it open, requests the
        // quit.
        Do("key=Escape", "key=Escape");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void TheBackKeyElsewhereReturnsToTheHeadPanel()
    {
        // Away from the first panel, Escape returns to the head panel; only the next Escape asks
        // to quit.
        Do("MainUI.EnterFirstPanel", "MainUI.OnWeapon", "key=Escape");
        AssertOnly(Ui.m_HeadPanel, Ui.weaponPanel, Ui.selectPanel, Ui.quitPanel);
        Do("key=Escape");
        Assert.True(Ui.quitPanel.activeSelf);
    }

    [Fact]
    public void SettingsChangeTheLabelsAndVolumeAndAreSavedAtQuit()
    {
        Do("MainUI.EnterFirstPanel", "MainUI.OnSetting");
        AssertShows("MainUI/SettingPanel/SensitivityLabel = Sensitivity:0.80");
        // Sensitivity 0.5 and volume 0.3 show with two decimals. JP switches the language to
        // Japanese with only its mark shown. AutoUseMedical flips auto-use from off to on.
        Do("MainUI.OnSensitivityChg=0.5", "MainUI.OnVolumeChg=0.3", "MainUI.LauguageClicked=JP", "MainUI.AutoUseMedical");
        AssertShows("MainUI/SettingPanel/SensitivityLabel = Sensitivity:0.50");
        AssertShows("MainUI/SettingPanel/VolumeLabel = Volume:0.30");
        Assert.Equal(0.3f, AudioListener.volume);
        Assert.Equal("Japanese", Localization.language);
        Assert.Equal(new[] { "Japanese" }, Ui.m_LanguageSelected.Where(s => s.gameObject.activeSelf).Select(s => s.name));
        AssertOnly(Ui.m_AutoUseMedicalOn, Ui.m_AutoUseMedicalOff);
        // QuitGame stores the settings; after Restart they return and the volume is applied to the
        // AudioListener again.
        Do("MainUI.QuitGame");
        Assert.True(Host.QuitRequested);

        Restart();
        Assert.Equal(0.5f, Managers.Player.sensitivity);
        Assert.Equal(0.3f, Managers.Player.volume);
        Assert.Equal(0.3f, AudioListener.volume);
        AssertOnly(Ui.m_AutoUseMedicalOn, Ui.m_AutoUseMedicalOff);
        Do("MainUI.AutoUseMedical");
        AssertOnly(Ui.m_AutoUseMedicalOff, Ui.m_AutoUseMedicalOn);
    }

    [Fact]
    public void SettingsChangedWithoutQuittingAreNotSaved()
    {
        Do("MainUI.EnterFirstPanel", "MainUI.OnSetting", "MainUI.OnVolumeChg=0.3");
        Restart();
        // Without QuitGame the 0.3 was never stored, so the default 0.7 returns.
        Assert.Equal(0.7f, Managers.Player.volume);
    }

    [Fact]
    public void ASystemMessageShowsItsText()
    {
        Messenger<string>.Broadcast("SHOW_SYSTEM_MESSAGE", "Hello");
        AssertShows("MainUI/MsgPanel/lbl_msg = Hello");
    }

    [Fact]
    public void TheDailyRewardIsGrantedOnceADayAndTheWeekShowsWhatWasGot()
    {
        // DayOfWeek counts Sunday as 0, so on a Wednesday today is 3 and slots 0 to 6 run Sunday
        // to Saturday.
        int today = (int)DateTime.Today.DayOfWeek;
        DailyVo reward = Managers.Data.dailysRewards[today];
        Assert.Equal(reward.itemNum, Owned(reward.itemId));
        DailyRewardManager daily = Find<DailyRewardManager>();
        for (int i = 0; i < 7; i++)
        {
            Assert.Equal(i == today, daily.m_Rewards[i].m_SelectedObj.activeSelf);
            Assert.False(daily.m_Rewards[i].m_HasGotObj.activeSelf);
        }
        // Every earlier day of this week was got too.
        for (int d = 1; d <= today; d++)
            Managers.Player.m_GetRewardDays.Add(DateTime.Today.AddDays(-d).ToString());
        Managers.Player.SaveGameState();

        Restart();
        // A restart on the same day grants nothing more. On a Wednesday, slots 0 to 2 show as got
        // and the list holds 4 days: the three added and today.
        Assert.Equal(reward.itemNum, Owned(reward.itemId));
        daily = Find<DailyRewardManager>();
        for (int i = 0; i < 7; i++)
            Assert.Equal(i < today, daily.m_Rewards[i].m_HasGotObj.activeSelf);
        Assert.Equal(today + 1, Managers.Player.m_GetRewardDays.Count);
    }
}
