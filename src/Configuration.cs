/*
 * Holds a TextAsset in its resource field; Start and Update do nothing.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class Configuration : MonoBehaviour
{
    public TextAsset resource;

	void Start () {
		
	}
	
	void Update () {
		
	}
}
