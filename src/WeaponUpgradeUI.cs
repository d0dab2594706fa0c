/*
 * Runs the weapon upgrade panel: Init takes a weapon's data, shows its model and fills one column
 * of stats for the current level and another for the next. The gold and silver handlers check and
 * deduct the price, advance _vo to the next level, refill the columns or show the max state,
 * persist the new level and replay the success popup. Managers.Data supplies per-level data and
 * Managers.Player holds balances and saved levels.
 */
using UnityEngine;

public class WeaponUpgradeUI : MonoBehaviour
{
    /// <summary>
    /// 各把枪的模型
    /// </summary>
    public GameObject[] guns;

    /// <summary>
    /// Max的按钮
    /// </summary>
    public GameObject m_MaxBtn;

    /// <summary>
    /// gold的升级的按钮
    /// </summary>
    public GameObject m_UpGoldBtn;

    /// <summary>
    /// 银币的升级的按钮
    /// </summary>
    public GameObject m_UpSilverBtn;

    #region Label数据
    #region 当前武器数据
    public UILabel m_CurName;

    public UISprite m_CurStar;

    public UILabel m_CurPower;

    public UILabel m_CurFrate;

    public UILabel m_CurMag;

    public UILabel m_CurClip;

    public UILabel m_CurSword;
    #endregion


    #region 下一等级的数据
    public UILabel m_NextName;

    public UISprite m_NextStar;

    public UILabel m_NextPower;

    public UILabel m_NextFrate;

    public UILabel m_NextMag;

    public UILabel m_NextClip;

    public UILabel m_NextSword;
    #endregion


    public UILabel m_UpNeedGold;

    public UILabel m_UpNeedSilver;

    #endregion


    /// <summary>
    /// 当前这个武器的VO数据
    /// </summary>
    private WeaponBaseVo _vo;




    public GameObject m_UpSucPanel;
    /// <summary>
    /// Hides the success popup so it does not reappear the next time the panel opens.
    /// </summary>
    private void OnDisable()
    {
        m_UpSucPanel.SetActive(false);
    }

    /// <summary>
    /// 初始化武器的数据
    /// </summary>
    /// <param name="vo"></param>
    public void Init(WeaponBaseVo vo)
    {
        //保存武器数据
        _vo = vo;


        // Same rule as the shop screen: the model whose index equals the id is shown.
        ShowGun(vo.id);



        // The max marker starts hidden; it appears only after an upgrade reaches the top level.
        m_MaxBtn.SetActive(false);

        if (vo.up_goldprice > 0)
        {
            m_UpGoldBtn.SetActive(true);
        }
        else
        {
            m_UpGoldBtn.SetActive(false);
        }

        if (vo.up_silverprice > 0)
        {
            m_UpSilverBtn.SetActive(true);
        }
        else
        {
            m_UpSilverBtn.SetActive(false);
        }




        m_CurName.text = vo.name;
        m_NextName.text = vo.name;

        // The current column comes from the given data; the next column is looked up at level + 1
        // from the data table.
        SetWeapon(vo, true);
        //获得下一等级的武器信息
        SetWeapon(Managers.Data.GetWeaponVoById(vo.id, vo.level + 1), false);

    }

    /// <summary>
    /// 使用金币升级
    /// </summary>
    public void OnUpGoldGrade()
    {
        //判断钱够不够，
        //够 扣除金币
        if (Managers.Player.money < _vo.up_goldprice)
        {
            Messenger<string>.Broadcast("SHOW_SYSTEM_MESSAGE", "Money Not Enough");
            return;
        }

        // The price deducted is the one on the level being left, read before _vo is replaced.
        Managers.Player.addMoney(-_vo.up_goldprice);

        //升级
        _vo = Managers.Data.GetWeaponVoById(_vo.id, _vo.level + 1);

        //设置数据
        SetWeapon(_vo, true);

        // Reaching the number of defined levels means no further upgrade, e.g. 5 levels and a new
        // level of 5.
        if (_vo.level >= Managers.Data.weaponDic[_vo.id].Count)
        {
            //将max的按钮设为显示，将银币、金币的升级按钮设为隐藏
            m_MaxBtn.SetActive(true);
            m_UpGoldBtn.SetActive(false);
            m_UpSilverBtn.SetActive(false);
        }
        else
        {
            //将max的按钮设为隐藏
            m_MaxBtn.SetActive(false);

            //获得下一等武器的数据
            SetWeapon(Managers.Data.GetWeaponVoById(_vo.id, _vo.level + 1), false);
        }

        //保存武器数据
        Managers.Player.upGradeWeapon(_vo.id, _vo.level);


        // Shown afresh, so its hide timer starts again even while it still shows.
        m_UpSucPanel.SetActive(false);
        m_UpSucPanel.SetActive(true);
        // The popup receives the level just reached.
        m_UpSucPanel.GetComponent<WeaponUpSucController>().Init(_vo.level);
    }




    /// <summary>
    /// 使用银币升级
    /// </summary>
    public void OnUpSilverGrade()
    {
        //判断钱够不够，
        //够 扣除银币
        if (Managers.Player.silver < _vo.up_silverprice)
        {
            Messenger<string>.Broadcast("SHOW_SYSTEM_MESSAGE", "Money Not Enough");
            return;
        }

        // Same flow as the gold upgrade, paid with silver.
        Managers.Player.addSilver(-_vo.up_silverprice);

        //升级
        _vo = Managers.Data.GetWeaponVoById(_vo.id, _vo.level + 1);

        //设置数据
        SetWeapon(_vo, true);

        if (_vo.level >= Managers.Data.weaponDic[_vo.id].Count)
        {
            //将max的按钮设为显示，将银币、金币的升级按钮设为隐藏
            m_MaxBtn.SetActive(true);
            m_UpGoldBtn.SetActive(false);
            m_UpSilverBtn.SetActive(false);
        }
        else
        {
            //将max的按钮设为隐藏
            m_MaxBtn.SetActive(false);

            //获得下一等武器的数据
            SetWeapon(Managers.Data.GetWeaponVoById(_vo.id, _vo.level + 1), false);
        }

        //保存武器数据
        Managers.Player.upGradeWeapon(_vo.id, _vo.level);

        m_UpSucPanel.SetActive(false);
        m_UpSucPanel.SetActive(true);
        m_UpSucPanel.GetComponent<WeaponUpSucController>().Init(_vo.level);
    }





    /// <summary>
    /// 设置武器的数据
    /// </summary>
    public void SetWeapon(WeaponBaseVo vo, bool isCur)
    {
        // isCur true fills the current column and the price labels; false fills only the
        // next-level column.
        if (isCur)
        {
            //显示升级价格
            m_UpNeedGold.text = vo.up_goldprice.ToString();
            m_UpNeedSilver.text = vo.up_silverprice.ToString();



            // Five levels fill the stars, e.g. level 4 gives 4 / 5.0 = 0.8.
            m_CurStar.fillAmount = vo.level / 5.0f;
            m_CurPower.text = vo.power.ToString();
            m_CurFrate.text = vo.frate.ToString();
            m_CurMag.text = vo.mag.ToString();
            m_CurClip.text = vo.clips.ToString();
            m_CurSword.text = vo.sword.ToString();
        }
        else
        {
            m_NextStar.fillAmount = vo.level / 5.0f;
            m_NextPower.text = vo.power.ToString();
            m_NextFrate.text = vo.frate.ToString();
            m_NextMag.text = vo.mag.ToString();
            m_NextClip.text = vo.clips.ToString();
            m_NextSword.text = vo.sword.ToString();
        }
    }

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

}
