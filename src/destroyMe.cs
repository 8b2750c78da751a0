/*
 * Destroys its GameObject after deathtimer seconds, ten by default, summing Time.deltaTime each
 * Update.
 */
using UnityEngine;

public class destroyMe : MonoBehaviour
{
    private float timer = 0.0f;
    public float deathtimer = 10.0f;

    private void Start()
    {
    }

    private void Update()
    {
        timer += Time.deltaTime;

        if (timer >= deathtimer)
        {
            Destroy(gameObject);
        }
    }
}
