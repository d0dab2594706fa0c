/*
 * Waits for the player manager to exist, then sets health from the player's current level and
 * loads the inventory with ammo for up to two equipped weapons plus weapon 0. While enabled, it
 * listens for bullet-purchase and grenade-use messages and registers with the event handler found
 * in Awake. Its OnStart_, OnStop_ and OnMessage_ methods forward weapon, zoom, damage and attack
 * events to the mission UI. Update pushes ammo counts to the UI each frame and routes Medical and
 * Genage presses to it. _Instance points at this component from Start until it is destroyed.
 */
using UnityEngine;
using System.Collections;
public class PlayerController : MonoBehaviour {
	
    PlayerManager _player;
    [HideInInspector]
    public vp_FPPlayerDamageHandler damageHander;

    /// <summary>
    /// 该事件控制类
    /// </summary>
    vp_FPPlayerEventHandler m_PlayerEventHandler;

    public MissionController mController;

    public static PlayerController _Instance;


    #region unity method
		
    void Awake()
    {
        // Fetched in Awake because OnEnable runs right after it and registers with this handler;
        // children are searched as well.
        m_PlayerEventHandler = transform.GetComponentInChildren<vp_FPPlayerEventHandler>();
    }
	// Use this for initialization
	void Start () 
    {
        _Instance = this;
        StartCoroutine(InitPlayer());
        
	}

    IEnumerator InitPlayer()
    {
        // Polls every 0.1 seconds plus one frame until Managers.Player is assigned, because the
        // health and inventory steps below read from it.
        while (Managers.Player == null)
        {
            yield return new WaitForSeconds(0.1f);
            yield return null;
        }
        damageHander = GetComponent<vp_FPPlayerDamageHandler>();
		// Max and current health both take the level's currHP, so the player starts at full
		// health.
		int hp = Managers.Player.GetPlayerCurrLevel().currHP;
		damageHander.MaxHealth = hp;
		damageHander.CurrentHealth = hp;
        initInventory();
       
    }

    void initInventory()
    {
        vp_PlayerInventory inventory = this.GetComponent<vp_PlayerInventory>();
        int currWeaponId = Managers.Player.equipWeaponId;
        // Ids of 0 or less skip this slot; weapon 0 is given separately below.
        if (currWeaponId > 0)
        {
            // Level falls back to 1 when the player's weapon dictionary has no entry for this id.
            int lev = 1;
            if (Managers.Player.m_WeaponDic.ContainsKey(currWeaponId))
            {
                lev = Managers.Player.m_WeaponDic[currWeaponId].lev;
            }
            WeaponBaseVo vo = Managers.Data.GetWeaponVoById(currWeaponId, lev);
            vp_UnitBankType bulletType = Managers.Data.weaponTypes[currWeaponId];

            // The bank is sized to one magazine and given loaded with vo.mag rounds, then vo.clips
            // spare units are added; for example, mag 30 and clips 90 give 30 loaded and 90 spare.
            bulletType.Capacity = vo.mag;
            inventory.TryGiveUnitBank(bulletType, vo.mag, currWeaponId);
            inventory.TryGiveUnits(Managers.Data.bulletTypes[currWeaponId], vo.clips);
        }

        int currWeaponId2 = Managers.Player.equipWeaponId2;
        if (currWeaponId2 > 0)
        {
            int lev = 1;
            if (Managers.Player.m_WeaponDic.ContainsKey(currWeaponId2))
            {
                lev = Managers.Player.m_WeaponDic[currWeaponId2].lev;
            }
            WeaponBaseVo vo = Managers.Data.GetWeaponVoById(currWeaponId2, lev);
            vp_UnitBankType bulletType = Managers.Data.weaponTypes[currWeaponId2];

            bulletType.Capacity = vo.mag;
            inventory.TryGiveUnitBank(bulletType, vo.mag, currWeaponId2);
            inventory.TryGiveUnits(Managers.Data.bulletTypes[currWeaponId2], vo.clips);
        }

        // Weapon 0 is given on every call, whatever is equipped, with a fixed 999 spare units
        // instead of a clips count.
        int defaultLev = 1;
        if (Managers.Player.m_WeaponDic.ContainsKey(0))
        {
            defaultLev = Managers.Player.m_WeaponDic[0].lev;
        }
        WeaponBaseVo defaultVo= Managers.Data.GetWeaponVoById(0, defaultLev);
        vp_UnitBankType defaultBulletType = Managers.Data.weaponTypes[0];

        defaultBulletType.Capacity = defaultVo.mag;
        inventory.TryGiveUnitBank(defaultBulletType, defaultVo.mag, 0);
        inventory.TryGiveUnits(Managers.Data.bulletTypes[0], 999);
    }


    public void AddBullet(int id,int num)
    {
        vp_PlayerInventory inventory = this.GetComponent<vp_PlayerInventory>();
        // Adds num spare units of weapon id's bullet type; reached through BUY_BULLET_IN_BATTLE
        // messages.
        inventory.TryGiveUnits(Managers.Data.bulletTypes[id], num);
    }

	public void OnEnable()
	{
        // Each listener is removed in OnDisable with the same delegate, so a disabled player stops
        // reacting.
        Messenger<int, int>.AddListener("BUY_BULLET_IN_BATTLE", AddBullet);
		if( m_PlayerEventHandler != null )
			m_PlayerEventHandler.Register(this);
        Messenger.AddListener("USE_GENAGE", ThrowGenage);
	}


	
	public void OnStart_SetWeapon()
	{
		int index = 0;
		// With a null argument the index stays 0 and the UI is not told.
		if( m_PlayerEventHandler.SetWeapon.Argument != null)
		{
			index = (int)m_PlayerEventHandler.SetWeapon.Argument;
            mController.playingUI.SetWeapon(index);
		}
	}
	
	public void OnStart_Zoom()
	{
        mController.playingUI.SetSniperAim(true);
	}
	
	public void OnStop_Zoom()
	{
        mController.playingUI.SetSniperAim(false);
	}

    public void OnStart_Attack()
    {
        if (m_PlayerEventHandler.Zoom.Active)//AWP开镜开火 这里要还原开镜状态
        {
            // Firing while zoomed drops the zoom after 0.2 seconds and restores it 1.6 seconds
            // later, 1.8 seconds after the shot.
            StartCoroutine(awpAfterFire());
        }
    }
    IEnumerator awpAfterFire() 
    {

        yield return new WaitForSeconds(0.2f);
        m_PlayerEventHandler.Zoom.TryStop(true);
        yield return new WaitForSeconds(1.6f); //预留，AWP的开枪间隔
        m_PlayerEventHandler.Zoom.TryStart(true);
    }

	public void OnDisable()
	{
        Messenger<int, int>.RemoveListener("BUY_BULLET_IN_BATTLE", AddBullet);
        Messenger.RemoveListener("USE_GENAGE", ThrowGenage);
		if( m_PlayerEventHandler != null )
			m_PlayerEventHandler.Unregister(this);
	}

    #endregion

	#region method
	
	void OnMessage_HUDDamageFlash(vp_DamageInfo dam)
	{
		
		if (mController)
		{
			// Sends health as it stands after the damage; skipped when no controller is assigned.
			mController.OnPlayerDamage(damageHander.CurrentHealth);
		}
	}

    //玩家死亡
	void Die()
	{
		if (mController)
		{
			mController.OnPlayerDie();
		}
	}
	#endregion
	
		
	void Update() 
	{
        int currWeapon = m_PlayerEventHandler.CurrentWeaponIndex.Get();
        // The ammo UI is updated only for weapon indexes above 0 and only when both the controller
        // and its UI exist.
        if (currWeapon > 0 && mController  &&  mController.playingUI)
		{
            mController.playingUI.UpdateAmmoUI(currWeapon, m_PlayerEventHandler.CurrentWeaponAmmoCount.Get(), m_PlayerEventHandler.CurrentWeaponClipCount.Get());
		}
			
		
		
		// Button presses only notify the UI; the actual throw happens in ThrowGenage when
		// USE_GENAGE is sent.
		if(vp_Input.GetButtonDown("Medical"))
		{
            mController.playingUI.OnUseMedical();
		}
        if (vp_Input.GetButtonDown("Genage"))
		{
            mController.playingUI.OnUseGenage();
		}
        
	}

    public void ThrowGenage() 
    {
        // Throws only if a ThrowObject sits on this same object, passing this transform.
        ThrowObject to = this.GetComponent<ThrowObject>();
        if (to != null) 
        {
            to.MainPlayerThrow(this.transform);
        }
    }

    void OnDestroy() 
    {
        // Clears the static reference so the destroyed component is not reached through it.
        _Instance = null;
    }

}
