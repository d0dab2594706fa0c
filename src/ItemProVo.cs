using UnityEngine;

/// <summary>
/// Item table row used for icons, names and descriptions.
/// </summary>
public class ItemProVo : System.Object
{
    //ID
    public int id;
    //名称
    public string name;
    //名称key
    public string name_key;
    //介绍
    public string intro;
    //介绍key
    public string intro_key;
    //关联图片
    public string icon;
    //关联Prefab
    public string prefab;
}
