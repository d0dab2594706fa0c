/*
 * Displays rewards, one per icon and label pair at the same index. An id of 0 hides the pair; any
 * other id shows the item's icon sprite and count. HideSelf deactivates the whole object.
 */
using System.Collections.Generic;
using UnityEngine;

public class WinRewardController : MonoBehaviour
{
    public UISprite[] m_RewardIcon;
    public UILabel[] m_RewardNum;

    public void Init(List<DailyVo> rewards)
    {
        // Both arrays need at least rewards.Count entries.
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

    public void HideSelf()
    {
        gameObject.SetActive(false);
    }
}
