/*
 * Drives one entry of a level-selection list. SetVO fills the entry from a LevelVo and the
 * player's progress in that group, SetScale enlarges and marks it when its id matches the selected
 * one, and a click opens the reward view for its group and id.
 */
using UnityEngine;

public class MissionRender : MonoBehaviour {

	public GameObject m_SelectObj;
	int m_LevelId;
	public UILabel m_IndexLabel;
	public GameObject lockPanel;
	
	LevelVo m_Level;
	
	public GameObject m_Pass;
	public GameObject[] m_Stars;
	
	public void SetVO(LevelVo vo){
		m_Level = vo;
		m_LevelId = vo.mission_id;
		int hasIndex = Managers.Player.GetHasBattleLevel (vo.group);
		m_IndexLabel.text = vo.mission_id.ToString ();
		// Counts the group's played entries against this mission id to decide whether to show the
		// passed mark and stars.
		if (hasIndex > 0 && hasIndex>=m_LevelId) {
			m_Pass.SetActive (true);
			for (int i = 0; i < m_Stars.Length; i++) {
				m_Stars [i].SetActive (i < Managers.Player.GetCurrentStarNum (vo.group,m_LevelId));
			}
		} else {
			m_Pass.SetActive(false);
		}
		if (Managers.Player.CurLevelCanBattle (vo.group, m_LevelId))
			lockPanel.SetActive (false);
		else
			lockPanel.SetActive(true);
	}

	public void OnBtnClick()
	{
		BattleReward._Instance.Init (m_Level.group, m_LevelId);
	}
	public void SetScale(int level)
	{
		if (level != m_LevelId) {
			transform.localScale = Vector3.one;
			m_SelectObj.SetActive (false);
		} else {
			transform.localScale = Vector3.one*1.1f;
			m_SelectObj.SetActive (true);
		}
	}
}
