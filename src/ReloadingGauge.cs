/*
 * Fills a UI Image from 0 to 1 over a given number of seconds, one step per frame, and ends at
 * exactly 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ReloadingGauge : MonoBehaviour
{
    private Image _gauge;

    void PlayGauge(float _time)
    {
        _gauge = GetComponent<Image>();
        StartCoroutine(FillGauge(_time));
    }

    IEnumerator FillGauge(float _time)
    {
        float _t = 0.0f;
        _gauge.fillAmount = 0.0f;

        // A time of zero or less skips the loop, so the gauge jumps straight to full. With 2
        // seconds, the gauge reads 0.5 after 1 second.
        while (_t < _time)
        {
            _t += Time.deltaTime;
            _gauge.fillAmount = _t / _time;
            yield return null;
        }

        _gauge.fillAmount = 1.0f;
    }
}
