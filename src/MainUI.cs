/*
 * Drives the main menu: a landing panel, a head panel with player stats, and sub-panels for
 * missions, weapons, shop, items, bag, achievements and settings. hideAllPanel and hideAllSelect
 * clear the sub-panels and their tab highlights. Each On* opener calls them before showing its own
 * panel, and returns early if that panel is already open. While enabled, the menu listens on the
 * Messenger for system messages and for money or level refreshes. Start either resumes the mission
 * map after a battle or runs Init, then sets up languages, the auto-medical toggle and the banner
 * ad; Update maps Escape to back or quit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ChartboostSDK;

public class MainUI : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null once this menu is destroyed.
	/// </summary>
	public static MainUI m_Instance;

	public GameObject itemSelect;
	public GameObject weaponSelect;
	public GameObject shopSelect;
	public GameObject missionSelect;

	public GameObject levelPanel;
	public GameObject weaponPanel;
	public GameObject shopPanel;
	public UILabel playerMoney;
	public UILabel playerSilver;
	public UILabel playerMedical;
	public UILabel playerGerge;


	public UILabel lbl_msg;
	public UILabel m_PlayerLevel;
	public UISprite m_PlayerIcon;
	public UILabel m_CurrHP;
	public UILabel m_Exp;
	public UISlider m_ExpSlider;
	public GameObject msgPanel;
	public GameObject selectPanel;

	public GameObject settingPanel;
	public UISlider sensitivity;
	public UISlider volume;
	public UILabel sensiLabel;
	public UILabel volmeLabel;

	public UILabel version;

	public GameObject quitPanel;
	public GameObject m_BattleRewardPanel;
	public GameObject m_MissionListPanel;
	public GameObject m_HeadPanel;
	public GameObject m_UpgratePanel;


	public GameObject m_ItemPanel;
	public GameObject m_AchievePanel;
	public GameObject m_BagPanel;
	public GameObject m_RewardDetailPanel;
	public GameObject m_FirstPanel;

	/// <summary>
	/// A sprite is shown only when its GameObject name equals the current Localization.language.
	/// </summary>
	public UISprite[] m_LanguageSelected;
    public GameObject m_AutoUseMedicalOn;
    public GameObject m_AutoUseMedicalOff;

	/// <summary>
	/// Created on the first message and replayed on later ones.
	/// </summary>
	TweenAlpha ta_msg;
	TweenPosition tp_msg;

	/// <summary>
	/// Maps a language button's GameObject name, such as EN, to the name set on
	/// Localization.language; filled in Start.
	/// </summary>
	Dictionary<string, string> m_Languages = new Dictionary<string, string> ();

	public void Awake ()
	{
		m_Instance = this;
	}


	/// <summary>
	/// Hides sub-panels only; the head, landing, select, quit and reward detail panels are left as
	/// they are.
	/// </summary>
	void hideAllPanel ()
	{
		NGUITools.SetActive (levelPanel, false);
		NGUITools.SetActive (weaponPanel, false);
		NGUITools.SetActive (shopPanel, false);
		NGUITools.SetActive (m_AchievePanel, false);
		NGUITools.SetActive (settingPanel, false);

		NGUITools.SetActive (m_BattleRewardPanel, false);
		NGUITools.SetActive (m_MissionListPanel, false);
		NGUITools.SetActive (m_UpgratePanel, false);

		NGUITools.SetActive (m_ItemPanel, false);
		NGUITools.SetActive (m_AchievePanel, false);
		NGUITools.SetActive (m_BagPanel, false);
	}

	void hideAllSelect ()
	{
		NGUITools.SetActive (itemSelect, false);
		NGUITools.SetActive (weaponSelect, false);
		NGUITools.SetActive (shopSelect, false);
		NGUITools.SetActive (missionSelect, false);
	}

	/// <summary>
	/// open first panel
	/// </summary>
	public void EnterFirstPanel ()
	{
		// Leaves the landing panel for the head panel and opens the mission select through
		// EnterGame.
		m_FirstPanel.SetActive (false);
		m_HeadPanel.SetActive (true);
		EnterGame ();
	}

	/// <summary>
	/// back to first panel
	/// </summary>
	public void BackLoadPanel ()
	{
		m_HeadPanel.gameObject.SetActive (false);
		hideAllPanel ();
		hideAllSelect ();
		m_FirstPanel.SetActive (true);
	}

	/// <summary>
	/// open shop page
	/// </summary>
	public void EnterShop ()
	{
		// Goes through EnterFirstPanel so the head panel is up, then swaps the mission select for
		// the shop.
		EnterFirstPanel ();
		OnShop ();
	}

	/// <summary>
	/// back to headpanel 
	/// </summary>
	public void GotoFirstPanel ()
	{
		// Tab highlights are not cleared here; OnHome clears them first.
		hideAllPanel ();
		NGUITools.SetActive (m_HeadPanel, true);
		NGUITools.SetActive (selectPanel, false);
	}

	public void OnHome ()
	{
		hideAllSelect ();
		GotoFirstPanel ();
	}

	/// <summary>
	/// open mission select
	/// </summary>
	public void EnterGame ()
	{
		hideAllPanel ();
		hideAllSelect ();
		NGUITools.SetActive (selectPanel, true);
		NGUITools.SetActive (missionSelect, true);
	}

	public void showQuitPanel ()
	{

		NGUITools.SetActive (quitPanel, true);
		// Opening the quit prompt also drops the AdMob banner and shows a Chartboost interstitial
		// at the Quit location.
		ADManager.self.DestoryAdmobBanner();
		Chartboost.showInterstitial (CBLocation.Quit);
	}

	public void hideQuitPanel ()
	{
		
		NGUITools.SetActive (quitPanel, false);
	}

	/// <summary>
	/// usr choice quit game, save data
	/// </summary>
	public void QuitGame ()
	{
		// Settings changed through the sliders are handed to trySaveSetting before
		// Application.Quit ends the app.
		Managers.Player.trySaveSetting();
		Application.Quit ();
	}

	public void HideDailyPanel ()
	{
		GotoFirstPanel ();
	}

	/// <summary>
	/// jump to store page from WeaponSelectPanel
	/// </summary> 
	public void JumpToStore ()
	{
		// selectPanel is shown first, since GotoFirstPanel may have hidden it.
		NGUITools.SetActive (selectPanel, true);
		OnShop ();
	}

	/// <summary>
	/// jump to setting page from daily panel
	/// </summary>
	public void JumpToSetting ()
	{
		NGUITools.SetActive (selectPanel, true);
		OnSetting ();
	}

	public void OnSetting ()
	{		
		if (settingPanel.activeSelf) {
			return;
		}

		hideAllPanel ();
		NGUITools.SetActive (settingPanel, true);

		hideAllSelect ();

		sensitivity.value = Managers.Player.sensitivity;
		volume.value = Managers.Player.volume;
	}

	public void OnSensitivityChg (float value)
	{
		Managers.Player.sensitivity = value;
		// The F format gives fixed-point text, for example 0.5 as 0.50 with the usual two
		// decimals.
		sensiLabel.text = "Sensitivity:" + value.ToString ("F");
		// Marks the settings as changed for the save that QuitGame requests.
		Managers.Player.chgSetting = true;
	}

	public void OnVolumeChg (float value)
	{
		Managers.Player.volume = value;
		volmeLabel.text = "Volume:" + value.ToString ("F");        
		// AudioListener.volume applies at once to all audio in the scene.
		AudioListener.volume = value;
		Managers.Player.chgSetting = true;
        
	}

	public void OnShop ()
	{
		if (shopPanel.activeSelf) {
			return;
		}

		hideAllPanel ();
		hideAllSelect ();

		NGUITools.SetActive (shopSelect, true);
		NGUITools.SetActive (shopPanel, true);
	}

	public void OnAchieve ()
	{
		if (m_AchievePanel.activeSelf) {
			return;
		}

		hideAllPanel ();
		hideAllSelect ();

		NGUITools.SetActive (m_AchievePanel, true);
	}

	public void OnHideAchievePanel ()
	{
		NGUITools.SetActive (m_AchievePanel, false);
		GotoFirstPanel ();
	}

	public void OnBag ()
	{
		if (m_BagPanel.activeSelf) {
			return;
		}

		hideAllPanel ();
		hideAllSelect ();

		NGUITools.SetActive (m_BagPanel, true);
	}

	public void OnHideBagPanel ()
	{
		NGUITools.SetActive (m_BagPanel, false);
		GotoFirstPanel ();
	}

	public void OnRewardDetailPanel ()
	{
		m_RewardDetailPanel.SetActive (true);
	}

	public void OnHideRewardDetialPanel ()
	{
		m_RewardDetailPanel.SetActive (false);
	}


	public void OnWeapon ()
	{
		if (weaponPanel.activeSelf) {
			return;
		}

		hideAllPanel ();
		hideAllSelect ();

		NGUITools.SetActive (weaponPanel, true);
		NGUITools.SetActive (weaponSelect, true);
	}

	public void OnHideWeaponPanel ()
	{
		NGUITools.SetActive (weaponPanel, false);
		NGUITools.SetActive (weaponSelect, false);
		GotoFirstPanel ();
	}

	public void OnShowUpgradePanel (WeaponBaseVo vo)
	{
		if (m_UpgratePanel.activeSelf) {
			return;
		}

		// Only panels are hidden, so whichever tab highlight was lit stays lit while upgrading.
		hideAllPanel ();

		NGUITools.SetActive (m_UpgratePanel, true);

		// Init runs after activation and receives the weapon to upgrade.
		m_UpgratePanel.GetComponent<WeaponUpgradeUI> ().Init (vo);
	}

	public void OnShowItemsPanel ()
	{
		if (m_ItemPanel.activeSelf) {
			return;
		}

		hideAllPanel ();
		hideAllSelect ();

		NGUITools.SetActive (m_ItemPanel, true);

		NGUITools.SetActive (itemSelect, true);
	}

	public void OnHideItemsPanel ()
	{
		NGUITools.SetActive (m_ItemPanel, false);
		NGUITools.SetActive (itemSelect, false);
		GotoFirstPanel ();
	}

	public void OnLevel ()
	{
		if (levelPanel.activeSelf) {
			return;
		}

		hideAllPanel ();
		hideAllSelect ();
		NGUITools.SetActive (levelPanel, true);
	}


	void Start ()
	{
		// After a battle, the menu skips the landing panel and reopens the mission map on the
		// group of the level just played. Clearing backFromBattle makes the next load start fresh
		// through Init.
		if ((Managers.Mission != null) && Managers.Mission.backFromBattle) {
			m_FirstPanel.SetActive (false);
			EnterFirstPanel ();
			RefreshMoney ();
			RefreshLevel ();
			selectPanel.GetComponent<BattleMapManager> ().DefaultSelect (Managers.Mission.currLevel.group);
			Managers.Mission.backFromBattle = false;
		} else {
			Init ();
		}

		version.text = "Ver:" + Application.version;

		m_Languages.Clear ();
		m_Languages.Add ("CN", "Chinese");
		m_Languages.Add ("CK", "Chinese_HK");
		m_Languages.Add ("EN", "English");
		m_Languages.Add ("ES", "Spain");
		m_Languages.Add ("JP", "Japanese");
		m_Languages.Add ("RU", "Russian");

		SetLangugeSelected ();

        // Stored as 0 for off and 1 for on, with 0 as the default; the two toggle objects show
        // that state.
        int autoUseMedical = PlayerPrefs.GetInt("AutoUseMedical", 0);
        
        m_AutoUseMedicalOff.gameObject.SetActive(autoUseMedical == 0);
        m_AutoUseMedicalOn.gameObject.SetActive(autoUseMedical == 1);

		ADManager.self.QuestAdmobBanner ();
	}

	void ShowSysMsg (string msg)
	{
		lbl_msg.text = msg;
		NGUITools.SetActive (msgPanel, true);

		// The first message builds a 0.2 second fade-in from alpha 0 to 1. Later messages rewind
		// and replay it, and also rewind the slide tween so the panel returns to its start
		// position.
		if (ta_msg == null) {
			ta_msg = TweenAlpha.Begin (msgPanel, 0.2f, 1);
			ta_msg.from = 0;
			ta_msg.to = 1;
		} else {
			ta_msg.ResetToBeginning ();
			ta_msg.PlayForward ();
		}

		if (tp_msg) {
			tp_msg.ResetToBeginning ();
		}


		// Stopping the pending SysMsgFade gives each new message its full second on screen; this
		// stops every coroutine on this behaviour.
		StopAllCoroutines ();
		StartCoroutine (SysMsgFade ());
	}

	IEnumerator SysMsgFade ()
	{
		// After one second the fade is reversed and the panel slides to local position (0, 100, 0)
		// over 0.2 seconds; the slide tween is built once and replayed.
		yield return new WaitForSeconds (1.0f);
		ta_msg.PlayReverse ();
		if (tp_msg == null) {
			tp_msg = TweenPosition.Begin (msgPanel, 0.2f, new Vector3 (0, 100, 0));
		} else {
			tp_msg.PlayForward ();
		}
	}

	void OnEnable ()
	{
		// Listeners exist only while the menu is enabled and are removed in OnDisable. Event names
		// are matched as exact strings, so senders must spell them the same way.
		Messenger<string>.AddListener ("SHOW_SYSTEM_MESSAGE", ShowSysMsg);
		Messenger.AddListener ("REFRESH_MONEY", RefreshMoney);
		Messenger.AddListener ("REFRESH_LEVLE", RefreshLevel);
	}

	void OnDisable ()
	{
		Messenger<string>.RemoveListener ("SHOW_SYSTEM_MESSAGE", ShowSysMsg);
		Messenger.RemoveListener ("REFRESH_MONEY", RefreshMoney);
		Messenger.RemoveListener ("REFRESH_LEVLE", RefreshLevel);
	}

	void Init ()
	{
		RefreshMoney ();
		RefreshLevel ();
		AudioListener.volume = Managers.Player.volume;

	}

	IEnumerator ShowGG ()
	{
		yield return new WaitForSeconds (1.5f);

	}

	public void RefreshMoney ()
	{
		playerMoney.text = Managers.Player.money.ToString ();
		playerSilver.text = Managers.Player.silver.ToString ();
		playerMedical.text = Managers.Player.GetOtherItem (PlayerManager.medicalId).num.ToString ();
		playerGerge.text = Managers.Player.GetOtherItem (PlayerManager.genageId).num.ToString ();
	}

	public void RefreshLevel ()
	{
		m_PlayerLevel.text = Managers.Player.GetPlayerCurrLevelString ();
		PlayerLevelVo vo = Managers.Player.GetPlayerCurrLevel ();
		m_PlayerIcon.spriteName = vo.honor_icon;
		// Fill is the share of the current level's needed experience: 30 of 120 gives 0.25.
		m_ExpSlider.value = (float)Managers.Player.currExp / (float)vo.needExp;
		m_Exp.text = Managers.Player.currExp.ToString () + "/" + vo.needExp;
		m_CurrHP.text = vo.currHP.ToString ();
	}

	public void OnRate ()
	{
		Application.OpenURL ("market://details?id=com.ixvelin.GUNSHOOTFIREWAR");
	}

	public void OnGetAdReward ()
	{
		ADManager.self.ShowGoldVideo ();
	}

	void Update ()
	{
		
		// Escape closes the app if the quit prompt is already up, opens the prompt from the head
		// or landing panel, and otherwise goes back to the head panel.
		if (Input.GetKeyDown (KeyCode.Escape)) {

			if (quitPanel.activeSelf) {
				Application.Quit ();
                return;
			}

			// The head panel stands under every sub-panel, so it counts only once GotoFirstPanel's
			// panels are all shut.
			bool subPanel = System.Array.Exists (new GameObject[] { selectPanel, levelPanel, weaponPanel, shopPanel, settingPanel,
				m_AchievePanel, m_BattleRewardPanel, m_MissionListPanel, m_UpgratePanel, m_ItemPanel, m_BagPanel }, p => p.activeSelf);
			if ((m_HeadPanel.activeSelf && !subPanel) || m_FirstPanel.activeSelf){
				showQuitPanel();
			} else {
				GotoFirstPanel();
			}
		}

	}

	public void LauguageClicked (GameObject obj)
	{
		// The clicked object's name must be a key of m_Languages; any other name throws
		// KeyNotFoundException.
		Localization.language = m_Languages [obj.name];
		SetLangugeSelected ();
	}

	public void SetLangugeSelected ()
	{
		for (int i = 0; i < m_LanguageSelected.Length; i++) {
			// Highlights are matched by the full language name, not by the two-letter button
			// names.
			m_LanguageSelected [i].gameObject.SetActive (m_LanguageSelected [i].gameObject.name == Localization.language);
		}
	}

	public void OnDestroy ()
	{
		// Drops the banner requested in Start and clears the static instance.
		ADManager.self.DestoryAdmobBanner ();
		m_Instance = null;
	}

    public void AutoUseMedical()
    {
        int val = PlayerPrefs.GetInt("AutoUseMedical", 0);
    
        // Flips the stored flag: 0 becomes 1, and any other value becomes 0.
        if(val == 0)
            val = 1;
        else
            val = 0;

        PlayerPrefs.SetInt("AutoUseMedical", val);        
        m_AutoUseMedicalOff.gameObject.SetActive(val == 0);
        m_AutoUseMedicalOn.gameObject.SetActive(val == 1);
    }
}
