/*
 * Logs this object's screen position under the main camera every frame.
 */
using UnityEngine;

public class DesployPosition : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {
        Debug.Log(Camera.main.WorldToScreenPoint(transform.position));
    }
}
