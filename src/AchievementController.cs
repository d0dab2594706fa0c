/*
 * Rebuilds an NGUI grid of achievement rows each time the object is enabled, one row per key of
 * Managers.Data.achieveDic, then lays the grid out again.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementController : MonoBehaviour
{

    public GameObject achieveRender;

    public UIGrid achieveGrid;

    public void OnEnable()
    {
        initAchieveList();
    }

    private void initAchieveList()
    {
        List<Transform> list = achieveGrid.GetChildList();
        // Starting at 1 keeps the first child while older clones are destroyed immediately, so
        // Reposition sees only the current rows.
        for (int i = 1; i < list.Count; ++i)
        {
            DestroyImmediate(list[i].gameObject);
        }

        Dictionary<int, List<AchievementVo>> achieveDic = Managers.Data.achieveDic;
        int[] keys = new int[achieveDic.Keys.Count];
        achieveDic.Keys.CopyTo(keys, 0);
        for (int i = 0; i < keys.Length; i++)
        {
            AchievementRender achieveItem;
            // The first key reuses achieveRender itself and later keys get clones, so three keys
            // give the template plus two copies.
            if (i == 0)
            {
                achieveItem = achieveRender.GetComponent<AchievementRender>();
            }
            else
            {
                GameObject render = NGUITools.AddChild(achieveGrid.gameObject, achieveRender);
                achieveItem = render.GetComponent<AchievementRender>();
            }
            achieveItem.Init(keys[i]);
        }

        achieveGrid.Reposition();
    }
}
