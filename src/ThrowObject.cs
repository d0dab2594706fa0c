using UnityEngine;
using System.Collections;

/// <summary>
/// Throws a grenade ahead of the thrower. The grenade prefab carries an ExplosiveControl, which the
/// fuse sets off, so the blast sends OnGrenade to the colliders around it.
/// </summary>
public class ThrowObject : MonoBehaviour
{
    public GameObject grenadePrefab;
    public float throwDistance = 5f;
    public float fuseTime = 2f;

    public void MainPlayerThrow(Transform from)
    {
        GameObject grenade = Instantiate(grenadePrefab, from.position + from.forward * throwDistance, Quaternion.identity) as GameObject;
        StartCoroutine(Fuse(grenade));
    }

    IEnumerator Fuse(GameObject grenade)
    {
        yield return new WaitForSeconds(fuseTime);
        grenade.SendMessage("OnShoot", SendMessageOptions.DontRequireReceiver);
        Destroy(grenade);
    }
}
