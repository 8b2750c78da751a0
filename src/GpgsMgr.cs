/*
 * Wraps Google Play Games sign-in, leaderboard, achievements and cloud saves behind public methods
 * that UI buttons or other scripts can call through the static _gpgsMgr reference. Start
 * configures and activates the platform, and every feature method except SignOut first checks
 * Social.localUser.authenticated and starts SignIn instead of acting when no one is signed in.
 * Cloud save and load share one open-callback chain: SaveToCloud or LoadFromCloud sets m_saving
 * and opens the slot, and OnSavedGameOpened then either commits m_saveData or reads the bytes
 * back. Status messages go to the Text component on _logText.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;

public partial class GpgsMgr : MonoBehaviour
{
    /// <summary>
    /// Used as the saved-game file name for both saving and loading, so a save and a later load
    /// meet in the same slot.
    /// </summary>
    public string m_saveName = "game_save_name";
    /// <summary>
    /// The string that SaveToCloud writes, encoded as UTF-8 bytes in OnSavedGameOpened.
    /// </summary>
    public string m_saveData = "sample";
    public GameObject _logText;

    /// <summary>
    /// Set in Awake, so after several instances wake the field points at the last one.
    /// </summary>
    public static GpgsMgr _gpgsMgr;
    /// <summary>
    /// Shared between the two cloud paths. It is set just before the open request and read only in
    /// the callback, so the callback follows whichever of SaveToCloud or LoadFromCloud ran last
    /// before it fired.
    /// </summary>
    private bool m_saving;

    private void Awake()
    {
        _gpgsMgr = this;
    }

    public void Start()
    {
        // Saved games must be enabled here for the SavedGame client used below. InitializeInstance
        // has to run before Activate, and Activate makes PlayGamesPlatform the Social.Active
        // platform, which the later casts of Social.Active depend on.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
    }

    public void SignIn()
    {       
        _logText.GetComponent<Text>().text = "Signing...";       
        
        // Only the log text reacts to the result. A feature call that fell back to SignIn does not
        // resume after success, so the player has to trigger it again.
        PlayGamesPlatform.Instance.Authenticate((bool success) =>
        {           
            if (success)
            {
                _logText.GetComponent<Text>().text = "Sign success!";                
            }
            else
            {
                _logText.GetComponent<Text>().text = "Sign failed..";
            }
        });        
    }

    public void ShowLeaderboardUI()
    {
        if (Social.localUser.authenticated == false)
        {
            this.SignIn();
        }
        else
        {
            // A missing key reads as 0. Only a positive stored score is submitted, and it is sent
            // before the board opens so the board can include it.
            int leaderScore = PlayerPrefs.GetInt("InfiniteFireScore");
            if (leaderScore > 0)
            {
                this.ReportScore(leaderScore);
            }
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }

    public void ShowAchievementUI()
    {
        if (Social.localUser.authenticated == false)
        {
            this.SignIn();
        }
        else
        {
            Social.ShowAchievementsUI();
        }
    }

    public void ReportScore(int score)
    {
        if (Social.localUser.authenticated == false)
        {
            this.SignIn();
        }
        else
        {
            // The completion callback ignores the result, so a failed submission leaves no trace.
            PlayGamesPlatform.Instance.ReportScore(score, "YOUR_LEADERBOARD_ID",
                 (bool success) =>
                 {
                 });
        }        
    }

    public void ReportTime(int _time)
    {
        
    }

    public void UnlockAchievementA()
    {
        if (Social.localUser.authenticated == false)
        {
            this.SignIn();
        }
        else
        {
            // A progress value of 100 reports the achievement as fully unlocked.
            PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_A_ID", 100.0f, null);
        }        
    }

    public void UnlockAchievementB()
    {
        if (Social.localUser.authenticated == false)
        {
            this.SignIn();
        }
        else
        {
            PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_B_ID", 100.0f, null);
        }
    }

    public void IncrementAchievement(int score)
    {
        if (Social.localUser.authenticated == false)
        {
            this.SignIn();
        }
        else if (score > 0)
        {            
            // The raw score is passed as the progress value, and a score of zero or below skips
            // the report entirely.
            PlayGamesPlatform.Instance.ReportProgress("YOUR_ACHIEVEMENT_B_ID", score, null);
        }
    }

    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();        
    }

    public void SaveToCloud()
    {
        if (Social.localUser.authenticated == false)
        {
            this.SignIn();
        }
        else
        {
            m_saving = true;
            // Opens the slot named m_saveName, reading from cache or network. On a conflict it
            // keeps the copy with the longest playtime, then hands the opened game to
            // OnSavedGameOpened.
            Debug.Log("Saving progress to the cloud... filename: " + m_saveName);
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName,
                                                                                             DataSource.ReadCacheOrNetwork,
                                                                                             ConflictResolutionStrategy.UseLongestPlaytime,
                                                                                             OnSavedGameOpened);
        }
    }

    public void LoadFromCloud()
    {
        if (Social.localUser.authenticated == false)
        {
            this.SignIn();
        }
        else
        {
            // Cleared before opening so the shared callback takes the read branch.
            m_saving = false;
            Debug.Log("Loading game progress from the cloud.");
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName,
                                                                                             DataSource.ReadCacheOrNetwork,
                                                                                             ConflictResolutionStrategy.UseLongestPlaytime,
                                                                                             OnSavedGameOpened);
        }
    }

    public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // Any status other than Success falls through without a log entry or UI message.
        if (status == SavedGameRequestStatus.Success)
        {
            if (m_saving)
            {
                byte[] data = System.Text.Encoding.UTF8.GetBytes(m_saveData);
                
                // No fields are set on the builder before Build, so the commit carries only the
                // new data bytes.
                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();

                SavedGameMetadataUpdate updatedMetadata = builder.Build();

                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, data, SavedGameWritten);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }
        }
    }

    void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        
        // This is the end of the save path, and it reports the outcome both to the console and on
        // _logText.
        if (status == SavedGameRequestStatus.Success)
        {            
            Debug.Log("Game " + game.Description + " written");            
            _logText.GetComponent<Text>().text = "Game Data Saved!!";
        }
        else
        {
            Debug.LogWarning("Error saving game: " + status);
            _logText.GetComponent<Text>().text = "Game Data Save failed..";
        }
    }

    void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        // On a failed read, ProcessCloudData is never called, so _logText keeps its previous
        // message.
        if (status == SavedGameRequestStatus.Success)
        {
            
            Debug.Log("SaveGameLoaded, success=" + status);
            ProcessCloudData(data);
        }
        else
        {
            Debug.LogWarning("Error reading game: " + status);           
        }
    }

    private void ProcessCloudData(byte[] cloudData)
    {
        // A null array is treated as an empty slot, and the method returns before any decoding.
        if (cloudData == null)
        {
            Debug.Log("No data saved to the cloud yet...");
            return;
        }
        Debug.Log("Decoding cloud data from bytes.");
        // Decoded as UTF-8, the encoding OnSavedGameOpened writes with.
        string progress = System.Text.Encoding.UTF8.GetString(cloudData);
        _logText.GetComponent<Text>().text = "Game Data: " + progress;
    }

    public void ShowSavedGameSelectUI()
    {
        if (Social.localUser.authenticated == false)
        {
            this.SignIn();
        }
        else
        {
            // The picker shows at most 5 saves, offers no create option, allows deletion and
            // reports the choice to OnSavedGameSelected.
            uint maxNumToDisplay = 5;
            bool allowCreateNew = false;
            bool allowDelete = true;

            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.ShowSelectSavedGameUI("Select saved game",
                                                  maxNumToDisplay,
                                                  allowCreateNew,
                                                  allowDelete,
                                                  OnSavedGameSelected);
        }
    }

    public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
    }

}
