/*
 * Drives the weapon shop screen: a list of weapon entries built from the weapon data table and a
 * detail panel for the chosen entry. On each enable, initWeaponList builds the entries once
 * (cloning the template into the grid) and selects the first, or on later enables refreshes every
 * entry's level data and redraws the panel. Selecting an entry routes through SetCurrentWeapon,
 * which stores the weapon in _vo and sets labels, stars, the shown gun model and which buy, equip
 * and upgrade buttons appear. The unlock, equip and upgrade handlers all act on _vo, so
 * SetCurrentWeapon must have run before any of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponUIController : MonoBehaviour
{
    public MainUI m_MainUI;
    public GameObject weaponRender;
    public UIGrid weaponGrid;
    /// <summary>
    /// One entry per weapon id, in id order, so index i here matches key i of the weapon table.
    /// </summary>
    List<WeaponRender> weaponViews;

    public UILabel lbl_power;
    public UILabel lbl_frate;
    public UILabel lbl_clips;
    public UILabel lbl_mag;
    public UILabel lbl_name;
    public UILabel lbl_sword;

    public UISlider sld_power;
    public UISlider sld_frate;
    public UISlider sld_clips;

    public UILabel lbl_buyGoldMoney;
    public GameObject btnGoldBuy;

    public UILabel lbl_buySilverMoney;
    public GameObject btnSilverBuy;

    public GameObject btnEquip;
    public GameObject lbl_equip;
    public GameObject btnEquip2;
    public GameObject lbl_equip2;

    public GameObject[] guns;

    public GameObject btnUpgrade;
    public GameObject btnGoldUpgrade;
    public UILabel lbl_upGoldMoney;
    public UILabel lbl_upLine;

    public GameObject btnSilverUpgrade;
    public UILabel lbl_upSilverMoney;

    public UISprite stars;

    /// <summary>
    /// Entry currently highlighted; null until the first OnWeaponSelect.
    /// </summary>
    WeaponRender selected;
    WeaponBaseVo _vo;

    public void OnEnable()
    {
        initWeaponList();
    }

    /// <summary>
    /// Builds the entries on the first call and only refreshes their data afterwards, so the grid
    /// is never filled twice.
    /// </summary>
    private void initWeaponList()
    {
        Dictionary<int, List<WeaponBaseVo>> dic = Managers.Data.weaponDic;
        if (weaponViews == null)
        {
            weaponViews = new List<WeaponRender>();
            // Weapon ids are read as 0 to Count-1 of the table keys, so the table's keys need to
            // run from 0 without gaps.
            for (int i = 0; i < dic.Keys.Count; i++)
            {
                WeaponRender weapon;
                // The template object itself serves as entry 0; every other entry is a clone added
                // under the grid.
                if (i == 0)
                {
                    weapon = weaponRender.GetComponent<WeaponRender>();
                }
                else
                {
                    GameObject obj = NGUITools.AddChild(weaponGrid.gameObject, weaponRender);
                    weapon = obj.GetComponent<WeaponRender>();
                }
                if (Managers.Player.GetWeaponById(i) != null)
                {
                    // The player's stored level is capped at the number of levels defined, e.g. 5
                    // levels and a stored level of 7 gives 5.
                    int level = Managers.Player.GetWeaponById(i).lev >= dic[i].Count ? dic[i].Count : Managers.Player.GetWeaponById(i).lev;
                    weapon.SetVO(dic[i].Find(delegate (WeaponBaseVo v) {
                        return v.level == level;
                    }));
                }
                else
                {
                    // Weapons the player has no record for show their level-1 data.
                    weapon.SetVO(dic[i].Find(delegate (WeaponBaseVo v) {
                        return v.level == 1;

                    }));
                }
                weaponViews.Add(weapon);
                // All highlights start off; OnWeaponSelect turns on only the chosen one.
                NGUITools.SetActive(weapon.seleced, false);

            }
            // Lays out the clones once all of them have been added.
            weaponGrid.Reposition();
            // Entry 0 is the template, so weapon 0 is shown first.
            OnWeaponSelect(weaponRender.GetComponent<WeaponRender>());
        }
        else
        {
            for (int i = 0; i < weaponViews.Count; i++)
            {
                if (Managers.Player.GetWeaponById(i) != null)
                {
                    int level = Managers.Player.GetWeaponById(i).lev >= dic[i].Count ? dic[i].Count : Managers.Player.GetWeaponById(i).lev;
                    weaponViews[i].SetVO(dic[i].Find(delegate (WeaponBaseVo v) {
                        return v.level == level;
                    }));
                }
                else
                {
                    weaponViews[i].SetVO(dic[i].Find(delegate (WeaponBaseVo v) {
                        return v.level == 1;

                    }));
                }
            }
            // Redraws the panel from the selected entry so its stats and buttons match the
            // refreshed data.
            SetCurrentWeapon(selected.vo);
        }
    }

    public void OnWeaponSelect(WeaponRender btn)
    {
        // Clicking the already selected entry does nothing.
        if (selected != null && selected == btn)
        {
            return;
        }

        if (selected)
        {
            NGUITools.SetActive(selected.seleced, false);
        }
        NGUITools.SetActive(btn.seleced, true);
        SetCurrentWeapon(btn.vo);
        selected = btn;
    }

    /// <summary>
    /// Buys _vo with gold: checks the balance, deducts the price, records the unlock, unlocks the
    /// matching list entry, then redraws the panel.
    /// </summary>
    public void OnWeaponGoldUnlock()
    {
        if (Managers.Player.money < _vo.un_lockgold)
        {
            Messenger<string>.Broadcast("SHOW_SYSTEM_MESSAGE", "Money Not Enough");
            return;
        }
        Managers.Player.addMoney(-_vo.un_lockgold);
        Managers.Player.unlockWeapon(_vo.id);
        NGUITools.SetActive(btnGoldBuy, false);
        NGUITools.SetActive(btnSilverBuy, false);
        NGUITools.SetActive(btnEquip, true);
        NGUITools.SetActive(btnEquip2, true);
        foreach (WeaponRender wr in weaponViews)
        {
            if (wr.vo.id == _vo.id)
            {
                wr.SetLock(false);
                // Weapon ids are unique in the list, so the search stops at the first match.
                break;
            }
        }
        Messenger<string>.Broadcast("SHOW_SYSTEM_MESSAGE", "Weapon Unlocked");
        // Recomputes every button, including the upgrade button that the lines above leave
        // untouched.
        SetCurrentWeapon(_vo);
    }
    /// <summary>
    /// Same flow as the gold unlock, paid with silver.
    /// </summary>
    public void OnWeaponSilverUnlock()
    {
        if (Managers.Player.silver < _vo.un_locksilver)
        {
            Messenger<string>.Broadcast("SHOW_SYSTEM_MESSAGE", "Money Not Enough");
            return;
        }
        Managers.Player.addSilver(-_vo.un_locksilver);
        Managers.Player.unlockWeapon(_vo.id);
        NGUITools.SetActive(btnGoldBuy, false);
        NGUITools.SetActive(btnSilverBuy, false);
        NGUITools.SetActive(btnEquip, true);
        NGUITools.SetActive(btnEquip2, true);
        foreach (WeaponRender wr in weaponViews)
        {
            if (wr.vo.id == _vo.id)
            {
                wr.SetLock(false);
                break;
            }
        }
        Messenger<string>.Broadcast("SHOW_SYSTEM_MESSAGE", "Weapon Unlocked");
        SetCurrentWeapon(_vo);
    }
    /// <summary>
    /// Puts _vo into the first equip slot; both equip buttons are hidden, and only the first slot's
    /// label shows.
    /// </summary>
    public void OnWeaponEquip()
    {
        Managers.Player.equipWeaponId = _vo.id;
        NGUITools.SetActive(lbl_equip, true);
        NGUITools.SetActive(btnEquip, false);
        NGUITools.SetActive(lbl_equip2, false);
        NGUITools.SetActive(btnEquip2, false);
        foreach (WeaponRender wr in weaponViews)
        {
            // Every entry refreshes, since the previously equipped one must lose its mark too.
            wr.updateEquiped();
        }
        // The new slot choice is written to the saved game at once.
        Managers.Player.SaveGameState();
    }

    /// <summary>
    /// Mirror of OnWeaponEquip for the second slot.
    /// </summary>
    public void OnWeaponEquip2()
    {
        Managers.Player.equipWeaponId2 = _vo.id;
        NGUITools.SetActive(lbl_equip2, true);
        NGUITools.SetActive(btnEquip2, false);
        NGUITools.SetActive(lbl_equip, false);
        NGUITools.SetActive(btnEquip, false);
        foreach (WeaponRender wr in weaponViews)
        {
            wr.updateEquiped();
        }
        Managers.Player.SaveGameState();
    }

    /// <summary>
    /// Single place that turns a weapon's data into the panel's state; every selection, unlock and
    /// refresh ends here.
    /// </summary>
    private void SetCurrentWeapon(WeaponBaseVo vo)
    {
        _vo = vo;
        ShowGun(vo.id);


        lbl_power.text = vo.power.ToString();
        // A clips value of -1 means unlimited ammo and is shown as text.
        lbl_clips.text = vo.clips == -1 ? "Infinite" : vo.clips.ToString();
        lbl_mag.text = vo.mag.ToString();
        lbl_sword.text = vo.sword.ToString();
        lbl_frate.text = vo.frate.ToString();
        lbl_name.text = vo.name;
        // Five levels fill the stars, e.g. level 3 gives 3 / 5.0 = 0.6.
        stars.fillAmount = vo.level / 5.0f;

        // The divider between the two upgrade prices is reset on each call and hidden below when
        // either price is missing.
        lbl_upLine.gameObject.SetActive(true);
        if (Managers.Player.isWeaponUnlock(vo.id))
        {
            NGUITools.SetActive(btnSilverBuy, false);
            NGUITools.SetActive(btnGoldBuy, false);
            // Exactly one of three states: equipped in slot 1, equipped in slot 2, or free to
            // equip in either slot.
            if (vo.id == Managers.Player.equipWeaponId)
            {
                NGUITools.SetActive(lbl_equip, true);
                NGUITools.SetActive(btnEquip, false);
                NGUITools.SetActive(lbl_equip2, false);
                NGUITools.SetActive(btnEquip2, false);
            }
            else if (vo.id == Managers.Player.equipWeaponId2)
            {
                NGUITools.SetActive(lbl_equip2, true);
                NGUITools.SetActive(btnEquip2, false);
                NGUITools.SetActive(lbl_equip, false);
                NGUITools.SetActive(btnEquip, false);
            }
            else
            {
                NGUITools.SetActive(lbl_equip2, false);
                NGUITools.SetActive(btnEquip2, true);
                NGUITools.SetActive(lbl_equip, false);
                NGUITools.SetActive(btnEquip, true);
            }

            // Weapon 0 never shows equip controls, overriding the state just set.
            if (vo.id == 0)
            {
                NGUITools.SetActive(lbl_equip2, false);
                NGUITools.SetActive(btnEquip2, false);
                NGUITools.SetActive(lbl_equip, false);
                NGUITools.SetActive(btnEquip, false);
            }

            // A level equal to the number of defined levels is the top, so the upgrade button is
            // hidden.
            if (Managers.Data.weaponDic[vo.id].Count == vo.level)
            {
                NGUITools.SetActive(btnUpgrade, false);
            }
            else
            {
                NGUITools.SetActive(btnUpgrade, true);
                // A price of 0 or less hides that currency's upgrade button.
                if (vo.up_goldprice > 0)
                {
                    NGUITools.SetActive(btnGoldUpgrade, true);
                    lbl_upGoldMoney.text = vo.up_goldprice.ToString();
                }
                else
                {
                    NGUITools.SetActive(btnGoldUpgrade, false);
                    lbl_upLine.gameObject.SetActive(false);
                }
                if (vo.up_silverprice > 0)
                {
                    NGUITools.SetActive(btnSilverUpgrade, true);
                    lbl_upSilverMoney.text = vo.up_silverprice.ToString();
                }
                else
                {
                    NGUITools.SetActive(btnSilverUpgrade, false);
                    lbl_upLine.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            // A locked weapon can be neither equipped nor upgraded; only the buy buttons with a
            // positive price appear.
            NGUITools.SetActive(lbl_equip, false);
            NGUITools.SetActive(btnEquip, false);
            NGUITools.SetActive(lbl_equip2, false);
            NGUITools.SetActive(btnEquip2, false);
            NGUITools.SetActive(btnUpgrade, false);
            if (vo.un_lockgold > 0)
            {
                NGUITools.SetActive(btnGoldBuy, true);
                lbl_buyGoldMoney.text = vo.un_lockgold.ToString();
            }
            else
            {
                NGUITools.SetActive(btnGoldBuy, false);
            }
            if (vo.un_locksilver > 0)
            {
                NGUITools.SetActive(btnSilverBuy, true);
                lbl_buySilverMoney.text = vo.un_locksilver.ToString();
            }
            else
            {
                NGUITools.SetActive(btnSilverBuy, false);
            }
        }
    }

    /// <summary>
    /// The guns array is indexed by weapon id; only the model at that index is turned on, null
    /// slots are skipped and an id past the end shows none.
    /// </summary>
    private void ShowGun(int id)
    {
        for (int i = 0; i < guns.Length; i++)
        {
            if (guns[i])
            {
                guns[i].SetActive((id == i));
            }
        }
    }


    public void OnShowUpGrade()
    {
        // Hands the current weapon to the upgrade panel opened by MainUI.
        m_MainUI.OnShowUpgradePanel(_vo);
    }
}
