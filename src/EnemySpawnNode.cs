/*
 * Marks a spawn position in the Scene view with a blue wire sphere of radius 0.2.
 */
using UnityEngine;

public class EnemySpawnNode : MonoBehaviour {

	void Start () {
        myPosition = this.transform.position;
    }

    Vector3 myPosition;
    void OnDrawGizmos()
    {
        myPosition = this.transform.position;

        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(myPosition, 0.2f);
    }
}
