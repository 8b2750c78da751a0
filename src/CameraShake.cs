/*
 * Plays a camera shake by firing the CameraShakeTrigger parameter on the assigned Animator.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Animator CamerShakeAnimator;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void ShakeCamera()
    {
        CamerShakeAnimator.SetTrigger("CameraShakeTrigger");
    }
}
