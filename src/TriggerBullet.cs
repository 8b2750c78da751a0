/*
 * Sends MonsterHit with this bullet's id to any Monster-tagged collider it enters.
 */
using UnityEngine;

public class TriggerBullet : MonoBehaviour
{
    public int _id;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Monster"))
        {
            other.SendMessage("MonsterHit", _id);
        }
    }
}
