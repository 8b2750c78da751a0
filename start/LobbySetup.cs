// Scene set-ups "Logo" and "0_Intro" (the lobby).
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class LobbySetup
{
    public static void Logo()
    {
        // The logo scene holds a single LogoScene object.
        Kit.Obj("LogoScene", null, typeof(LogoScene));
    }

    /// <summary>
    /// Builds the lobby scene. Kit.Prefabs and Kit.Language run first, then IntroMgr, the canvas
    /// and its panels, and the managers. Buttons that the back-key manager needs are kept in locals
    /// until it is built.
    /// </summary>
    public static void Intro()
    {
        Kit.Prefabs();
        Kit.Language();

        // The lobby's manager, its profile texts and the model holders.
        IntroMgr intro = Kit.Obj("IntroMgr", null).AddComponent<IntroMgr>();
        // Six weapon icons, twelve head icons and two sounds; the inventory counts below match the
        // first two.
        intro._weaponIconLink = Kit.Sprites(Kit.Obj("WeaponIcons", intro.transform), 6);
        intro._headIconLink = Kit.Sprites(Kit.Obj("HeadIcons", intro.transform), 12);
        intro._soundsLink = Kit.Sounds(Kit.Obj("Sounds", intro.transform), 2);
        // The head is kept for the drag stick's HeadRotation further down.
        GameObject head = Kit.Obj("PlayerHead", null);
        Kit.Obj("WeaponBox", null);
        intro._fxHeadChange = Kit.Blank("Fx_HeadChange", Kit.Obj("FxBox", null).transform);

        Transform ui = Kit.Ui("Canvas", null, typeof(Canvas)).transform;
        // Seven profile labels placed directly on the canvas; no references to them are stored.
        foreach (string n in new[] { "Text_UserName", "Text_Player_Lv", "Text_Player_Exp", "Text_Player_Coin", "Text_WeaponStats", "Text_Weapon_Lv", "Text_WeaponName" })
            Kit.Label(n, ui);
        Kit.Img("Image_ExpBar", ui);
        Kit.Img("SelectWeapon_Icon", ui);
        intro._txHighScore = Kit.Label("Text_HighScore", ui);
        intro._uiNotice = Kit.Off(Kit.Ui("Panel_Notice", ui));
        Kit.Show("Bn_CloseNotice", intro._uiNotice.transform, intro._uiNotice, false);

        // Stats: three stat rows (level, value, level-up button), the head row (its fourth object
        // the skill name), the points box and the level-up effect, all in one space.
        PlayerStatsMgr stats = Kit.Ui("Stats", ui).AddComponent<PlayerStatsMgr>();
        // Each Kit.Lang call here passes its own text id; the stats title uses 5.
        Kit.Lang("Text_Stats", stats.transform, 5);
        string[] rows = { "Hp", "Speed", "Atk", "Head" };
        stats._statsGroup = new ObjectLink[4];
        // Four rows, each 40 units below the previous one: y = 0, -40, -80 and -120.
        for (int i = 0; i < 4; i++)
        {
            Transform row = Kit.Ui("Stats_" + rows[i], stats.transform).transform;
            row.localPosition = new Vector3(0, -40 * i, 0);
            // Index 0 is the level label and index 1 the value label. Index 2 is the level-up
            // button for Hp, Speed and Atk, which passes its row index (0 to 2) to StatsLvUp, or
            // the head icon on row 3.
            GameObject[] parts = { Kit.Label("Text_Lv", row).gameObject, Kit.Label("Text_Value", row).gameObject,
                i < 3 ? Kit.Btn("Bn_StatsUp_" + rows[i], row, stats, "StatsLvUp", i).gameObject : Kit.Img("Image_HeadIcon", row).gameObject };
            // Only the Head row's link gets a fourth part, the skill name label.
            stats._statsGroup[i] = Kit.Link(row.gameObject, i < 3 ? parts : parts.Append(Kit.Label("Text_SkillName", row).gameObject).ToArray());
        }
        stats._textStatsPoint = Kit.Label("Text_StatsPoint", Kit.Ui("StatsPointBox", stats.transform).transform).gameObject;
        stats._fxLevelup = Kit.Blank("Fx_Levelup", stats.transform);

        // Shop, avatar and weapon panels in the sliding inventory; the avatar and weapon lists.
        intro._uiInven = Kit.Ui("Inven", ui, typeof(DOTweenAnimation));
        intro._uiShop = Kit.Off(Kit.Ui("Panel_Shop", intro._uiInven.transform));
        intro._uiAvatar = Kit.Off(Kit.Ui("Panel_Avatar", intro._uiInven.transform));
        intro._uiWeapon = Kit.Off(Kit.Ui("Panel_Weapon", intro._uiInven.transform));
        Kit.Lang("Text_Shop", Kit.Co("Bn_Shop", ui, intro, "ShowShopUi").transform, 1);
        Kit.Lang("Text_Avatar", Kit.Co("Bn_Avatar", ui, intro, "ShowAvatarUi").transform, 2);
        Kit.Lang("Text_Weapon", Kit.Co("Bn_Weapon", ui, intro, "ShowWeaponUi").transform, 3);
        Kit.Btn("Bn_HideInven", intro._uiInven.transform, intro, "HideInvenUi");
        // 12 heads and 6 weapons. _bnItem index 0 is the head template under the avatar panel, and
        // index 1 the weapon template under the weapon panel.
        InvenListMgr inven = intro._uiInven.AddComponent<InvenListMgr>();
        inven._headAllCount = 12;
        inven._weaponAllCount = 6;
        inven._bnItem = new[] { Goods("Item_Head", intro._uiAvatar, GoodsItem.ItemType.HeadItem), Goods("Item_Weapon", intro._uiWeapon, GoodsItem.ItemType.WeaponItem) };

        // The mission list (open at launch), its two groups and its button template.
        GameObject missions = Kit.Ui("Panel_MissionList", ui);
        MissionList list = missions.AddComponent<MissionList>();
        Transform window = Kit.Ui("MissionWindow", missions.transform, typeof(DOTweenAnimation)).transform;
        // 51 missions, matching missions 1 to 51 in BattleSetup's MapInfos.
        list._missionAllCount = 51;
        // Group 0 is shown and group 1 hidden. The button in group 1 passes 1000 to GoBattleScene,
        // the one MapInfo number outside 1 to 51.
        list._listGroup = new[] { Kit.Ui("ListGroup_0", window), Kit.Off(Kit.Ui("ListGroup_1", window)) };
        Kit.Btn("Bn_InfiniteFire", list._listGroup[1].transform, intro, "GoBattleScene", 1000);
        Kit.Btn("Bn_ChangeList", window, list, "ChangeList");
        // The mission button template is hidden, with its id label, three hidden stars and a
        // hidden lock.
        Button bnMission = Kit.Off(Kit.Btn("Bn_Mission", list._listGroup[0].transform, null, null).gameObject).GetComponent<Button>();
        MissionButton mb = bnMission.gameObject.AddComponent<MissionButton>();
        mb._textId = Kit.Label("Text_Id", bnMission.transform);
        mb._star = new[] { Kit.Off(Kit.Img("Star_0", bnMission.transform).gameObject), Kit.Off(Kit.Img("Star_1", bnMission.transform).gameObject), Kit.Off(Kit.Img("Star_2", bnMission.transform).gameObject) };
        mb._imgLock = Kit.Off(Kit.Img("Lock", bnMission.transform).gameObject);
        list._bnMission = bnMission.gameObject;
        intro._uiMissionList = missions;
        // The Btn helper labels it Text_ShowMissionList with text id 0.
        Button showMissions = Btn(ui, intro, "ShowMissionList", "Bn_ShowMissionList", 0);
        Button hideMissions = Kit.Co("Bn_CloseMissionList", window, intro, "HideMissionList");

        // Loading, exit, paint.
        intro._uiLoading = Kit.Off(Kit.Ui("Panel_Loading", ui, typeof(LoadingMgr)));
        Kit.Lang("Text_Loading", intro._uiLoading.transform, 11);
        intro._uiExit = Kit.Off(Kit.Ui("Panel_Exit", ui));
        Kit.Lang("Text_Exit", intro._uiExit.transform, 6);
        Button showExit = Kit.Btn("Bn_ShowExit", ui, intro, "ShowExit");
        // The continue button on the exit panel is kept as hideExit for the back key.
        Button hideExit = Kit.Show("Bn_Continue", intro._uiExit.transform, intro._uiExit, false);
        Kit.Btn("Bn_Quit", intro._uiExit.transform, intro, "GameQuit");
        Kit.Co("Bn_Paint", ui, intro, "GoPaintScene");

        // Purchase dialogs (opened from the shop; no purchase script here).
        GameObject purchase = Kit.Off(Kit.Ui("Panel_Purchase", ui)), result = Kit.Off(Kit.Ui("Panel_PurchaseResult", ui));
        Button purchaseA = Kit.Show("Bn_ShowPurchaseA", intro._uiShop.transform, purchase, true);
        Button purchaseB = Kit.Show("Bn_ShowPurchaseB", intro._uiShop.transform, purchase, true);
        Button purchaseNo = Kit.Show("Bn_PurchaseNo", purchase.transform, purchase, false);
        Button resultOk = Kit.Show("Bn_RandomPackOk", result.transform, result, false);

        // Options: name, sounds, vibrate, labels, links, languages; the coupon and the online panels open from it.
        GameObject option = Kit.Off(Kit.Ui("Panel_Option", ui));
        Transform op = option.transform;
        OptionMgr opt = option.AddComponent<OptionMgr>();
        // The Btn helper targets SetActive on the option panel itself, with argument true, and
        // labels the button Text_ShowOption with text id 4.
        Button showOption = Btn(ui, option, "SetActive", "Bn_ShowOption", 4, true);
        Button hideOption = Kit.Show("Bn_Close_Option", op, option, false);
        opt._inputPlayerName = Kit.Field("Input_PlayerName", op, opt, "NameChanged");
        // The sounds toggle starts on and the vibrate toggle off.
        opt._toggleSounds = Kit.Tgl("Toggle_Sounds", op, true, opt, "OnSoundChanged");
        opt._toggleVibrate = Kit.Tgl("Toggle_Vibrate", op, false, opt, "OnVibrateChanged");
        Kit.Lang("Text_Sounds", opt._toggleSounds.transform, 7);
        Kit.Lang("Text_Vibrate", opt._toggleVibrate.transform, 8);
        Kit.Lang("Text_Language", op, 9);
        opt._labelBuildVersions = Kit.Label("Text_BuildVersions", op);
        opt._labelUserId = Kit.Label("Text_UserId", op);
        Kit.Btn("Bn_Mail", op, opt, "CreditsMailto");
        Kit.Btn("Bn_RateIt", op, opt, "RateIt");
        Kit.Btn("Bn_MoreGame", op, opt, "GoMoreGame");
        // The language buttons pass the codes "en" and "kr".
        Kit.Btn("Bn_Lang_En", op, opt, "ChangeLanguage", "en");
        Kit.Btn("Bn_Lang_Kr", op, opt, "ChangeLanguage", "kr");

        // Coupon, the message popup, the shared loading overlay of the online calls.
        GameObject net = Kit.Off(Kit.Ui("Panel_NetLoading", ui));
        // ShopMgr gets no UI here. Its EnterCouponComplete adds the coupon's value to the coins.
        Kit.Obj("ShopMgr", null, typeof(ShopMgr));
        CouponMgr coupon = Kit.Obj("CouponMgr", null).AddComponent<CouponMgr>();
        coupon._uiCoupon = Kit.Off(Kit.Ui("Panel_Coupon", ui));
        coupon._panelLoading = net;
        coupon._codeInputField = Kit.Field("Input_Coupon", coupon._uiCoupon.transform);
        // The coupon button sits in the options panel, labelled with text id 10.
        Button showCoupon = Btn(op, coupon, "ShowUiCoupon", "Bn_ShowCoupon", 10);
        Button hideCoupon = Kit.Show("Bn_Close_Coupon", coupon._uiCoupon.transform, coupon._uiCoupon, false);
        Kit.Btn("Bn_CouponEnter", coupon._uiCoupon.transform, coupon, "CodeEnter");
        MessagePopupMgr popup = Kit.Obj("MessagePopupMgr", null).AddComponent<MessagePopupMgr>();
        popup._uiMessagePopup = Kit.Off(Kit.Ui("Panel_MessagePopup", ui));
        popup._txMessage = Kit.Label("Text_Message", popup._uiMessagePopup.transform);
        // Index 0 is white, 1 green and 2 red.
        popup._colorTx = new[] { Color.white, new Color(0, 1, 0, 1), new Color(1, 0, 0, 1) };

        // Back key: every button it finds, wired above.
        BackKeyMgrLobby back = Kit.Obj("BackKeyMgrLobby", null).AddComponent<BackKeyMgrLobby>();
        // The field for the exit panel's continue button is named hideExit, without the underscore
        // the others have.
        back._showExit = showExit;
        back.hideExit = hideExit;
        back._showMissionList = showMissions;
        back._hideMissionList = hideMissions;
        back._showOption = showOption;
        back._hideOption = hideOption;
        back._showPurchaseA = purchaseA;
        back._showPurchaseB = purchaseB;
        back._hidePurchase = purchaseNo;
        back._hidePurchaseResult = resultOk;
        back._showCoupon = showCoupon;
        back._hideCoupon = hideCoupon;

        // The head turns with the drag stick.
        GameObject stick = Kit.Ui("DragStick", ui, typeof(DragMe), typeof(HeadRotation));
        // The stick is its own dragging icon, and HeadRotation reads its transform to turn the
        // PlayerHead made above.
        stick.GetComponent<DragMe>().m_DraggingIcon = stick;
        stick.GetComponent<HeadRotation>()._dragStick = stick.transform;
        stick.GetComponent<HeadRotation>()._target = head.transform;

        // Character select.
        Lobby lobby = Kit.Obj("Lobby", null).AddComponent<Lobby>();
        // Three characters, each with a Model that has an Animator, and a select button that
        // passes its index (0 to 2) to SelectChr.
        lobby._playerAll = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            lobby._playerAll[i] = Kit.Obj("Chr_" + i, lobby.transform);
            Kit.Obj("Model", lobby._playerAll[i].transform, typeof(Animator));
            Kit.Btn("Bn_SelectChr_" + i, ui, lobby, "SelectChr", i);
        }

        // Saves on the server: the three scripts on one object, their panels, texts and inputs.
        GameObject data = Kit.Obj("GameDataWebMgr", null, typeof(GameDataWebMgr), typeof(WebWwwMgr), typeof(GameDataSaveMgr));
        // One object carries three scripts; GameDataWebMgr holds the panels, inputs and texts.
        GameDataWebMgr web = data.GetComponent<GameDataWebMgr>();
        web._panelLoading = net;
        web._panelDataSave = Kit.Off(Kit.Ui("Panel_DataSave", ui));
        web._panelDataLoad = Kit.Off(Kit.Ui("Panel_DataLoad", ui));
        web._panelReadHeaderInfo = Kit.Off(Kit.Ui("Panel_ReadHeaderInfo", ui));
        web._panelMessage = Kit.Off(Kit.Ui("Panel_Message", ui));
        // The save panel holds id, password and repeated password; the load panel holds id and
        // password.
        Transform save = web._panelDataSave.transform, load = web._panelDataLoad.transform;
        web._inputSaveId = Kit.Field("Input_SaveId", save);
        web._inputSavePw = Kit.Field("Input_SavePw", save);
        web._inputSavePwAgain = Kit.Field("Input_SavePwAgain", save);
        web._logSaveText = Kit.Label("Text_SaveLog", save);
        Kit.Btn("Bn_DataSave", save, web, "StartUserDataSave");
        Kit.Btn("Bn_CloseDataSave", save, web, "HidePanelDataSave");
        web._inputLoadId = Kit.Field("Input_LoadId", load);
        web._inputLoadPw = Kit.Field("Input_LoadPw", load);
        web._logLoadText = Kit.Label("Text_LoadLog", load);
        Kit.Btn("Bn_DataLoad", load, web, "StartUserDataLoad");
        Kit.Btn("Bn_CloseDataLoad", load, web, "HidePanelDataLoad");
        web._loadHeaderText = Kit.Label("Text_LoadHeader", web._panelReadHeaderInfo.transform);
        Kit.Btn("Bn_OkReadData", web._panelReadHeaderInfo.transform, web, "OkReadData");
        Kit.Btn("Bn_CancelReadData", web._panelReadHeaderInfo.transform, web, "CancelReadData");
        web._messageBoxText = Kit.Label("Text_MessageBox", web._panelMessage.transform);
        Kit.Btn("Bn_ShowDataSave", op, web, "ShowPanelDataSave");
        Kit.Btn("Bn_ShowDataLoad", op, web, "ShowPanelDataLoad");

        // Play Games: the manager and a button for each public call, in the options.
        GpgsMgr gpgs = Kit.Obj("GpgsMgr", null).AddComponent<GpgsMgr>();
        gpgs._logText = Kit.Label("Text_GpgsLog", op).gameObject;
        // Each button is named "Bn_" followed by its call. The two calls with arguments come next:
        // IncrementAchievement with 10 and ReportScore with 100.
        foreach (string call in new[] { "SignIn", "ShowLeaderboardUI", "ShowAchievementUI", "UnlockAchievementA", "UnlockAchievementB", "SaveToCloud", "LoadFromCloud", "ShowSavedGameSelectUI", "SignOut" })
            Kit.Btn("Bn_" + call, op, gpgs, call);
        Kit.Btn("Bn_IncrementAchievement", op, gpgs, "IncrementAchievement", 10);
        Kit.Btn("Bn_ReportScore", op, gpgs, "ReportScore", 100);
    }

    /// <summary>An inventory entry template (inactive) whose button selects its own entry.</summary>
    static GameObject Goods(string name, GameObject panel, GoodsItem.ItemType type)
    {
        // The template is built inside a new List child of the panel and starts hidden.
        GameObject go = Kit.Off(Kit.Ui(name, Kit.Ui("List", panel.transform).transform, typeof(Image), typeof(Button), typeof(GoodsItem)));
        GoodsItem item = go.GetComponent<GoodsItem>();
        go.GetComponent<Button>().onClick.AddPersistentListener(item, "SelectItem");
        item._itemType = type;
        item._bgEnable = Kit.Img("BgEnable", go.transform);
        item._icon = Kit.Img("Icon", go.transform);
        // The "Lv" caption is fixed text; the level number goes in the separate Text_Lv label.
        item._textLvT = Kit.Label("Text_LvT", go.transform, "Lv");
        item._textLv = Kit.Label("Text_Lv", go.transform);
        return go;
    }

    /// <summary>A button with its LanguageState label.</summary>
    static Button Btn(Transform parent, Object target, string method, string name, int textId, object argument = null)
    {
        // A null argument picks the Kit.Btn overload without one, so null itself can never be
        // passed as the argument.
        Button b = argument == null ? Kit.Btn(name, parent, target, method) : Kit.Btn(name, parent, target, method, argument);
        // The label name drops the first three characters: "Bn_ShowCoupon" becomes
        // "Text_ShowCoupon".
        Kit.Lang("Text_" + name.Substring(3), b.transform, textId);
        return b;
    }
}
