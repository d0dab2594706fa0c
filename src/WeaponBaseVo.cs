/*
 * One weapon row of prices, stats and icon name. WeaponRender hides a price when its unlock value
 * is negative.
 */
using UnityEngine;

public class WeaponBaseVo : System.Object
{
    public int id;
    public string name;
    public int level;
    public int un_lockgold;
    public int un_locksilver;
    public int up_goldprice;
    public int up_silverprice;
    public int power;
    public double frate;
    public int mag;//mag对应是子弹数量
    public int clips;
    public string pic;//武器图标名称
    public int bullet_price;
    public int add_bullet;
    public int sword;
}
