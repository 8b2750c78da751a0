/*
 * Options screen. On Start it writes default sound and vibration prefs if they are missing, then
 * loads the name, the toggles, the build version and a persistent support id into the UI. The
 * other handlers save each change to PlayerPrefs or open store and mail links for the running
 * platform.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionMgr : MonoBehaviour {

	public InputField _inputPlayerName;
	public Toggle _toggleSounds;
	public Toggle _toggleVibrate;
	public Text _labelBuildVersions;
	public Text _labelUserId;

	private string _publisherUrlAndroid = "https://play.google.com/store/apps/developer?id=Caldelia";
	private string _publisherUrlIos = "http://appstore.com/example-studio";

	// Use this for initialization
	void Start () {

		// Defaults are written before parsing, so bool.Parse finds a stored "True" or "False";
		// bool.ToString in the handlers writes the same two forms.
		if (!PlayerPrefs.HasKey ("Vibrate")) {
			PlayerPrefs.SetString ("Vibrate", "False");
		}

		if (!PlayerPrefs.HasKey ("Sounds")) {
			PlayerPrefs.SetString ("Sounds", "True");
		}
		
		_inputPlayerName.text = PlayerPrefs.GetString ("UserName");
		_toggleSounds.isOn = bool.Parse (PlayerPrefs.GetString ("Sounds"));
		_toggleVibrate.isOn = bool.Parse (PlayerPrefs.GetString ("Vibrate"));	

		ShowBuildVersions ();
		CheckUserId ();
	}

	void OnVibrateChanged () {
		PlayerPrefs.SetString ("Vibrate", _toggleVibrate.isOn.ToString ());
	}

	void OnSoundChanged () {
		
		PlayerPrefs.SetString ("Sounds", _toggleSounds.isOn.ToString ());

		if (_toggleSounds.isOn) {
			AudioListener.volume = 1f;
		} else {
			AudioListener.volume = 0f;
		}
	}

	void NameChanged () {

		// An empty name is ignored, which keeps the last saved name and the on-screen label.
		if (_inputPlayerName.text != string.Empty) {
			PlayerPrefs.SetString ("UserName", _inputPlayerName.text);
			GameObject.Find ("Text_UserName").GetComponent<Text> ().text = _inputPlayerName.text;
		}
	}

	void CreditsMailto () {

		string _mailTo = "support@studio.example";
		string _subjectTxt = string.Empty;

		// Only Android and iPhone get a subject line; other platforms send it blank.
		if (Application.platform == RuntimePlatform.Android) {
			_subjectTxt = MyEscapeURL ("[To caldeliagames]..");
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			_subjectTxt = MyEscapeURL ("[To caldeliagames]..");
		}
		string _bodyTxt = MyEscapeURL (string.Empty);

		Application.OpenURL ("mailto:" + _mailTo + "?subject=" + _subjectTxt + "&body=" + _bodyTxt);
	}

	string MyEscapeURL (string url) {
		// Spaces escaped as "+" are rewritten as %20, so mail clients do not show literal plus
		// signs.
		return WWW.EscapeURL (url).Replace ("+", "%20");
	}

	void GoMoreGame () {

		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL (_publisherUrlAndroid);
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			Application.OpenURL (_publisherUrlIos);
		}
	}

	void RateIt () {
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.caldelia.headfire");
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
		}
	}

	void CheckUserId () {

		if (!PlayerPrefs.HasKey ("CsCode")) {
			// The id is made once and persisted: "Player", a random integer from 2000 to 9998,
			// then the current day and month numbers appended with no separator.
			string _csCode = "Player" + (Random.Range (2000, 9999).ToString());
			_csCode = _csCode + System.DateTime.Now.Day.ToString () + System.DateTime.Now.Month.ToString ();
			PlayerPrefs.SetString ("CsCode", _csCode);
		}

		_labelUserId.text = "CsCode : " + PlayerPrefs.GetString ("CsCode");
	}

	void ShowBuildVersions () {

		string _buildVersions = Application.version;

		_labelBuildVersions.text = "Build Versions : " + _buildVersions;
	}

	public void ChangeLanguage (string _cord) {
		LanguageDataLoad._languageDataLoad.SendMessage ("ChangeLanguage", _cord);
	}
}
