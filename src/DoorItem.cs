/*
 * Opens a door once when the player touches it with at least one key: it spends a key, turns and
 * shifts the first child, disables the collider, plays a sound and removes the minimap marker made
 * in Start.
 */
using UnityEngine;

public partial class DoorItem : MonoBehaviour {
	bool _onOpen;
	public GameObject _doorObj;
	public GameObject _minimapClone;

	void Start() {
		//초기설정값
		_doorObj = transform.GetChild (0).gameObject;
		_onOpen = false;
		//미니맵미니바
		_minimapClone = GameObject.Find ("MiniMap").GetComponent<MinimapMgr> ().CreateMinimapD ();
		// The minimap takes world x and z as its x and y, doubled; a door at (3, 0, 5) gets (6,
		// 10, 0).
		_minimapClone.transform.localPosition = new Vector3 (this.transform.position.x, this.transform.position.z, 0) * 2;
	}
	//충돌
	void OnCollisionEnter(Collision collision) {
		//조건 충족시
		if (collision.gameObject.CompareTag("Player") && PlayScene._playScene._getKey >= 1 && !_onOpen) {
			//문열기
			_onOpen = true;
			//Icon
			PlayScene._playScene._getKey--;
			PlayScene._playScene.SendMessage ("IconKeyOnOff");
			//문
			_doorObj.transform.localEulerAngles += new Vector3 (0, 0, 90);
			// Applied only once, since _onOpen stays true afterwards.
			_doorObj.transform.localPosition += new Vector3 (1.5f, 0, 1.5f);
			//박스끄기
			GetComponent<BoxCollider> ().enabled = false;
			//음슨
			PlayScene._playScene.SoundFxCreate (8);
			//미니맵클론 파괴
			if (_minimapClone != null) {
				Destroy (_minimapClone);
			}
		}
	}
}
