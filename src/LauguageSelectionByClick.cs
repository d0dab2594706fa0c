/*
 * A click handler that only logs the clicked object's name.
 */
using UnityEngine;

public class LauguageSelectionByClick : MonoBehaviour
{

    private void Awake()
    {
    }

    public void LauguageClicked(GameObject obj)
    {
        Debug.Log(obj.name);

    }
}
