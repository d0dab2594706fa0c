/*
 * Shows one bag item's icon and count, looking the icon up from the item id, and passes the stored
 * id and count to the bag controller when clicked.
 */
using UnityEngine;

public class BagItemRender : MonoBehaviour {

    public UISprite m_Icon;
    public UILabel m_ItemNum;

    public BagUIController m_Controller;

    private int m_ID;
    private int m_Num;

    public void Init(int id, int num)
    {
        m_ID = id;
        m_Num = num;
        ItemProVo proItem = Managers.Data.GetProItem(id);
        m_Icon.spriteName = proItem.icon;
        m_ItemNum.text = num.ToString();
    }

    public void OnItemInfo()
    {
        m_Controller.OnItemInfo(m_ID, m_Num);
    }
}
