/*
 * Shows one popup message at a time. ShowMessage stores the text, a color picked by index from
 * _colorTx and a duration; a coroutine then shows the popup and hides it when the time runs out.
 * Awake publishes the instance as _messagePopupMgr.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MessagePopupMgr : MonoBehaviour
{
    public static MessagePopupMgr _messagePopupMgr;
    public Text _txMessage;
    public Color[] _colorTx;
    public GameObject _uiMessagePopup;
    string _showMessage;
    Color _showColor;
    float _showTime;

    private void Awake()
    {
        _messagePopupMgr = this;
    }

    /// <summary>
    /// _color must be a valid index into _colorTx, and _time is in seconds.
    /// </summary>
    public void ShowMessage(string _message, int _color, float _time)
    {
        _showMessage = _message;
        _showColor = _colorTx[_color];
        _showTime = _time;

        // An earlier countdown is cancelled, so it cannot hide a newer message before its time is up.
        StopAllCoroutines();
        StartCoroutine(ShowMessagePopup());
    }

    IEnumerator ShowMessagePopup()
    {
        _txMessage.text = _showMessage;
        _txMessage.color = _showColor;
        _uiMessagePopup.SetActive(true);
        yield return new WaitForSeconds(_showTime);
        _uiMessagePopup.SetActive(false);
    }

}
