// Stand-in for Tactical AI, the enemy kit: an agent's health (hits and grenades tell the agent's
// scripts by message), its gun and the bullets it fires at a target.
using UnityEngine;

namespace TacticalAI
{
    public class HealthScript : MonoBehaviour
    {
        public float health = 100f;
        public float maxHealth = 100f;

        /// <summary>A hit: the agent hears OnAIDamageNum(amount), OnAIDamage(health left as a
        /// fraction) and, at 0, OnAIDeath; then the body goes.</summary>
        public void Damage(float amount)
        {
            if (health <= 0)
                return;
            health -= amount;
            SendMessage("OnAIDamageNum", amount, SendMessageOptions.DontRequireReceiver);
            SendMessage("OnAIDamage", health / maxHealth, SendMessageOptions.DontRequireReceiver);
            if (health <= 0)
            {
                SendMessage("OnAIDeath", SendMessageOptions.DontRequireReceiver);
                Destroy(gameObject);
            }
        }

        /// <summary>A grenade's blast is a lethal hit.</summary>
        public void OnGrenade()
        {
            Damage(health);
        }
    }

    public class GunScript : MonoBehaviour
    {
        public GameObject bulletObject;

        /// <summary>Fires one bullet at the target.</summary>
        public void Shoot(GameObject target)
        {
            GameObject bullet = (GameObject)Instantiate(bulletObject, transform.position, Quaternion.identity);
            bullet.GetComponent<BulletScript>().Hit(target);
        }
    }

    public class BulletScript : MonoBehaviour
    {
        public float damage = 1f;

        /// <summary>The target hears DamagePlayer(damage); the bullet is spent.</summary>
        public void Hit(GameObject target)
        {
            target.SendMessage("DamagePlayer", damage, SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }
    }
}
