/*
 * Shop list entry: SetVO keeps the item data and shows its icon sprite and name.
 */
using UnityEngine;

public class ItemShopRender : MonoBehaviour
{
    public UILabel ItemName;
    public UISprite ItemPic;
    public GameObject seleced;

    public ItemProVo vo;

    public void SetVO(ItemProVo vo)
    {
        this.vo = vo;

        ItemPic.spriteName = vo.icon;
        ItemName.text = vo.name;
    }
}
