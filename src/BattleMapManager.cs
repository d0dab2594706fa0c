/*
 * Builds the list of level groups on the battle map each time this object is enabled, with one
 * GroupName entry per key of the level table. The first grid child serves as the template and the
 * other children are rebuilt. DefaultSelect later finds an entry by group name and selects it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleMapManager : MonoBehaviour
{

    public GameObject missionRender;
    public UIGrid missionGrid;
    public LevelController m_LevelController;

    public float m_MoveTime = 1f;

    public void OnEnable()
    {
        initMissionList();
    }

    /// <summary>
    /// Keeps child 0, the template, and destroys the rest at once, so Reposition sees only the new
    /// set.
    /// </summary>
    private void initMissionList()
    {
        List<Transform> trans = missionGrid.GetChildList();
        for (int i = 1; i < trans.Count; i++)
        {

            DestroyImmediate(trans[i].gameObject);
        }

        Dictionary<string, List<LevelVo>> missionsDic = Managers.Data.levelsDic;

        string[] missionKeys = new string[missionsDic.Count];
        missionsDic.Keys.CopyTo(missionKeys, 0);

        for (int i = 0; i < missionKeys.Length ; i++)
        {
            GroupName render;
            if (i == 0)
            {
                render = missionRender.GetComponent<GroupName>();
            }
            else
            {
                // Every key after the first gets a clone of the template under the grid.
                var child = NGUITools.AddChild(missionGrid.gameObject, missionRender);
                render = child.GetComponent<GroupName>();
            }
            render.Init(missionKeys[i]);
        }

        missionGrid.Reposition();

        // Scrolling is enabled only for 4 or more groups; with 3 or fewer the list stays fixed.
        missionGrid.transform.parent.GetComponent<UIScrollView>().enabled = missionsDic.Count >= 4;
    }

    /// <summary>
    /// Selects every entry whose group name matches exactly. With no match, nothing happens.
    /// </summary>
    public void DefaultSelect(string groupname)
    {
        for(int i = 0 ; i <missionGrid.transform.childCount ; i++)
        {
            var missionrender = missionGrid.transform.GetChild(i).GetComponent<GroupName>();
            if(missionrender.m_GroupName.Equals(groupname))
            {
                missionrender.ButtonSelected();
            }
        }
    }
}
