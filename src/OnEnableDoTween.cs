/*
 * Each time the object is enabled, its tween rewinds and replays forward from the start.
 */
using UnityEngine;

public class OnEnableDoTween : MonoBehaviour {

	void OnEnable () {

		gameObject.SendMessage ("DORewind");
		gameObject.SendMessage ("DOPlayForward");
	}
	

}
