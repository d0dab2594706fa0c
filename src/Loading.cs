using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Script of the Loading scene: loads the scene of the mission chosen in Managers.Mission.
/// </summary>
public class Loading : MonoBehaviour
{
    void Start()
    {
        SceneManager.LoadSceneAsync(Managers.Mission.currLevel.mission_scene);
    }
}
