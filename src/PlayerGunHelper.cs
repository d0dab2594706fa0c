/*
 * Reads this gun's stats for the player's level, puts the level's damage on the projectile prefab,
 * and keeps the fire rate. Update then copies that rate onto the shooter once.
 */
using UnityEngine;

/// <summary>
/// 枪状态设置脚本： 
/// 1、设施点击和松开的攻击速度
/// 2、不同等级的攻击力
/// </summary>
public class PlayerGunHelper : MonoBehaviour {

    public int gunIndex;

    private vp_FPWeaponShooter shooter;

    private bool isSetting = false;

    private float frate = 0.3f;

    void Awake() 
    {
        shooter = this.GetComponent<vp_FPWeaponShooter>();

        GameObject proj = shooter.ProjectilePrefab;
        // On these early returns frate stays 0.3 and the damage is left unchanged.
        if (Managers.Data == null)
        {
            return;
        }

        int currLev = 1;
        if (Managers.Player.m_WeaponDic.ContainsKey(gunIndex))
        {
            currLev = Managers.Player.m_WeaponDic[gunIndex].lev;
        }
        WeaponBaseVo vo = Managers.Data.GetWeaponVoById(gunIndex, currLev);
        if (vo == null) 
        {
            return;
        }
        frate = (float)vo.frate;
           
        if (proj) 
        {
            vp_FXBullet fx = proj.GetComponent<vp_FXBullet>();
            // The damage is written to the prefab, so every bullet spawned from it carries the
            // value.
            fx.Damage = vo.power;
        }
        

    
    }


    public void Update()
    {
        //设置枪的参数 一直到过了这个函数起作用
        if (!isSetting)
        {
            // Both rates are set once, the first frame they differ; if they already match, the
            // check repeats each frame.
            if ( !Mathf.Approximately(shooter.ProjectileFiringRate , frate ))
            {
                shooter.ProjectileTapFiringRate = frate;
                shooter.ProjectileFiringRate = frate;
                isSetting = true;
            }
            
        }
    }

}
