/*
 * Drives the in-battle heads-up display: health, kill progress, weapon ammo and buy-ammo offers,
 * pickup and damage popups, settings, and the win and loss panels. Start launches InitUI, which
 * waits until the player and the current level exist before filling every label. After that, other
 * game code pushes updates through the public methods and through the Messenger events subscribed
 * in OnEnable. Each popup creates its tweens on first use and replays them afterwards. Drops
 * picked up during the level are summed in m_dropItemDic, which feeds the money totals and the win
 * panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayingUI : MonoBehaviour {

	public UILabel lbl_killNum;

	public UILabel lbl_AddItemCount;
	public UISprite lbl_AddItemIcon;
	public GameObject lbl_AddItemObj;

	public GameObject lbl_AddMoneyObj;
	public UILabel lbl_AddMoneyCount;
	public UISprite lbl_AddMoneyIcon;
	
	public UILabel lbl_hp;

	public UILabel lbl_healthBag;
	
	public UILabel lbl_level;
	public UILabel lbl_addCoin;
	public GameObject sp_headShoot;

	public UISlider killProgress;
	public UISlider hpProgress;
	public UISlider enemyHpBar;
	
	public GameObject winPanel;
	public UISprite[] stars;
	public GameObject sp_win;
    public GameObject sp_loss;
    public GameObject lossPanel;

	public GameObject playingUI;
	
	public UILabel weaponAmmo1;
	
	public UILabel weaponAmmo2;
	public UISprite weaponPic2;
	public GameObject weapon2;
	public GameObject weaponSelect1;
	public GameObject weaponSelect2;
	
	public UILabel weaponAmmo3;
	public UISprite weaponPic3;
	public GameObject weapon3;
	public GameObject weaponSelect3;
	
	public GameObject settingPanel;
	
	public vp_UITouchLook touchLook;
	
	public UISlider sensitivity;
	public UISlider volume;
	
	public UILabel lbl_msg;
	
	public GameObject btn_zoom;
	public GameObject crosshair;
	public GameObject btn_autoFire;
	public GameObject btn_fire;
	
	public GameObject sniper_crosshair;

    public UILabel m_MediNum;
    public UILabel m_GenageNum;

    public GameObject m_AddMedicalEffect;

	/// <summary>
	/// Cached in InitUI; the setting handlers use it, so they rely on InitUI having finished.
	/// </summary>
	private PlayerManager _player;
	
	/// <summary>
	/// Kill target from the level data; SetKillCount adds the mission's deadCreate count on top of
	/// it.
	/// </summary>
	private int needKill;
	
	private int killCount = 0;

    public const int m_TimeBetweenSkill = 10;
    /// <summary>
    /// Weapon index whose slot was last highlighted; it starts at 0, so the first UpdateAmmoUI call
    /// with any nonzero index sets the highlights.
    /// </summary>
    private int _index;


    public GameObject m_PickUpDelayObj;
    public UISprite m_PickUpDelayIcon;


    public UILabel playerMoney;
    public UILabel playerSilver;

    public UILabel m_GetMoney;
    public UILabel m_GetSilver;

    /// <summary>
    /// Total picked up in this level for each item id; InitUI clears it, ShowGetMoney reads the
    /// gold and silver entries, and the win panel receives the whole map.
    /// </summary>
    private Dictionary<int, int> m_dropItemDic = new Dictionary<int,int>();

    /// <summary>
    /// Set by ShowLossEffect; it stops UpdatePlayerHp from spending medical kits after death.
    /// </summary>
    private bool isDie;

    private bool isFirst = true;

    private int headshot;
    private float finishTime;
    private int exp;

    public GameObject[] m_Legendary;

    /// <summary>
    /// Pool of damage labels; EnemyDamageEffect borrows an inactive one and EnemyDamageEffectFinish
    /// returns it.
    /// </summary>
    public UILabel[] m_EnemyDamages;




    public GameObject m_WeaponBuyBullet1;
	
	public GameObject m_WeaponBuyBullet2;
	
	public UILabel m_WeaponBuyCost1;
	
	public UILabel m_WeaponBuyCost2;

    public UILabel m_WeaponBuyAdd1;
    public UILabel m_WeaponBuyAdd2;

    public GameObject m_AutoUseMedicalOn;
    public GameObject m_AutoUseMedicalOff;
	
	void Start()
	{
		StartCoroutine(InitUI());
	}

    IEnumerator InitUI()
    {
        // Polls every 0.1 s, starting a fresh copy of this coroutine and ending the current one,
        // until both the player and the current level exist.
        if (Managers.Player == null || Managers.Mission.currLevel == null)
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(InitUI());
            yield break;
        }
      
		yield return new WaitForSeconds(0.1f);
		
        _player = Managers.Player;

        UpdatePlayerHp();

        m_dropItemDic.Clear();
        
        LevelVo level = Managers.Mission.currLevel;
        needKill = level.need_kill_num;
        lbl_killNum.text = killCount + "/"   + needKill;
        // The float cast keeps the fraction, e.g. 5 of 20 kills gives 0.25 rather than the 0 of
        // integer division.
        killProgress.value = (float)killCount / needKill;
        lbl_level.text = level.mission_id.ToString();
		
		NGUITools.SetActive(m_WeaponBuyBullet1,false);
		NGUITools.SetActive(m_WeaponBuyBullet2,false);
        m_GetMoney.text = "0";
        m_GetSilver.text = "0";

        // The stored setting is 0 or 1, and only the matching toggle image shows.
        int auto = PlayerPrefs.GetInt("AutoUseMedical",0);
        m_AutoUseMedicalOff.gameObject.SetActive(auto == 0);
        m_AutoUseMedicalOn.gameObject.SetActive(auto == 1);

		// Weapon id 0 is the first slot; its level defaults to 1 when the player has no entry for
		// it, and its reserve is shown as 999.
		int lev = 1;
		if(Managers.Player.m_WeaponDic.ContainsKey(0)){
			lev = Managers.Player.m_WeaponDic[0].lev;
		}
		WeaponBaseVo vo = Managers.Data.GetWeaponVoById(0,lev);
        weaponAmmo1.text = vo.mag + "/999";

        // An id of 0 or less means the second slot is empty, so its panel is hidden.
        int secondId = Managers.Player.equipWeaponId;
        if (secondId > 0)
        {
            NGUITools.SetActive(weapon2,true);
			int lev2 = 1;
			if(Managers.Player.m_WeaponDic.ContainsKey(secondId)){
				lev2 = Managers.Player.m_WeaponDic[secondId].lev;
			}
			WeaponBaseVo vo2 = Managers.Data.GetWeaponVoById(secondId, lev2);
            weaponAmmo2.text = vo2.mag + "/" + vo2.clips;
            weaponPic2.spriteName = vo2.pic;
        }
        else
        {
            NGUITools.SetActive(weapon2, false);
        }

        int thirdId = Managers.Player.equipWeaponId2;
        if (thirdId > 0)
        {
            NGUITools.SetActive(weapon3,true);
			int lev3 = 1;
			if(Managers.Player.m_WeaponDic.ContainsKey(thirdId)){
				lev3 = Managers.Player.m_WeaponDic[thirdId].lev;
			}
			WeaponBaseVo vo3 = Managers.Data.GetWeaponVoById(thirdId, lev3);
            weaponAmmo3.text = vo3.mag + "/" + vo3.clips;
            weaponPic3.spriteName = vo3.pic;
        }
        else
        {
            NGUITools.SetActive(weapon3, false);
        }
        
        sensitivity.value = _player.sensitivity;
        volume.value = _player.volume;
        touchLook.RotationSensitivity.x = _player.sensitivity;
        // Vertical look speed is two thirds of the horizontal, e.g. a sensitivity of 3 gives 2.
        touchLook.RotationSensitivity.y = _player.sensitivity / 3 * 2;

        m_MediNum.text = Managers.Player.GetOtherItem(PlayerManager.medicalId).num.ToString();
        m_GenageNum.text = Managers.Player.GetOtherItem(PlayerManager.genageId).num.ToString();

        RefreshMoney();
        yield return null;
    }

    public void OnUseMedical()
    {
        // Does nothing unless a kit is in stock.
        if (Managers.Player.GetOtherItem(PlayerManager.medicalId).num > 0)
        {
            // Heals first, then refreshes the bar; with auto-use on and health still at or under
            // half, UpdatePlayerHp calls back into this method before the kit count drops.
            UseMedical();
            UpdatePlayerHp();
            
            Managers.Player.AddItem(PlayerManager.medicalId, -1);
            m_MediNum.text = Managers.Player.GetOtherItem(PlayerManager.medicalId).num.ToString();

            m_AddMedicalEffect.SetActive(true);
        }
    }

    public void UseMedical()
    {
        // Heals half of max health, capped at max: with max 100, a current health of 30 becomes 80
        // and a current health of 70 becomes 100.
        float cuHealth = PlayerController._Instance.damageHander.CurrentHealth + PlayerController._Instance.damageHander.MaxHealth / 2;
        PlayerController._Instance.damageHander.CurrentHealth = cuHealth > PlayerController._Instance.damageHander.MaxHealth ? PlayerController._Instance.damageHander.MaxHealth : cuHealth;
    }
	
	public void OnUseGenage()
    {
		if (Managers.Player.GetOtherItem(PlayerManager.genageId).num > 0)
        {
            // The count drops and USE_GENAGE is broadcast only when a genage is in stock; the
            // listeners carry out its effect.
            Managers.Player.AddItem(PlayerManager.genageId, -1);
			m_GenageNum.text = Managers.Player.GetOtherItem(PlayerManager.genageId).num.ToString();
            Messenger.Broadcast("USE_GENAGE");
        }
    }

    public void OnSensitivityChg(float value)
    {
        touchLook.RotationSensitivity.x = value;
        touchLook.RotationSensitivity.y = value / 3 * 2;
        _player.sensitivity = value;
        // chgSetting marks that the player's settings were changed.
        _player.chgSetting = true;
    }

    public void OnVolumeChg(float value)
    {
        _player.volume = value;
        // AudioListener.volume is global, so this sets the volume for every sound in the scene.
        AudioListener.volume = value;
        _player.chgSetting = true;
    }

    /// <summary>
    /// Buys for the weapon whose offer shows, whichever weapon is wielded: the third slot's when
    /// its offer shows, else the second slot's.
    /// </summary>
    public void OnBuyBullet()
    {
        int chgWeaponId = 0;
        if(!m_WeaponBuyBullet2.activeSelf)
        {
            chgWeaponId = Managers.Player.equipWeaponId;
        }
        else
        {
            chgWeaponId = Managers.Player.equipWeaponId2;
        }

        Weapon info = Managers.Player.GetWeaponById(chgWeaponId);
        WeaponBaseVo vo = Managers.Data.GetWeaponVoById(chgWeaponId, info.lev);

        // An unaffordable purchase only shows a message and changes nothing, e.g. a price of 50
        // with 40 money.
        if (Managers.Player.money >= vo.bullet_price)
        {
            Managers.Player.addMoney(-vo.bullet_price);
            // The weapon id and the ammo amount go out in BUY_BULLET_IN_BATTLE for other code to
            // apply.
            Messenger<int, int>.Broadcast("BUY_BULLET_IN_BATTLE", chgWeaponId, vo.add_bullet);
            ShowSysMsg("+ " + vo.add_bullet + " ammo");

            // Both offers are hidden whichever one was bought, so UpdateAmmoUI can offer again
            // when a weapon next runs dry.
            if(m_WeaponBuyBullet1.activeSelf)
            {
                NGUITools.SetActive(m_WeaponBuyBullet1, false);
            }

            if(m_WeaponBuyBullet2.activeSelf)
            {
                NGUITools.SetActive(m_WeaponBuyBullet2, false);
            }



            // The slot label is written directly as an empty magazine plus the bought reserve, and
            // it stays that way until the next UpdateAmmoUI call.
            if(chgWeaponId == Managers.Player.equipWeaponId) 
            {
                weaponAmmo2.text = "0/" + vo.add_bullet;
            }
            else
            {
                weaponAmmo3.text = "0/" + vo.add_bullet;
            }
        }
        else
        {
            ShowSysMsg("Money Not Enough");
        }
		
    }
	
	public void OnSetNextWeapon()
    {
        vp_LocalPlayer.SetNextWeapon();
    }

    /// <summary>
    /// Index 1 is the first weapon, an index equal to equipWeaponId + 1 is the second slot, and any
    /// other index is the third; e.g. with equipWeaponId 5, index 6 writes weaponAmmo2.
    /// </summary>
    public void UpdateAmmoUI(int index, int ammo, int clips)
    {
        if (index == 1)
        {
            weaponAmmo1.text = ammo + "/" + clips;
        }
        else if (ammo == 0 && clips == 0)
        {
            (index == Managers.Player.equipWeaponId + 1 ? weaponAmmo2 : weaponAmmo3).text = "0/0";
            // When both magazine and reserve are empty, a buy offer opens for that slot, but only
            // if no offer is already showing; the price and the amount come from the weapon's
            // current level.
            if (!m_WeaponBuyBullet1.activeSelf && !m_WeaponBuyBullet2.activeSelf)
            {
                if (index == Managers.Player.equipWeaponId + 1)
                {
                    Weapon info = Managers.Player.GetWeaponById(Managers.Player.equipWeaponId);
                    WeaponBaseVo vo = Managers.Data.GetWeaponVoById(Managers.Player.equipWeaponId, info.lev);

                    m_WeaponBuyCost1.text = vo.bullet_price.ToString();
                    m_WeaponBuyAdd1.text = "+" + vo.add_bullet;
                    NGUITools.SetActive(m_WeaponBuyBullet1, true);
                }
                else
                {
                    Weapon info2 = Managers.Player.GetWeaponById(Managers.Player.equipWeaponId2);
                    WeaponBaseVo vo2 = Managers.Data.GetWeaponVoById(Managers.Player.equipWeaponId2, info2.lev);
                    m_WeaponBuyCost2.text = vo2.bullet_price.ToString();
                    m_WeaponBuyAdd2.text = "+" + vo2.add_bullet;
                    NGUITools.SetActive(m_WeaponBuyBullet2, true);
                }
            }

        }
        else if (index == Managers.Player.equipWeaponId + 1)
        {
            weaponAmmo2.text = ammo + "/" + clips;
        }
        else
        {
            weaponAmmo3.text = ammo + "/" + clips;
        }

        // Highlights change only when the wielded index differs from the last one seen; the
        // third-slot check uses equipWeaponId2 + 1.
        if (_index != index)
        {
            _index = index;
            NGUITools.SetActive(weaponSelect1, index == 1);
            NGUITools.SetActive(weaponSelect2, index == Managers.Player.equipWeaponId + 1);
            NGUITools.SetActive(weaponSelect3, index == Managers.Player.equipWeaponId2 + 1);
        }
    }
    

    public void ShowLossEffect()
    {
        // isDie blocks further auto-heals.
        isDie = true;
        hpProgress.value = 0;
        lbl_hp.text = "0/" + (int)PlayerController._Instance.damageHander.MaxHealth;
        NGUITools.SetActive(sp_loss, true);
        StartCoroutine(showLossPanel());
    }
    
    /// <summary>
    /// After 3 s the loss sprite gives way to the loss panel, the battle UI is hidden, and an
    /// interstitial ad is requested.
    /// </summary>
    IEnumerator showLossPanel()
    {
        yield return new WaitForSeconds(3);
		NGUITools.SetActive(sp_loss, false);
        
         NGUITools.SetActive(lossPanel,true);
         NGUITools.SetActive(playingUI,false);

        ADManager.self.ShowInterstitial();

        StartCoroutine(ShowGG());
    }

    IEnumerator ShowGG()
    {
        yield return new WaitForSeconds(1);
    }

	/// <summary>
	/// With touch input, mouse clicks simulate touches and the cursor stays unlocked; otherwise the
	/// cursor is locked.
	/// </summary>
	private void switchInput(bool touchInput)
	{
		vp_NGUIManager ngui = GetComponent<vp_NGUIManager>();
		if(ngui != null) ngui.SimulateTouchWithMouse = touchInput;
		vp_Utility.LockCursor = !touchInput;
	}
	
	/// <summary>
	/// The values are kept in fields because the win panel is built after a 5 s delay in
	/// showWinPanel.
	/// </summary>
	public void ShowWinEffect(int level, int exp, int headshot, float finishTime)
    {
		NGUITools.SetActive(sp_win,true);
        this.headshot = headshot;
        this.exp = exp;
        this.finishTime = finishTime;

        StartCoroutine(showWinPanel());
    }

    /// <summary>
    /// Shows the first num of the three stars, e.g. 2 shows stars 0 and 1, and records num for the
    /// current level.
    /// </summary>
    void SetStar(int num)
    {
        for (int u = 0; u < 3; u++)
        {
            UISprite star = stars[u];
            NGUITools.SetActive(star.gameObject, u < num);
        }
        Managers.Player.AddLevelStar(Managers.Mission.currMission, Managers.Mission.currLevel.mission_id, num);
    }

    IEnumerator showWinPanel()
    {
        yield return new WaitForSeconds(5);
		NGUITools.SetActive(sp_win,false);
        
        NGUITools.SetActive(winPanel,true);
        NGUITools.SetActive(playingUI,false);

        // The health argument is a fraction of max, e.g. 40 of 100 passes 0.4.
        winPanel.GetComponent<WinPanelController>().Init(m_dropItemDic, finishTime, PlayerController._Instance.damageHander.CurrentHealth / PlayerController._Instance.damageHander.MaxHealth, headshot, exp);
        StartCoroutine(ShowGG());
    }
    #region UI effect
    /// <summary>
    /// Adds itemNum to the running total for itemId, creating the entry on the first pickup, then
    /// plays the popup.
    /// </summary>
    public void addItem(int itemId, int itemNum)
    {
        if(m_dropItemDic.ContainsKey(itemId))
        {
            m_dropItemDic[itemId] += itemNum;
        }
        else
        {
            m_dropItemDic.Add(itemId, itemNum);
        }

        AddItemEffect(itemId, itemNum);
    }

    public void AddItemEffect(int itemId, int itemNum)
    {
        // Gold and silver use the money popup, which rises to (240, 330) and (240, 310)
        // respectively; other items rise 200 units straight up. The offsets only apply when the
        // money tween is first created, and later pickups replay that same tween.
        float upDis = 200;
        float upLeft = 0;
        if (itemId == PlayerManager.goldId)
        {
            upDis = 330;
            upLeft = 240;

            MoneyEffect(itemId, itemNum, upDis, upLeft);
        }
        else if (itemId == PlayerManager.silverId)
        {
            upDis = 310;
            upLeft = 240;

            MoneyEffect(itemId, itemNum, upDis, upLeft);
        }
        else
        {
            ItemEffect(itemId, itemNum);
        }
    }

    private void ItemEffect(int itemId, int itemNum)
    {
        NGUITools.SetActive(lbl_AddItemObj, true);
        lbl_AddItemCount.text = "+" + itemNum.ToString();
        lbl_AddItemIcon.spriteName = Managers.Data.GetProItem(itemId).icon;

        // Tweens are built on the first popup and then rewound and replayed, so rapid pickups
        // restart the animation instead of stacking new tweens.
        if (tp_item == null)
        {
            tp_item = TweenPosition.Begin(lbl_AddItemObj, 0.5f, new Vector3(0, 200, 0));
        }
        else
        {
            tp_item.ResetToBeginning();
            tp_item.PlayForward();
        }

        if (ta_item == null)
        {
            // The fade to 0 starts after a 0.5 s delay, so the count stays readable while it
            // rises, and then fades over 0.5 s.
            ta_item = TweenAlpha.Begin(lbl_AddItemCount.gameObject, 0.5f, 0);
            ta_item.delay = 0.5f;
        }
        else
        {
            ta_item.ResetToBeginning();
            ta_item.PlayForward();
        }

        if (ta_itemIcon == null)
        {
            ta_itemIcon = TweenAlpha.Begin(lbl_AddItemIcon.gameObject, 0.5f, 0);
            ta_itemIcon.delay = 0.5f;
        }
        else
        {
            ta_itemIcon.ResetToBeginning();
            ta_itemIcon.PlayForward();
        }
    }

    private void MoneyEffect(int itemId, int itemNum, float upDis, float upLeft)
    {
        // The totals labels update after 0.5 s, as the popup finishes rising.
        StartCoroutine(ShowGetMoney());
        NGUITools.SetActive(lbl_AddMoneyObj, true);
        lbl_AddMoneyCount.text = "+" + itemNum.ToString();
        lbl_AddMoneyIcon.spriteName = Managers.Data.GetProItem(itemId).icon;

        if (tp_money == null)
        {
            tp_money = TweenPosition.Begin(lbl_AddMoneyObj, 0.5f, new Vector3(upLeft, upDis, 0));
        }
        else
        {
            tp_money.ResetToBeginning();
            tp_money.PlayForward();
        }

        if (ta_moneyCount == null)
        {
            ta_moneyCount = TweenAlpha.Begin(lbl_AddMoneyCount.gameObject, 0.5f, 0);
            ta_moneyCount.delay = 0.5f;
        }
        else
        {
            ta_moneyCount.ResetToBeginning();
            ta_moneyCount.PlayForward();
        }

        if (ta_moneyIcon == null)
        {
            ta_moneyIcon = TweenAlpha.Begin(lbl_AddMoneyIcon.gameObject, 0.5f, 0);
            ta_moneyIcon.delay = 0.5f;
        }
        else
        {
            ta_moneyIcon.ResetToBeginning();
            ta_moneyIcon.PlayForward();
        }
    }

    IEnumerator ShowGetMoney()
    {
        yield return new WaitForSeconds(0.5f);

        // Reads the summed totals, so the labels show the level's whole gold and silver haul
        // rather than the latest pickup.
        if (m_dropItemDic.ContainsKey(PlayerManager.goldId))
        {
            m_GetMoney.text = m_dropItemDic[PlayerManager.goldId].ToString();
        }

        if (m_dropItemDic.ContainsKey(PlayerManager.silverId))
        {
            m_GetSilver.text = m_dropItemDic[PlayerManager.silverId].ToString();
        }
    }

    /// <summary>
    /// Shows the headshot sprite and plays its sound, then runs the same delayed fade as the pickup
    /// popups.
    /// </summary>
    public void HeadShootEffect()
    {
        NGUITools.SetActive(sp_headShoot, true);
        sp_headShoot.GetComponent<PlayAudioOnEnable>().PlaySound();

        if (ta_shootHead == null)
        {
            ta_shootHead = TweenAlpha.Begin(sp_headShoot, 0.5f, 0);
            ta_shootHead.delay = 0.5f;
        }
        else
        {
            ta_shootHead.ResetToBeginning();
            ta_shootHead.PlayForward();
        }
    }

    private TweenPosition tp_item;
    private TweenAlpha ta_item;
    private TweenAlpha ta_itemIcon;

    private TweenPosition tp_money;
    private TweenAlpha ta_moneyCount;
    private TweenAlpha ta_moneyIcon;

    private TweenScale ts_shootHead;
    private TweenAlpha ta_shootHead;

    /// <summary>
    /// Each hit shows the bar and restarts the 2 s timer checked in Update.
    /// </summary>
    public void EnemyHpEffect(float hpPer)
    {
        isEnemyHpShow = true;
        hpShowTime = 0;
        NGUITools.SetActive(enemyHpBar.gameObject, true);
        enemyHpBar.value = hpPer;
    }

    /// <summary>
    /// If every label in the pool is in use, this damage number is not shown.
    /// </summary>
    public void EnemyDamageEffect(int num)
    {
        GameObject obj = null;
        for (int i = 0; i < m_EnemyDamages.Length; ++i)
        {
            if (!m_EnemyDamages[i].gameObject.activeSelf)
            {
                obj = m_EnemyDamages[i].gameObject;
                break;
            }
        }

        if (obj != null)
        {
            obj.SetActive(true);
            obj.GetComponent<UILabel>().text = "-" + num;
            obj.GetComponent<TweenPosition>().PlayForward();
        }
    }

    /// <summary>
    /// Returns a label to the pool: it is hidden and its tween rewound, so the next PlayForward
    /// starts from the beginning.
    /// </summary>
    public void EnemyDamageEffectFinish(GameObject obj)
    {
        obj.SetActive(false);
        obj.GetComponent<TweenPosition>().ResetToBeginning();
    }

    #endregion

    private float hpShowTime = 0;
    private bool isEnemyHpShow = false;

    /// <summary>
    /// The target includes the mission's deadCreate count: with a need of 20, deadCreate 2 and
    /// count 11, the label reads 11/22 and the bar is at 0.5.
    /// </summary>
    public void SetKillCount(int count)
    {
        killCount = count;
        lbl_killNum.text = killCount + "/" + (needKill + Managers.Mission.deadCreate);
        killProgress.value = (float)killCount / (needKill + Managers.Mission.deadCreate);
    }
	
	public void OnRate()
    {
        Application.OpenURL("market://details?id=com.example.shooter");
    }

    public void ReturnToMenu()
    {
        Managers.Mission.ReturnToMenu();
    }

    public void Restart()
    {
        Managers.Mission.RestartCurrent();
    }

    public void GotoNext()
    {
        Managers.Mission.GoToNext();
    }
	
	/// <summary>
	/// If the panel is already open, this leaves the mission instead of closing the panel;
	/// otherwise it opens the panel, requests an ad for the pause location and freezes game time.
	/// </summary>
	public void OpenSetting()
    {
        if (settingPanel.activeSelf)
        {
            ExitFromSetting();            
        }
        else
        {
			NGUITools.SetActive(settingPanel,true);
            
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Pause);
            Time.timeScale = 0;
		}
    }

    /// <summary>
    /// Restores timeScale so gameplay resumes.
    /// </summary>
    public void CloseSetting()
    {
		NGUITools.SetActive(settingPanel,false);
        Time.timeScale = 1;
    }
	
	public void ExitFromSetting()
    {
        // timeScale is global, so it is restored before leaving; otherwise the next scene would
        // stay frozen.
        Time.timeScale = 1;
		Managers.Mission.ReturnToMenu();
    }
	
	public void SetWeapon(int index)
    {
        // Weapon indexes 17, 18 and 19 get the zoom button instead of the crosshair; the auto-fire
        // button is hidden either way.
        if (index == 17 || index == 18 || index == 19)
        {
			NGUITools.SetActive(btn_zoom,true);
			NGUITools.SetActive(crosshair,false);
            NGUITools.SetActive(btn_autoFire, false);
        }
        else
        {
			NGUITools.SetActive(btn_zoom,false);
			NGUITools.SetActive(crosshair,true);
            NGUITools.SetActive(btn_autoFire, false);
        
        }
		
    }
	public void SetSniperAim(bool v)
	{
		NGUITools.SetActive(sniper_crosshair,v);
	}

    public void UpdatePlayerHp()
    {
        lbl_hp.text = (int)PlayerController._Instance.damageHander.CurrentHealth + "/" + (int)PlayerController._Instance.damageHander.MaxHealth;
        hpProgress.value = PlayerController._Instance.damageHander.CurrentHealth / PlayerController._Instance.damageHander.MaxHealth;

        int auto = PlayerPrefs.GetInt("AutoUseMedical",0);
        // With auto-use on, any refresh while alive at or under half health spends a medical kit
        // through OnUseMedical.
        if(auto > 0 && hpProgress.value <= 0.5f && !isDie)
        {
            OnUseMedical();
        }
    }

    void Update()
    {
        if (isEnemyHpShow)
        {
            // Hides the enemy bar once 2 s pass without a new EnemyHpEffect call.
            hpShowTime += Time.deltaTime;
            if (hpShowTime > 2)
            {
                NGUITools.SetActive(enemyHpBar.gameObject, false);
                isEnemyHpShow = false;
            }
        }
    }

    /// <summary>
    /// Fades the message in from fully transparent over 0.2 s, rewinds the upward move left by any
    /// earlier message, and restarts the timer that fades it out.
    /// </summary>
    void ShowSysMsg(string msg)
    {
        lbl_msg.text = msg;
        NGUITools.SetActive(lbl_msg.gameObject, true);

        if (ta_msg == null)
        {
            ta_msg = TweenAlpha.Begin(lbl_msg.gameObject, 0.2f, 1);
            ta_msg.from = 0;
            ta_msg.to = 1;
        }
        else
        {
            ta_msg.ResetToBeginning();
            ta_msg.PlayForward();
        }

        if(tp_msg)
        {
            tp_msg.ResetToBeginning();
        }

        // Only the earlier fade stops, so a pending win or loss panel and the money totals go on.
        if (m_SysMsgFade != null)
            StopCoroutine(m_SysMsgFade);
        m_SysMsgFade = StartCoroutine(SysMsgFade());
    }

    IEnumerator SysMsgFade()
    {
        // After 1 s the fade runs backwards and the label moves up 100 units.
        yield return new WaitForSeconds(1);

        ta_msg.PlayReverse();

        if (tp_msg == null)
        {
            tp_msg = TweenPosition.Begin(lbl_msg.gameObject, 0.2f, new Vector3(0, 100, 0));
        }
        else
        {
            tp_msg.PlayForward();
        }
    }

    private TweenAlpha ta_msg;
    private TweenPosition tp_msg;
    private Coroutine m_SysMsgFade;

    void OnEnable()
    {
        // Every listener added here is removed in OnDisable; the event names and signatures must
        // match the broadcasters' exactly.
        Messenger<int, int>.AddListener("ADD_ITEM_DIRCTORY", addItem);
        Messenger<float>.AddListener("ADD_ITEM_DELAY_STAY", AddItemDelay);
        Messenger<int, int>.AddListener("ADD_ITEM_DELAY_SUC", AddItemSuc);
        Messenger.AddListener("ADD_ITEM_DELAY_FAIL", AddItemFail);
        Messenger.AddListener("REFRESH_MONEY", RefreshMoney);
        Messenger<int>.AddListener("BATTLE_KILL_LEGENDARY", LegendaryShow);
    }

    void OnDisable()
    {
        Messenger<int, int>.RemoveListener("ADD_ITEM_DIRCTORY", addItem);
        Messenger<float>.RemoveListener("ADD_ITEM_DELAY_STAY", AddItemDelay);
        Messenger<int, int>.RemoveListener("ADD_ITEM_DELAY_SUC", AddItemSuc);
        Messenger.RemoveListener("ADD_ITEM_DELAY_FAIL", AddItemFail);
        Messenger.RemoveListener("REFRESH_MONEY", RefreshMoney);
        Messenger<int>.RemoveListener("BATTLE_KILL_LEGENDARY", LegendaryShow);
    }

    /// <summary>
    /// count is 1-based: a count of 1 shows m_Legendary[0].
    /// </summary>
    public void LegendaryShow(int count)
    {
        m_Legendary[count - 1].SetActive(true);
    }

    public void RefreshMoney()
    {
        playerMoney.text = Managers.Player.money.ToString();
        playerSilver.text = Managers.Player.silver.ToString();
    }

    /// <summary>
    /// Shows the pickup progress ring and sets its fill from amount.
    /// </summary>
    public void AddItemDelay(float amount)
    {
        if(!m_PickUpDelayObj.activeSelf)
        {
            m_PickUpDelayObj.SetActive(true);
        }

        m_PickUpDelayIcon.fillAmount = amount;
    }

    /// <summary>
    /// A finished pickup is recorded like any other drop, and then the ring hides.
    /// </summary>
    public void AddItemSuc(int itemId, int itemNum)
    {
        addItem(itemId, itemNum);
        m_PickUpDelayObj.SetActive(false);
    }

    public void AddItemFail()
    {
        m_PickUpDelayObj.SetActive(false);
    }

    /// <summary>
    /// Flips the stored setting between 0 and 1; any nonzero value becomes 0.
    /// </summary>
    public void AutoUseMedical()
    {
        int auto = PlayerPrefs.GetInt("AutoUseMedical",0);
        if(auto == 0)
        {
            auto = 1;
        }
        else
        {
            auto = 0;
        }

        PlayerPrefs.SetInt("AutoUseMedical", auto);

        m_AutoUseMedicalOff.gameObject.SetActive(auto == 0);
        m_AutoUseMedicalOn.gameObject.SetActive(auto == 1);
    }
}
