/*
 * Activates every object in one list and deactivates every object in the other, skipping null
 * entries, either on demand through Toggle or automatically when enabled with runOnEnable set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveSwitch : MonoBehaviour {

    public List<GameObject> activate;

    public List<GameObject> deactivate;

    public bool runOnEnable = false;

	// Use this for initialization
	void Awake()
    {
        OnEnable();
	}


    void OnEnable()
    {
        if (runOnEnable && enabled)
        {
            Toggle();
        }
    }

    public void Toggle()
    {
        for (int i = 0; i < activate.Count; ++i)
        {
            Set(activate[i], true);
        }

        // Deactivation runs second, so an object listed in both ends up inactive.
        for (int i = 0; i < deactivate.Count; ++i)
        {
            Set(deactivate[i], false);
        }
    }

    void Set(GameObject go, bool state)
    {
        if (go != null)
        {
            NGUITools.SetActive(go, state);
        }
    }
}
