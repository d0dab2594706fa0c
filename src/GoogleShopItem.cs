/*
 * A shop button that shows a pack's reward and price from the shop table. On Buy it plays a video
 * ad, chosen by item id. Repeat clicks are ignored for one second after each accepted click.
 */
using UnityEngine;
using System.Collections;

public class GoogleShopItem : MonoBehaviour
{
    public int m_ItemId;

    public UILabel m_GoldNum;
    public UILabel m_SilverNum;
    public UILabel m_NeedMoney;

    bool clicking = false;

    GoogleShopVo gsv;
    public void Start()
    {
        gsv = Managers.Data.GetGoogleVoByID(m_ItemId);
        // Reward ids are strings, so the gold id is compared as text. Any other id fills the
        // silver label instead.
        if (gsv.rewardId == PlayerManager.goldId.ToString())
            m_GoldNum.text = gsv.rewardNum;
        else
            m_SilverNum.text = gsv.rewardNum;
        m_NeedMoney.text = gsv.needMoney.ToString();
    }

    public void Buy()
    {
        if (clicking)
            return;
        
        clicking = true;
        StartCoroutine(ResetButtonClick());

        if (m_ItemId == 1)
        {
            ADManager.self.ShowChartboostGoldVideo();
        }
        else
        {
            ADManager.self.ShowGoldVideo();
        }
    }
    IEnumerator ResetButtonClick()
    {
        yield return new WaitForSeconds(1f);
        clicking = false;
    }
}
