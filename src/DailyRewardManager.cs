/*
 * Shows one reward slot per weekday index and grants today's reward once per date. Slot i matches
 * DayOfWeek i, with Sunday as 0. An earlier slot counts as claimed when a stored date lies exactly
 * that many days back. The stored date list is then rewritten to those matches plus today and
 * saved.
 */
using System.Collections.Generic;
using UnityEngine;
public class DailyRewardManager : MonoBehaviour {

    public OneDayReward[] m_Rewards;

    public void Start()
    {

        List<string> getRewardDays = new List<string>();

        // Today at midnight. Its ToString text is the key stored in m_GetRewardDays, so later
        // Contains checks match only that same text.
        System.DateTime now = System.DateTime.Today;

        for (int i = 0 ; i < m_Rewards.Length ; i++)
        {
            DayReward dayRewardInfo = new DayReward();

            dayRewardInfo.id = Managers.Data.dailysRewards[i].itemId;

            //获得对应奖励的Icon
            ItemProVo proVo = Managers.Data.GetProItem(dayRewardInfo.id);
            // A missing item ends Start here: later slots are not set up and today's date is not
            // recorded.
            if (proVo == null)
            {
                Debug.LogError(dayRewardInfo.id + " item not find");
                return;
            }
            dayRewardInfo.name = proVo.name;
            dayRewardInfo.iconName = proVo.icon;

            dayRewardInfo.value = Managers.Data.dailysRewards[i].itemNum;

            //当前这一天应该拿的东西
            //领取后改变isSelected状态
            if ((int)now.DayOfWeek == i)
            {
                // Today's slot grants its item only while today's key is not stored yet, so
                // reopening on the same day grants nothing more.
                if (!Managers.Player.m_GetRewardDays.Contains(now.ToString()))
                {
                    Managers.Player.AddItem(dayRewardInfo.id, dayRewardInfo.value);
                }

                dayRewardInfo.isSeleted = true;
            }

            // Example: on Wednesday (3), slot 1 counts as claimed when a stored date is exactly 2
            // days back. Dates before this Sunday never match.
            if (i < (int)now.DayOfWeek)
            {
                for (int j = 0; j < Managers.Player.m_GetRewardDays.Count; j++)
                {
                    System.DateTime dat = System.DateTime.Parse(Managers.Player.m_GetRewardDays[j]);

                    int days = (now - dat).Days;

                    if (days == (int)now.DayOfWeek - i)
                    {
                        getRewardDays.Add(Managers.Player.m_GetRewardDays[j]);
                        dayRewardInfo.hasGot = true;
                    }
                }
            }

            m_Rewards[i].Init(dayRewardInfo);
        }

        // Replaces the stored list with only the dates matched for this week, so older dates drop
        // out.
        Managers.Player.m_GetRewardDays = getRewardDays;

        // Today's key is added after the rewrite, because today's slot never adds anything to
        // getRewardDays.
        if (!Managers.Player.m_GetRewardDays.Contains(now.ToString()))
        {
            Managers.Player.m_GetRewardDays.Add(now.ToString());
            Managers.Player.SaveGameState();
        }

    }
}
