/*
 * Passes damage to the vp_FPPlayerDamageHandler on the same GameObject.
 */
using UnityEngine;

public class PlayerDamageManager : MonoBehaviour {
    public void DamagePlayer(float damageTaken)
    {
        this.GetComponent<vp_FPPlayerDamageHandler>().Damage(damageTaken);
    }
}
