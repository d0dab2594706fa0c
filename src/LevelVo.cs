using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Level table row; levels are grouped by group, and the first row of a group supplies the group
/// name and picture.
/// </summary>
public class LevelVo:System.Object
{
    //序号
    public int index;
    //关卡分组
    public string group;
    //关卡分组名称
    public string group_name;
    //关卡分组名称key
    public string group_name_key;
    //关卡id
    public int mission_id;
    //关卡名称
    public string mission_name;
    //关卡名称key
    public string mission_name_key;
    //关卡简介
    public string mission_intro;
    //关卡简介key
    public string mission_intro_key;
    //所需解锁次数
    public int need_star;
    //下方地图
    public string bottom_pic_name;
    //关卡右方地图 
    public string right_pic_name;
    //关卡场景预制
    public string mission_scene;
    //场景中的总怪物数量
    public int scene_monster_num;
    //通关需要杀死的数量
    public int need_kill_num;
    //怪物id1
    public List<string> monster_id;
    //boss怪ID
    public string boss_id;
}
