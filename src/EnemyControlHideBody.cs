/*
 * HideBody pairs a blood threshold with parts to show. DeadCreate names an explosion and the child
 * objects spawned when an enemy dies.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class HideBody
{
    public List<GameObject> bodyPart;
    public List<GameObject> effectPart;
    public float blood;

    public HideBody()
    {
    }
}

[System.Serializable]
public class DeadCreate
{
    public GameObject explode;
    public GameObject child;
    public int count;
}
