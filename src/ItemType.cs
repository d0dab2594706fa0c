/// <summary>
/// Item category, the thousands part of an item id: 1001 is money, 3006 another item.
/// </summary>
public enum ItemType
{
    Money = 1,
    Weapon = 2,
    OtherItem = 3,
    Fragment = 4,
}
