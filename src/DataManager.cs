/*
 * Parses a set of XML text assets into in-memory tables and answers lookups against them. Startup
 * runs each loader in turn and sets status to Started only after all have returned. Each loader
 * replaces its collection with a new one, loads the asset's text, and reads every child element of
 * the root, taking each field by its child position rather than by element name. Several loaders
 * group rows into lists under a key (a group string, an id or a type), and the level, item shop
 * and achievement lists are then sorted ascending. The Get methods only read these collections, so
 * they belong after Startup; before it, all but GetProItem throw on the null collection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;

public class DataManager : MonoBehaviour, IGameManager
{
    /// <summary>
    /// Set only on the last line of Startup, so if any loader throws, it keeps its initial value.
    /// </summary>
    public ManagerStatus status { get; private set; }
    NetworkService _network;

    /// <summary>
    /// Each asset must be assigned before Startup, because its loader reads the asset's text
    /// directly.
    /// </summary>
    public TextAsset missionXML;
    public TextAsset levelXML;
    public TextAsset monsterXML;
    public TextAsset weaponXML;
    public TextAsset dailyXML;
    public TextAsset itemProXML;
    public TextAsset itemShopXML;
    public TextAsset levelFirstPrizeXML;
    public TextAsset levelNormalPrizeXML;
    public TextAsset achievementXML;
    public TextAsset playerLevelXML;
    public TextAsset googleShopXML;

    /// <summary>
    /// Keyed by the level's group string; after loading, each list is ordered by mission_id
    /// ascending.
    /// </summary>
    public Dictionary<string, List<LevelVo>> levelsDic;
    /// <summary>
    /// Keyed by achievement type; each list is ordered by id ascending after loading.
    /// </summary>
    public Dictionary<int, List<AchievementVo>> achieveDic;

    /// <summary>
    /// Keyed by the trimmed monster id; if two rows share an id, the later row replaces the earlier
    /// one.
    /// </summary>
    public Dictionary<string, MonsterVo> monsters;

    /// <summary>
    /// Keyed by weapon id; each list holds one entry per row with that id, and GetWeaponVoById
    /// picks one of them by level.
    /// </summary>
    public Dictionary<int, List<WeaponBaseVo>> weaponDic;

    public List<DailyVo> dailysRewards;

    /// <summary>
    /// Keyed by item id; a repeated id makes Dictionary.Add throw while loading.
    /// </summary>
    public Dictionary<int, ItemProVo> m_ItemPros;

    /// <summary>
    /// Keyed by item id; each list is ordered by num ascending after loading.
    /// </summary>
    public Dictionary<int, List<ItemShopVo>> m_ItemShops;

    public vp_UnitBankType[] weaponTypes;
    public vp_UnitType[] bulletTypes;

    //存放普通场景关卡首通奖励
    public Dictionary<string, List<FirstPrizeVo>> m_FirstPrize;
    //存放普通场景关卡非首通奖励
    public Dictionary<string, List<NomalPrizeVO>> m_NormalPrize;
    //存放玩家等级
    public List<PlayerLevelVo> m_PlayerLevel;
    //存放谷歌充值选项
    public List<GoogleShopVo> m_GoogleShop;
    //存放排行榜任务
    public List<MissionVo> missions;

    /// <summary>
    /// The loaders are independent: each reads only its own asset and fills only its own
    /// collection. An exception in one of them stops every loader after it and leaves status unset.
    /// </summary>
    public void Startup(NetworkService service)
    {
        Debug.Log("Data manager starting...");

        _network = service;
        //初始化场景对象

        loadLevelXML();
        loadMonsterXML();
        loadWeaponXML();

        loadItemProXML();
        loadItemShopXML();
        loadDailyRewardXML();
        loadFirstPrize();
        loadNormalPrize();
        loadAchievementXML();
        loadPlayerLevel();
        loadGoogleShop();
        loadMissionXML();
        status = ManagerStatus.Started;

    }

    //赋值武器数据
    private void loadWeaponXML()
    {
        // Child 0 of each row is not read; the fields sit at positions 1 to 15, so each row needs
        // at least 16 child nodes. XML comments inside a row count as child nodes and would shift
        // these positions.
        weaponDic = new Dictionary<int, List<WeaponBaseVo>>();
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(weaponXML.text);
        XmlNode root = xml.DocumentElement;
        for (int i = 0; i < root.ChildNodes.Count; i++)
        {
            var node = root.ChildNodes[i];
            WeaponBaseVo vo = new WeaponBaseVo();
            vo.id = Convert.ToInt32(node.ChildNodes[1].InnerText);
            vo.name = node.ChildNodes[2].InnerText;
            vo.level = Convert.ToInt32(node.ChildNodes[3].InnerText);
            vo.un_lockgold = Convert.ToInt32(node.ChildNodes[4].InnerText);
            vo.un_locksilver = Convert.ToInt32(node.ChildNodes[5].InnerText);
            vo.up_goldprice = Convert.ToInt32(node.ChildNodes[6].InnerText);
            vo.up_silverprice = Convert.ToInt32(node.ChildNodes[7].InnerText);
            vo.power = Convert.ToInt32(node.ChildNodes[8].InnerText);
            vo.frate = Convert.ToDouble(node.ChildNodes[9].InnerText);
            vo.mag = Convert.ToInt32(node.ChildNodes[10].InnerText);
            vo.clips = Convert.ToInt32(node.ChildNodes[11].InnerText);
            vo.pic = node.ChildNodes[12].InnerText;
            vo.bullet_price = Convert.ToInt32(node.ChildNodes[13].InnerText);
            vo.add_bullet = Convert.ToInt32(node.ChildNodes[14].InnerText);
            vo.sword = Convert.ToInt32(node.ChildNodes[15].InnerText);
            // Rows sharing an id collect in one list in file order. For example, rows for id 3 at
            // levels 1, 2 and 3 give weaponDic[3] three entries.
            if (weaponDic.ContainsKey(vo.id))
            {
                weaponDic[vo.id].Add(vo);
            }
            else
            {
                List<WeaponBaseVo> tmp = new List<WeaponBaseVo>();
                tmp.Add(vo);
                weaponDic.Add(vo.id, tmp);
            }
        }
    }

    /// <summary>
    /// 读取并存储普通场景关卡首通奖励
    /// </summary>
    private void loadFirstPrize()
    {
        // Rows are grouped by their group string. The star and count fields are kept as raw
        // strings, while the index, mission, time, health and head-hit columns must be integer
        // text.
        m_FirstPrize = new Dictionary<string, List<FirstPrizeVo>>();
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(levelFirstPrizeXML.text);
        XmlNode root = xml.DocumentElement;
        for (int i = 0, count = root.ChildNodes.Count; i < count; i++)
        {
            XmlNode node = root.ChildNodes[i];
            FirstPrizeVo vo = new FirstPrizeVo();
            vo.index = Convert.ToInt32(node.ChildNodes[0].InnerText);
            vo.group = node.ChildNodes[1].InnerText;
            vo.mission_id = Convert.ToInt32(node.ChildNodes[2].InnerText);
            vo.oneStar = node.ChildNodes[3].InnerText;
            vo.oneNum = node.ChildNodes[4].InnerText;
            vo.twoStar = node.ChildNodes[5].InnerText;
            vo.twoNum = node.ChildNodes[6].InnerText;
            vo.threeStar = node.ChildNodes[7].InnerText;
            vo.threeNum = node.ChildNodes[8].InnerText;
            vo.useTime = Convert.ToInt32(node.ChildNodes[9].InnerText);
            vo.lastHealth = Convert.ToInt32(node.ChildNodes[10].InnerText);
            vo.hitHead = Convert.ToInt32(node.ChildNodes[11].InnerText);
            if (m_FirstPrize.ContainsKey(vo.group))
            {
                m_FirstPrize[vo.group].Add(vo);
            }
            else
            {
                List<FirstPrizeVo> tmp = new List<FirstPrizeVo>();
                tmp.Add(vo);
                m_FirstPrize.Add(vo.group, tmp);
            }
        }
    }

    /// <summary>
    /// 载入玩家等级数据
    /// </summary>
    public void loadPlayerLevel()
    {
        // Rows are kept in file order with no sorting. Calling this again discards the old list
        // and reads the asset afresh.
        m_PlayerLevel = new List<PlayerLevelVo>();
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(playerLevelXML.text);
        XmlNode root = xml.DocumentElement;
        for (int i = 0, count = root.ChildNodes.Count; i < count; i++)
        {
            XmlNode node = root.ChildNodes[i];
            PlayerLevelVo vo = new PlayerLevelVo();
            vo.index = Convert.ToInt32(node.ChildNodes[0].InnerText);
            vo.level = Convert.ToInt32(node.ChildNodes[1].InnerText);
            vo.needExp = Convert.ToInt32(node.ChildNodes[2].InnerText);
            vo.currHP = Convert.ToInt32(node.ChildNodes[3].InnerText);
            vo.honor_icon = node.ChildNodes[4].InnerText;
            m_PlayerLevel.Add(vo);
        }
    }

    /// <summary>
    /// 根据ID获取对应的普通场景页面奖励
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public FirstPrizeVo GetFirstPrizeById(string group, int id)
    {
        // Searches only within the given group. Find returns the first entry whose mission_id
        // matches, or null when none does; an unknown group also returns null.
        if (m_FirstPrize.ContainsKey(group))
        {
            return m_FirstPrize[group].Find(o => o.mission_id == id);
        }
        else
            return null;
    }

    /// <summary>
    /// 读取并存储普通场景关卡非首通奖励
    /// </summary>
    private void loadNormalPrize()
    {
        // The first three columns follow the same layout as the first-prize table; the reward id,
        // count and ratio stay as raw strings.
        m_NormalPrize = new Dictionary<string, List<NomalPrizeVO>>();
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(levelNormalPrizeXML.text);
        XmlNode root = xml.DocumentElement;
        for (int i = 0, count = root.ChildNodes.Count; i < count; i++)
        {
            XmlNode node = root.ChildNodes[i];
            NomalPrizeVO vo = new NomalPrizeVO();
            vo.index = Convert.ToInt32(node.ChildNodes[0].InnerText);
            vo.group = node.ChildNodes[1].InnerText;
            vo.mission_id = Convert.ToInt32(node.ChildNodes[2].InnerText);
            vo.rewardId = node.ChildNodes[3].InnerText;
            vo.rewardNum = node.ChildNodes[4].InnerText;
            vo.rewardRatio = node.ChildNodes[5].InnerText;
            if (m_NormalPrize.ContainsKey(vo.group))
            {
                m_NormalPrize[vo.group].Add(vo);
            }
            else
            {
                List<NomalPrizeVO> tmp = new List<NomalPrizeVO>();
                tmp.Add(vo);
                m_NormalPrize.Add(vo.group, tmp);
            }
        }
    }

    /// <summary>
    /// 根据ID返回谷歌充值信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GoogleShopVo GetGoogleVoByID(int id)
    {
        // Returns the first entry with a matching itemid, or null if there is none.
        return m_GoogleShop.Find(o => o.itemid == id);
    }

    /// <summary>
    /// 读取并存储谷歌充值数据
    /// </summary>
    private void loadGoogleShop()
    {
        m_GoogleShop = new List<GoogleShopVo>();
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(googleShopXML.text);
        XmlNode root = xml.DocumentElement;
        for (int i = 0, count = root.ChildNodes.Count; i < count; i++)
        {
            XmlNode node = root.ChildNodes[i];
            GoogleShopVo vo = new GoogleShopVo();
            vo.index = Convert.ToInt32(node.ChildNodes[0].InnerText);
            vo.itemid = Convert.ToInt32(node.ChildNodes[1].InnerText);
            vo.itemName = node.ChildNodes[2].InnerText;
            vo.itemName_key = node.ChildNodes[3].InnerText;
            vo.needMoney = Convert.ToInt32(node.ChildNodes[4].InnerText);
            vo.rewardId = node.ChildNodes[5].InnerText;
            vo.rewardNum = node.ChildNodes[6].InnerText;
            m_GoogleShop.Add(vo);
        }
    }


    /// <summary>
    /// 读取并存储任务数据
    /// </summary>
    private void loadMissionXML()
    {
        // Convert.ToUInt32 throws OverflowException on negative text in the id or unlock-money
        // columns.
        missions = new List<MissionVo>();
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(missionXML.text);
        XmlNode root = xml.DocumentElement;
        for (int i = 0, count = root.ChildNodes.Count; i < count; i++)
        {
            XmlNode node = root.ChildNodes[i];
            MissionVo vo = new MissionVo();
            vo.id = Convert.ToUInt32(node.ChildNodes[0].InnerText);
            vo.name = node.ChildNodes[1].InnerText;
            vo.scene_name = node.ChildNodes[2].InnerText;
            vo.pic = node.ChildNodes[3].InnerText;
            vo.unlock_money = Convert.ToUInt32(node.ChildNodes[4].InnerText);
            missions.Add(vo);
        }
    }

    /// <summary>
    /// 根据ID获取对应的普通场景页面奖励
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public NomalPrizeVO GetNormalPrizeById(string group, int id)
    {
        // Same lookup as GetFirstPrizeById, run against the non-first-clear table.
        if (m_NormalPrize.ContainsKey(group))
        {
            return m_NormalPrize[group].Find(o => o.mission_id == id);
        }
        else
            return null;
    }

    /// <summary>
    /// 读取并存储道具数据
    /// </summary>
    private void loadItemProXML()
    {
        // Each id maps to exactly one entry, unlike the grouped tables.
        m_ItemPros = new Dictionary<int, ItemProVo>();
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(itemProXML.text);
        XmlNode root = xml.DocumentElement;
        for (int i = 0, count = root.ChildNodes.Count; i < count; i++)
        {
            XmlNode node = root.ChildNodes[i];
            ItemProVo vo = new ItemProVo();
            vo.id = Convert.ToInt32(node.ChildNodes[0].InnerText);
            vo.name = node.ChildNodes[1].InnerText;
            vo.name_key = node.ChildNodes[2].InnerText;
            vo.intro = node.ChildNodes[3].InnerText;
            vo.intro_key = node.ChildNodes[4].InnerText;
            vo.icon = node.ChildNodes[5].InnerText;
            vo.prefab = node.ChildNodes[6].InnerText;
            m_ItemPros.Add(vo.id, vo);
        }
    }

    /// <summary>
    /// 查找道具
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public ItemProVo GetProItem(int id)
    {
        // Null comes back only while the table is unloaded. Once it is loaded, an id that is not
        // present makes the indexer throw KeyNotFoundException rather than return null.
        if (m_ItemPros == null)
        {
            return null;
        }
        return m_ItemPros[id];
    }

    /// <summary>
    /// 读取并存储道具商城数据
    /// </summary>
    private void loadItemShopXML()
    {
        m_ItemShops = new Dictionary<int, List<ItemShopVo>>();
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(itemShopXML.text);
        XmlNode root = xml.DocumentElement;
        // As in the weapon table, child 0 is not read and the item id comes from position 1.
        int count = root.ChildNodes.Count;
        // Records each distinct item id in first-seen order. This makes its count equal to
        // m_ItemShops.Count, so the sort loop below can reach every list by position.
        List<int> itemIDList = new List<int>();
        for (int i = 0; i < count; i++)
        {
            XmlNode node = root.ChildNodes[i];
            ItemShopVo vo = new ItemShopVo();
            vo.id = Convert.ToInt32(node.ChildNodes[1].InnerText);
            vo.num = Convert.ToInt32(node.ChildNodes[2].InnerText);
            vo.costId = Convert.ToInt32(node.ChildNodes[3].InnerText);
            vo.costNum = Convert.ToInt32(node.ChildNodes[4].InnerText);
            if (m_ItemShops.ContainsKey(vo.id))
            {
                m_ItemShops[vo.id].Add(vo);
            }
            else
            {
                List<ItemShopVo> tmp = new List<ItemShopVo>();
                tmp.Add(vo);
                m_ItemShops.Add(vo.id, tmp);
            }
            if (!itemIDList.Contains(vo.id))
                itemIDList.Add(vo.id);
        }
        //为了每一项数据按照倍数升序，进行一次排序
        for (int i = 0; i < m_ItemShops.Count; i++)
        {
            // Orders by num ascending. For example, nums 10, 1, 5 become 1, 5, 10. List.Sort is
            // not stable, so rows with equal num may end up in any order.
            m_ItemShops[itemIDList[i]].Sort((x, y) =>
            {
                if (x.num > y.num)
                {
                    return 1;
                }
                else if (x.num < y.num)
                {
                    return -1;
                }
                else
                    return 0;
            });
        }
    }

    /// <summary>
    /// 读取并存储每日奖励数据
    /// </summary>
    private void loadDailyRewardXML()
    {
        // Rows are stored in file order, and every column must be integer text.
        dailysRewards = new List<DailyVo>();
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(dailyXML.text);
        XmlNode root = xml.DocumentElement;
        for (int i = 0, count = root.ChildNodes.Count; i < count; i++)
        {
            XmlNode node = root.ChildNodes[i];
            DailyVo vo = new DailyVo();
            vo.id = Convert.ToInt32(node.ChildNodes[0].InnerText);
            vo.itemId = Convert.ToInt32(node.ChildNodes[1].InnerText);
            vo.itemNum = Convert.ToInt32(node.ChildNodes[2].InnerText);
            dailysRewards.Add(vo);
        }
    }

    /// <summary>
    /// 读取并存储怪物数据
    /// </summary>
    private void loadMonsterXML()
    {
        // Ids are trimmed here, as are the monster and boss ids in the level table, so the two
        // tables match even with stray spaces.
        monsters = new Dictionary<string, MonsterVo>();
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(monsterXML.text);
        XmlNode root = xml.DocumentElement;
        for (int i = 0, count = root.ChildNodes.Count; i < count; i++)
        {
            XmlNode node = root.ChildNodes[i];
            MonsterVo vo = new MonsterVo();
            vo.id = node.ChildNodes[0].InnerText.Trim();
            vo.hp = Convert.ToUInt32(node.ChildNodes[1].InnerText);
            // float.Parse also uses the current culture for the decimal separator.
            vo.attack = float.Parse(node.ChildNodes[2].InnerText);
            vo.headshot_add_coin = Convert.ToInt32(node.ChildNodes[3].InnerText);
            vo.prefab_name = node.ChildNodes[4].InnerText;
            vo.show_dis = Convert.ToInt32(node.ChildNodes[5].InnerText);
            vo.show_name = Convert.ToInt32(node.ChildNodes[6].InnerText);
            vo.name = node.ChildNodes[7].InnerText;
            // The column is a comma-separated list; for example, "3,7" gives drop items [3, 7].
            // Empty text splits into one empty string, which Convert.ToInt32 rejects, so every
            // monster needs at least one drop item.
            string[] arr = node.ChildNodes[8].InnerText.Split(',');
            vo.dropItems = new int[arr.Length];
            for (int j = 0; j < arr.Length; j++)
            {
                vo.dropItems[j] = Convert.ToInt32(arr[j]);
            }
            // The counts array takes the length of the item list. Column 9 must therefore have no
            // more entries than column 8, and if it has fewer, the remaining counts stay 0.
            vo.dropItemNums = new int[arr.Length];
            string[] arr2 = node.ChildNodes[9].InnerText.Split(',');
            for (int j = 0; j < arr2.Length; j++)
            {
                vo.dropItemNums[j] = Convert.ToInt32(arr2[j]);
            }
            vo.dropRatio = Convert.ToInt32(node.ChildNodes[10].InnerText);
            vo.addExp = Convert.ToInt32(node.ChildNodes[11].InnerText);
            // Indexer assignment means a repeated id overwrites the earlier entry instead of
            // throwing.
            monsters[vo.id] = vo;
        }

    }

    /// <summary>
    /// 读取并存储场景数据
    /// </summary>
    private void loadLevelXML()
    {
        // Levels are grouped by group string and then sorted by mission_id, and GetNextLevel
        // depends on that order.
        levelsDic = new Dictionary<string, List<LevelVo>>();
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(levelXML.text);
        XmlNode root = xml.DocumentElement;
        int count = root.ChildNodes.Count;
        List<string> groupTitle = new List<string>();
        for (int i = 0; i < count; i++)
        {
            XmlNode node = root.ChildNodes[i];
            LevelVo vo = new LevelVo();
            vo.index = Convert.ToInt32(node.ChildNodes[0].InnerText);
            vo.group = node.ChildNodes[1].InnerText;
            vo.group_name = node.ChildNodes[2].InnerText;
            vo.group_name_key = node.ChildNodes[3].InnerText;
            vo.mission_id = Convert.ToInt32(node.ChildNodes[4].InnerText);
            vo.mission_name = node.ChildNodes[5].InnerText;
            vo.mission_name_key = node.ChildNodes[6].InnerText;
            vo.mission_intro = node.ChildNodes[7].InnerText;
            vo.mission_intro_key = node.ChildNodes[8].InnerText;
            vo.need_star = Convert.ToInt32(node.ChildNodes[9].InnerText);
            vo.bottom_pic_name = node.ChildNodes[10].InnerText;
            vo.right_pic_name = node.ChildNodes[11].InnerText;
            vo.mission_scene = node.ChildNodes[12].InnerText;
            vo.scene_monster_num = Convert.ToInt32(node.ChildNodes[13].InnerText);
            vo.need_kill_num = Convert.ToInt32(node.ChildNodes[14].InnerText);
            vo.monster_id = new List<string>();
            // Each id is trimmed, so "a, b" gives ["a", "b"].
            string[] arr = node.ChildNodes[15].InnerText.Split(',');
            foreach (var each in arr)
            {
                vo.monster_id.Add(each.Trim());
            }
            vo.boss_id = node.ChildNodes[16].InnerText.Trim();

            if (levelsDic.ContainsKey(vo.group))
            {
                levelsDic[vo.group].Add(vo);
            }
            else
            {
                List<LevelVo> tmp = new List<LevelVo>();
                tmp.Add(vo);
                levelsDic.Add(vo.group, tmp);
            }
            // Keeps each distinct group once, in first-seen order, so that every list in levelsDic
            // is sorted below.
            if (!groupTitle.Contains(vo.group))
                groupTitle.Add(vo.group);
        }
        for (int i = 0; i < groupTitle.Count; i++)
        {
            // Orders by mission_id ascending. For example, 3, 1, 2 becomes 1, 2, 3, so the last
            // entry has the highest mission_id.
            levelsDic[groupTitle[i]].Sort((x, y) =>
            {
                if (x.mission_id > y.mission_id)
                {
                    return 1;
                }
                else if (x.mission_id < y.mission_id)
                {
                    return -1;
                }
                else
                    return 0;
            });
        }

    }

    /// <summary>
    /// 读取成就信息
    /// </summary>
    private void loadAchievementXML()
    {
        // Achievements are grouped by type and then sorted by id.
        achieveDic = new Dictionary<int, List<AchievementVo>>();
        XmlDocument xml = new XmlDocument();
        xml.LoadXml(achievementXML.text);
        XmlNode root = xml.DocumentElement;
        int count = root.ChildNodes.Count;
        List<int> achieveIndex = new List<int>();
        for (int i = 0; i < count; i++)
        {
            XmlNode node = root.ChildNodes[i];
            AchievementVo vo = new AchievementVo();
            vo.index = Convert.ToInt32(node.ChildNodes[0].InnerText);
            vo.type = Convert.ToInt32(node.ChildNodes[1].InnerText);
            vo.name = node.ChildNodes[2].InnerText;
            vo.name_key = node.ChildNodes[3].InnerText;
            vo.achieveName = node.ChildNodes[4].InnerText;
            vo.achieveName_key = node.ChildNodes[5].InnerText;
            vo.id = Convert.ToInt32(node.ChildNodes[6].InnerText);
            vo.exID = node.ChildNodes[7].InnerText;
            vo.needNum = Convert.ToInt32(node.ChildNodes[8].InnerText);
            // The reward ids and reward counts each get an array of their own length here, so the
            // two lists may differ in size.
            string[] arr = node.ChildNodes[9].InnerText.Split(',');
            vo.rewards = new int[arr.Length];
            for (int j = 0; j < arr.Length; j++)
            {
                vo.rewards[j] = Convert.ToInt32(arr[j]);
            }
            string[] arr2 = node.ChildNodes[10].InnerText.Split(',');
            vo.rewardsNum = new int[arr2.Length];
            for (int j = 0; j < arr2.Length; j++)
            {
                vo.rewardsNum[j] = Convert.ToInt32(arr2[j]);
            }

            if (achieveDic.ContainsKey(vo.type))
            {
                achieveDic[vo.type].Add(vo);
            }
            else
            {
                List<AchievementVo> tmp = new List<AchievementVo>();
                tmp.Add(vo);
                achieveDic.Add(vo.type, tmp);
            }
            // Keeps each distinct type once, so every list in achieveDic is sorted below.
            if (!achieveIndex.Contains(vo.type))
                achieveIndex.Add(vo.type);
        }
        for (int i = 0; i < achieveIndex.Count; i++)
        {
            achieveDic[achieveIndex[i]].Sort((x, y) =>
            {
                if (x.id > y.id)
                {
                    return 1;
                }
                else if (x.id < y.id)
                {
                    return -1;
                }
                else
                    return 0;
            });
        }



    }


    /// <summary>
    /// 查询下一个场景的ID
    /// </summary>
    /// <returns></returns>
    public LevelVo GetNextLevel(string key, int missionId)
    {
        // If missionId is below the group's level count, this looks for the level whose mission_id
        // is missionId + 1. Otherwise it returns the group's last level, the one with the highest
        // mission_id. For a group with mission_ids 1 to 5, missionId 2 gives level 3 and missionId
        // 5 gives level 5 itself. The result is null if the group is absent or the ids have a gap.
        if (levelsDic.ContainsKey(key))
        {
            if (missionId < levelsDic[key].Count)
            {
                return levelsDic[key].Find(o => o.mission_id == missionId + 1);
            }
             return levelsDic[key][levelsDic[key].Count - 1];
        }
        else
            return null;
    }

    /// <summary>
    /// 根据ID查找武器数据
    /// </summary>
    /// <param name="id">武器id</param>
    /// <param name="level">武器等级</param>
    /// <returns></returns>
    public WeaponBaseVo GetWeaponVoById(int id, int level = 1)
    {
        // level defaults to 1. The result is null when the id is unknown or no row with that id
        // has the requested level.
        if (weaponDic.ContainsKey(id))
        {
            return weaponDic[id].Find(v => v.level == level);
        }
        else
        {
            return null;
        }
    }
}
