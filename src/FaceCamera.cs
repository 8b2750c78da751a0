/*
 * Billboards this object: each frame it turns to share the play camera's forward and up
 * directions. It re-reads the camera on PlayScene._cameraChange and unsubscribes on destroy.
 */
using UnityEngine;

public class FaceCamera : MonoBehaviour {
	
	private Camera m_Camera;

	void Start ()
	{
		ChangeTargetCamera();
		PlayScene._cameraChange += ChangeTargetCamera;
	}

	void OnDestroy ()
	{
		PlayScene._cameraChange -= ChangeTargetCamera;
	}
	
	void Update ()
	{
		transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward, m_Camera.transform.rotation * Vector3.up);
	}

	void ChangeTargetCamera ()
	{
		m_Camera = PlayScene._playScene._playCamera;
	}
}
