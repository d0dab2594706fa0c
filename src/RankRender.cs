/*
 * One mission row in the ranking list: SetVO stores the mission, copies its name into both title
 * labels and sets its picture on the sprite.
 */
using UnityEngine;

public class RankRender : MonoBehaviour
{
    public GameObject seleced;
    public UILabel lbl_title;
    public UILabel lbl_title1;
    public UISprite pic;
    public MissionVo vo;

    public void SetVO(MissionVo vo)
    {
        this.vo = vo;
        string s = vo.name;
        lbl_title1.text = s;
        lbl_title.text = s;
        pic.spriteName = vo.pic;
    }
}
