/*
 * Shows one day's reward: its icon, its amount with a plus sign, its name, and marks for today and
 * for already claimed.
 */
using UnityEngine;

public class OneDayReward : MonoBehaviour
{

    public UISprite m_Icon;

    public UILabel m_Value;

    public UILabel m_RewardName;

    //本日奖励图标
    public GameObject m_SelectedObj;

    //标记领取
    public GameObject m_HasGotObj;

    public void Init(DayReward reward)
    {
        m_Icon.spriteName = reward.iconName;

        // A value of 5 shows as +5.
        m_Value.text = "+" + reward.value;

        m_RewardName.text = reward.name;

        m_SelectedObj.SetActive(reward.isSeleted);

        m_HasGotObj.SetActive(reward.hasGot);
    }

}
