/*
 * Loads the MainUINew scene once the managers broadcast MANAGERS_STARTED, and unsubscribes when
 * destroyed.
 */
using UnityEngine;

public class PreLoad : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        Messenger.AddListener("MANAGERS_STARTED", OnManagerInit);
	}
	
	void OnDestroy()
    {
        Messenger.RemoveListener("MANAGERS_STARTED",OnManagerInit);
    }
	void OnManagerInit()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainUINew");
    }
}
