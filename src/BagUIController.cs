/*
 * Shows the player's bag in one of two tabs, weapon fragments or other items, by filling slot
 * objects from the player's item dictionaries. Start copies each dictionary's keys into an array
 * once, and the slot order follows those arrays until Start runs again. InitUI picks a tab and
 * fills page one with up to 16 entries. NextPage and PrePage switch between the entries from index
 * 16 onward and the first 16. OnItemInfo takes an id and a count and fills the detail panel from
 * the item table.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagUIController : MonoBehaviour
{
    public UISprite m_MaterialSelect;
    public UISprite m_WeaponSelect;

    public GameObject m_InfoPanel;
    public UISprite m_ItemIcon;
    public UILabel m_ItemName;
    public UILabel m_ItemNum;
    public UILabel m_ItemInfo;

    public GameObject[] m_Bags;
    int m_MaxPage = 0;
    int m_CurPage = 0;

    public GameObject m_PrePageBtn;
    public GameObject m_NextPageBtn;


    bool m_IsWeapon = false;
    /// <summary>
    /// These hold references to the player's dictionaries, not copies, so values read later reflect
    /// changes there; the key arrays below do not.
    /// </summary>
    System.Collections.Generic.Dictionary<int, WeaponFragment> m_Fragment;
    System.Collections.Generic.Dictionary<int, OtherItem> m_OtherItem;

    /// <summary>
    /// Key arrays are filled in Start. The entry at index i of an array is always drawn in slot i
    /// of m_Bags.
    /// </summary>
    int[] fkey;
    int[] okey;

    public void Start()
    {
        m_Fragment = Managers.Player.m_Fragment;
        m_OtherItem = Managers.Player.m_OtherItem;

        // The array is sized to the current count so that CopyTo fills it exactly.
        fkey = new int[m_Fragment.Count];
        m_Fragment.Keys.CopyTo(fkey, 0);

        okey = new int[m_OtherItem.Count];
        m_OtherItem.Keys.CopyTo(okey, 0);

        // The bag opens on the weapon tab.
        InitUI(true);
    }

    public void HideBags()
    {
        for (int i = 0; i < m_Bags.Length; i++)
        {
            m_Bags[i].SetActive(false);
        }
    }

    /// <summary>
    /// Hides every slot and both page buttons, then shows page one of the chosen tab. With 16 or
    /// fewer entries, each entry gets its own slot and no page button shows. With more, slots 0 to
    /// 15 fill and only the next-page button appears. Example: 20 fragments fill slots 0 to 15
    /// here, and slots 16 to 19 after NextPage.
    /// </summary>
    public void InitUI(bool isWeapon)
    {
        m_IsWeapon = isWeapon;

        // Hiding first clears slots left over from the other tab, which may have held more
        // entries.
        HideBags();
        m_PrePageBtn.SetActive(false);
        m_NextPageBtn.SetActive(false);

        if (isWeapon)
        {
            if (m_Fragment.Count <= 16)
            {
                for (int i = 0; i < fkey.Length; i++)
                {
                    m_Bags[i].SetActive(true);
                    m_Bags[i].GetComponent<BagItemRender>().Init(m_Fragment[fkey[i]].id, m_Fragment[fkey[i]].num);
                }
            }
            else
            {
                for (int i = 0; i < 16; i++)
                {
                    m_Bags[i].SetActive(true);
                    m_Bags[i].GetComponent<BagItemRender>().Init(m_Fragment[fkey[i]].id, m_Fragment[fkey[i]].num);
                }
                m_MaxPage = 2;
                m_CurPage = 1;
                m_PrePageBtn.SetActive(false);
                m_NextPageBtn.SetActive(true);
            }
        }
        else
        {
            if (m_OtherItem.Count <= 16)
            {
                for (int i = 0; i < okey.Length; i++)
                {
                    m_Bags[i].SetActive(true);
                    m_Bags[i].GetComponent<BagItemRender>().Init(m_OtherItem[okey[i]].id, m_OtherItem[okey[i]].num);
                }
            }
            else
            {
                for (int i = 0; i < 16; i++)
                {
                    m_Bags[i].SetActive(true);
                    m_Bags[i].GetComponent<BagItemRender>().Init(m_OtherItem[okey[i]].id, m_OtherItem[okey[i]].num);
                }
                m_MaxPage = 2;
                m_CurPage = 1;
                m_PrePageBtn.SetActive(false);
                m_NextPageBtn.SetActive(true);
            }
        }


        // Only the selected tab shows its highlight.
        m_MaterialSelect.gameObject.SetActive(!isWeapon);
        m_WeaponSelect.gameObject.SetActive(isWeapon);

        // The detail panel is closed so it cannot keep showing an item from the previous tab.
        m_InfoPanel.SetActive(false);
    }

    /// <summary>
    /// Shows the entries from index 16 onward, each in the slot with the same index. It then swaps
    /// the page buttons so that only the previous-page button shows.
    /// </summary>
    public void NextPage()
    {
        HideBags();

        if (m_IsWeapon)
        {
            for (int i = 16; i < fkey.Length; i++)
            {
                m_Bags[i].SetActive(true);
                m_Bags[i].GetComponent<BagItemRender>().Init(m_Fragment[fkey[i]].id, m_Fragment[fkey[i]].num);
            }
        }
        else
        {
            for (int i = 16; i < okey.Length; i++)
            {
                m_Bags[i].SetActive(true);
                m_Bags[i].GetComponent<BagItemRender>().Init(m_OtherItem[okey[i]].id, m_OtherItem[okey[i]].num);
            }
        }

        m_InfoPanel.SetActive(false);

        m_NextPageBtn.SetActive(false);
        m_PrePageBtn.SetActive(true);
    }
   
    /// <summary>
    /// Refills slots 0 to 15 with the current tab's first 16 entries. The tab needs at least 16
    /// entries, and the previous-page button appears only after NextPage, which InitUI offers only
    /// past 16 entries.
    /// </summary>
    public void PrePage()
    {
        HideBags();

        if (m_IsWeapon)
        {
            for (int i = 0; i < 16; i++)
            {
                m_Bags[i].SetActive(true);
                m_Bags[i].GetComponent<BagItemRender>().Init(m_Fragment[fkey[i]].id, m_Fragment[fkey[i]].num);
            }
        }
        else
        {
            for (int i = 0; i < 16; i++)
            {
                m_Bags[i].SetActive(true);
                m_Bags[i].GetComponent<BagItemRender>().Init(m_OtherItem[okey[i]].id, m_OtherItem[okey[i]].num);
            }
        }

        m_InfoPanel.SetActive(false);

        m_PrePageBtn.SetActive(false);
        m_NextPageBtn.SetActive(true);
    }

    public void OnMaterialClick()
    {
        InitUI(false);
    }
    public void OnWeaponClick()
    {
        InitUI(true);
    }

    /// <summary>
    /// Opens the detail panel if it is closed and fills it from the item table entry for id. num is
    /// shown as passed in, not looked up.
    /// </summary>
    public void OnItemInfo(int id , int num)
    {
        if(!m_InfoPanel.activeSelf)
        {
            m_InfoPanel.SetActive(true);
        }


        // The result is used without a null check, so id must exist in the item table.
        ItemProVo itemVO = Managers.Data.GetProItem(id);


        m_ItemIcon.spriteName = itemVO.icon;
        m_ItemName.text = itemVO.name ;
        m_ItemNum.text = num.ToString();
        m_ItemInfo.text = itemVO.intro ;
    }
}
