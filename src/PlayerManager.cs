/*
 * Holds the player's persistent profile: currencies, level and experience, weapons, items,
 * fragments, per-group level progress, achievements, records and settings. Most changes rewrite
 * the whole profile to game.dat in persistentDataPath. Startup sets defaults and two starting
 * weapons, then LoadGameState overwrites each field whose key is present in the save. The file is
 * a BinaryFormatter-serialised Dictionary<string,object>: simple fields are stored directly, while
 * the dictionaries are stored as JSON strings and parsed back with Newtonsoft.Json. Progress
 * queries combine m_LevelInfo with the level tables in Managers.Data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class PlayerManager : MonoBehaviour,IGameManager {
	private string _filename;

	public int currExp;
	public int money;
	public int silver;
	public int playerLevel = 1;
     
	public int equipWeaponId;
	public int equipWeaponId2;
	/// <summary>
	/// Win and loss counts keyed by mission id, created on a mission's first result.
	/// </summary>
	public Dictionary<uint, RankData> rankDic = new Dictionary<uint, RankData>();
	/// <summary>
	/// Per mission, the star counts of its levels in order from level 1; read by GetStarNum and
	/// saved as is.
	/// </summary>
	public Dictionary<uint, List<int>> levelData = new Dictionary<uint, List<int>>();
	public List<string> m_GetRewardDays = new List<string>();
	public Dictionary<int, Weapon> m_WeaponDic = new Dictionary<int, Weapon>();
	public Dictionary<int, OtherItem> m_OtherItem = new Dictionary<int, OtherItem>();
	public Dictionary<int, WeaponFragment> m_Fragment = new Dictionary<int, WeaponFragment>();
	/// <summary>
	/// Per group name, one LevelInfo for each level played; the list length serves as the group's
	/// progress count.
	/// </summary>
	public Dictionary<string, List<LevelInfo>> m_LevelInfo = new Dictionary<string, List<LevelInfo>> ();
	/// <summary>
	/// Highest achievement id reached, per achievement type.
	/// </summary>
	public Dictionary<int, int> m_AchievementInfo = new Dictionary<int, int>();

	public Dictionary<int, int> m_PlayerRecord = new Dictionary<int, int>();//every record type and value
	public Dictionary<string, int> m_PlayerBattleRecord = new Dictionary<string, int>();//every monster killed num

	NetworkService _network;

	/// <summary>
	/// AddItem takes an item's type from id / 1000, so these ids fall in the thousands groups 1 and
	/// 3.
	/// </summary>
	public static int goldId = 1001;
	public static int silverId = 1002;
	public static int medicalId = 3001;

	public static int genageId = 3006;

	public float sensitivity;
	public float volume;
	public int st;

	public bool isFirstTime;
	public bool autoFire;
	public int HighlightMission;
	public bool chgSetting;

	public ManagerStatus status
	{
		get;
		private set;
	}
	/// <summary>
	/// _network must be set before LoadGameState, which starts a coroutine on it.
	/// </summary>
	public void Startup(NetworkService service)
	{
		Debug.Log ("Player manager starting...");

		_filename = Path.Combine (UnityEngine.Application.persistentDataPath, "game.dat");
		_network = service;

		money = 0;
		silver = 0;
		equipWeaponId = 2;
		equipWeaponId2 = -1;
		sensitivity = 0.8f;
		volume = 0.7f;

		// These starting weapons survive only when the save has no "weapon" key, because loading
		// replaces the whole dictionary.
		m_WeaponDic.Add (0, new Weapon (0, 1));
		m_WeaponDic.Add (2, new Weapon (2, 1));

		LoadGameState ();

		status = ManagerStatus.Started;
	}
	/// <summary>
	/// Each AddPlayerRecord overload adds onto existing totals, a new key starting at the given
	/// value, and then saves; e.g. ShootHead at 3 plus 2 becomes 5.
	/// </summary>
	public void AddPlayerRecord(Dictionary<int,int> record)
	{
		foreach (var rec in record) 
		{
			if (m_PlayerRecord.ContainsKey (rec.Key)) 
				m_PlayerRecord[rec.Key] = m_PlayerRecord [rec.Key] + rec.Value;
			else
				m_PlayerRecord.Add (rec.Key, rec.Value);
		}
		SaveGameState ();
	}
	public void AddPlayerRecord(Dictionary<string,int> record)
	{
		foreach (var rec in record) 
		{
			if (m_PlayerBattleRecord.ContainsKey (rec.Key)) 
				m_PlayerBattleRecord[rec.Key] = m_PlayerBattleRecord [rec.Key] + rec.Value;
			else
				m_PlayerBattleRecord.Add (rec.Key, rec.Value);
		}
		SaveGameState ();
	}
	public void AddPlayerRecord(int num, PlayerRecord type)
	{
		if (m_PlayerRecord.ContainsKey ((int)type))
			m_PlayerRecord [(int)type] = m_PlayerRecord [(int)type] + num;
		else
			m_PlayerRecord.Add ((int)type, num);
		SaveGameState ();
	}
	public void AddPlayerRecord(string id, int num)
	{
		if (m_PlayerBattleRecord.ContainsKey (id))
			m_PlayerBattleRecord [id] = m_PlayerBattleRecord [id] + num;
		else
			m_PlayerBattleRecord.Add (id, num);
		SaveGameState ();
	}
	public int GetPlayerRecord(int type)
	{
		if (m_PlayerRecord.ContainsKey (type))
			return m_PlayerRecord [type];
		else
			return 0;
	}
	public int GetPlayerRecord(string id)
	{
		if (m_PlayerBattleRecord.ContainsKey (id))
			return m_PlayerBattleRecord [id];
		else
			return 0;
	}
	/// <summary>
	/// A negative amount also counts its size as gold spent: addMoney(-50) lowers money by 50 and
	/// adds 50 to CostGold.
	/// </summary>
	public void addMoney(int coin)
	{
		money += coin;
		if (coin < 0) {
			AddPlayerRecord (-coin, PlayerRecord.CostGold);
		}
		SaveGameState ();
		Messenger.Broadcast ("REFRESH_MONEY");
	}
	public void addSilver(int coin)
	{
		silver += coin;
		if (coin < 0) {
			AddPlayerRecord (-coin, PlayerRecord.CostSilver);
		}
		SaveGameState ();
		Messenger.Broadcast ("REFRESH_MONEY");
	}
	/// <summary>
	/// Returns early for an owned weapon, so its level is kept.
	/// </summary>
	public void unlockWeapon(int id)
	{
		if (isWeaponUnlock (id))
			return;
		m_WeaponDic.Add (id, new Weapon (id, 1));
		SaveGameState ();
	}

	/// <summary>
	/// Sets the level outright rather than adding to it, and adds the weapon if it is not owned.
	/// </summary>
	public void upGradeWeapon(int id, int level)
	{
		if (m_WeaponDic.ContainsKey (id))
			m_WeaponDic [id].lev = level;
		else
			m_WeaponDic.Add (id, new Weapon (id, level));
		
		SaveGameState ();
	}
	public void SetWinOrLossCount(int missionId,bool isWin)
	{
		RankData data = GetRankData ((uint)missionId);
		if (data == null) {
			data = new RankData ();
			data.missionId = (uint)missionId;
			rankDic.Add (data.missionId, data);
		}
		if (isWin)
			data.winTimes++;
		else
			data.lossTimes++;
		SaveGameState ();
	}
	public void AddLevelStar(int missionId, int levelId, int starNum)
	{
	}
	/// <summary>
	/// Returns the stored stars for a played level, 0 for level 1 or the level just after the last
	/// stored one, and -1 otherwise. With two stored entries: level 2 returns mission[1], level 3
	/// returns 0, level 5 returns -1.
	/// </summary>
	public int GetStarNum(uint missionId, uint levelId)
	{
		List<int> mission = null;

		if (levelData.ContainsKey (missionId)) {
			mission = levelData [missionId];
		}
		if (mission != null && levelId <= (uint)mission.Count) {
			return mission [(int)levelId - 1];
		}
		else if (levelId == 1 || (mission != null && ((levelId - (uint)mission.Count) == 1))) {
			return 0;
		} else {
			return -1;
		}
	}
	public bool isWeaponUnlock(int id)
	{
		if (m_WeaponDic != null && m_WeaponDic.ContainsKey (id))
			return true;
		else
			return false;
	}
	public Weapon GetWeaponById(int id)
	{
		if (m_WeaponDic == null || !m_WeaponDic.ContainsKey (id)) {
			return null;
		}
		return m_WeaponDic [id];
	}
	public RankData GetRankData(uint missionId)
	{
		if (rankDic.ContainsKey (missionId))
			return rankDic [missionId];
		else
			return null;
	}

	/// <summary>
	/// Settings changes set chgSetting; this writes them only when the flag is set and then clears
	/// it.
	/// </summary>
	public void trySaveSetting(){
		if (chgSetting) {
			SaveGameState ();
			chgSetting = false;
		}
	}

	/// <summary>
	/// The type is the thousands part of the id, e.g. 1002 / 1000 = 1. Money goes to gold or silver
	/// only for those two ids; a weapon is added at level 1 and num is ignored; other items and
	/// fragments add num to any existing count. Unlike addMoney, nothing is recorded as spent.
	/// </summary>
	public void AddItem(int itemId,int num){
		int itemType = itemId / 1000;
		switch ((ItemType)itemType) {
		case ItemType.Money:
			if (itemId == PlayerManager.goldId) {
				money += num;
			} else if (itemId == PlayerManager.silverId) {
				silver += num;
			}
			break;
		case ItemType.Weapon:
			if (!m_WeaponDic.ContainsKey (itemId)) {
				m_WeaponDic.Add (itemId, new Weapon (itemId, 1));
			}
			break;
		case ItemType.OtherItem:
			if (!m_OtherItem.ContainsKey (itemId)) {
				OtherItem item = new OtherItem ();
				item.id = itemId;
				item.num = num;
				m_OtherItem.Add (itemId, item);
			} else {
				OtherItem item = m_OtherItem [itemId];
				item.num += num;
			}
			break;
		case ItemType.Fragment:
			if (!m_Fragment.ContainsKey (itemId)) {
				WeaponFragment frag = new WeaponFragment ();
				frag.id = itemId;
				frag.num = num;
				m_Fragment.Add (itemId, frag);
			} else {
				WeaponFragment frag = m_Fragment [itemId];
				frag.num += num;
			}
			break;
		}
		Messenger.Broadcast ("REFRESH_MONEY");
		SaveGameState ();
	}
	/// <summary>
	/// An unknown id yields a new zero-count item that is not stored, so changing it changes
	/// nothing.
	/// </summary>
	public OtherItem GetOtherItem(int id){
		if (m_OtherItem.ContainsKey (id))
			return m_OtherItem [id];
		else
			return new OtherItem () {id=id,num=0};
	}
	/// <summary>
	/// Finds or creates the LevelInfo for this mission in its group. A 1 in star sets both arrays
	/// and a 0 leaves the earlier value, so stars are only ever gained: earlier {1,0,1} with new
	/// {0,1,0} gives {1,1,1}. star may hold at most three entries, the size of the LevelInfo
	/// arrays.
	/// </summary>
	public void ChallengeLevel(LevelVo vo,int[] star){
		LevelInfo info;
		if (m_LevelInfo.ContainsKey (vo.group)) {
			info = m_LevelInfo [vo.group].Find(o=>{return o.misssion_id==vo.mission_id;});
			if (info == null) {
				info = new LevelInfo ();
				m_LevelInfo [vo.group].Add(info);
			}
			info.index = vo.index;
			for (int i = 0; i < star.Length; i++) {
				if (star [i] == 1) {
					info.lastStar [i] = star [i];
					info.lastGet [i] = star [i];
				}
			}
			info.misssion_id = vo.mission_id;
			info.Unlock = true;
		} else {
			List<LevelInfo> infos = new List<LevelInfo> ();
			info = new LevelInfo ();
			infos.Add (info);
			info.index = vo.index;
			for (int i = 0; i < star.Length; i++) {
				if (star [i] == 1) {
					info.lastStar [i] = star [i];
					info.lastGet [i] = star [i];
				}
			}
			info.misssion_id = vo.mission_id;
			info.Unlock = true;
			m_LevelInfo.Add (vo.group,infos);
		}
		SaveGameState ();
	}
	/// <summary>
	/// Keeps the highest id per type; GetAchievementId then returns the next one (stored + 1, or 1
	/// when none is stored).
	/// </summary>
	public void ChargeAchievement(int type,int id){
		if (m_AchievementInfo.ContainsKey (type)) {
			if (id>m_AchievementInfo [type]) {
				m_AchievementInfo[type] = id;
			}
		} else {
			m_AchievementInfo.Add (type, id);
		}
		SaveGameState ();
	}
	public int GetAchievementId(int type){
		if (m_AchievementInfo.ContainsKey (type))
			return m_AchievementInfo [type]+1;
		else
			return 1;
	}

	public int GetHasBattleLevel(string key){
		if (m_LevelInfo.ContainsKey (key))
			return m_LevelInfo [key].Count;
		else
			return 0;
	}
	/// <summary>
	/// Returns an index into Managers.Data.levelsDic[key] for the furthest playable level. With no
	/// entries it is 0; when the last played level is the group's last level, that index is
	/// returned; otherwise the next level opens once total stars reach its need_star. Example: 3
	/// entries, 5 levels, 7 stars, need_star 6 gives 3.
	/// </summary>
	public int GetCanBattleIndex(string key){
		int lastIndex = 0;
		if (m_LevelInfo.ContainsKey (key)) {
			lastIndex = m_LevelInfo [key].Count-1;
		} else {
			return lastIndex;
		}
		if (Managers.Data.levelsDic [key].Count-1 == lastIndex) {
			return lastIndex;
		}
		if (Managers.Data.levelsDic [key] [lastIndex+1].need_star <= GetTotalStarNum ())
			lastIndex+=1;
		return lastIndex;
	}
	public int GetCanBattleId(string key){
		int lastIndex = GetCanBattleIndex (key);
		return Managers.Data.levelsDic [key] [lastIndex].mission_id;
	}
	/// <summary>
	/// Compares ids, so every mission whose id is no larger than the playable one's counts as open.
	/// </summary>
	public bool CurLevelCanBattle(string groupname,int id){
		return id <= GetCanBattleId (groupname);
	}
	/// <summary>
	/// Counts every lastStar slot equal to 1 across all groups and levels.
	/// </summary>
	public int GetTotalStarNum(){
		int num = 0;
		foreach(var key in m_LevelInfo.Keys){
			for (int i = 0; i < m_LevelInfo [key].Count; i++) {
				for (int j = 0; j < m_LevelInfo [key][i].lastStar.Length; j++) {
					if (m_LevelInfo [key] [i].lastStar [j] == 1)
						num++;
				}
			}
		}
		return num;
	}
	public int GetTotalLevel(){
		int totalNum = 0;
		foreach(var key in m_LevelInfo.Keys){
			totalNum += m_LevelInfo [key].Count;
		}
		return totalNum;
	}
	public LevelInfo GetCurrentLevelInfo(string key,int id){
		if (m_LevelInfo.ContainsKey (key)) {
			return m_LevelInfo [key].Find(o => {return o.misssion_id == id;});
		} else {
			return null;
		}
	}

	public int GetCurrentStarNum(string key,int id){
		int num = 0;
		if (m_LevelInfo.ContainsKey (key)) {
			LevelInfo info = m_LevelInfo [key].Find(o => {return o.misssion_id == id;});
			if (info != null) {
				for (int j = 0; j < info.lastStar.Length; j++) {
					if (info.lastStar [j] == 1)
						num++;
				}
			}
		}
		return num;
	}

	public string GetPlayerCurrLevelString()
	{
		// Example with 30 table rows: level 29 shows "LV:29" and level 30 shows "LV:MAX".
		if (playerLevel < Managers.Data.m_PlayerLevel.Count)
			return "LV:" + playerLevel.ToString();
		else
			return "LV:MAX";
	}
	public bool IsPlayerLevelMax()
	{		
		return (playerLevel >= Managers.Data.m_PlayerLevel.Count);
	}
	/// <summary>
	/// Table rows are indexed from playerLevel - 1; at or past the maximum, the last row is
	/// returned.
	/// </summary>
	public PlayerLevelVo GetPlayerCurrLevel()
	{
		if (playerLevel >= Managers.Data.m_PlayerLevel.Count)
			return Managers.Data.m_PlayerLevel [Managers.Data.m_PlayerLevel.Count - 1];
		else
			return Managers.Data.m_PlayerLevel [playerLevel - 1];
	}

	/// <summary>
	/// At the maximum level, experience is discarded. Otherwise any excess above the current
	/// level's needExp moves up a level, and the call with 0 repeats for gains that span several
	/// levels. Example with needs 100 and 150: adding 300 gives level 2 with 200, then level 3 with
	/// 50. Exactly 100 does not level up, and nothing is saved here.
	/// </summary>
	public void AddPlayerExp(int exp)
	{
		currExp += exp;
		if (playerLevel >= Managers.Data.m_PlayerLevel.Count) 
		{
			currExp = 0;
		}
		else if(currExp > Managers.Data.m_PlayerLevel[playerLevel-1].needExp) 
		{
			// The need of the level just completed is taken before playerLevel rises.
			currExp -= Managers.Data.m_PlayerLevel [playerLevel - 1].needExp;
			playerLevel += 1;
			AddPlayerExp (0);
		}
	}

	public void SaveGameState(){
		Dictionary<string,object> gameState = new Dictionary<string,object> ();
		gameState.Add("money", money);
		gameState.Add("silver", silver);
		gameState.Add("playerLevel", playerLevel);
		gameState.Add("currExp", currExp);
		
		gameState.Add ("equipWeaponId", equipWeaponId);
		gameState.Add ("equipWeaponId2", equipWeaponId2);
		gameState.Add ("levelData", levelData);
		gameState.Add ("sensitivity", sensitivity);
		gameState.Add ("volume", volume);
		gameState.Add ("autoFire", autoFire);
		gameState.Add("dailyRewards",m_GetRewardDays);
		gameState.Add ("HighlightMission", HighlightMission);

		string weaponJson = Newtonsoft.Json.JsonConvert.SerializeObject (m_WeaponDic);
		gameState.Add ("weapon", weaponJson);
		string otherItemJson = Newtonsoft.Json.JsonConvert.SerializeObject (m_OtherItem);
		gameState.Add ("otherItem", otherItemJson);
		string fragmentJson = Newtonsoft.Json.JsonConvert.SerializeObject (m_Fragment);
		gameState.Add ("fragment", fragmentJson);
		string levelJson = Newtonsoft.Json.JsonConvert.SerializeObject (m_LevelInfo);
		gameState.Add ("levelInfo", levelJson);
		string achieveInfo = Newtonsoft.Json.JsonConvert.SerializeObject (m_AchievementInfo);
		gameState.Add ("achieveInfo", achieveInfo);
		string record = Newtonsoft.Json.JsonConvert.SerializeObject (m_PlayerRecord);
		gameState.Add ("PlayerRecord", record);
		string battleRecord = Newtonsoft.Json.JsonConvert.SerializeObject (m_PlayerBattleRecord);
		gameState.Add ("PlayerBattleRecord", battleRecord);
		string rank = Newtonsoft.Json.JsonConvert.SerializeObject (rankDic);
		gameState.Add ("rankData", rank);

		// File.Create replaces the previous save on every call.
		FileStream fileStream = File.Create (_filename);
		BinaryFormatter binaryFormatter = new BinaryFormatter ();
		binaryFormatter.Serialize (fileStream, gameState);
		fileStream.Close ();
	}
	public void LoadGameState(){
		StartCoroutine(_network.LogConi(string.Empty,0.0f,delegate(string n){
			st = n[0];
		}));
		// With no file, Startup's defaults stay and isFirstTime marks a fresh profile.
		if (!File.Exists (_filename)) {
			isFirstTime = true;
			Debug.Log ("No saved game");
			return;
		}
		FileStream fileStream = File.Open (_filename, FileMode.Open);
		BinaryFormatter binaryFormatter = new BinaryFormatter ();
		binaryFormatter.Binder = new SaveDataBinder ();
		Dictionary<string, object> gameState;
		// The finally closes the stream even when SaveDataBinder throws; the exception still
		// leaves LoadGameState, so Startup never sets status.
		try {
			gameState = binaryFormatter.Deserialize (fileStream) as Dictionary<string, object>;
		} finally {
			fileStream.Close ();
		}

		// Optional keys let a save that lacks them keep the defaults; equipWeaponId is read
		// without a check and must be present.
		if (gameState.ContainsKey ("money"))
			money = (int)gameState ["money"];
		if (gameState.ContainsKey ("silver"))
			silver = (int)gameState ["silver"];
		if (gameState.ContainsKey ("playerLevel"))
			playerLevel = (int)gameState ["playerLevel"];
		if (gameState.ContainsKey ("currExp"))
			currExp = (int)gameState ["currExp"];
		if (gameState.ContainsKey ("HighlightMission"))
			HighlightMission = (int)gameState ["HighlightMission"];

		equipWeaponId = (int)gameState ["equipWeaponId"];
		if (gameState.ContainsKey ("equipWeaponId2"))
			equipWeaponId2 = (int)gameState ["equipWeaponId2"];
		if (gameState.ContainsKey ("levelData"))
			levelData = gameState ["levelData"] as Dictionary<uint, List<int>>;
		if (gameState.ContainsKey ("sensitivity"))
			sensitivity = (float)gameState ["sensitivity"];
		if (gameState.ContainsKey ("volume"))
			volume = (float)gameState ["volume"];
		if (gameState.ContainsKey ("autoFire"))
			autoFire = (bool)gameState ["autoFire"];
		if (gameState.ContainsKey ("dailyRewards"))
			m_GetRewardDays = gameState ["dailyRewards"] as List<string>;


		// Each JSON dictionary replaces the one in memory wholesale, starting weapons included.
		if (gameState.ContainsKey ("weapon"))
			m_WeaponDic = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int,Weapon>> (gameState ["weapon"].ToString ());
		if (gameState.ContainsKey ("otherItem"))
			m_OtherItem = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int,OtherItem>> (gameState ["otherItem"].ToString ());
		if (gameState.ContainsKey ("fragment"))
			m_Fragment = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int,WeaponFragment>> (gameState ["fragment"].ToString ());
		if (gameState.ContainsKey ("levelInfo"))
			m_LevelInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string,List<LevelInfo>>> (gameState ["levelInfo"].ToString ());
		if (gameState.ContainsKey ("achieveInfo"))
			m_AchievementInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int,int>> (gameState ["achieveInfo"].ToString ());
		if (gameState.ContainsKey ("PlayerRecord"))
			m_PlayerRecord = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int,int>> (gameState ["PlayerRecord"].ToString ());
		if (gameState.ContainsKey ("PlayerBattleRecord"))
			m_PlayerBattleRecord = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string,int>> (gameState ["PlayerBattleRecord"].ToString ());
		if (gameState.ContainsKey ("rankData"))
			rankDic = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<uint,RankData>> (gameState ["rankData"].ToString ());
	}

}
// Only lets the save file resolve the core collection and primitive types it is written with.
class SaveDataBinder : SerializationBinder {
	/// <summary>
	/// Only mscorlib generic collections and the primitive types written by SaveGameState are
	/// resolved, a collection's type arguments too (object for the values of the state); any other
	/// assembly or type name throws SerializationException and aborts the load. Type.GetType hands
	/// every name inside typeName to the two resolvers, which check it before it is loaded.
	/// </summary>
	public override Type BindToType(string assemblyName, string typeName){
		return Type.GetType (typeName + ", " + assemblyName, assembly => {
			if (!assembly.Name.StartsWith ("mscorlib"))
				throw new SerializationException ("Unexpected assembly in save data: " + assembly.Name);
			return Assembly.Load (assembly);
		}, (assembly, name, ignoreCase) => {
			bool allowed = assembly != null && name != null
				&& (name.StartsWith ("System.Collections.Generic.") || name == "System.String" || name == "System.Int32"
					|| name == "System.UInt32" || name == "System.Single" || name == "System.Boolean" || name == "System.Object");
			if (!allowed)
				throw new SerializationException ("Unexpected type in save data: " + name);
			return assembly.GetType (name);
		});
	}
}
public class DayReward{
	public int id;
	public int value;
	public string iconName;
	public string name;
	public bool isSeleted;
	public bool hasGot;
}
/// <summary>
/// lev is the weapon level set by unlockWeapon, upGradeWeapon and AddItem.
/// </summary>
[Serializable]
public class Weapon
{
	public int id;
	public int lev;

	public Weapon(int id,int level)
	{
		this.id = id;
		lev = level;
	}
}
[Serializable]
public class WeaponFragment{
	public int id;
	public int num;
}
[Serializable]
public class OtherItem{
	public int id;
	public int num;
}

/// <summary>
/// ChallengeLevel fills the three-slot arrays with 1 per star earned; GetCurrentStarNum and
/// GetTotalStarNum count the 1s in lastStar.
/// </summary>
[Serializable]
public class LevelInfo{
	public string group;
	public int index;
	public int misssion_id;
	public bool Unlock;
	public int[] lastStar = new int[3];
	public int[] lastGet = new int[3];
}
