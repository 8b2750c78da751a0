/*
 * Holds two coroutines that step a CanvasGroup's alpha by 0.1 about every 0.01 s, fading in from 0
 * or out from 1, with at most ten steps each.
 */
using UnityEngine;
using System.Collections;

public class CanvasGroupAlpha : MonoBehaviour {
	
	public CanvasGroup _canvasGroup;

	void Start ()
	{
	}
	
	IEnumerator CanvasFadeIn()
	{
		_canvasGroup.alpha = 0;
		for(int _i = 0;_i < 10; _i++) {
			_canvasGroup.alpha = _canvasGroup.alpha + 0.1f;
			yield return new WaitForSeconds(0.01f);
			if (_canvasGroup.alpha == 1) {
				break;
			}
		}
	}
	
	IEnumerator CanvasFadeOut(bool _hide)
	{
		_canvasGroup.alpha = 1;
		for(int _i = 0;_i < 10; _i++) {
			_canvasGroup.alpha = _canvasGroup.alpha - 0.1f;
			yield return new WaitForSeconds(0.01f);
			if (_canvasGroup.alpha <= 0) {
				// With _hide true, the object is deactivated once alpha reaches 0.
				if (_hide) {
					gameObject.SetActive(false);
				}
				break;
			}
		}
	}
}
