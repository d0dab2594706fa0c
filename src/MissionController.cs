/*
 * Runs one combat mission. Once the mission manager exposes the current level, it spawns an
 * opening group of enemies half a second apart, then spawns a new one after each kill until the
 * level's quota has been spawned. Enemies report back through OnMonsterDie and the damage
 * callbacks, which forward to playingUI. Kills, headshots, experience and a kill streak are
 * counted per mission and added to the player's records on victory. Start must run before any
 * enemy reports, because it finds the spawn nodes and zeroes the counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissionController : MonoBehaviour {
	private LevelVo _currLevel;
	private uint _currMonsterIndex;
	/// <summary>
	/// Number of monsters spawned so far; it also picks the monster id and the spawn node by
	/// modulo.
	/// </summary>
	private int monsterCount;
	private GameObject[] enemySpawnNodes;
	private int killCount;
	public PlayingUI playingUI;

	private int headShot;
	private int m_Exp;
	private int legendaryNum;

	int conKillCount;
	float lastKillTime;

	/// <summary>
	/// Spawns per monster id (not kills), added to the player's battle record on victory.
	/// </summary>
	Dictionary<string,int> m_EnemyDic = new Dictionary<string, int> ();

	void Start () {

		enemySpawnNodes = GameObject.FindGameObjectsWithTag ("Enemy Spawn");
		monsterCount = 0;

		killCount = 0;
		headShot = 0;
		m_Exp = 0;
		conKillCount = 0;
		lastKillTime = Time.timeSinceLevelLoad;
		m_EnemyDic.Clear ();

		StartCoroutine (startMonster ());
	}
	IEnumerator startMonster()
	{
		// Polls every 0.1 s until a current level exists; spawnMonster reads _currLevel and would
		// fail on null.
		while (Managers.Mission == null || Managers.Mission.currLevel == null) 
		{
			yield return new WaitForSeconds (.1f);
		}
		_currLevel = Managers.Mission.currLevel;

		// Example: with 4 spawn nodes and scene_monster_num 6, only 4 monsters appear at the
		// start.
		int spawnNum = Mathf.Min (enemySpawnNodes.Length, _currLevel.scene_monster_num);
		for (int i = 0; i < spawnNum; i++) 
		{
			spawnMonster ();
			yield return new WaitForSeconds (.5f);
		}

		yield return null;
	}
	void spawnMonster(){
		// Caps total spawns at need_kill_num, so later kills stop adding enemies.
		if (monsterCount >= _currLevel.need_kill_num)
			return;

		// Cycles through the id list; with three ids, the fourth spawn (monsterCount 3) takes
		// index 0 again.
		string monster_id = _currLevel.monster_id [monsterCount % _currLevel.monster_id.Count];

		// The last spawn of the quota becomes the boss unless boss_id is the literal "empty".
		if (monsterCount == _currLevel.need_kill_num-1 && !_currLevel.boss_id.Equals ("empty")) {
			monster_id = _currLevel.boss_id;
		}
		MonsterVo monsterVo = Managers.Data.monsters [monster_id];
		Vector3 spawnPos = enemySpawnNodes [monsterCount % enemySpawnNodes.Length].transform.position;
		GameObject monsterPrefab = Resources.Load (monsterVo.prefab_name) as GameObject;
		// A missing prefab spawns nothing, yet the count, experience and id tally below still
		// advance.
		if (monsterPrefab != null) {
			GameObject enemy = GameObject.Instantiate (monsterPrefab) as GameObject;
			enemy.GetComponent<EnemyController> ().Init (this,monsterVo);
			enemy.transform.position = spawnPos;
		}
		monsterCount++;
		// Experience is credited when a monster spawns, not when it dies.
		m_Exp += monsterVo.addExp;
		if (m_EnemyDic.ContainsKey (monster_id))
			m_EnemyDic [monster_id] += 1;
		else
			m_EnemyDic.Add (monster_id, 1);
	}
	public void OnMonsterDie(MonsterVo vo,bool isShootHead){
		if (isShootHead) {
			playingUI.addItem (PlayerManager.silverId, vo.headshot_add_coin);
		}
		if (isShootHead) {
			playingUI.HeadShootEffect ();
			headShot++;
		}
		killCount++;
		if (playingUI) {
			playingUI.SetKillCount(killCount);
		}

		// A kill within 10 s of the previous one extends the streak, and the broadcast value is
		// capped at 6; a longer gap resets the streak to 1 silently. Example: kills 2 s apart give
		// 1..6, and the sixth adds one to legendaryNum.
		if (killCount==1) {
			conKillCount = 1;
			Messenger<int>.Broadcast("BATTLE_KILL_LEGENDARY",conKillCount);
			lastKillTime = Time.timeSinceLevelLoad;
		}else if (Time.timeSinceLevelLoad - lastKillTime <=10) {
			conKillCount++;
			if(conKillCount>6){
				Messenger<int>.Broadcast("BATTLE_KILL_LEGENDARY",6);
				
			}else{
				Messenger<int>.Broadcast("BATTLE_KILL_LEGENDARY",conKillCount);
			}
			lastKillTime = Time.timeSinceLevelLoad;
			if(conKillCount == 6 )
			{
				legendaryNum += 1;
			}
		} else {
			conKillCount = 1;
			lastKillTime = Time.timeSinceLevelLoad;
		}

		// The quota includes Managers.Mission.deadCreate, so extra creatures raise the number of
		// kills needed to win.
		if (killCount >= _currLevel.need_kill_num + Managers.Mission.deadCreate) {
			float time = Time.timeSinceLevelLoad;
			playingUI.ShowWinEffect (_currLevel.mission_id,m_Exp,headShot,time);
			Managers.Player.SetWinOrLossCount (_currLevel.mission_id, true);
			Managers.Player.AddPlayerRecord (m_EnemyDic);
			Managers.Player.AddPlayerRecord (headShot, PlayerRecord.ShootHead);
			// Records the threshold value, not killCount.
			Managers.Player.AddPlayerRecord (_currLevel.need_kill_num + Managers.Mission.deadCreate, PlayerRecord.KillZombieNum);
			Managers.Player.AddPlayerRecord (legendaryNum, PlayerRecord.SuperPass);
		} else {
			spawnMonster ();
		}

	}
	public void OnPlayerDie(){
		playingUI.ShowLossEffect ();
		Managers.Player.SetWinOrLossCount(_currLevel.mission_id ,false);
	}

	public void OnEnemyDamage(float hpPer){
		playingUI.EnemyHpEffect (hpPer);
	}
	public void OnEnemyDamageNum(float damage){
		// Truncates the damage to an int for display.
		playingUI.EnemyDamageEffect ((int)damage);
	}
	public void OnPlayerDamage(float currHp){
		playingUI.UpdatePlayerHp ();
	}
}
