/*
 * Forwards a press to _target as a SendMessage of _downSendmessage when pressed and _upSendmessage
 * when released.
 */
using UnityEngine;

public partial class BnPress_Sendmessage : MonoBehaviour {
	public string _downSendmessage;
	public string _upSendmessage;
	public GameObject _target;
	void OnPress(bool _value) {
		if(_value){
			_target.SendMessage(_downSendmessage);
		}
		if(!_value){
			_target.SendMessage(_upSendmessage);
		}
	}
}
