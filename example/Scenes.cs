// The scenes and prefabs the scripts load, built as Unity would read them from the game's scene
// files: blank objects (no art), holding just the objects, components and references that the
// scripts look up. Screens Unity keeps hidden until opened start inactive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TacticalAI;
using UnityEngine;

/// <summary>
/// Builds each scene's objects when Host loads that scene by name. MainMenu and BattleScene read
/// tables through Managers.Data, whose source files Preload hands to DataManager.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Public so code outside can load the battle by the same name that Register uses.
    /// </summary>
    public const string Battle = "Battle";
    /// <summary>
    /// Monster puts every monster on this layer, and Explosive builds its mask from the same number
    /// (1 &lt;&lt; 9 = 512), so changing it moves both together.
    /// </summary>
    const int EnemyLayer = 9;

    /// <summary>
    /// Pairs each scene name with a builder that Host runs when that scene loads. The Preload
    /// lambda captures dataDir, so the tables are read from it at load time, not at registration.
    /// </summary>
    public static void Register(string dataDir)
    {
        Host.RegisterScene("Preload", () => Preload(dataDir));
        Host.RegisterScene("MainUINew", MainMenu);
        // The Loading scene is a single object carrying the Loading script.
        Host.RegisterScene("Loading", () => Go("Loading").AddComponent<Loading>());
        Host.RegisterScene(Battle, BattleScene);
    }

    // ---- helpers ----

    static GameObject Go(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // With false, the child keeps its fresh local transform under the parent instead of being
        // offset to keep its world position.
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        // Set after parenting. An inactive object hides everything later placed under it too, and
        // Program's Print and Active skip anything not activeInHierarchy.
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    /// <summary>
    /// Names count from 1. For example, Many&lt;UILabel&gt;("RewardNum", p, 2) gives RewardNum1 and
    /// RewardNum2. A count of 0 gives an empty array.
    /// </summary>
    static T[] Many<T>(string name, GameObject parent, int count, bool active = true) where T : Component
    {
        T[] all = new T[count];
        for (int i = 0; i < count; i++)
            all[i] = Add<T>(name + (i + 1), parent, active);
        return all;
    }

    /// <summary>An object that shows as a sprite of its name, such as a button or a mark.</summary>
    static GameObject Mark(string name, GameObject parent, bool active = true)
    {
        GameObject go = Go(name, parent, active);
        go.AddComponent<UISprite>().spriteName = name;
        return go;
    }

    /// <summary>
    /// Numbered like Many, but each entry is a Mark. For example, Gos("Star", p, 3) gives Star1 to
    /// Star3, each showing its own name.
    /// </summary>
    static GameObject[] Gos(string name, GameObject parent, int count, bool active = true)
    {
        GameObject[] all = new GameObject[count];
        for (int i = 0; i < count; i++)
            all[i] = Mark(name + (i + 1), parent, active);
        return all;
    }

    /// <summary>Gives every unset public widget field (UILabel, UISprite, UISlider, GameObject)
    /// an object of its own, named after the field, under parent (the script's object by default).
    /// A GameObject field (a button, a mark) shows as a sprite of its name, as a sprite does until
    /// the script names another.</summary>
    static T Wire<T>(T script, GameObject parent = null) where T : Component
    {
        parent = parent ?? script.gameObject;
        // Only public instance fields are looked at, so private fields and properties stay as they
        // are.
        foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields already assigned are kept. Callers therefore set any field that needs a
            // particular name or parent before calling Wire, as BagPanel and MissionList do.
            if (f.GetValue(script) != null)
                continue;
            // The type must match exactly, so arrays, lists and other component types are left
            // null; that is why callers fill array fields themselves with Many or Gos.
            if (f.FieldType == typeof(GameObject))
                f.SetValue(script, Mark(f.Name, parent));
            else if (f.FieldType == typeof(UISprite))
                f.SetValue(script, Mark(f.Name, parent).GetComponent<UISprite>());
            else if (f.FieldType == typeof(UILabel) || f.FieldType == typeof(UISlider))
                f.SetValue(script, Go(f.Name, parent).AddComponent(f.FieldType));
        }
        // Returning the script lets callers chain calls, as in Wire(...).gameObject or
        // Wire(...).m_ItemId.
        return script;
    }

    static GameObject Blank(string name)
    {
        // The object is created inside the factory passed to Host.Prefab, not in the scene.
        return Host.Prefab(() => new GameObject(name));
    }

    // ---- Preload ----

    static void Preload(string dataDir)
    {
        // The manager components share this one root object.
        GameObject managers = Go("Managers");
        managers.AddComponent<Managers>();
        DataManager data = managers.AddComponent<DataManager>();
        // Each file is read from dataDir when the field is assigned; a missing file makes
        // File.ReadAllText throw and stops Preload.
        Func<string, TextAsset> table = file => new TextAsset(File.ReadAllText(Path.Combine(dataDir, file)));
        data.missionXML = table("mission.xml");
        data.levelXML = table("level.xml");
        data.monsterXML = table("monster.xml");
        data.weaponXML = table("weapon.xml");
        data.dailyXML = table("daily.xml");
        data.itemProXML = table("item.xml");
        data.itemShopXML = table("itemShop.xml");
        data.levelFirstPrizeXML = table("levelFirstPrize.xml");
        data.levelNormalPrizeXML = table("levelNormalPrize.xml");
        data.achievementXML = table("achievement.xml");
        data.playerLevelXML = table("playerLevel.xml");
        data.googleShopXML = table("googleShop.xml");
        // A weapon's magazine and its rounds, one per weapon id.
        int weapons = WeaponCount(data.weaponXML.text);
        // Both arrays are sized from the weapon table. Ids 0 to 4 give 5 entries, indexed by
        // weapon id.
        data.weaponTypes = new vp_UnitBankType[weapons];
        data.bulletTypes = new vp_UnitType[weapons];
        for (int i = 0; i < weapons; i++)
        {
            data.bulletTypes[i] = new vp_UnitType();
            data.weaponTypes[i] = new vp_UnitBankType();
            // Each magazine type points at its own round type with the same index.
            data.weaponTypes[i].Unit = data.bulletTypes[i];
        }
        managers.AddComponent<PlayerManager>();
        managers.AddComponent<MissionManager>();
        managers.AddComponent<ADManager>();
        // A root object separate from Managers.
        Go("PreLoad").AddComponent<PreLoad>();
    }

    /// <summary>The number of weapon ids: one more than the highest id in the weapon table.</summary>
    static int WeaponCount(string weaponXml)
    {
        System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
        xml.LoadXml(weaponXml);
        int max = -1;
        // Every child of the root element is a row, and its second child (index 1) is read as the
        // id. Ids 0, 3 and 1 give max 3, so 4 is returned. A table with no rows gives -1 + 1 = 0.
        // A non-integer id makes int.Parse throw.
        foreach (System.Xml.XmlNode row in xml.DocumentElement.ChildNodes)
            max = Math.Max(max, int.Parse(row.ChildNodes[1].InnerText));
        return max + 1;
    }

    // ---- the main menu ----

    static void MainMenu()
    {
        GameObject root = Go("MainUI");
        MainUI ui = root.AddComponent<MainUI>();

        // FirstPanel starts active. Its two shop items get ids 1 and 2, set on the script after
        // Wire has filled their widgets.
        ui.m_FirstPanel = Mark("FirstPanel", root);
        foreach (int id in new[] { 1, 2 })
            Wire(Add<GoogleShopItem>("GoogleShop" + id, ui.m_FirstPanel)).m_ItemId = id;

        // HeadPanel and its four select marks all start inactive, so each mark stays hidden until
        // it is set active, even once the panel is shown.
        ui.m_HeadPanel = Mark("HeadPanel", root, false);
        ui.itemSelect = Mark("itemSelect", ui.m_HeadPanel, false);
        ui.weaponSelect = Mark("weaponSelect", ui.m_HeadPanel, false);
        ui.shopSelect = Mark("shopSelect", ui.m_HeadPanel, false);
        ui.missionSelect = Mark("missionSelect", ui.m_HeadPanel, false);

        ui.msgPanel = Mark("MsgPanel", root, false);
        ui.lbl_msg = Add<UILabel>("lbl_msg", ui.msgPanel);
        ui.quitPanel = Mark("QuitPanel", root, false);
        Settings(ui, Mark("SettingPanel", root, false));
        ui.selectPanel = Mark("SelectPanel", root, false);
        // The mission list is built before BattleMap, which reads its LevelController through
        // GetComponent; reversing the order would pass null.
        ui.m_MissionListPanel = Mark("MissionListPanel", root, false);
        MissionList(ui.m_MissionListPanel);
        BattleMap(ui.selectPanel, ui.m_MissionListPanel.GetComponent<LevelController>());
        ui.weaponPanel = Mark("WeaponPanel", root, false);
        WeaponPanel(ui, ui.weaponPanel);
        ui.m_UpgratePanel = Mark("UpgradePanel", root, false);
        UpgradePanel(ui.m_UpgratePanel);
        ui.shopPanel = Mark("ShopPanel", root, false);
        ShopPanel(ui.shopPanel);
        ui.m_BagPanel = Mark("BagPanel", root, false);
        BagPanel(ui.m_BagPanel);
        ui.m_AchievePanel = Mark("AchievePanel", root, false);
        // The row template sits under the grid. Its reward arrays are filled before Wire, which
        // then adds the remaining labels and buttons.
        AchievementController ac = ui.m_AchievePanel.AddComponent<AchievementController>();
        ac.achieveGrid = Add<UIGrid>("Grid", ui.m_AchievePanel);
        AchievementRender ar = Add<AchievementRender>("Achievement", ac.achieveGrid.gameObject);
        // AchievementRender.Init walks m_RewardIcon and indexes m_RewardNum with the same i, so
        // both arrays must be the same length. With two each, only an achievement's first two
        // rewards show.
        ar.m_RewardIcon = Many<UISprite>("RewardIcon", ar.gameObject, 2);
        ar.m_RewardNum = Many<UILabel>("RewardNum", ar.gameObject, 2);
        ac.achieveRender = Wire(ar).gameObject;
        ui.m_RewardDetailPanel = Mark("RewardDetailPanel", root, false);
        RewardDetailController rd = ui.m_RewardDetailPanel.AddComponent<RewardDetailController>();
        rd.achieveGrid = Add<UIGrid>("Grid", ui.m_RewardDetailPanel);
        rd.achieveRender = Wire(Add<RewardDetailRender>("Reward", rd.achieveGrid.gameObject)).gameObject;
        ui.levelPanel = Mark("LevelPanel", root, false);
        ui.m_ItemPanel = Mark("ItemPanel", root, false);
        ui.m_BattleRewardPanel = Mark("BattleRewardPanel", root, false);

        // Unlike the other panels, the daily panel starts active. It holds seven rows, Day1 to
        // Day7.
        GameObject daily = Mark("DailyPanel", root);
        // ConvertAll just runs Wire on each row and keeps the same scripts in order.
        daily.AddComponent<DailyRewardManager>().m_Rewards = Array.ConvertAll(Many<OneDayReward>("Day", daily, 7), d => Wire(d));
        ActiveSwitch close = Add<ActiveSwitch>("DailyClose", daily);
        // Both lists are set so neither is null; deactivate holds the daily panel itself.
        close.activate = new List<GameObject>();
        close.deactivate = new List<GameObject> { daily };

        // Built with Go, so the rank panel has no sprite of its own. It sits under FirstPanel and
        // is shown along with it.
        GameObject rank = Go("RankPanel", ui.m_FirstPanel);
        RankUIController rc = rank.AddComponent<RankUIController>();
        rc.grid = Add<UIGrid>("Grid", rank);
        rc.renderer = Wire(Add<RankRender>("Rank", rc.grid.gameObject)).gameObject;
        // Runs after grid and renderer are set, so only the remaining fields get new objects under
        // the rank panel.
        Wire(rc);

        // Runs last. Any MainUI widget field still unset after all panels above gets an object
        // under Header. Wiring earlier would leave Header objects behind for fields that later
        // lines reassign, and Screen would print them.
        Wire(ui, Go("Header", root));
    }

    static void Settings(MainUI ui, GameObject panel)
    {
        ui.settingPanel = panel;
        ui.sensitivity = Add<UISlider>("Sensitivity", panel);
        // The sliders call MainUI's own change handlers.
        ui.sensitivity.onChange = ui.OnSensitivityChg;
        ui.volume = Add<UISlider>("Volume", panel);
        ui.volume.onChange = ui.OnVolumeChg;
        ui.sensiLabel = Add<UILabel>("SensitivityLabel", panel);
        ui.volmeLabel = Add<UILabel>("VolumeLabel", panel);
        // Six plain objects without sprites. They are separate from the six language marks below,
        // which follow the same order.
        foreach (string button in new[] { "CN", "CK", "EN", "ES", "JP", "RU" })
            Go(button, panel);
        string[] languages = { "Chinese", "Chinese_HK", "English", "Spain", "Japanese", "Russian" };
        // Each selection sprite is named after its language, so Screen shows which one is which.
        ui.m_LanguageSelected = Array.ConvertAll(languages, l => Mark(l, panel).GetComponent<UISprite>());
        ui.m_AutoUseMedicalOn = Mark("AutoUseMedicalOn", panel);
        ui.m_AutoUseMedicalOff = Mark("AutoUseMedicalOff", panel);
    }

    static void BattleMap(GameObject panel, LevelController levels)
    {
        BattleMapManager map = panel.AddComponent<BattleMapManager>();
        // The grid sits under a scroll view under the select panel.
        map.missionGrid = Add<UIGrid>("Grid", Add<UIScrollView>("ScrollView", panel).gameObject);
        map.missionRender = Wire(Add<GroupName>("Group", map.missionGrid.gameObject)).gameObject;
        map.m_LevelController = levels;
    }

    static void MissionList(GameObject panel)
    {
        LevelController lc = panel.AddComponent<LevelController>();
        GameObject grid = Go("Missions", panel);
        // Twenty slots, Mission1 to Mission20, under one Missions object.
        lc.m_Levels = new GameObject[20];
        for (int i = 0; i < 20; i++)
        {
            MissionRender mr = Add<MissionRender>("Mission" + (i + 1), grid);
            mr.m_Pass = Mark("m_Pass", mr.gameObject);
            // The three stars start inactive under m_Pass, so a slot shows no stars until they are
            // turned on.
            mr.m_Stars = Gos("Star", mr.m_Pass, 3, false);
            // Wire runs after m_Pass and m_Stars are set, so it fills only the slot's other
            // fields.
            lc.m_Levels[i] = Wire(mr).gameObject;
        }
        lc.m_PrePageBtn = Mark("PrePage", panel);
        lc.m_NextPageBtn = Mark("NextPage", panel);

        BattleReward br = Add<BattleReward>("BattleReward", panel);
        lc.m_BattleReward = br;
        // Eight prize marks, each with an Icon sprite and a Num label child. The three arrays
        // share one index per prize.
        br.m_Obj = Gos("Prize", br.gameObject, 8);
        br.m_Sprite = Array.ConvertAll(br.m_Obj, o => Add<UISprite>("Icon", o));
        br.m_Label = Array.ConvertAll(br.m_Obj, o => Add<UILabel>("Num", o));
        br.m_Star = Many<UISprite>("Star", br.gameObject, 3);
        br.m_StarTips = Many<UILabel>("StarTip", br.gameObject, 3);
    }

    static GameObject[] Models(string name, GameObject parent)
    {
        // One mark per weapon in weaponDic: six weapons give Gun1 to Gun6. This needs the data
        // tables already loaded.
        return Gos(name, parent, Managers.Data.weaponDic.Count);
    }

    static void WeaponPanel(MainUI ui, GameObject panel)
    {
        WeaponUIController wc = panel.AddComponent<WeaponUIController>();
        wc.m_MainUI = ui;
        wc.weaponGrid = Add<UIGrid>("Grid", panel);
        wc.weaponRender = Wire(Add<WeaponRender>("Weapon", wc.weaponGrid.gameObject)).gameObject;
        wc.guns = Models("Gun", Go("Guns", panel));
        wc.btnGoldBuy = Mark("btnGoldBuy", panel);
        wc.lbl_buyGoldMoney = Add<UILabel>("lbl_buyGoldMoney", wc.btnGoldBuy);
        wc.btnSilverBuy = Mark("btnSilverBuy", panel);
        wc.lbl_buySilverMoney = Add<UILabel>("lbl_buySilverMoney", wc.btnSilverBuy);
        wc.btnUpgrade = Mark("btnUpgrade", panel);
        // The gold and silver upgrade buttons sit under btnUpgrade, so hiding it hides both along
        // with their price labels.
        wc.btnGoldUpgrade = Mark("btnGoldUpgrade", wc.btnUpgrade);
        wc.lbl_upGoldMoney = Add<UILabel>("lbl_upGoldMoney", wc.btnGoldUpgrade);
        wc.lbl_upLine = Add<UILabel>("lbl_upLine", wc.btnUpgrade);
        wc.btnSilverUpgrade = Mark("btnSilverUpgrade", wc.btnUpgrade);
        wc.lbl_upSilverMoney = Add<UILabel>("lbl_upSilverMoney", wc.btnSilverUpgrade);
        Wire(wc);
    }

    static void UpgradePanel(GameObject panel)
    {
        WeaponUpgradeUI up = panel.AddComponent<WeaponUpgradeUI>();
        // The upgrade panel has its own Gun marks, separate from the weapon panel's.
        up.guns = Models("Gun", Go("Guns", panel));
        GameObject suc = Mark("UpSucPanel", panel, false);
        // The success panel starts hidden and carries five stars.
        suc.AddComponent<WeaponUpSucController>().m_Stars = Gos("Star", suc, 5);
        up.m_UpSucPanel = suc;
        Wire(up);
    }

    static void ShopPanel(GameObject panel)
    {
        ItemShopUIController shop = panel.AddComponent<ItemShopUIController>();
        shop.itemGrid = Add<UIGrid>("Grid", panel);
        shop.itemRender = Wire(Add<ItemShopRender>("Item", shop.itemGrid.gameObject)).gameObject;
        List<string> prefabs = new List<string>();
        // One prefab name per shop entry, in the order of m_ItemShops.Keys, looked up through
        // GetProItem.
        foreach (int id in Managers.Data.m_ItemShops.Keys)
            prefabs.Add(Managers.Data.GetProItem(id).prefab);
        GameObject models = Go("Models", panel);
        GameObject intros = Go("Intros", panel);
        // Models and intros are marks of the same names under two parents, index-aligned with the
        // shop entries.
        shop.m_Items = prefabs.ConvertAll(p => Mark(p, models)).ToArray();
        shop.m_Intros = prefabs.ConvertAll(p => Mark(p, intros)).ToArray();
        Wire(shop);
    }

    static void BagPanel(GameObject panel)
    {
        BagUIController bag = panel.AddComponent<BagUIController>();
        bag.m_MaterialSelect = Mark("MaterialSelect", panel).GetComponent<UISprite>();
        bag.m_WeaponSelect = Mark("WeaponSelect", panel).GetComponent<UISprite>();
        bag.m_PrePageBtn = Mark("PrePage", panel);
        bag.m_NextPageBtn = Mark("NextPage", panel);
        bag.m_InfoPanel = Mark("InfoPanel", panel, false);
        // The bag's remaining widgets go under the info panel, so they stay hidden until it is
        // shown.
        Wire(bag, bag.m_InfoPanel);
        BagItemRender[] slots = Many<BagItemRender>("Slot", Go("Slots", panel), 32);
        foreach (BagItemRender slot in slots)
            Wire(slot).m_Controller = bag;
        bag.m_Bags = Array.ConvertAll(slots, s => s.gameObject);
    }

    // ---- the battle ----

    static void BattleScene()
    {
        // Runs first, so monster, item and info prefabs are registered before any script in this
        // scene can ask for them.
        Prefabs();

        GameObject camera = Go("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        MissionController mc = Go("MissionController").AddComponent<MissionController>();
        GameObject uiRoot = Go("UI Root");
        Add<Camera>("UICamera", uiRoot).gameObject.AddComponent<UICamera>();
        // The HUD is built under UI Root and handed to the mission controller.
        mc.playingUI = Hud(Go("PlayingUI", uiRoot));

        // The player stands at the origin facing +z: its shots meet the monster of the nearest
        // node first, and the barrel before the third node's, all near enough to pick up drops.
        Vector3[] nodes = { new Vector3(0, 0, 0.8f), new Vector3(0, 0, 1.1f), new Vector3(0, 0, 1.5f) };
        for (int i = 0; i < nodes.Length; i++)
        {
            GameObject node = Go("EnemySpawn" + (i + 1));
            // The nodes are tagged and named in order, EnemySpawn1 to EnemySpawn3, at z 0.8, 1.1
            // and 1.5.
            node.tag = "Enemy Spawn";
            node.transform.position = nodes[i];
            node.AddComponent<EnemySpawnNode>();
        }

        // Go leaves the player at the origin.
        GameObject player = Go("Player");
        player.tag = "Player";
        PlayerController pc = player.AddComponent<PlayerController>();
        pc.mController = mc;
        player.AddComponent<vp_FPPlayerEventHandler>();
        player.AddComponent<vp_FPPlayerDamageHandler>();
        player.AddComponent<vp_PlayerInventory>();
        player.AddComponent<PlayerDamageManager>();
        player.AddComponent<Collider>();
        ThrowObject thrower = player.AddComponent<ThrowObject>();
        // A grenade goes off after 1 shot with radius 6; the barrel below takes 3 shots with
        // radius 5.
        thrower.grenadePrefab = Host.Prefab(() => Explosive("Grenade", 1, 6f));
        for (int id = 0; id < Managers.Data.weaponDic.Count; id++)
        {
            // One inactive weapon object per weapon id, each with its own bullet prefab and its id
            // as gunIndex.
            GameObject weapon = Go("Weapon" + id, player, false);
            weapon.AddComponent<vp_FPWeaponShooter>().ProjectilePrefab = Host.Prefab(() =>
            {
                GameObject bullet = new GameObject("Bullet");
                bullet.AddComponent<vp_FXBullet>();
                return bullet;
            });
            weapon.AddComponent<PlayerGunHelper>().gunIndex = id;
        }

        GameObject barrel = Explosive("Barrel", 3, 5f);
        // z 1.3 lies between the second node (1.1) and the third (1.5).
        barrel.transform.position = new Vector3(0, 0, 1.3f);
    }

    static GameObject Explosive(string name, int shots, float radius)
    {
        // Made with new GameObject rather than Go, so the grenade can be wrapped as a prefab while
        // the barrel stays in the scene.
        GameObject go = new GameObject(name);
        go.AddComponent<Collider>();
        ExplosiveControl ex = go.AddComponent<ExplosiveControl>();
        ex.explosiveShoot = shots;
        ex.explosiveRadius = radius;
        ex.layer = 1 << EnemyLayer;
        // Effect and broken-piece prefabs are empty objects with names only.
        ex.fxPrefab = Blank("Explosion");
        ex.brokenPrefab = Blank(name + "_Broken");
        return go;
    }

    static PlayingUI Hud(GameObject root)
    {
        PlayingUI hud = root.AddComponent<PlayingUI>();
        hud.playingUI = Go("HUD", root);
        GameObject h = hud.playingUI;
        hud.lbl_AddItemObj = Go("AddItem", h, false);
        hud.lbl_AddItemCount = Add<UILabel>("Count", hud.lbl_AddItemObj);
        hud.lbl_AddItemIcon = Add<UISprite>("Icon", hud.lbl_AddItemObj);
        hud.lbl_AddMoneyObj = Go("AddMoney", h, false);
        hud.lbl_AddMoneyCount = Add<UILabel>("Count", hud.lbl_AddMoneyObj);
        hud.lbl_AddMoneyIcon = Add<UISprite>("Icon", hud.lbl_AddMoneyObj);
        hud.sp_headShoot = Mark("HeadShoot", h, false);
        // The headshot mark carries its own audio source and PlayAudioOnEnable.
        hud.sp_headShoot.AddComponent<AudioSource>();
        hud.sp_headShoot.AddComponent<PlayAudioOnEnable>();
        hud.enemyHpBar = Mark("EnemyHpBar", h, false).AddComponent<UISlider>();
        hud.sp_win = Mark("Win", h, false);
        hud.sp_loss = Mark("Loss", h, false);
        // These panels sit under the root, not under the HUD, so hiding the HUD object leaves
        // their active state alone.
        hud.lossPanel = Mark("LossPanel", root, false);
        hud.winPanel = WinPanel(Mark("WinPanel", root, false));
        hud.settingPanel = Mark("SettingPanel", root, false);
        hud.sensitivity = Add<UISlider>("Sensitivity", hud.settingPanel);
        hud.sensitivity.onChange = hud.OnSensitivityChg;
        hud.volume = Add<UISlider>("Volume", hud.settingPanel);
        hud.volume.onChange = hud.OnVolumeChg;
        hud.m_AutoUseMedicalOn = Mark("AutoUseMedicalOn", hud.settingPanel);
        hud.m_AutoUseMedicalOff = Mark("AutoUseMedicalOff", hud.settingPanel);
        hud.touchLook = Add<vp_UITouchLook>("TouchLook", h);
        hud.lbl_msg = Add<UILabel>("Message", h, false);
        hud.sniper_crosshair = Mark("SniperCrosshair", h, false);
        hud.m_AddMedicalEffect = Mark("AddMedicalEffect", h, false);
        hud.m_PickUpDelayObj = Mark("PickUpDelay", h, false);
        hud.m_PickUpDelayIcon = Add<UISprite>("Icon", hud.m_PickUpDelayObj);
        hud.weapon2 = Go("Weapon2", h);
        hud.weapon3 = Go("Weapon3", h);
        hud.weaponAmmo2 = Add<UILabel>("Ammo", hud.weapon2);
        hud.weaponPic2 = Add<UISprite>("Pic", hud.weapon2);
        hud.weaponAmmo3 = Add<UILabel>("Ammo", hud.weapon3);
        hud.weaponPic3 = Add<UISprite>("Pic", hud.weapon3);
        hud.m_WeaponBuyBullet1 = Mark("BuyBullet1", h, false);
        hud.m_WeaponBuyCost1 = Add<UILabel>("Cost", hud.m_WeaponBuyBullet1);
        hud.m_WeaponBuyAdd1 = Add<UILabel>("Add", hud.m_WeaponBuyBullet1);
        hud.m_WeaponBuyBullet2 = Mark("BuyBullet2", h, false);
        hud.m_WeaponBuyCost2 = Add<UILabel>("Cost", hud.m_WeaponBuyBullet2);
        hud.m_WeaponBuyAdd2 = Add<UILabel>("Add", hud.m_WeaponBuyBullet2);
        hud.m_Legendary = Gos("Legendary", h, 6, false);
        // Four damage labels start hidden, each with a disabled TweenPosition.
        hud.m_EnemyDamages = Many<UILabel>("EnemyDamage", h, 4, false);
        foreach (UILabel damage in hud.m_EnemyDamages)
        {
            TweenPosition tween = damage.gameObject.AddComponent<TweenPosition>();
            tween.enabled = false;
            GameObject label = damage.gameObject;
            // Each closure captures its own label, so a finished tween reports the label it moved.
            tween.onFinished = () => hud.EnemyDamageEffectFinish(label);
        }
        // The HUD's other widget fields are placed under the HUD object.
        Wire(hud, h);
        return hud;
    }

    static GameObject WinPanel(GameObject panel)
    {
        WinPanelController win = panel.AddComponent<WinPanelController>();
        // Three challenge stars, a Drops grid with one drop template, and eight reward icons with
        // eight counts.
        win.m_Stars = Gos("ChallengeStar", panel, 3);
        win.m_WinGrid = Add<UIGrid>("Drops", panel);
        win.m_Render = Wire(Add<BagItemRender>("Drop", win.m_WinGrid.gameObject)).gameObject;
        win.m_RewardIcon = Many<UISprite>("RewardIcon", panel, 8);
        win.m_RewardNum = Many<UILabel>("RewardNum", panel, 8);
        Wire(win);
        return panel;
    }

    /// <summary>Each monster's prefab_name, "Enemy_info" and "item/&lt;prefab&gt;" for each item.</summary>
    static void Prefabs()
    {
        foreach (MonsterVo vo in Managers.Data.monsters.Values)
            Host.RegisterPrefab(vo.prefab_name, Host.Prefab(() => Monster(vo.prefab_name)));
        Host.RegisterPrefab("Enemy_info", Host.Prefab(() =>
        {
            GameObject info = new GameObject("Enemy_info");
            Add<UILabel>("Distance", info);
            // The info prefab holds two labels: Distance and HP.
            Add<UILabel>("HP", info);
            return info;
        }));
        foreach (ItemProVo item in Managers.Data.m_ItemPros.Values)
            Host.RegisterPrefab("item/" + item.prefab, Host.Prefab(() =>
            {
                // Fragments wait for the player to stay a second, the rest go at once.
                ItemPickup pickup = new GameObject(item.prefab).AddComponent<ItemPickup>();
                // With delay 0, ItemPickup hands the item over on the first frame the player is
                // within its radius (2 by default).
                pickup.delay = item.prefab == "fragment" ? 1f : 0f;
                return pickup.gameObject;
            }));
    }

    static GameObject Monster(string name)
    {
        GameObject go = new GameObject(name);
        // The same layer number as the explosive mask.
        go.layer = EnemyLayer;
        go.AddComponent<Collider>();
        EnemyController enemy = go.AddComponent<EnemyController>();
        enemy.render = go.AddComponent<Renderer>();
        // Set on the component at build time.
        enemy.render.isVisible = true;
        enemy.headPos = Go("Head", go).transform;
        // The head point sits 1.8 above the monster's origin.
        enemy.headPos.localPosition = new Vector3(0, 1.8f, 0);
        // Three body stages: whole above 60% health, hurt above 30%, torn below.
        enemy.m_HideBody = new List<HideBody>();
        enemy.m_WholeHideBody = new List<GameObject>();
        // Thresholds go 0.6, 0.3, 0 for the stages Whole, Hurt, Torn. Only Body_Whole starts
        // active, and every blood mark starts hidden.
        float[] blood = { 0.6f, 0.3f, 0f };
        string[] stages = { "Whole", "Hurt", "Torn" };
        for (int i = 0; i < stages.Length; i++)
        {
            HideBody stage = new HideBody();
            stage.blood = blood[i];
            stage.bodyPart = new List<GameObject> { Mark("Body_" + stages[i], go, i == 0) };
            stage.effectPart = new List<GameObject> { Mark("Blood_" + stages[i], go, false) };
            enemy.m_HideBody.Add(stage);
            // m_WholeHideBody collects each stage's body mark in stage order.
            enemy.m_WholeHideBody.Add(stage.bodyPart[0]);
        }
        go.AddComponent<HealthScript>();
        GunScript gun = go.AddComponent<GunScript>();
        gun.bulletObject = Host.Prefab(() => new GameObject(name + "_Bullet"));
        // BulletScript is added to the object that Host.Prefab returns, not inside the factory.
        gun.bulletObject.AddComponent<BulletScript>();
        return go;
    }
}
