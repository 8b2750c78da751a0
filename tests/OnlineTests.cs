// Online jobs L7, O1-O3 (JOBS.md) through the lobby set-up and the server and Play Games stand-ins, and their branches.
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OnlineTests
{
    static string Text(string name) => Play.Get<Text>(name).text;
    static bool Active(string name) => Play.Find(name).activeInHierarchy;

    /// <summary>
    /// This starts or clears the server, resets to a fresh lobby, opens the option panel, and then
    /// opens the named panel from it through its Bn_Show button.
    /// </summary>
    static void Open(string panel)
    {
        Play.Server();
        Play.Lobby();
        Play.Do("click Bn_ShowOption");
        Play.Do("click Bn_Show" + panel);
    }

    /// <summary>
    /// This fills the three save fields and presses save; the save check compares pw with again.
    /// </summary>
    static void Save(string id, string pw, string again)
    {
        Play.Do("type Input_SaveId " + id);
        Play.Do("type Input_SavePw " + pw);
        Play.Do("type Input_SavePwAgain " + again);
        Play.Do("click Bn_DataSave");
    }

    static void Load(string id, string pw)
    {
        Play.Do("type Input_LoadId " + id);
        Play.Do("type Input_LoadPw " + pw);
        Play.Do("click Bn_DataLoad");
    }

    /// <summary>
    /// This puts xml into the manager's _loadData inside a rows element, so the header and data
    /// readers can be called directly without a download.
    /// </summary>
    static GameDataSaveMgr Data(string xml)
    {
        GameDataSaveMgr data = Play.Get<GameDataSaveMgr>("GameDataWebMgr");
        data._loadData = "<rows>" + xml + "</rows>";
        return data;
    }

    [Fact]
    public void L7_AValidCouponAddsItsRewardOnceElseNotFound()
    {
        Open("Coupon");
        // WELCOME500 adds 500. Once the answer is in, the message is green, the popup is shown and
        // the network loading panel is gone.
        Play.Do("type Input_Coupon WELCOME500");
        Play.Do("click Bn_CouponEnter");
        Assert.Equal("500 500", PlayerPrefs.GetInt("UserCoin") + " " + Text("Text_Player_Coin"));
        Assert.Equal("Coupon applied!", Text("Text_Message"));
        Assert.Equal(new Color(0, 1, 0, 1), Play.Get<Text>("Text_Message").color);
        Assert.True(Active("Panel_MessagePopup") && !Active("Panel_NetLoading"));
        // Entering the same code a second time is refused, and the coins stay at 500.
        Play.Do("click Bn_CouponEnter");
        Assert.Equal("Coupon not found.", Text("Text_Message"));
        Assert.Equal(500, PlayerPrefs.GetInt("UserCoin"));
        // A code with an underscore passes the character check and adds 1000, so the label reads
        // 1,500.
        Play.Do("type Input_Coupon BONUS_1000");
        Play.Do("click Bn_CouponEnter");
        Assert.Equal("1,500", Text("Text_Player_Coin"));
        // The message popup closes on its own within 1.5 s.
        Play.Do("wait 1.5");
        Assert.False(Active("Panel_MessagePopup"));
        Play.NoErrors();
    }

    [Fact]
    public void L7_ACodeWithOtherCharactersOrAnEmptyFieldSendsNothing()
    {
        Open("Coupon");
        // A hyphen, a space or an empty field stops the request before anything is sent. The log
        // count stays the same, and neither the popup nor the loading panel opens.
        foreach (string code in new[] { "WELCOME-500", "GIFT 2024", "" })
        {
            int logs = EngineHost.Logs.Count;
            Play.Do("type Input_Coupon " + code);
            Play.Do("click Bn_CouponEnter");
            Assert.Equal(logs, EngineHost.Logs.Count);
            Assert.False(Active("Panel_MessagePopup") || Active("Panel_NetLoading"));
        }
        Assert.Equal(0, PlayerPrefs.GetInt("UserCoin"));
        Play.NoErrors();
    }

    [Fact]
    public void O1_SaveUploadsTheProfileAndClosesThePanel()
    {
        Open("DataSave");
        // The coins are set after the lobby loads, so the upload must read the prefs at save time.
        PlayerPrefs.SetInt("UserCoin", 777);
        Save("bob_1", "pw12", "pw12");
        Assert.Equal("Saving is complete.", Text("Text_MessageBox"));
        Assert.False(Active("Panel_NetLoading"));
        // After 2 s, both the save panel and the message panel have closed.
        Play.Do("wait 2");
        Assert.False(Active("Panel_DataSave") || Active("Panel_Message"));
        // The saved file is fetched back from the server under the id's name. It must carry this
        // app's id in its header and the coin value as an int entry.
        string file = new WWW("http://gamedata.example/usergamedata/data/bob_1.txt").text;
        Assert.Contains("<Header AppId='" + Application.identifier + "'", file);
        Assert.Contains("<Data Name='UserCoin' Value='777' Format='i' />", file);
        Play.NoErrors();
    }

    [Fact]
    public void O1_MismatchBadCharactersAndATakenNameAreRefused()
    {
        Open("DataSave");
        // A password and a repeat that differ are refused before anything else.
        Save("bob_1", "pw12", "pw13");
        Assert.Equal("Please check your password again.", Text("Text_SaveLog"));
        // A hyphen in the id, a one-letter id and a space in the password all get the character
        // message.
        foreach (var (id, pw) in new[] { ("bob-1", "pw12"), ("b", "pw12"), ("bob_1", "p w") })
        {
            Save(id, pw, pw);
            Assert.Equal("Use only alphanumeric characters.", Text("Text_SaveLog"));
        }
        // The first save of bob_1 succeeds, so a second save under the same id with another
        // password is refused as taken.
        Save("bob_1", "pw12", "pw12");
        Save("bob_1", "other", "other");
        Assert.Equal("This name is already in use.", Text("Text_SaveLog"));
        Assert.False(Active("Panel_NetLoading"));
        // The save log is cleared after 2 s.
        Play.Do("wait 2");
        Assert.Equal("", Text("Text_SaveLog"));
        Play.NoErrors();
    }

    [Fact]
    public void O2_LoadChecksDownloadsShowsTheDateWritesThePrefsAndQuits()
    {
        Open("DataSave");
        PlayerPrefs.SetInt("UserCoin", 777);
        PlayerPrefs.SetString("UserName", "Bob");
        Save("bob_1", "pw12", "pw12");
        // Prefs changed after the save must be overwritten by the loaded values.
        PlayerPrefs.SetInt("UserCoin", 5);
        PlayerPrefs.SetString("UserName", "Other");
        Play.Do("click Bn_ShowDataLoad");
        Load("bob_1", "pw12");
        // The header shows the save date (today, in year-month-day form) over a line saying that
        // saved data exists.
        Assert.Equal(System.DateTime.Today.ToString("yyyy-MM-dd") + "\nThere is saved data.", Text("Text_LoadHeader"));
        Assert.True(Active("Panel_ReadHeaderInfo"));
        // Confirming writes the prefs, closes both panels and logs the download check. The quit
        // request comes only 2 s later.
        Play.Do("click Bn_OkReadData");
        Assert.Equal("777 Bob", PlayerPrefs.GetInt("UserCoin") + " " + PlayerPrefs.GetString("UserName"));
        Assert.StartsWith("Loading is complete.", Text("Text_MessageBox"));
        Assert.False(Active("Panel_DataLoad") || Active("Panel_ReadHeaderInfo"));
        Assert.Contains("[Log] download check ok", EngineHost.Logs);
        Assert.False(EngineHost.QuitRequested);
        Play.Do("wait 2");
        Assert.True(EngineHost.QuitRequested);
        Play.NoErrors();
    }

    [Fact]
    public void O2_NoDataWrongPasswordUsedDataAndBadCharactersAreRefused()
    {
        Open("DataSave");
        Save("bob_1", "pw12", "pw12");
        Play.Do("click Bn_ShowDataLoad");
        // Each refused case has its own message: an unknown id, a wrong password, or bad
        // characters.
        foreach (var (id, pw, message) in new[] { ("ann_2", "pw12", "The data does not exist."), ("bob_1", "pw13", "The password is incorrect."), ("bob_1", "pw-12", "Use only alphanumeric characters.") })
        {
            Load(id, pw);
            Assert.Equal(message, Text("Text_LoadLog"));
        }
        // A failed download is reported with the generic load error.
        Play.Do("send GameDataWebMgr DownloadDataFile ann_2"); // the server answers 404 Not Found
        Assert.Equal("An error occurred while loading.", Text("Text_LoadLog"));
        // A successful load marks the data as used, so loading bob_1 a second time is refused.
        Load("bob_1", "pw12");
        Play.Do("click Bn_OkReadData");
        Play.Do("click Bn_ShowDataLoad");
        Load("bob_1", "pw12");
        Assert.Equal("The data has already been used.", Text("Text_LoadLog"));
        Assert.False(Active("Panel_NetLoading"));
        Play.NoErrors();
    }

    [Fact]
    public void ReadHeaderShowsTheDateOfThisGamesDataOnly()
    {
        Play.Lobby();
        // A header with another app's id is refused, and the header panel stays closed. A header
        // with this app's id shows its date.
        Data("<Header AppId='com.other.game' SaveDate='2024-01-02' />").ReadHeader();
        Assert.Equal("It is not the current game data.", Text("Text_LoadLog"));
        Assert.False(Active("Panel_ReadHeaderInfo"));
        Data("<Header AppId='" + Application.identifier + "' SaveDate='2024-01-02' />").ReadHeader();
        Assert.Equal("2024-01-02\nThere is saved data.", Text("Text_LoadHeader"));
        Assert.True(Active("Panel_ReadHeaderInfo"));
        Play.NoErrors();
    }

    [Fact]
    public void ReadDataWritesIntsStringsAndFloatsAndSkipsOtherFormats()
    {
        Play.Server();
        Play.Lobby();
        // Formats i, s and f write int, string and float prefs. Any other format, such as b here,
        // writes nothing.
        Data("<Data Name='A' Value='5' Format='i' /><Data Name='B' Value='x y' Format='s' /><Data Name='C' Value='1.5' Format='f' /><Data Name='D' Value='9' Format='b' />").ReadData();
        Assert.Equal(5, PlayerPrefs.GetInt("A"));
        Assert.Equal("x y", PlayerPrefs.GetString("B"));
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("C"));
        Assert.False(PlayerPrefs.HasKey("D"));
        Play.NoErrors();
    }

    [Fact]
    public void SaveDataEscapesAQuoteInTheNameAndReadsItBack()
    {
        Play.Server();
        Play.Lobby();
        PlayerPrefs.SetString("UserName", "O'Neil & <Co>");
        GameDataSaveMgr data = Play.Get<GameDataSaveMgr>("GameDataWebMgr");
        string xml = data.SaveData();
        // SaveData escapes the quote, the ampersand and the angle brackets as XML entities, and
        // ReadData turns them back into the original name.
        Assert.Contains("<Data Name='UserName' Value='O&apos;Neil &amp; &lt;Co&gt;' Format='s' />", xml);
        PlayerPrefs.SetString("UserName", "x");
        data._loadData = xml;
        data.ReadData();
        Assert.Equal("O'Neil & <Co>", PlayerPrefs.GetString("UserName"));
        Play.NoErrors();
    }

    [Fact]
    public void O3_PlayGamesCallsWhenSignedIn()
    {
        Play.Lobby();
        // The instance is taken before sign-in and read after each call.
        PlayGamesPlatform gpgs = PlayGamesPlatform.Instance;
        Play.Do("click Bn_ShowOption");
        Play.Do("click Bn_SignIn");
        Assert.Equal("Sign success!", Text("Text_GpgsLog"));
        // ReportScore sends 100. Showing the leaderboard first reports the saved
        // InfiniteFireScore, here 500.
        Play.Do("click Bn_ReportScore");
        Assert.Equal(100, gpgs.Scores["YOUR_LEADERBOARD_ID"]);
        PlayerPrefs.SetInt("InfiniteFireScore", 500);
        Play.Do("click Bn_ShowLeaderboardUI");
        Assert.Equal(500, gpgs.Scores["YOUR_LEADERBOARD_ID"]);
        // Incrementing raises achievement B to 10; unlocking then sets both A and B to 100.
        Play.Do("click Bn_IncrementAchievement");
        Assert.Equal(10, gpgs.Progress["YOUR_ACHIEVEMENT_B_ID"]);
        Play.Do("click Bn_UnlockAchievementA");
        Play.Do("click Bn_UnlockAchievementB");
        Assert.Equal("100 100", gpgs.Progress["YOUR_ACHIEVEMENT_A_ID"] + " " + gpgs.Progress["YOUR_ACHIEVEMENT_B_ID"]);
        // Saving to and loading from the cloud each show their message in the log label.
        Play.Do("click Bn_SaveToCloud");
        Assert.Equal("Game Data Saved!!", Text("Text_GpgsLog"));
        Play.Do("click Bn_LoadFromCloud");
        Assert.Equal("Game Data: sample", Text("Text_GpgsLog"));
        Play.Do("click Bn_ShowAchievementUI");
        Play.Do("click Bn_ShowSavedGameSelectUI");
        // The leaderboard, achievement and saved-game screens each log one showing line, three in
        // all.
        Assert.Equal(3, EngineHost.Logs.Count(l => l.StartsWith("[Log] PlayGames: showing")));
        Play.Do("click Bn_SignOut");
        Assert.False(Social.localUser.authenticated);
        Play.NoErrors();
    }

    [Fact]
    public void O3_WhenNotSignedInEachCallFirstSignsIn()
    {
        Play.Lobby();
        Play.Do("click Bn_ShowOption");
        PlayerPrefs.SetInt("InfiniteFireScore", 500);
        // Signing out before each call makes every call sign in first and stop there. There is no
        // score, no progress, no screen and no cloud log.
        foreach (string call in new[] { "ShowLeaderboardUI", "ShowAchievementUI", "UnlockAchievementA", "UnlockAchievementB", "IncrementAchievement", "ReportScore", "SaveToCloud", "LoadFromCloud", "ShowSavedGameSelectUI" })
        {
            Play.Do("click Bn_SignOut");
            Play.Do("click Bn_" + call);
            Assert.True(Social.localUser.authenticated);
            Assert.Equal("Sign success!", Text("Text_GpgsLog"));
        }
        Assert.Empty(PlayGamesPlatform.Instance.Scores);
        Assert.Empty(PlayGamesPlatform.Instance.Progress);
        Assert.DoesNotContain(EngineHost.Logs, l => l.StartsWith("[Log] PlayGames: showing") || l.Contains("cloud"));
        // A score of 0 is not reported, even when signed in.
        PlayerPrefs.SetInt("InfiniteFireScore", 0);
        Play.Do("click Bn_ShowLeaderboardUI");
        Assert.Empty(PlayGamesPlatform.Instance.Scores);
        Play.NoErrors();
    }
}
