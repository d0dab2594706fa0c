/*
 * Holds an item id and count, with a cost item id and cost count.
 */
using UnityEngine;

public class ItemShopVo : System.Object
{
    public int id;
    public int num;
    public int costId;
    public int costNum;
}
