using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One achievement row: the next achievement of its type to claim, or the last one, marked done,
/// once all are claimed. Progress is the kills of the monster exID names, or the record of the
/// type.
/// </summary>
public class AchievementRender : MonoBehaviour
{
    public UILabel m_Name;
    public UILabel m_AchieveName;
    public UILabel m_Progress;
    public UISprite[] m_RewardIcon;
    public UILabel[] m_RewardNum;
    public GameObject m_ClaimBtn;
    public GameObject m_Done;

    int m_Type;
    AchievementVo _vo;

    public void Init(int type)
    {
        m_Type = type;
        List<AchievementVo> list = Managers.Data.achieveDic[type];
        int id = Managers.Player.GetAchievementId(type);
        _vo = list.Find(o => o.id == id);
        bool done = _vo == null;
        if (done)
            _vo = list[list.Count - 1];

        int progress = Managers.Data.monsters.ContainsKey(_vo.exID) ? Managers.Player.GetPlayerRecord(_vo.exID) : Managers.Player.GetPlayerRecord(type);
        m_Name.text = _vo.name;
        m_AchieveName.text = _vo.achieveName;
        m_Progress.text = progress + "/" + _vo.needNum;
        for (int i = 0; i < m_RewardIcon.Length; i++)
        {
            bool show = i < _vo.rewards.Length;
            m_RewardIcon[i].gameObject.SetActive(show);
            m_RewardNum[i].gameObject.SetActive(show);
            if (show)
            {
                m_RewardIcon[i].spriteName = Managers.Data.GetProItem(_vo.rewards[i]).icon;
                m_RewardNum[i].text = _vo.rewardsNum[i].ToString();
            }
        }
        m_Done.SetActive(done);
        m_ClaimBtn.SetActive(!done && progress >= _vo.needNum);
    }

    public void OnClaim()
    {
        if (!m_ClaimBtn.activeSelf)
            return;
        for (int i = 0; i < _vo.rewards.Length; i++)
        {
            Managers.Player.AddItem(_vo.rewards[i], _vo.rewardsNum[i]);
        }
        Managers.Player.ChargeAchievement(m_Type, _vo.id);
        Init(m_Type);
    }
}
