/*
 * Sends MonsterExplosionHit with this explosion's damage to any Monster-tagged collider entering
 * its trigger.
 */
using UnityEngine;

public class TriggerExplosion : MonoBehaviour
{
    public int _damage;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Monster"))
        {
            other.SendMessage("MonsterExplosionHit", _damage);
        }
    }
}
