/*
 * Shows one reward's icon and name from the item table and its count with a plus sign. id must
 * exist in the item table.
 */
using UnityEngine;

public class RewardDetailRender : MonoBehaviour
{
    public UISprite m_Icon;
    public UILabel m_RewardName;
    public UILabel m_RewardNum;

    public void Init(int id , int num )
    {
        ItemProVo itemVo = Managers.Data.GetProItem(id);

        m_Icon.spriteName = itemVo.icon;
        m_RewardName.text = itemVo.name;
        m_RewardNum.text = "+"+num;
    }
}
