/*
 * Builds the mission ranking list and shows the win and loss counts of the selected mission. Start
 * fills the grid once from the mission data, using the scene's existing row for the first mission
 * and cloning it for the rest, then selects the first row. Row clicks go through OnListSelect.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankUIController : MonoBehaviour {

    public GameObject renderer;
    public UIGrid grid;
    private List<RankRender> rendererList;

    public UILabel lbl_win;
    public UILabel lbl_loss;

    private RankRender selected;

	// Use this for initialization
	void Start () {
        initList();
	}
	
    /// <summary>
    /// Needs at least one mission, since the first row is selected at the end.
    /// </summary>
    private void initList()
    {
        rendererList = new List<RankRender>();
        List<MissionVo> missions = Managers.Data.missions;
        for (int i = 0; i < missions.Count; i++)
        {
            RankRender render;
            if (i == 0)
            {
                render = renderer.GetComponent<RankRender>();
            }
            else
            {
                render = NGUITools.AddChild(grid.gameObject, renderer).GetComponent<RankRender>();
            }
            render.SetVO(missions[i]);
            NGUITools.SetActive(render.seleced, false);
            rendererList.Add(render);
        }
        grid.Reposition();
        OnListSelect(rendererList[0]);
    }

    public void OnListSelect(RankRender btn)
    {
        // Reselecting the current row does nothing.
        if (selected != null && selected == btn)
        {
            return;
        }

        if (selected)
        {
            NGUITools.SetActive(selected.seleced, false);
        }
        NGUITools.SetActive(btn.seleced, true);
        SetCurrentRank(btn.vo);
        selected = btn;
    }

    private MissionVo _vo;

    private void SetCurrentRank(MissionVo vo)
    {
        _vo = vo;

        var data = Managers.Player.GetRankData(vo.id);
        // A mission with no stored record shows zero wins and zero losses.
        if (data == null)
        {
            lbl_win.text = "Win:0";
            lbl_loss.text = "Lose:0";
        }
        else
        {
            lbl_win.text = "Win:" + data.winTimes;
            lbl_loss.text = "Lose:" + data.lossTimes;
        }
    }
}
