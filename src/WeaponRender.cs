/*
 * Shows one weapon entry from a WeaponBaseVo. It displays the icon and name twice each, the sword
 * count, the unlock prices, the lock state and the equipped marks. SetVO stores the row and
 * refreshes everything. updateEquiped can be called on its own to refresh the equipped marks from
 * the player's current ids.
 */
using UnityEngine;

public class WeaponRender : MonoBehaviour
{

    public UILabel weaponName , weaponName2;
    public UILabel weaponGoldPrice;
    public UILabel weaponSilverPrice;
    public UISprite weaponGoldIcon;
    public UISprite weaponSilverIcon;
    public UISprite weaponPic,weaponPic1;
    public UILabel swordNum;

    public GameObject lockIcon;
    public GameObject seleced;
    public GameObject equiped;
    
    public GameObject defaultEquiped;


    public WeaponBaseVo vo;

    public void SetVO(WeaponBaseVo vo)
    {
        this.vo = vo;
        weaponPic.spriteName = weaponPic1.spriteName=  vo.pic;
        weaponName2.text = weaponName.text = vo.name ;
        swordNum.text = vo.sword.ToString();

        // A negative gold price hides both the price label and its icon; zero still shows.
        if (vo.un_lockgold < 0)
        {
            weaponGoldPrice.gameObject.SetActive(false);
            weaponGoldIcon.gameObject.SetActive(false);
        }else
        {
            weaponGoldPrice.gameObject.SetActive(true);
            weaponGoldIcon.gameObject.SetActive(true);
            weaponGoldPrice.text = vo.un_lockgold.ToString();
        }

        if (vo.un_locksilver < 0)
        {
            weaponSilverPrice.gameObject.SetActive(false);
            weaponSilverIcon.gameObject.SetActive(false);
        }else
        {
            weaponSilverPrice.gameObject.SetActive(true);
            weaponSilverIcon.gameObject.SetActive(true);
            weaponSilverPrice.text = vo.un_locksilver.ToString();
        }

        // The lock icon follows the player's unlock state for this id.
        if (Managers.Player.isWeaponUnlock(vo.id ))
        {
            SetLock(false);
        }else
        {
            SetLock(true);
        }
        updateEquiped();
    }

    /// <summary>
    /// SetVO must run first, since vo is read here. The entry shows as equipped when its id matches
    /// either equip slot, and the default mark shows only for id 0.
    /// </summary>
    public void updateEquiped()
    {
        NGUITools.SetActive(equiped, vo.id == Managers.Player.equipWeaponId || vo.id == Managers.Player.equipWeaponId2);
        NGUITools.SetActive(defaultEquiped, vo.id == 0);
        
    }
    
    
    
    
    
    public void SetLock(bool locked)
    {
        NGUITools.SetActive(lockIcon, locked);
    }

}
