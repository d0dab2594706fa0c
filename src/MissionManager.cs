using UnityEngine;

/// <summary>
/// Tracks the current mission and moves between the mission, Loading and main menu scenes.
/// </summary>
public class MissionManager : MonoBehaviour, IGameManager
{
	
	public ManagerStatus status { get; private set; }
	
	 NetworkService _network;


    //-------------------

    public int currMission=-1;
    public LevelVo currLevel;
    /// <summary>
    /// Reset to 0 when a battle is entered from the mission list, restarted, or moved on by GoToNext.
    /// </summary>
    public int deadCreate = 0;
    /// <summary>
    /// Set just before the main menu scene loads.
    /// </summary>
    public bool backFromBattle=false;
	public void Startup(NetworkService service)
    	{
		Debug.Log ("Mission manager starting...");

		_network = service;

        status = ManagerStatus.Started;
    
    }

    /// <summary>
    /// 当目标达成
    /// </summary>
	public void ReachObjective()
    {

    }

    /// <summary>
    /// 去往下一关
    /// </summary>
    public void GoToNext()
    {
        // currLevel must be set before this call. At a group's last mission, GetNextLevel returns
        // that same mission, so its scene reloads instead of returning to the menu. The menu is
        // reached only for an unknown group or a missing id.
        LevelVo mission = Managers.Data.GetNextLevel(currLevel.group, currMission);
        if (mission != null)
        {
            currMission = mission.mission_id;
            currLevel = mission;
            Managers.Mission.deadCreate = 0;
            UnityEngine.SceneManagement.SceneManager.LoadScene(mission.mission_scene);
        }else
        {
            this.ReturnToMenu();
        }

    }

    /// <summary>
    /// 重玩当前关卡
    /// </summary>
    public void RestartCurrent()
    {
        // deadCreate starts again from 0, as in GoToNext.
        Managers.Mission.deadCreate = 0;
        StartMission();
    }


    
    /// <summary>
    /// 开始任务
    /// </summary>
	public void StartMission()
    {
        // -1 means no mission has been chosen. Nothing loads until both currMission and currLevel
        // are set.
        if ( currMission != -1)
        {
            if (currLevel != null)
                UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
            
        }
    }


    /// <summary>
    /// 返回菜单
    /// </summary>
    public void ReturnToMenu()
    {
        // Set before LoadScene, so the flag is already true when the menu scene's objects start.
        backFromBattle = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainUINew");
    }
}
