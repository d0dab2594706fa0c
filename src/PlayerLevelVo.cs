/*
 * One player level row, held as plain public fields without behaviour.
 */
using System;

public class PlayerLevelVo:System.Object
{
    public int index;
    //玩家等级序号
    public int level; 
    //升级所需经验
    public int needExp;
    //每级血量上限增加
    public int currHP ;
    //玩家荣誉贴图路径
    public string honor_icon;
}
