// Lobby jobs L1-L6, L8-L12 (JOBS.md) through the "Logo" and "0_Intro" set-ups, and the branches they rest on.
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// Both helpers look the object up through Play.Find; a name that isn't found makes the lookup
    /// throw a null reference rather than fail an assertion.
    /// </summary>
    static string Text(string name) => Play.Get<Text>(name).text;
    /// <summary>
    /// This uses activeInHierarchy, so a panel counts as hidden when it or any of its parents is
    /// inactive.
    /// </summary>
    static bool Active(string name) => Play.Find(name).activeInHierarchy;

    /// <summary>The lobby again with the prefs kept (after the logo: a new launch); two frames so the lists' clones start.</summary>
    static void Reload(bool launch = false)
    {
        // L1 and the language test depend on this step. The notice shows again only after a reload
        // that went through Logo; loading "0_Intro" alone keeps the same launch.
        if (launch) EngineHost.LoadScene("Logo");
        Play.Do("wait 0.02");
        EngineHost.LoadScene("0_Intro");
        Play.Do("wait 0.04");
    }

    /// <summary>
    /// This returns the list entry for an id by taking the sibling at index id + 1 under the
    /// template's parent. For example, id 4 reads child 5, and the first child is never returned.
    /// </summary>
    static GoodsItem Item(string template, int id) =>
        Play.Find(template).transform.parent.GetChild(id + 1).GetComponent<GoodsItem>();

    [Fact]
    public void L1_FirstLaunchMakesTheProfileOnceAndTheNoticeOnceALaunch()
    {
        // Play.Lobby resets the engine to empty prefs, so every value checked below comes from the
        // first-launch set-up.
        Play.Lobby();
        string name = PlayerPrefs.GetString("UserName");
        Assert.Matches("^User[0-9]{4}$", name);
        Assert.StartsWith("Player", PlayerPrefs.GetString("CsCode"));
        // A new player is expected to start at level 1 with exp 1, no coins, and each of the three
        // player stats at 1.
        Assert.Equal(new[] { 1, 1, 0, 1, 1, 1 }, new[] { "UserLevel", "UserExp", "UserCoin", "PlayerStats_0", "PlayerStats_1", "PlayerStats_2" }.Select(PlayerPrefs.GetInt));
        // Only head 0 and weapon 0 start owned, each at level 1.
        Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { "HeadLv_0", "HeadLv_1", "WeaponLv_0", "WeaponLv_1" }.Select(PlayerPrefs.GetInt));
        Assert.Equal(0, PlayerPrefs.GetInt("MissionInfo_1"));
        // Enumerable.Range(2, 99) covers missions 2 to 100, and each must be locked at -1. Mission
        // 1 is open at 0 with no stars.
        Assert.All(Enumerable.Range(2, 99), m => Assert.Equal(-1, PlayerPrefs.GetInt("MissionInfo_" + m)));
        // These four settings are stored as the strings "True" and "False", not as ints.
        Assert.Equal("False True False True", string.Join(" ", new[] { "Vibrate", "Sounds", "FireTypeA", "FireTypeB" }.Select(PlayerPrefs.GetString)));
        Assert.True(Active("Panel_Notice"));
        Assert.Equal("0", Text("Text_Player_Coin"));

        // Closing the notice and reloading without Logo must keep it closed, while the launch
        // reload must show it again. The level set here must survive both reloads.
        Play.Do("click Bn_CloseNotice");
        PlayerPrefs.SetInt("UserLevel", 3);
        Reload();
        Assert.False(Active("Panel_Notice"));
        Reload(launch: true);
        Assert.True(Active("Panel_Notice"));
        Assert.Equal(name, Text("Text_UserName"));
        Assert.Equal("3", Text("Text_Player_Lv"));
        Play.NoErrors();
    }

    [Fact]
    public void L2_ProfileShowsLevelExpCoinsScoreAndTheSelectedWeapon()
    {
        Play.Lobby();
        // The prefs are written after the first lobby and before Reload, so the labels read them
        // as a returning player's profile.
        foreach (var (key, value) in new[] { ("UserLevel", 5), ("UserExp", 440), ("UserCoin", 1234), ("InfiniteFireScore", 77), ("SelectWeapon", 2), ("WeaponLv_2", 3) })
            PlayerPrefs.SetInt(key, value);
        PlayerPrefs.SetString("UserName", "Ann");
        Reload();
        // The coin count gets a thousands separator, so 1234 shows as 1,234. The expected strings
        // and the 0.5 bar fill are what the lobby must derive from level 5 and 440 exp.
        Assert.Equal("Ann 5 440/560 1,234 77", string.Join(" ", new[] { "Text_UserName", "Text_Player_Lv", "Text_Player_Exp", "Text_Player_Coin", "Text_HighScore" }.Select(Text)));
        Assert.Equal(0.5f, Play.Get<Image>("Image_ExpBar").fillAmount, 3);
        Assert.Equal("Twobarrel 3", Text("Text_WeaponName") + " " + Text("Text_Weapon_Lv"));
        // The stats text is the magazine size and then the attack, both from WeaponState for
        // weapon 2 at level 3, joined by a newline.
        Assert.Equal(WeaponState.MagazineCal(2, 3) + "\n" + WeaponState.AtkCal(2, 3), Text("Text_WeaponStats"));
        // Assert.Same checks that the icon is the exact sprite at index 2 of the WeaponIcons list,
        // not merely an equal one.
        Assert.Same(Play.Get<SpriteLink>("WeaponIcons")._spritese[2], Play.Get<Image>("SelectWeapon_Icon").sprite);
        // The selected weapon's model is spawned as the first child of WeaponBox.
        Assert.Equal("Weapon_2(Clone)", Play.Find("WeaponBox").transform.GetChild(0).name);

        // A level above the cap is shown as 99, with MAX in place of the exp figure and a full
        // bar.
        PlayerPrefs.SetInt("UserLevel", 120);
        Reload();
        Assert.Equal("99 MAX 1", Text("Text_Player_Lv") + " " + Text("Text_Player_Exp") + " " + Play.Get<Image>("Image_ExpBar").fillAmount);
        Play.NoErrors();
    }

    [Fact]
    public void L3_ChoosingAnOwnedEntrySelectsItsHeadOrWeapon()
    {
        Play.Lobby();
        // Head 4 at level 2 and weapon 3 at level 1 are made owned directly in prefs. The lists
        // are expected to read them when their panels open, without a reload.
        PlayerPrefs.SetInt("HeadLv_4", 2);
        PlayerPrefs.SetInt("WeaponLv_3", 1);
        Play.Do("click Bn_Avatar");
        // The head list's parent has 13 children, and the template is one of them.
        Assert.Equal(13, Play.Find("Item_Head").transform.parent.childCount);
        GoodsItem head = Item("Item_Head", 4);
        Assert.True(head._on && head._icon.gameObject.activeSelf);
        Assert.Equal("2", head._textLv.text);
        // The entry's onClick is invoked directly rather than through the click command.
        head.GetComponent<Button>().onClick.Invoke();
        // After one short wait, the head model, the skill name and the level stat must all show
        // head 4, and a head-change effect must have been spawned.
        Play.Do("wait 0.02");
        Assert.Equal(4, PlayerPrefs.GetInt("SelectHead"));
        Assert.Equal("PlayerHead_4(Clone)", Play.Find("PlayerHead").transform.GetChild(0).name);
        Assert.Equal(HeadSkillStats._skillNameLobby[4], Text("Text_SkillName"));
        Assert.Equal("2", Play.Get<ObjectLink>("Stats_Head")._object[0].GetComponent<Text>().text);
        Assert.True(Active("Fx_HeadChange(Clone)"));

        Play.Do("click Bn_Weapon");
        // The wait lets the inventory panel switch finish before the weapon list is counted.
        Play.Do("wait 0.3");
        Assert.Equal(7, Play.Find("Item_Weapon").transform.parent.childCount);
        // Weapon 3 is owned through the pref set above. Choosing it must save the selection and
        // rename the weapon label at once, with no wait.
        Item("Item_Weapon", 3).GetComponent<Button>().onClick.Invoke();
        Assert.Equal(3, PlayerPrefs.GetInt("SelectWeapon"));
        Assert.Equal("Shotgun", Text("Text_WeaponName"));
        Play.NoErrors();
    }

    [Fact]
    public void L3_ALockedEntryDoesNothing()
    {
        Play.Lobby();
        Play.Do("click Bn_Avatar");
        // Head 5 was never given a level, so it shows as locked: no on flag, no icon and no level
        // label.
        GoodsItem head = Item("Item_Head", 5);
        Assert.False(head._on || head._icon.gameObject.activeSelf || head._textLv.gameObject.activeSelf);
        // Invoking a locked entry must leave the selection at head 0, the model unchanged, and no
        // effect spawned.
        head.GetComponent<Button>().onClick.Invoke();
        Assert.Equal(0, PlayerPrefs.GetInt("SelectHead"));
        Assert.Equal("PlayerHead_0(Clone)", Play.Find("PlayerHead").transform.GetChild(0).name);
        Assert.Null(Play.Find("Fx_HeadChange(Clone)"));
        Play.NoErrors();
    }

    [Fact]
    public void L4_WithPointsALevelUpRaisesTheStatAndSpendsAPoint()
    {
        Play.Lobby();
        // The points are set before Reload so that the lobby shows the point box and the level-up
        // buttons from the start.
        PlayerPrefs.SetInt("StatsPoint", 2);
        Reload();
        Assert.True(Active("StatsPointBox") && Active("Bn_StatsUp_Hp"));
        Assert.Equal("2", Text("Text_StatsPoint"));
        // Raising attack takes the stat from 1 to 2 and the points from 2 to 1. The stat row then
        // shows the level and the PlayerStatsCal value side by side.
        Play.Do("click Bn_StatsUp_Atk");
        ObjectLink atk = Play.Get<ObjectLink>("Stats_Atk");
        Assert.Equal(2, PlayerPrefs.GetInt("PlayerStats_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("StatsPoint"));
        Assert.Equal("2 " + PlayerStatsCal.AtkCal(2), atk._object[0].GetComponent<Text>().text + " " + atk._object[1].GetComponent<Text>().text);
        Assert.Equal("1", Text("Text_StatsPoint"));
        // The level-up effect must sit at the raised stat row's local position, and a sound object
        // must be spawned.
        Assert.Equal(atk.transform.localPosition, Play.Find("Fx_Levelup(Clone)").transform.localPosition);
        Assert.True(Active("Sound_1(Clone)"));
        // Spending the last point must hide the point box and the level-up buttons at once.
        Play.Do("click Bn_StatsUp_Hp");
        Assert.False(Active("StatsPointBox") || Active("Bn_StatsUp_Hp"));
        Assert.Equal(PlayerStatsCal.HpCal(2).ToString(), Play.Get<ObjectLink>("Stats_Hp")._object[1].GetComponent<Text>().text);
        Play.NoErrors();
    }

    [Fact]
    public void L4_WithNoPointsTheLevelUpButtonsAreHidden()
    {
        Play.Lobby();
        Assert.False(Active("StatsPointBox"));
        // With zero points, none of the three level-up buttons is active.
        Assert.DoesNotContain(new[] { "Hp", "Speed", "Atk" }, r => Active("Bn_StatsUp_" + r));
        // The first two texts of the HP row are the stat level and the HP computed for it.
        Assert.Equal("1 " + PlayerStatsCal.HpCal(1), string.Join(" ", Play.Get<ObjectLink>("Stats_Hp")._object.Take(2).Select(o => o.GetComponent<Text>().text)));
        Play.NoErrors();
    }

    [Fact]
    public void L5_MissionListShowsStarsAndLocksSwitchesGroupsAndStartsAnOpenMission()
    {
        Play.Lobby();
        // Mission 1 gets 2 stars and mission 2 is opened with none. Missions 3 and above keep the
        // locked value from the first launch.
        PlayerPrefs.SetInt("MissionInfo_1", 2);
        PlayerPrefs.SetInt("MissionInfo_2", 0);
        Reload();
        MissionButton one = Play.Get<MissionButton>("Bn_Mission_1");
        // Stars fill from the first slot, so 2 stars turn on the first two of three.
        Assert.Equal(new[] { true, true, false }, one._star.Select(s => s.activeSelf));
        Assert.Equal("2", Play.Get<MissionButton>("Bn_Mission_2")._textId.text);
        // Button 51 exists but is locked, and there is no button 52, so the list goes up to
        // mission 51.
        Assert.True(Play.Get<MissionButton>("Bn_Mission_51")._imgLock.activeSelf);
        Assert.Null(Play.Find("Bn_Mission_52"));

        // The change-list button swaps between the mission group and the group holding
        // Bn_InfiniteFire. Pressing it twice brings the missions back.
        Play.Do("click Bn_ChangeList");
        Assert.False(Active("ListGroup_0"));
        Assert.True(Active("Bn_InfiniteFire"));
        Play.Do("click Bn_ChangeList");
        Assert.True(Active("Bn_Mission_1"));
        Play.Do("click Bn_CloseMissionList");
        // Closing waits for the window tween to finish. Reopening must then have recorded the
        // tween played backwards and then forwards.
        Play.Do("wait 0.3");
        Assert.False(Active("Panel_MissionList"));
        Play.Do("click Bn_ShowMissionList");
        Assert.Equal(new[] { "DOPlayBackwards", "DOPlayForward" }, Play.Get<DOTweenAnimation>("MissionWindow").Calls);

        // Choosing an open mission saves it and shows the loading panel. One short wait later, the
        // battle scene is the active scene.
        Play.Get<Button>("Bn_Mission_2").onClick.Invoke();
        Assert.Equal(2, PlayerPrefs.GetInt("SelectMission"));
        Assert.True(Active("Panel_Loading"));
        Play.NoErrors();
        Play.Do("wait 0.02");
        Assert.Equal("1_BattlePlay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void L5_ALockedMissionDoesNothing()
    {
        Play.Lobby();
        // The extra wait gives the mission list time to build its buttons before mission 3 is
        // looked up.
        Play.Do("wait 0.02");
        Assert.True(Play.Get<MissionButton>("Bn_Mission_3")._imgLock.activeSelf);
        Play.Do("click Bn_Mission_3");
        // A locked mission writes no SelectMission key at all, and the lobby scene stays active.
        Assert.False(PlayerPrefs.HasKey("SelectMission"));
        Assert.Equal("0_Intro", SceneManager.GetActiveScene().name);
        Play.NoErrors();
    }

    [Fact]
    public void L6_OptionsChangeNameSoundsVibrateLanguageAndOpenTheAddresses()
    {
        Play.Lobby();
        // Sounds is saved as off before the option panel opens, so the toggle must show off and
        // the listener volume must be 0.
        PlayerPrefs.SetString("Sounds", "False");
        Play.Do("click Bn_ShowOption");
        Assert.Equal("False 0", Play.Get<Toggle>("Toggle_Sounds").isOn + " " + AudioListener.volume);
        Assert.Equal("Build Versions : " + Application.version, Text("Text_BuildVersions"));
        Assert.Equal("CsCode : " + PlayerPrefs.GetString("CsCode"), Text("Text_UserId"));
        Assert.Equal(PlayerPrefs.GetString("UserName"), Play.Get<InputField>("Input_PlayerName").text);
        // Typing a name saves it at once and updates the lobby label; the space in "Ann Lee" is
        // kept.
        Play.Do("type Input_PlayerName Ann Lee");
        Assert.Equal("Ann Lee", PlayerPrefs.GetString("UserName"));
        Assert.Equal("Ann Lee", Text("Text_UserName"));
        // Each toggle click flips the saved string and switches the listener volume between 1 and
        // 0.
        Play.Do("click Toggle_Sounds");
        Assert.Equal("True 1", PlayerPrefs.GetString("Sounds") + " " + AudioListener.volume);
        Play.Do("click Toggle_Sounds");
        Assert.Equal("False 0", PlayerPrefs.GetString("Sounds") + " " + AudioListener.volume);
        Play.Do("click Toggle_Vibrate");
        Assert.Equal("True", PlayerPrefs.GetString("Vibrate"));
        // Each of the three buttons opens a link, which the engine logs as an OpenURL line. The
        // text after "OpenURL " (8 characters) is taken as the link.
        foreach (string b in new[] { "Bn_Mail", "Bn_RateIt", "Bn_MoreGame" }) Play.Do("click " + b);
        string[] urls = EngineHost.Logs.Where(l => l.Contains("OpenURL ")).Select(l => l.Substring(l.IndexOf("OpenURL ") + 8)).ToArray();
        Assert.Equal(3, urls.Length);
        // The first link is a mail link whose subject holds a lowercase word followed by two more
        // characters. The other two are store pages.
        Assert.Matches("^mailto:support@studio.example\\?subject=%5BTo%20[a-z]+%5D..&body=$", urls[0]);
        Assert.StartsWith("https://play.google.com/store/apps/details?id=", urls[1]);
        Assert.StartsWith("https://play.google.com/store/apps/developer?id=", urls[2]);

        Reload(); // the first lobby's labels are destroyed
        Play.Do("click Bn_ShowOption");
        // Switching the language relabels the lobby at once, saves the language name and sets the
        // loader's id: 1 for Korean, 0 for English.
        Play.Do("click Bn_Lang_Kr");
        Assert.Equal("미션 사운드", Text("Text_ShowMissionList") + " " + Text("Text_Sounds"));
        Assert.Equal("Korean 1", PlayerPrefs.GetString("CurrentLanguage") + " " + LanguageDataLoad._languageDataLoad._languageId);
        Play.Do("click Bn_Lang_En");
        Assert.Equal("MISSION SOUNDS", Text("Text_ShowMissionList") + " " + Text("Text_Sounds"));
        Assert.Equal(0, LanguageDataLoad._languageDataLoad._languageId);
        // This reads the private static _languageChange delegate by reflection. Each handler's
        // target, cast to UnityEngine.Object, must compare non-null, and that comparison fails for
        // a destroyed object. So the labels from the lobby destroyed by Reload must have left the
        // list.
        var change = (System.Delegate)typeof(LanguageDataLoad).GetField("_languageChange", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        Assert.All(change.GetInvocationList(), h => Assert.True((Object)h.Target != null)); // no destroyed label is kept
        Play.NoErrors();
    }

    [Fact]
    public void L6_AnEmptyNameIsNotSaved()
    {
        Play.Lobby();
        string name = PlayerPrefs.GetString("UserName");
        Play.Do("click Bn_ShowOption");
        // The type command with no text enters an empty name, which must leave both the saved name
        // and the label unchanged.
        Play.Do("type Input_PlayerName");
        Assert.Equal(name, PlayerPrefs.GetString("UserName"));
        Assert.Equal(name, Text("Text_UserName"));
        Play.NoErrors();
    }

    [Fact]
    public void L6_ASavedLanguageIsKeptAtLaunchAndAnUnsupportedOneFallsBackToEnglish()
    {
        // Each case starts from a clean engine with only the language pref set, then launches
        // through Logo. A saved Korean stays Korean with id 1, and an unsupported Japanese shows
        // English with id 0.
        foreach (var (saved, label, id) in new[] { ("Korean", "미션", 1), ("Japanese", "MISSION", 0) })
        {
            EngineHost.Reset();
            Scenes.RegisterAll();
            PlayerPrefs.SetString("CurrentLanguage", saved);
            Reload(launch: true);
            Assert.Equal(label, Text("Text_ShowMissionList"));
            Assert.Equal(id, LanguageDataLoad._languageDataLoad._languageId);
            Play.NoErrors();
        }
    }

    [Fact]
    public void L8_AddCoinAndSpendCoinChangeTheSavedCoinsAndTheLabel()
    {
        Play.Lobby();
        // Adding 1234, then spending 1000 and then 234, leaves 0 coins. After each call the pref
        // and the label must agree, with the label showing 1,234 with a separator.
        Play.Do("send IntroMgr AddCoin 1234");
        Assert.Equal("1234 1,234", PlayerPrefs.GetInt("UserCoin") + " " + Text("Text_Player_Coin"));
        Play.Do("send IntroMgr SpendCoin 1000");
        Assert.Equal("234 234", PlayerPrefs.GetInt("UserCoin") + " " + Text("Text_Player_Coin"));
        Play.Do("send IntroMgr SpendCoin 234");
        Assert.Equal("0 0", PlayerPrefs.GetInt("UserCoin") + " " + Text("Text_Player_Coin"));
        Play.NoErrors();
    }

    [Fact]
    public void L9_PanelsOneAtATimeExitQuitAndThePaintRequest()
    {
        Play.Lobby();
        // Opening a panel hides the previous one; the waits let the panel tween run before the
        // active states are read.
        Play.Do("click Bn_Shop");
        Assert.True(Active("Panel_Shop"));
        Play.Do("click Bn_Avatar");
        Play.Do("wait 0.3");
        Assert.Equal("False True False", string.Join(" ", new[] { "Panel_Shop", "Panel_Avatar", "Panel_Weapon" }.Select(Active)));
        Play.Do("click Bn_Weapon");
        Play.Do("wait 0.3");
        Assert.Equal("False False True", string.Join(" ", new[] { "Panel_Shop", "Panel_Avatar", "Panel_Weapon" }.Select(Active)));
        Play.Do("click Bn_HideInven");
        // Opening the shop plays the Inven tween forward, each switch plays it back and then
        // forward, and hiding plays it back. That gives three forward-back pairs.
        Assert.Equal(new[] { "DOPlayForward", "DOPlayBackwards", "DOPlayForward", "DOPlayBackwards", "DOPlayForward", "DOPlayBackwards" }, Play.Get<DOTweenAnimation>("Inven").Calls);

        Play.Do("click Bn_ShowExit");
        Assert.True(Active("Panel_Exit"));
        Play.Do("click Bn_Continue");
        Assert.False(Active("Panel_Exit"));
        Play.Do("click Bn_ShowExit");
        // Quit only sets the engine's quit request, so the test can go on afterwards.
        Play.Do("click Bn_Quit");
        Assert.True(EngineHost.QuitRequested);

        // The paint button must ask for the CubePaint scene within 0.5 s. The only error allowed
        // is that this scene couldn't be loaded.
        Play.Do("click Bn_Paint");
        Play.Do("wait 0.5");
        Assert.StartsWith("[Error] Scene 'CubePaint' couldn't be loaded", Assert.Single(EngineHost.Errors));
    }

    [Fact]
    public void L10_EscapePressesTheCloseButtonOfWhatIsOpenElseOpensExit()
    {
        Play.Lobby();
        // With nothing open, Escape opens the exit panel, and a second Escape closes it.
        Play.Do("key Escape");
        Assert.True(Active("Panel_Exit"));
        Play.Do("key Escape");
        Assert.False(Active("Panel_Exit"));
        Play.Do("click Bn_ShowOption");
        Play.Do("click Bn_ShowCoupon");
        // With the coupon panel over the option panel, Escape closes only the coupon panel. The
        // next Escape closes the option panel.
        Play.Do("key Escape");
        Assert.Equal("False True", Active("Panel_Coupon") + " " + Active("Panel_Option"));
        Play.Do("key Escape");
        Assert.False(Active("Panel_Option"));
        Play.Do("click Bn_Shop");
        Play.Do("click Bn_ShowPurchaseB");
        // Escape also closes a purchase panel opened from the shop.
        Play.Do("key Escape");
        Assert.False(Active("Panel_Purchase"));
        Play.Do("click Bn_ShowMissionList");
        Play.Do("key Escape");
        Play.Do("wait 0.3");
        Assert.False(Active("Panel_MissionList"));
        // Once everything is closed, Escape falls back to opening the exit panel.
        Play.Do("key Escape");
        Assert.True(Active("Panel_Exit"));
        Play.NoErrors();
    }

    [Fact]
    public void L11_DraggingTheStickTurnsTheHeadAroundY()
    {
        Play.Lobby();
        // Only horizontal movement turns the head, by minus the x change. Going from x 10 to 40 is
        // +30, which turns Y from 0 to 330.
        Play.Do("drag DragStick 10 5");
        Play.Do("drag DragStick 40 50");
        Assert.Equal(330f, Play.Find("PlayerHead").transform.eulerAngles.y, 3);
        // Release drops the last point, so the drag at 0 starts afresh instead of counting a jump
        // from 40. Moving on to -20 turns the head by +20, from 330 to 350.
        Play.Do("release DragStick");
        Play.Do("drag DragStick 0 0");
        Play.Do("drag DragStick -20 0");
        // The angles are compared within 1e-3 because float rotations rarely come back exactly.
        Assert.Equal(new Vector3(0, 350, 0), Play.Find("PlayerHead").transform.eulerAngles, (a, b) => (a - b).magnitude < 1e-3f);
        Play.NoErrors();
    }

    [Fact]
    public void L12_TheChosenCharacterJumpsIsSavedAndPlayIsAskedForAfter2_4s()
    {
        Play.Lobby();
        // Choosing character 1 plays its Jump animation and saves the choice at once.
        Play.Do("click Bn_SelectChr_1");
        Assert.Equal(new[] { "Play Jump" }, Play.Find("Chr_1").transform.GetChild(0).GetComponent<Animator>().calls);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectChr"));
        // Up to 2.3 s nothing fails. By 2.4 s the Play scene has been asked for, and it can't be
        // loaded here, so it raises the single load error.
        Play.Do("wait 2.3");
        Play.NoErrors();
        Play.Do("wait 0.1");
        Assert.StartsWith("[Error] Scene 'Play' couldn't be loaded", Assert.Single(EngineHost.Errors));
    }
}
