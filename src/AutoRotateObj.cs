/*
 * Spins this object continuously about its Z axis in the negative direction.
 */
using UnityEngine;

public class AutoRotateObj : MonoBehaviour {
    private void FixedUpdate() {
        // Inside FixedUpdate, deltaTime is the fixed step, so this turns 400 degrees per second.
        transform.eulerAngles = transform.eulerAngles - new Vector3(0f, 0f, 1f) * Time.deltaTime * 400f;
       
    }
}
