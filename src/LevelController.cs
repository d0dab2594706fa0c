/*
 * Shows one group's missions in twenty fixed level slots and pages through them when the group has
 * more than twenty. InitBattleList loads the group's list, fills the slots and opens the page
 * holding the player's current battle id. NextPage and PrePage then refill the slots from
 * missionList and rescale them by that id. The static instance is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelController : MonoBehaviour
{
	[HideInInspector]
	public static LevelController _Instance;
	public BattleReward m_BattleReward;
	public string m_GroupName = "TTT";
	public GameObject[] m_Levels;//20
	int m_MaxPage;
	int m_CurPage;
	int m_last;
	int m_id;
	public GameObject m_PrePageBtn;
	public GameObject m_NextPageBtn;

	List<LevelVo> missionList;

	void Awake ()
	{
		_Instance = this;
	}

	public void HideLevels ()
	{
		for (int i = 0; i < m_Levels.Length; i++) {
			m_Levels [i].SetActive (false);
		}
	}

	public void InitBattleList (string groupName)
	{
		// The same group is already shown, so nothing is rebuilt. OnDisable resets the name, so
		// reopening the panel always rebuilds.
		if (groupName.Equals (m_GroupName)) {
			return;
		}

		m_GroupName = groupName;
		missionList = Managers.Data.levelsDic [groupName];

		HideLevels ();
		m_PrePageBtn.SetActive (false);
		m_NextPageBtn.SetActive (false);
		// Up to 20 missions fit on one page, so the page buttons stay hidden and the page counters
		// are not set.
		if (missionList.Count <= 20) {
			for (int i = 0; i < missionList.Count; i++) {
				m_Levels [i].SetActive (true);
				m_Levels [i].GetComponent<MissionRender> ().SetVO (missionList [i]);
			}
			m_id = Managers.Player.GetCanBattleId (groupName);
			
			m_BattleReward.Init (groupName,m_id);
			m_BattleReward.gameObject.SetActive(true);
		} else {
			// Pages hold 20 slots, so 45 missions give m_last 5 and m_MaxPage 3. m_id is treated
			// as a 1-based position: id 41 opens page 3, starting at index 40 with 5 slots filled.
			m_last = missionList.Count % 20;
			m_MaxPage = missionList.Count / 20;
			if (m_last > 0)
				m_MaxPage++;

			m_id = Managers.Player.GetCanBattleId (groupName);

			int rest = m_id % 20;
			int fullPages = m_id / 20;
			m_CurPage = fullPages;
			if (rest > 0)
				m_CurPage++;

			int start = (m_CurPage - 1) * 20;
			int over = 20;
			if (m_CurPage == m_MaxPage && m_last > 0) {
				over = m_last;
			}
			
			for (int i = 0; i < over; i++) {
				m_Levels [i].SetActive (true);
				m_Levels [i].GetComponent<MissionRender> ().SetVO (missionList [start + i]);
			}

			m_BattleReward.Init (groupName,m_id);
			m_BattleReward.gameObject.SetActive(true);
			m_PrePageBtn.SetActive (true);
			m_NextPageBtn.SetActive (true);
		}
		
	}

	public void SetLevelScale (int level)
	{
		for (int i = 0; i < m_Levels.Length; i++) {
			m_Levels [i].GetComponent<MissionRender> ().SetScale (level);
		}
	}
	
	public void OnDisable ()
	{
		m_GroupName = "Empty";
	}

	public void OnStarMission ()
	{
		Managers.Mission.StartMission ();
	}

	public void NextPage ()
	{
		if (m_CurPage == m_MaxPage) {
			return;
		}

		m_CurPage++;
		// Hiding every slot first keeps slots past a short last page from showing stale missions.
		HideLevels ();

		int start = (m_CurPage - 1) * 20;
		int over = 20;
		if (m_CurPage == m_MaxPage && m_last > 0) {
			over = m_last;
		}
		for (int i = 0; i < over; i++) {
			m_Levels [i].SetActive (true);
			m_Levels [i].GetComponent<MissionRender> ().SetVO (missionList [start + i]);
		}

		SetLevelScale (m_id);
	}

	public void PrePage ()
	{
		if (m_CurPage == 1) {
			return;
		}

		m_CurPage--;
		HideLevels ();

		int start = (m_CurPage - 1) * 20;
		int over = 20;
		if (m_CurPage == m_MaxPage && m_last > 0) {
			over = m_last;
		}
		for (int i = 0; i < over; i++) {
			m_Levels [i].SetActive (true);
			m_Levels [i].GetComponent<MissionRender> ().SetVO (missionList [start + i]);
		}

		SetLevelScale (m_id);
	}
}
