/*
 * Does the same back-key routing for the play scene: button listeners store the name of the button
 * Escape should press, starting from and returning to the pause button.
 */
using UnityEngine;
using UnityEngine.UI;


public class BackKeyMgrPlay : MonoBehaviour
{

	public static BackKeyMgrPlay _backKeyMgrPlay;

	public Button _showPause;
	public Button _playContinue;
	public Button _showWeaponList;
	public Button _hideWeaponList;
	public Button _showWorldMap;
	public Button _hideWorldMap;
	public string _connectedBackKey;

	void Start ()
	{
		_backKeyMgrPlay = this;
		_connectedBackKey = "Bn_Pause";
		
		_showPause.onClick.AddListener(ShowPause);
		_playContinue.onClick.AddListener(DefultKey);
		_showWeaponList.onClick.AddListener(ShowWeaponList);
		_hideWeaponList.onClick.AddListener(DefultKey);
		_showWorldMap.onClick.AddListener(ShowWorldMap);
		_hideWorldMap.onClick.AddListener(DefultKey);
	}

	void Update ()
	{
		// Escape does nothing once the play scene reports GameOver, so no pause or close button is
		// pressed then.
		if (Input.GetKeyUp(KeyCode.Escape) && PlayScene._playScene._gameState != PlayScene.GameState.GameOver) {
			BackKeyChange();
		}
	}

	void DefultKey ()
	{
		_connectedBackKey = "Bn_Pause";
	}
	
	void ShowPause ()
	{
		_connectedBackKey = "Bn_GoGame";
	}
	
	void ShowWeaponList ()
	{
		_connectedBackKey = "Bn_CloseWeaponList";
	}

	void ShowWorldMap ()
	{
		_connectedBackKey = "Bn_CloseWorldMap";
	}

	void BackKeyChange ()
	{
		// GameObject.Find only returns active objects, so the named button must be active in the
		// scene when Escape is released.
		GameObject
			_g = GameObject.Find(_connectedBackKey);
		Button
			bn = _g.GetComponent <Button>();
		bn.onClick.Invoke();
	}
}
