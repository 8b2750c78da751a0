/*
 * Drives a skill button with a cooldown overlay. Firing clears the ready state and fills
 * _imgDisable, SkillReload starts the cooldown, and FixedUpdate drains the fill until the skill is
 * ready again.
 */
using UnityEngine;
using UnityEngine.UI;


public partial class ButtonSkill : MonoBehaviour {
	
	public Image _imgDisable;
	public float _coolTime;
	public GameObject _player;
	
	private Button _button;
	private bool _onReady;
	private bool _onCharge;
	private float _time;
	private float _rate;
	
	void Start ()
	{
		_player = PlayScene._playScene._player;
		_button = GetComponent<Button>();
		_button.onClick.AddListener(FireSkill);
		_onReady = false;
		_onCharge = true;
	}
	
	void FixedUpdate ()
	{
		// _time starts at 0, so the first step ends charging and the skill begins ready. With
		// _coolTime 10, 2.5 s after SkillReload the fill is 0.75.
		if (!_onReady && _onCharge) {
			_time -= Time.deltaTime;
			_rate = _time / _coolTime;
			_imgDisable.fillAmount = _rate;
			if (_time <= 0.0f) {
				_onReady = true;
				_onCharge = false;
				_time = 0.0f;
			}
		}
	}

	void FireSkill ()
	{
		if (_onReady && PlayScene._playScene._gameState == PlayScene.GameState.Play) {
			_onReady = false;
			_player.SendMessage("FireSkill");
			_imgDisable.fillAmount = 1.0f;
		}
	}

	void SkillReload()
	{
		_time = _coolTime;
		_onCharge = true;
	}

}
