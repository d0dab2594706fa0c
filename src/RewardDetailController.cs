/*
 * Lists reward items in a grid. The first child is reused as the template, the other children are
 * destroyed, and each id gets an entry with its count.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardDetailController : MonoBehaviour
{

    public GameObject achieveRender;
    public UIGrid achieveGrid;

    public void Init(int[] ids, int[] nums)
    {
        List<Transform> trans = achieveGrid.GetChildList();
        for (int i = 1; i < trans.Count; i++)
        {

            DestroyImmediate(trans[i].gameObject);
        }

        // nums is indexed by the ids index, so it must be at least as long as ids.
        for (int i = 0; i < ids.Length; i++)
        {
            RewardDetailRender render;
            if (i == 0)
            {
                render = achieveRender.GetComponent<RewardDetailRender>();
            }
            else
            {
                var child = NGUITools.AddChild(achieveGrid.gameObject, achieveRender);
                render = child.GetComponent<RewardDetailRender>();
            }
            render.Init( ids[i] , nums[i] );
        }

        achieveGrid.Reposition();
    }
}
