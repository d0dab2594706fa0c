/*
 * Runs the victory screen. On enable it hides the three buttons and shows them after one second,
 * once an interstitial ad has been requested. Init fills the drop grid, shows health, headshots
 * and battle time, and scores three star challenges against the level's FirstPrizeVo. It then
 * grants drops, star and normal rewards and experience, records the run with ChallengeLevel and
 * passes eight reward slots to the list Init for display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinPanelController : MonoBehaviour
{
    public GameObject[] m_Stars;
    public UILabel m_BattleTime;
    public UILabel m_LastHealth;
    public UILabel m_HeadShot;

    public GameObject m_Render;
    public GameObject m_NextLevelBtn;
    public GameObject m_BackBtn;
    public GameObject m_RestartBtn;
    public UIGrid m_WinGrid;

    public float m_ShowLevelUpTime = 2f;

    public UISprite[] m_RewardIcon;
    public UILabel[] m_RewardNum;

    public void OnEnable()
    {
        // Stopping old coroutines first means re-enabling the panel restarts the one-second delay
        // instead of running a second timer.
        this.StopAllCoroutines();
        m_NextLevelBtn.SetActive(false);
        m_BackBtn.SetActive(false);
        m_RestartBtn.SetActive(false);
        StartCoroutine(ShowBtn());
    }

    IEnumerator ShowBtn()
    {
        yield return new WaitForSeconds(1.0f);
        ADManager.self.ShowInterstitial();
        m_NextLevelBtn.SetActive(true);
        m_BackBtn.SetActive(true);
        m_RestartBtn.SetActive(true);
    }

    public void Init(Dictionary<int, int> dropItems, float battleTime, float lastHealth, int headShot, int exp)
    {
        List<Transform> childs = m_WinGrid.GetChildList();
        // Keeps the first grid child. DestroyImmediate removes the rest in this frame, so
        // Reposition below lays out only this run's items.
        for (int i = 1; i < childs.Count; i++)
        {
            DestroyImmediate(childs[i].gameObject);
        }
        int index = 0;
        foreach (KeyValuePair<int, int> pair in dropItems)
        {
            BagItemRender render;
            // The first drop reuses m_Render; each later one is a copy of it added under the grid.
            if (index == 0)
            {
                render = m_Render.GetComponent<BagItemRender>();
            }
            else
            {
                GameObject newRender = NGUITools.AddChild(m_WinGrid.gameObject, m_Render);
                render = newRender.GetComponent<BagItemRender>();
            }
            render.Init(pair.Key, pair.Value);
            index++;
        }
        m_WinGrid.Reposition();
        // Health is rounded up, so 0.451 shows as 46%.
        int hp = Mathf.CeilToInt(lastHealth * 100.0f);
        m_LastHealth.text = hp + "%";
        m_HeadShot.text = headShot.ToString();
        PlayerLevelVo levelInfo = Managers.Player.GetPlayerCurrLevel();
        int _battleTime = (int)battleTime;
        // No zero padding: 3725 seconds gives hour 1, minutes 2, seconds 5 and the text 1:2:5.
        // Under an hour, the hour part is left out.
        int seconds = _battleTime % 60;
        int minutes = _battleTime / 60 % 60;
        int hour = _battleTime / (60 * 60);
        string text = string.Empty;
        if (hour > 0)
        {
            text += hour + ":";
        }
        text += minutes + ":";
        text += seconds;

        m_BattleTime.text = text;

        LevelVo levelData = Managers.Mission.currLevel;
        FirstPrizeVo prizeData = Managers.Data.GetFirstPrizeById(levelData.group, levelData.mission_id);
        int[] challengeResult = new int[3] { 0, 0, 0 };
        // A star is earned for time at or under useTime, for health percent at least lastHealth
        // and for headshots at least hitHead; challengeResult holds 1 for each earned star.
        if (_battleTime <= prizeData.useTime)
        {
            m_Stars[0].SetActive(true);
            challengeResult[0] = 1;
        }
        else
        {
            m_Stars[0].SetActive(false);
        }
        if (hp >= prizeData.lastHealth)
        {
            m_Stars[1].SetActive(true);
            challengeResult[1] = 1;
        }
        else
        {
            m_Stars[1].SetActive(false);
        }
        if (headShot >= prizeData.hitHead)
        {
            m_Stars[2].SetActive(true);
            challengeResult[2] = 1;
        }
        else
        {
            m_Stars[2].SetActive(false);
        }
        Managers.Player.AddPlayerRecord(_battleTime, PlayerRecord.BattleTime);

        foreach (KeyValuePair<int, int> pair in dropItems)
        {
            Managers.Player.AddItem(pair.Key, pair.Value);
        }

        // info is read before ChallengeLevel records this run. A star reward is granted only when
        // the level has no record yet or lastGet shows that star unpaid.
        LevelInfo info = Managers.Player.GetCurrentLevelInfo(levelData.group, levelData.mission_id);
        List<DailyVo> rewards = new List<DailyVo>();
        // Each star fills two slots from the first two comma entries of its id and count strings:
        // ids 101, 102 with nums 5,1 give 101 x5 and 102 x1. A star not earned or already paid
        // leaves its pair as fresh DailyVo objects.
        DailyVo r1 = new DailyVo();
        DailyVo r2 = new DailyVo();
        if (challengeResult[0] == 1)
        {
            if ((info == null) || (info != null && info.lastGet[0] == 0))
            {
                string[] ids = prizeData.oneStar.Split(',');
                string[] nums = prizeData.oneNum.Split(',');

                r1.id = int.Parse(ids[0].Trim());
                r1.itemNum = int.Parse(nums[0].Trim());

                r2.id = int.Parse(ids[1].Trim());
                r2.itemNum = int.Parse(nums[1].Trim());
            }
        }

        // Slots always go one-star, two-star, three-star, then normal, eight in all, matching the
        // indexes of m_RewardIcon and m_RewardNum.
        rewards.Add(r1);
        rewards.Add(r2);
        DailyVo r3 = new DailyVo();
        DailyVo r4 = new DailyVo();
        if (challengeResult[1] == 1)
        {
            if ((info == null) || (info != null && info.lastGet[1] == 0))
            {
                string[] ids = prizeData.twoStar.Split(',');
                string[] nums = prizeData.twoNum.Split(',');

                r3.id = int.Parse(ids[0].Trim());
                r3.itemNum = int.Parse(nums[0].Trim());

                r4.id = int.Parse(ids[1].Trim());
                r4.itemNum = int.Parse(nums[1].Trim());
            }
        }
        rewards.Add(r3);
        rewards.Add(r4);
        DailyVo r5 = new DailyVo();
        DailyVo r6 = new DailyVo();
        if (challengeResult[2] == 1)
        {
            if ((info == null) || (info != null && info.lastGet[2] == 0))
            {
                string[] ids = prizeData.threeStar.Split(',');
                string[] nums = prizeData.threeNum.Split(',');

                r5.id = int.Parse(ids[0].Trim());
                r5.itemNum = int.Parse(nums[0].Trim());

                r6.id = int.Parse(ids[1].Trim());
                r6.itemNum = int.Parse(nums[1].Trim());
            }
        }
        rewards.Add(r5);
        rewards.Add(r6);

        NomalPrizeVO normalVo = Managers.Data.GetNormalPrizeById(levelData.group, levelData.mission_id);
        DailyVo r7 = new DailyVo();
        DailyVo r8 = new DailyVo();
        // The normal reward comes on every win, read the same way from the first two comma
        // entries.
        string[] ids2 = normalVo.rewardId.Split(',');
        string[] nums2 = normalVo.rewardNum.Split(',');
        r7.id = int.Parse(ids2[0].Trim());
        r7.itemNum = int.Parse(nums2[0].Trim());
        r8.id = int.Parse(ids2[1].Trim());
        r8.itemNum = int.Parse(nums2[1].Trim());
        rewards.Add(r7);
        rewards.Add(r8);

        Managers.Player.AddPlayerExp(exp);
        Managers.Player.ChallengeLevel(Managers.Mission.currLevel, challengeResult);
        foreach (DailyVo rv in rewards)
        {
            // Only ids other than 0 are granted; the display Init hides the same slots.
            if (rv.id != 0)
                Managers.Player.AddItem(rv.id, rv.itemNum);
        }
        Init(rewards);
    }

    /// <summary>
    /// Shows reward i in icon and label i and hides both when its id is 0. Both arrays must be at
    /// least as long as the list.
    /// </summary>
    public void Init(List<DailyVo> rewards)
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            if (rewards[i].id == 0)
            {
                m_RewardIcon[i].gameObject.SetActive(false);
                m_RewardNum[i].gameObject.SetActive(false);
            }
            else
            {
                m_RewardIcon[i].gameObject.SetActive(true);
                m_RewardNum[i].gameObject.SetActive(true);
                ItemProVo data = Managers.Data.GetProItem(rewards[i].id);
                m_RewardIcon[i].spriteName = data.icon;
                m_RewardNum[i].text = rewards[i].itemNum.ToString();
            }
        }
    }
}
