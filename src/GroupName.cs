/*
 * One entry in the level group list. It shows completed levels against the group's level count,
 * the group's name and picture, and a selected mark. Selecting broadcasts a message that clears
 * the mark on every enabled entry, then marks this entry and opens the mission list for its group.
 */
using UnityEngine;

public class GroupName : MonoBehaviour {

    public UILabel m_ProcessText;
    public UILabel m_MissionName;

    public GameObject m_Selcted;

    public string groupName = "A";

    public UISprite m_Pg1;
    public UISprite m_Pg2;

    public string m_GroupName
    {
        // The level table's key as it is, spaces too, as the level list and DefaultSelect look it up.
        get { return groupName; }
    }

    /// <summary>
    /// Reads row 0 of the group for the name and picture, so a group with no levels throws here.
    /// </summary>
    public void Init(string groupName)
    {
        this.groupName = groupName;
        int max = Managers.Data.levelsDic[groupName].Count;

        //完成的关卡
        int num = Managers.Player.GetHasBattleLevel(groupName);

        m_ProcessText.text = num + "/" + max;

        int totalStar = Managers.Player.GetTotalStarNum();
        m_MissionName.text = Managers.Data.levelsDic[groupName][0].group_name;

        m_Selcted.SetActive(false);

        m_Pg1.spriteName = 
        m_Pg2.spriteName = Managers.Data.levelsDic[groupName][0].bottom_pic_name;
    }

    private void OnEnable()
    {
        Messenger.AddListener("BATTLE_MAP_SELECTED", OnReset);
    }



    private void OnDisable()
    {
        Messenger.RemoveListener("BATTLE_MAP_SELECTED", OnReset);
    }

    public void OnSelected()
    {
        m_Selcted.SetActive(true);
    }

    private void OnReset()
    {
        m_Selcted.SetActive(false);
    }

    public void ButtonSelected()
    {
        MainUI.m_Instance.m_MissionListPanel.SetActive(true);

        // Broadcast runs before OnSelected, so this entry's own OnReset clears it first and it
        // still ends up marked.
        Messenger.Broadcast("BATTLE_MAP_SELECTED");
        OnSelected();

        MainUI.m_Instance.m_MissionListPanel.GetComponent<LevelController>().InitBattleList( m_GroupName );
    }
}
