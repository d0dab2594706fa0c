/*
 * Counts shots on an explosive object. When the count reaches explosiveShoot, it sends OnGrenade
 * to each collider within explosiveRadius on the layer mask. It then spawns the effect and broken
 * prefabs at its position and deactivates itself.
 */
using UnityEngine;

public class ExplosiveControl : MonoBehaviour
{
    public GameObject fxPrefab;
    public GameObject brokenPrefab;

    public int explosiveShoot;
    private int currentShoot = 0;
    public float explosiveRadius;
    public LayerMask layer;

    void Awake()
    {
        currentShoot = 0;
    }

    void OnShoot()
    {
        currentShoot = currentShoot + 1;

        // With explosiveShoot 3 the third OnShoot explodes; with 0 or 1 the first one does.
        if (currentShoot >= explosiveShoot)
        {
            Collider[] cs = Physics.OverlapSphere(this.transform.position, explosiveRadius, layer);
            if (cs != null && cs.Length > 0)
            {
                foreach (Collider c in cs)
                {
                    c.SendMessage("OnGrenade", SendMessageOptions.DontRequireReceiver);
                }
            }
            Instantiate(fxPrefab, this.transform.position, Quaternion.identity);
            Instantiate(brokenPrefab, this.transform.position, Quaternion.identity);
            this.gameObject.SetActive(false);
        }
    }
}
