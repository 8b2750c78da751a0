/*
 * Pause menu toggles for vibration and fire type. Start writes missing defaults and loads them,
 * and each change is saved and announced by message to the player or PlayScene. It shares the
 * "Vibrate" key with OptionMgr.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMgr : MonoBehaviour {

	public Toggle _toggleVibrate;
	public Toggle _toggleFireTypeA;
	public Toggle _toggleFireTypeB;

	
	// Use this for initialization
	void Start () {

		if (!PlayerPrefs.HasKey ("Vibrate")) {
			PlayerPrefs.SetString ("Vibrate", "False");
		}

		// Both fire-type keys are seeded together, keyed on FireTypeA alone.
		if (!PlayerPrefs.HasKey ("FireTypeA")) {
			PlayerPrefs.SetString ("FireTypeA", "True");
			PlayerPrefs.SetString ("FireTypeB", "False");
		}
		
		_toggleVibrate.isOn = bool.Parse (PlayerPrefs.GetString ("Vibrate"));
		_toggleFireTypeA.isOn = bool.Parse (PlayerPrefs.GetString ("FireTypeA"));
		_toggleFireTypeB.isOn = bool.Parse (PlayerPrefs.GetString ("FireTypeB"));
	}

	void OnVibrateChanged () {
		PlayerPrefs.SetString ("Vibrate", _toggleVibrate.isOn.ToString ());
		PlayScene._playScene._player.SendMessage ("CallVibrateType");
	}

	void OnFireTypeChanged () {
		PlayerPrefs.SetString ("FireTypeA", _toggleFireTypeA.isOn.ToString ());
		PlayerPrefs.SetString ("FireTypeB", _toggleFireTypeB.isOn.ToString ());

		PlayScene._playScene.SendMessage ("CallFireType");
	}
}
