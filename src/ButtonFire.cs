using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Turns pointer down and up on this UI element into a held state: while held, onPointerDown is
/// raised every frame with Vector2.zero, and release raises onPointerUp.
/// </summary>
public class ButtonFire : MonoBehaviour, IPointerUpHandler, IPointerDownHandler {
	private bool isPointerDown;  
	public event System.Action onPointerUp;  
	public event System.Action<Vector2> onPointerDown;  

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (isPointerDown) {
			if (onPointerDown != null ) {
				onPointerDown (Vector2.zero);  
			}
		}
	}

	public void OnPointerUp(PointerEventData ped){  
		isPointerDown = false;  
		if (onPointerUp != null) {
			onPointerUp ();
		}
	}  
	public void OnPointerDown(PointerEventData ped){
		if (onPointerDown != null) {
			// The held flag is set only when a listener exists, so a press with none starts no
			// repeats.
			isPointerDown = true;  
		}
	}  
}
