/*
 * On its first collision, the projectile passes its _id to the object it struck, choosing the
 * message by tag (Monster, Drum or Player), and then destroys itself whatever it hit.
 */
using UnityEngine;

public class ExplodingProjectile : MonoBehaviour
{
    public int _id;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Monster"))
        {
            collision.gameObject.SendMessage("MonsterBulletHit", _id);
        }
        else if (collision.gameObject.CompareTag("Drum"))
        {
            collision.gameObject.SendMessage("DamageHit", _id);
        }
        else if (collision.gameObject.CompareTag("Player"))
        {
            collision.gameObject.SendMessage("PlayerHitTurretAttack", _id);
        }

        Destroy(gameObject);
    }
}
