/*
 * An upgrade success popup that shows the first starNum stars and hides itself after m_HideTime
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponUpSucController : MonoBehaviour
{

    public GameObject[] m_Stars;
    public float m_HideTime = 3f;

    public void OnEnable()
    {
        // Stopping old coroutines restarts the countdown each time the popup is shown again.
        StopAllCoroutines();
        StartCoroutine(HideSelf());
    }

    public void Init(int starNum)
    {
        for (int i = 0; i < m_Stars.Length; i++)
        {
            // Example: starNum 2 with 5 stars shows stars 0 and 1. A value past the array length
            // shows all stars.
            if (i < starNum)
            {
                m_Stars[i].SetActive(true);
            }
            else
            {
                m_Stars[i].SetActive(false);
            }
        }
    }

    IEnumerator HideSelf()
    {
        yield return new WaitForSeconds(m_HideTime);
        gameObject.SetActive(false);
    }

}
