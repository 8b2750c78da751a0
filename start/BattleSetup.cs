// Scene set-up "1_BattlePlay" (a mission): the battle's objects and inspector values, the map's
// tile and event templates, and the MapInfo prefabs.
using System;
using System.Collections.Generic;
using DG.Tweening;
using TanksMP;
using UnityEngine;
using UnityEngine.UI;

public static class BattleSetup
{
    /// <summary>
    /// Builds the whole battle scene in a fixed order. Kit.Prefabs and the 52 MapInfo resources
    /// come first, then PlayScene and its links, the hero and cameras, the map templates and the
    /// UI. Later steps use references made by earlier ones; for example, the pause, weapon-list and
    /// world-map buttons kept in locals are handed to the back-key manager at the end.
    /// </summary>
    public static void Battle()
    {
        Kit.Prefabs();
        MapInfos();
        Kit.Language();
        MissionName names = Kit.Obj("MissionName", null, typeof(MissionName)).GetComponent<MissionName>();
        names._missionNameXmlE = Kit.Data("MissionNameE.xml");
        names._missionNameXmlK = Kit.Data("MissionNameK.xml");
        MissionDialog dialog = Kit.Obj("MissionDialog", null, typeof(MissionDialog)).GetComponent<MissionDialog>();
        dialog._dialogXmlE = Kit.Data("DialogE.xml");
        dialog._dialogXmlK = Kit.Data("DialogK.xml");
        // Twelve head sprites, the same count as the lobby's head icons and its inventory's
        // _headAllCount.
        Kit.Sprites(Kit.Obj("HeadSpriteLink", null), 12);
        Kit.Obj("AdsGetGold", null, typeof(AdsGetGold));
        Kit.Obj("MultiplayAsset", null, typeof(MultiplayAsset));
        Kit.Link(Kit.Obj("MonsterFxLink", null), Label3D("DamageLabel_Monster"), Fx("Fx_MonsterDead"));

        PlayScene ps = Kit.Obj("PlayScene", null, typeof(PlayScene)).GetComponent<PlayScene>();
        // Six weapon icons, one for each of the six weapon effect links built for the hero below
        // and for the weapon list's _weaponAllCount.
        ps._weaponIconLink = Kit.Sprites(ps.gameObject, 6);
        ps._soundsLink = Kit.Sounds(Kit.Obj("Sounds", null), 15);
        // Kit.Sounds fills 15 slots, and slot 5 is then replaced with a blank object under the
        // same parent, so this index has to stay below 15.
        ps._soundsLink._object[5] = Kit.Blank("Sound_Reloading", ps._soundsLink.transform); // a loop switched on and off
        // Index 0 is the drum explosion and index 1 the turret explosion.
        ps._drumFxLink = Kit.Link(Kit.Obj("DrumFxLink", null), Fx("Fx_DrumExplosion"), Fx("Fx_TurretExplosion"));
        ps._ectFxLink = Kit.Link(Kit.Obj("EctFxLink", null), Fx("Fx_Entry"), Fx("Fx_Item"));

        // The cameras and the hero.
        GameObject cameraBox = Kit.Obj("CameraBox", null, typeof(Animator), typeof(CameraShake));
        // The shake script is given the Animator on the same box that carries the main camera, so
        // the shake moves the camera with it.
        cameraBox.GetComponent<CameraShake>().CamerShakeAnimator = cameraBox.GetComponent<Animator>();
        GameObject mainCamera = Kit.Obj("Main Camera", cameraBox.transform, typeof(Camera), typeof(FollowTarget));
        mainCamera.tag = "MainCamera";
        // The camera sits 12 units above the box's origin and 8 behind it.
        mainCamera.transform.localPosition = new Vector3(0, 12, -8);
        GameObject hero = Kit.Obj("Player", null, typeof(Rigidbody), typeof(BoxCollider), typeof(Player));
        hero.tag = "Player";
        Player p = hero.GetComponent<Player>();
        Kit.Obj("PlayerHead", Kit.Obj("PlayerBody", hero.transform, typeof(Animator), typeof(Renderer)).transform);
        p._weaponBox = Kit.Obj("WeaponBox", Kit.Obj("PlayerWeapon", hero.transform, typeof(Animator)).transform).transform;
        GameObject fpsBox = Kit.Obj("CameraBoxFps", hero.transform, typeof(Animator));
        Transform buffs = Kit.Obj("Fx_Skill_Group", hero.transform).transform;
        // The order of this array matters. Index 1 must be the eight-bullet effect and index 2 the
        // time bomb, because the next lines reach them by index. Indices 0 to 2 are inactive root
        // templates, while 3 to 5 are the buff effects parented under Fx_Skill_Group on the hero.
        p._skillFxLink = new[] { Template("Fx_DamageWave", typeof(BoxCollider), typeof(TriggerExplosion)), Template("Fx_EightBullets"),
            Template("Fx_TimeBomb", typeof(destroyMe)), Kit.Blank("Fx_AtkUp", buffs), Kit.Blank("Fx_SpeedUp", buffs), Kit.Blank("Fx_Shield", buffs) };
        // Eight bullet children sit under the eight-bullet template, all with _id 20.
        for (int i = 0; i < 8; i++)
            Kit.Obj("SkillBullet_" + i, p._skillFxLink[1].transform, typeof(BoxCollider), typeof(TriggerBullet)).GetComponent<TriggerBullet>()._id = 20;
        // The time bomb removes itself after 3 seconds; its explosion box is the child created
        // next.
        p._skillFxLink[2].GetComponent<destroyMe>().deathtimer = 3f;
        Kit.Obj("TimeBombExplosion", p._skillFxLink[2].transform, typeof(BoxCollider), typeof(TriggerExplosion));
        p._camera = mainCamera;
        p._cameraBoxAnimator = cameraBox.GetComponent<Animator>();
        p._cameraBoxFpsAnimator = fpsBox.GetComponent<Animator>();
        p._labelDamage = Label3D("DamageLabel_Player");
        // Six links, one per weapon. Entry 0 is the muzzle effect and entry 1 an inactive bullet
        // with no parent, whose hits report through ExplodingProjectile.
        p._weaponFxLink = new ObjectLink[6];
        for (int i = 0; i < 6; i++)
            p._weaponFxLink[i] = Kit.Link(Kit.Obj("WeaponFxLink_" + i, null), Fx("Fx_Muzzle_" + i), Projectile("Bullet_" + i, null));
        ps._player = hero;
        // Index 0 is the main third-person camera. Index 1 is the first-person camera under
        // CameraBoxFps, which starts switched off.
        ps._cameraAll = new[] { mainCamera.GetComponent<Camera>(), Kit.Off(Kit.Obj("Camera_Fps", fpsBox.transform, typeof(Camera))).GetComponent<Camera>() };

        // The map: folders, MapTool's tile and event templates (event values index _tileObjs).
        Kit.Obj("Map", null);
        Kit.Obj("Event", null);
        // Wall is kept in a local so its model child can be added before the same object goes into
        // the tile list.
        GameObject wall = Template("Wall");
        Kit.Obj("WallModel", wall.transform, typeof(Renderer));
        // The weapon item is built before the monster because the monster takes it as its drop.
        GameObject weaponItem = Template("WeaponItem", typeof(BoxCollider), typeof(WeaponItem));
        weaponItem.GetComponent<WeaponItem>()._itemId = 3;
        // The plain monster (id 0, no child, so not a boss) must exist before the boss, which
        // keeps it as _childMonster.
        GameObject monster = Monster("Monster", 0, null, weaponItem);
        GameObject door = Template("Door", typeof(BoxCollider), typeof(DoorItem));
        Kit.Obj("DoorObj", door.transform);
        GameObject drum = Template("Drum", typeof(BoxCollider), typeof(Drum));
        // The Drum tag makes a projectile hit send DamageHit with the bullet's _id.
        drum.tag = "Drum";
        Drum d = drum.GetComponent<Drum>();
        // Every drum built from this template gets _hpMax 3 and _damage 100.
        d._hpMax = 3;
        d._damage = 100;
        // The explosion trigger starts inactive inside the drum.
        d._explosionBox = Kit.Off(Kit.Obj("DrumExplosion", drum.transform, typeof(BoxCollider), typeof(TriggerExplosion)));
        GameObject turret = Template("Turret", typeof(BoxCollider), typeof(Turret));
        // The turret shares the Drum tag, so projectiles treat it like a drum and send it
        // DamageHit as well.
        turret.tag = "Drum";
        Turret t = turret.GetComponent<Turret>();
        t._startDelay = 1f;
        // A single spawn point, placed at the turret's own origin.
        t._posBulletSpawn = new[] { Kit.Obj("TurretSpawn", turret.transform).transform };
        // The turret's bullet is an inactive child; when it strikes an object tagged Player it
        // sends PlayerHitTurretAttack.
        t._bullet = Projectile("TurretBullet", turret.transform);
        // Values in the map data index this array, so its order is the map format: 0 Ground, 1
        // Wall, 2 Start, 3 Monster, 4 Boss, 5 Key, 6 Exit, 7 Door, 8 Drum, 9 Turret, 10
        // WeaponItem, 11 DamageFloor. Inserting an entry would shift every later value.
        Kit.Obj("MapTool", null, typeof(MapTool)).GetComponent<MapTool>()._tileObjs = new[] {
            Template("Ground", typeof(Renderer)), wall, Template("Start"), monster, Monster("Boss", 6, monster, null),
            Item("Key", 0), Item("Exit", 999), door, drum, turret, weaponItem, Template("DamageFloor", typeof(BoxCollider), typeof(DamageFloor)) };
        // The world map starts hidden, and the player's marker WorldMap_P lives inside it.
        ps._worldMap = Kit.Off(Kit.Obj("WorldMap", null));
        p._worldmapP = Kit.Obj("WorldMap_P", ps._worldMap.transform);

        // The UI.
        Transform ui = Kit.Ui("Canvas", null, typeof(Canvas)).transform;
        Kit.Ui("Panel_Black", ui, typeof(CanvasGroup));
        Transform m = (ps._uiMain = Panel("UI_Main", ui)).transform;
        // The score uses a tweened label; the play time and the mission name use plain ones.
        ps._textScore = Kit.TweenLabel("Text_Score", m);
        ps._textPlayTime = Kit.Label("Text_PlayTime", m);
        ps._textMissionName = Kit.Label("Text_Mission", m);
        Kit.Label("Text_KeyCount", Kit.Img("Icon_key", m).transform);
        // Two message groups, each with its own DOTweenAnimation and a label inside.
        for (int i = 0; i < 2; i++)
            Kit.Label("BattleMessageText_" + i, Kit.Ui("BattleMessage_group_" + i, m, typeof(DOTweenAnimation)).transform);
        Kit.Img("SelectWeaponBox", m);
        ps._weaponSlots = new WeaponSlot[3];
        for (int i = 0; i < 3; i++)
        {
            // Each slot is a button with no listener that carries WeaponSlot. Its _slotId of 0 to
            // 2 tells the slots apart, and they sit 100 units apart at y = -300 (x = 0, 100 and
            // 200).
            WeaponSlot slot = ps._weaponSlots[i] = Kit.Btn("Bn_WeaponSlot_" + i, m, null, null).gameObject.AddComponent<WeaponSlot>();
            slot._slotId = i;
            slot._iconWeapon = Kit.Img("Img_WeaponSlot_" + i, slot.transform);
            slot._textBulletCount = Kit.Label("Text_WeaponSlot_" + i, slot.transform);
            slot.transform.localPosition = new Vector3(100 * i, -300, 0);
        }
        ButtonSkill skill = Kit.Btn("Bn_Skill", m, null, null).gameObject.AddComponent<ButtonSkill>();
        skill._imgDisable = Kit.Img("Img_SkillDisable", skill.transform);
        p._txSkillName = Kit.Label("Text_SkillName", m);
        // bnPause, bnWeaponList and bnWorldMap are kept in locals because the back-key manager at
        // the end needs them.
        Kit.Btn("Bn_Reload", m, ps, "WeaponReload");
        Button bnPause = Kit.Btn("Bn_Pause", m, ps, "GamePause");
        Button bnWeaponList = Kit.Btn("Bn_ShowWeaponList", m, ps, "GamePauseWeaponList");
        Button bnWorldMap = Kit.Btn("Bn_ShowWorldMap", m, ps, "ShowWorldMap");
        // The reloading group starts hidden. Its gauge carries ReloadingGauge, which fills the
        // Image from empty to full over the time it is given.
        ps._reloadingGroup = Kit.Off(Kit.Ui("ReloadingGroup", m));
        Kit.Ui("Gauge_Reloading", ps._reloadingGroup.transform, typeof(Image), typeof(ReloadingGauge));
        Kit.Ui("Img_ReloadingSpin", ps._reloadingGroup.transform, typeof(Image), typeof(AutoRotateObj));
        p._fxDamageScreenBg = Kit.Off(Kit.Img("Fx_DamageScreen", m).gameObject);
        MinimapMgr minimap = Kit.Ui("MiniMap", m, typeof(MinimapMgr)).GetComponent<MinimapMgr>();
        minimap._minimapRoot = Kit.Ui("MiniMapRoot", minimap.transform);
        // The chained assignment gives the minimap and the player the same marker object, inside
        // MiniMapRoot.
        minimap._minimapP = p._minimapP = Kit.Img("MiniMap_P", minimap._minimapRoot.transform).gameObject;
        // The other four markers start hidden and sit directly under MiniMap, outside MiniMapRoot.
        minimap._minimapM = Kit.Off(Kit.Img("MiniMap_M", minimap.transform).gameObject);
        minimap._minimapK = Kit.Off(Kit.Img("MiniMap_K", minimap.transform).gameObject);
        minimap._minimapE = Kit.Off(Kit.Img("MiniMap_E", minimap.transform).gameObject);
        minimap._minimapD = Kit.Off(Kit.Img("MiniMap_D", minimap.transform).gameObject);

        // Third-person view: the hero's UI, the move stick, fire type A (rotate stick and fire
        // button) and fire type B (the firing stick).
        Transform a = (ps._uiCameraTypeA = Kit.Ui("UI_CameraTypeA", m)).transform;
        Transform uiPlayer = Kit.Ui("UI_Player", a).transform;
        p._hpGauge = Kit.Img("Gauge_Hp", uiPlayer);
        // Hidden switches off the label's whole object and returns the label, so it can be stored
        // in the same statement.
        p._txSkillTime = Hidden(Kit.Label("Text_SkillTime", uiPlayer));
        ps._textUserName = Kit.Label("Text_UserName", uiPlayer);
        Kit.Ui("JoystickTMove", a, typeof(UIJoystick));
        // Fire types A and B are sibling groups under the third-person UI, each with its own
        // rotate stick.
        ps._uiFireTypeA = Kit.Ui("UI_FireTypeA", a);
        Kit.Ui("JoystickTRotateA", ps._uiFireTypeA.transform, typeof(UIJoystick));
        Kit.Ui("Bn_FireT", ps._uiFireTypeA.transform, typeof(Image), typeof(ButtonFire));
        ps._uiFireTypeB = Kit.Ui("UI_FireTypeB", a);
        Kit.Ui("JoystickTRotateB", ps._uiFireTypeB.transform, typeof(UIJoystick));
        // Both views carry a button that calls ToggleCameraType, so the switch is there in
        // whichever view is shown.
        Kit.Btn("Bn_CameraTypeA", a, ps, "ToggleCameraType");
        // First-person view.
        Transform b = (ps._uiCameraTypeB = Kit.Ui("UI_CameraTypeB", m)).transform;
        p._hpGaugeFps = Kit.Img("Gauge_HpFps", b);
        p._txSkillTimeFps = Hidden(Kit.Label("Text_SkillTimeFps", b));
        ps._textUserNameFps = Kit.Label("Text_UserNameFps", b);
        Kit.Ui("JoystickFMove", b, typeof(UIJoystick));
        Kit.Ui("JoystickFRotate", b, typeof(UIJoystick));
        Kit.Ui("Bn_FireF", b, typeof(Image), typeof(ButtonFire));
        Kit.Btn("Bn_CameraTypeB", b, ps, "ToggleCameraType");

        // The intro dialog (MissionIntro on its panel), the ready panel, the end signs.
        GameObject intro = ps._uiIntro = Kit.Off(Panel("UI_Intro", ui));
        MissionIntro mi = intro.AddComponent<MissionIntro>();
        mi._missionDialogItems = new MissionDialogUi[2];
        for (int i = 0; i < 2; i++)
        {
            MissionDialogUi item = mi._missionDialogItems[i] = Kit.Ui("DialogSlot_" + i, intro.transform, typeof(MissionDialogUi)).GetComponent<MissionDialogUi>();
            // Each slot's group starts off; the picture, name and message all live inside it.
            item._group = Kit.Off(Kit.Ui("DialogGroup_" + i, item.transform, typeof(DOTweenAnimation)));
            item._pic = Kit.Img("Img_DialogPic_" + i, item._group.transform);
            item._textName = Kit.Label("Text_DialogName_" + i, item._group.transform);
            item._textMessage = Kit.Label("Text_DialogMessage_" + i, item._group.transform);
        }
        mi._dialogNextBn = Kit.Off(Kit.Btn("Bn_DialogNext", intro.transform, mi, "NextMessage").gameObject);
        mi._dialogSkipBn = Kit.Off(Kit.Btn("Bn_DialogSkip", intro.transform, mi, "SkipMessage").gameObject);
        // The ready panel starts hidden and holds the mission title, the mission name and a
        // tweened ready label.
        Transform ready = (ps._uiReady = Kit.Off(Panel("UI_Ready", ui))).transform;
        Kit.Label("Text_MissionTitle", ready);
        Kit.Label("Text_MissionName", ready);
        Kit.TweenLabel("Text_Ready_title", ready);
        ps._uiMiCom = Kit.Off(Kit.Ui("UI_MiCom", ui));
        // All three end signs start hidden, each with a tween and OnEnableDoTween.
        foreach (string sign in new[] { "MiCom_Clear", "MiCom_Fail", "MiCom_GameOver" })
            Kit.Off(Kit.Ui(sign, ps._uiMiCom.transform, typeof(DOTweenAnimation), typeof(OnEnableDoTween)));
        Transform cont = (ps._uiContinue = Kit.Off(Kit.Ui("UI_Continue", ui))).transform;
        // When an ad is watched to the end, AdsGetGold sends PlayContinue to PlayScene.
        Kit.Btn("Bn_WatchAds", cont, ps, "WatchAds");
        Kit.Btn("Bn_Giveup", cont, ps, "PlayGiveup");

        // The result window: clear (stars, exp, coins, level-up, next/home/ending), fail, game over.
        ps._uiResult = Kit.Off(Kit.Ui("UI_Result", ui));
        Transform window = Kit.Ui("Result_Window", ps._uiResult.transform, typeof(DOTweenAnimation)).transform;
        Transform clear = (ps._uiResultClear = Kit.Off(Kit.Ui("UI_ResultClear", window))).transform;
        ps._resultStar = new GameObject[3];
        // The objects are named Star_1 to Star_3 but stored at indices 0 to 2, and all three start
        // hidden.
        for (int i = 0; i < 3; i++) ps._resultStar[i] = Kit.Off(Kit.Img("Star_" + (i + 1), clear).gameObject);
        // The exp and coin groups start hidden, each with its label inside.
        ps._textResultExp = Kit.Label("Text_ResultExp", Kit.Off(Kit.Ui("ResultExp", clear)).transform);
        ps._textResultCoin = Kit.Label("Text_ResultCoin", Kit.Off(Kit.Ui("ResultCoin", clear)).transform);
        ps._uiLevelupE = Kit.Off(Kit.Ui("UI_LevelUp", clear));
        Kit.Label("Text_NewLevel", ps._uiLevelupE.transform);
        // On the clear page, Next sits at y = -100 and Home at y = -200.
        Kit.Btn("Bn_GoNext", clear, ps, "GoNextScene").transform.localPosition = new Vector3(0, -100, 0);
        Kit.Btn("Bn_GoHome", clear, ps, "GoLobbyScene").transform.localPosition = new Vector3(0, -200, 0);
        Kit.Btn("Bn_GoEnding", clear, ps, "GoEnding").transform.localPosition = new Vector3(2000, -200, 0); // off screen until mission 51
        Transform fail = (ps._uiResultFail = Kit.Off(Kit.Ui("UI_ResultFail", window))).transform;
        Kit.Btn("Bn_FailHome", fail, ps, "GoLobbyScene");
        Kit.Btn("Bn_FailReplay", fail, ps, "GoReplay");
        Transform over = (ps._uiResultGameOver = Kit.Off(Kit.Ui("UI_ResultGameOver", window))).transform;
        Kit.Btn("Bn_OverHome", over, ps, "GoLobbyScene");
        Kit.Btn("Bn_OverReplay", over, ps, "GoReplay");
        ps._textResultScore = Kit.Label("Text_ResultScore", over);
        // This is the only battle label given fixed text here.
        Kit.Label("Text_GameOver", over, "GAME OVER");
        Kit.Off(Kit.Img("Img_NewRecord", over).gameObject);

        // Pause (settings, home, replay, next), the battle weapon list, the world map, loading, ending.
        Transform pause = (ps._uiPause = Kit.Off(Kit.Ui("UI_Pause", ui, typeof(PauseMgr)))).transform;
        PauseMgr pm = pause.GetComponent<PauseMgr>();
        Button bnGoGame = Kit.Btn("Bn_GoGame", pause, ps, "GameContinue");
        pm._toggleVibrate = Kit.Tgl("Toggle_Vibrate", pause, false, pm, "OnVibrateChanged");
        pm._toggleFireTypeA = Kit.Tgl("Toggle_FireTypeA", pause, false, pm, "OnFireTypeChanged");
        pm._toggleFireTypeB = Kit.Tgl("Toggle_FireTypeB", pause, false, pm, "OnFireTypeChanged");
        // The two control-type buttons pass 0 and 1 to ToggleControlType. The type A indicator
        // starts shown and the type B one hidden.
        ps._controlTypeA = Kit.Img("ControlTypeA_On", Kit.Btn("Bn_ControlType_0", pause, ps, "ToggleControlType", 0).transform).gameObject;
        ps._controlTypeB = Kit.Off(Kit.Img("ControlTypeB_On", Kit.Btn("Bn_ControlType_1", pause, ps, "ToggleControlType", 1).transform).gameObject);
        Kit.Btn("Bn_PauseHome", pause, ps, "GoLobbyScene");
        Kit.Btn("Bn_PauseReplay", pause, ps, "GoReplay");
        Kit.Btn("Bn_PauseNext", pause, ps, "GoNextScene");
        Transform list = (ps._uiWeaponList = Kit.Off(Kit.Ui("UI_WeaponList", ui, typeof(WeaponListOnBattle)))).transform;
        WeaponListOnBattle wl = list.GetComponent<WeaponListOnBattle>();
        // Six weapons, the same count as the weapon icons and effect links above.
        wl._weaponAllCount = 6;
        // Two new empty sprites; the item template's background takes index 0.
        wl._spriteBn = new[] { new Sprite(), new Sprite() };
        Button bnCloseList = Kit.Btn("Bn_CloseWeaponList", list, ps, "GameContinueWeaponList");
        // Three drop icons, all hidden at first.
        ps._dropWeaponUiIcons = new Image[3];
        for (int i = 0; i < 3; i++) ps._dropWeaponUiIcons[i] = Hidden(Kit.Img("DropIcon_" + i, list));
        Button bnItem = Kit.Btn("weaponItem", Kit.Ui("WeaponListContent", list).transform, null, null);
        bnItem.onClick.AddPersistentListener(wl, "SelectBnWeapon", bnItem.gameObject); // a clone passes itself
        bnItem.GetComponent<Image>().sprite = wl._spriteBn[0];
        Kit.Img("Img_WeaponIcon", bnItem.transform);
        Kit.Img("Img_WeaponFrame", bnItem.transform);
        Kit.Label("Text_WeaponName", bnItem.transform);
        Kit.Label("Text_WeaponLv", bnItem.transform);
        // The template is switched off only after its icon, frame and two labels have been added.
        wl._bnItem = Kit.Off(bnItem.gameObject);
        ps._uiWorldMap = Kit.Off(Kit.Ui("UI_WorldMap", ui));
        Button bnCloseMap = Kit.Btn("Bn_CloseWorldMap", ps._uiWorldMap.transform, ps, "HideWorldMap");
        ps._uiLoading = Kit.Off(Kit.Ui("UI_Loading", ui, typeof(LoadingMgr)));
        ps._uiEnding = Kit.Off(Kit.Ui("UI_Ending", ui));
        // On press it sends ShowWorldMap to PlayScene and on release HideWorldMap; the "press" and
        // "release" commands reach these through their pointer handlers.
        BnPress_Sendmessage hold = Kit.Ui("Bn_HoldWorldMap", ui, typeof(Image), typeof(BnPress_Sendmessage)).GetComponent<BnPress_Sendmessage>();
        hold._target = ps.gameObject;
        hold._downSendmessage = "ShowWorldMap";
        hold._upSendmessage = "HideWorldMap";

        // The six buttons kept in locals above are handed over here, so the back key reaches the
        // same calls as those buttons.
        BackKeyMgrPlay back = Kit.Obj("BackKeyMgrPlay", null, typeof(BackKeyMgrPlay)).GetComponent<BackKeyMgrPlay>();
        back._showPause = bnPause;
        back._playContinue = bnGoGame;
        back._showWeaponList = bnWeaponList;
        back._hideWeaponList = bnCloseList;
        back._showWorldMap = bnWorldMap;
        back._hideWorldMap = bnCloseMap;
    }

    /// <summary>MapInfo/MapInfo_N for missions 1-51 and 1000 (2-50 share one map).</summary>
    static void MapInfos()
    {
        // Loaded tile and event data are cached by map name, so Map2 is loaded once and shared by
        // missions 2 to 50.
        Dictionary<string, TextAsset[]> maps = new Dictionary<string, TextAsset[]>();
        // i runs from 1 to 52, and 52 becomes 1000, which gives 52 infos: 1 to 51 and 1000. For
        // example, i = 7 uses Map2, already cached since i = 2; i = 51 loads Map51; i = 52 loads
        // Map1000.
        for (int i = 1; i <= 52; i++)
        {
            int n = i == 52 ? 1000 : i;
            string map = n == 1 || n == 51 || n == 1000 ? "Map" + n : "Map2";
            if (!maps.TryGetValue(map, out TextAsset[] data))
                maps[map] = data = new[] { Kit.Data(map + "_Tile.csv"), Kit.Data(map + "_Event.csv") };
            MapInfo info = Kit.Obj("MapInfo_" + n, null, typeof(MapInfo)).GetComponent<MapInfo>();
            // Entry 0 of the pair is the tile data and entry 1 the event data.
            info._tileDataText = data[0];
            info._eventDataText = data[1];
            // Every mission gets new blank materials and a map size of 7.
            info._groundMaterial = new Material();
            info._wallMaterial = new Material();
            info._mapSize = 7;
            // Only mission 1 gets a dialog range, from 1 to 4; the others keep the component's
            // defaults.
            if (n == 1) { info._dialogNumStart = 1; info._dialogNumEnd = 4; }
            // Each info is registered under MapInfo/MapInfo_ followed by its mission number, 1000
            // included.
            EngineHost.RegisterResource("MapInfo/MapInfo_" + n, info.gameObject);
        }
    }

    /// <summary>A monster template: disabled until the ready countdown ends, its UI a billboard.</summary>
    static GameObject Monster(string name, int id, GameObject child, GameObject drop)
    {
        GameObject go = Template(name, typeof(Rigidbody), typeof(BoxCollider), typeof(Monster));
        go.tag = "Monster";
        Monster mon = go.GetComponent<Monster>();
        mon.enabled = false;
        mon._id = id;
        // A monster is a boss exactly when it is given a child monster. The Boss call passes the
        // plain monster, and the plain monster passes null.
        mon._isBoss = child != null;
        mon._childMonster = child;
        mon._dropItem = drop;
        // Two new blank materials per monster.
        mon._monMaterials = new[] { new Material(), new Material() };
        Kit.Obj("MonsterHead", Kit.Obj("MonsterModel", go.transform, typeof(Animator)).transform, typeof(Renderer));
        // The monster's UI starts hidden, carries FaceCamera and holds the hp gauge.
        mon._monUi = Kit.Off(Kit.Ui("MonsterUi", go.transform, typeof(FaceCamera)));
        mon._hpGauge = Kit.Img("Gauge_MonsterHp", mon._monUi.transform);
        return go;
    }

    /// <summary>
    /// Every template is created at the scene root and switched off.
    /// </summary>
    static GameObject Template(string name, params Type[] components) => Kit.Off(Kit.Obj(name, null, components));

    static GameObject Item(string name, int id)
    {
        // The item id comes from the caller: the Key passes 0 and the Exit 999.
        GameObject go = Template(name, typeof(BoxCollider), typeof(ectItem));
        go.GetComponent<ectItem>()._itemId = id;
        return go;
    }

    /// <summary>
    /// Each projectile gets a Rigidbody so that ExplodingProjectile's OnCollisionEnter fires;
    /// projectiles start inactive.
    /// </summary>
    static GameObject Projectile(string name, Transform parent) =>
        Kit.Off(Kit.Obj(name, parent, typeof(Rigidbody), typeof(BoxCollider), typeof(ExplodingProjectile)));

    /// <summary>An effect placeholder, destroyed by whoever copies it.</summary>
    static GameObject Fx(string name) => Kit.Blank(name);

    /// <summary>A floating damage number: child 0 holds the TextMesh; it removes itself.</summary>
    static GameObject Label3D(string name)
    {
        GameObject go = Template(name, typeof(destroyMe));
        // The label removes itself after one second.
        go.GetComponent<destroyMe>().deathtimer = 1f;
        Kit.Obj("Text", go.transform, typeof(TextMesh));
        return go;
    }

    static GameObject Panel(string name, Transform parent)
    {
        GameObject go = Kit.Ui(name, parent, typeof(CanvasGroup), typeof(CanvasGroupAlpha));
        // The CanvasGroupAlpha is pointed at the CanvasGroup on the same object.
        go.GetComponent<CanvasGroupAlpha>()._canvasGroup = go.GetComponent<CanvasGroup>();
        return go;
    }

    static T Hidden<T>(T c) where T : Component
    {
        // The component's whole GameObject is switched off, not just the component.
        c.gameObject.SetActive(false);
        return c;
    }
}
