/*
 * Shows an ad through Unity Ads and, only when the viewer watches it to the end, sends
 * PlayContinue to the play scene. Awake publishes the instance in a static field.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsGetGold : MonoBehaviour
{
    public static AdsGetGold _adsGetGold;

    private void Awake()
    {
        _adsGetGold = this;
    }

    void ShowAdStart()
    {
        ShowOptions _options = new ShowOptions();
        _options.resultCallback = HandleShowResult;
        Advertisement.Show(_options);
    }

    void HandleShowResult(ShowResult _result)
    {
        // A skipped or failed ad sends nothing, so the continue offer stays as it was.
        if (_result == ShowResult.Finished)
        {
            PlayScene._playScene.SendMessage("PlayContinue");
        }
    }
}
