/*
 * One monster row of stats and display settings.
 */
using UnityEngine;

public class MonsterVo : System.Object
{
    //序号
    public string id;
    //生命
    public uint hp;
    //伤害
    public float attack;
    //爆头附加金币数量
    public int headshot_add_coin;
    //模型prefab名称
    public string prefab_name;
    //头上名称显示距离
    public int show_dis;
    //是否显示属性
    public int show_name;
    //怪物名称
    public string name;
    public int dropRatio;
    /// <summary>
    /// Drop ids and drop counts are separate arrays, and nothing here keeps their lengths equal.
    /// </summary>
    public int[] dropItems;
    public int[] dropItemNums;
    public int addExp;
}
