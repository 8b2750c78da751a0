/*
 * Pickup that asks PlayScene to give weapon _itemId, passing itself, when a Player-tagged collider
 * enters.
 */
using UnityEngine;

public class WeaponItem : MonoBehaviour
{
    public int _itemId;

    private void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            PlayScene._playScene.GetWeapon(_itemId, gameObject);
        }
    }
}
