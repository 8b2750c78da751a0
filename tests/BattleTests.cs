// Battle jobs B1-B11 and M1 (JOBS.md) through the lobby's mission button and the "1_BattlePlay" set-up.
using System.Globalization;
using System.Linq;
using DG.Tweening;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Shared steps of the battle tests.</summary>
static class Bt
{
    /// <summary>
    /// Read from the static field on each access, so after a reload it is the new scene's instance,
    /// which B11 relies on.
    /// </summary>
    public static PlayScene Scene => PlayScene._playScene;
    /// <summary>
    /// Searched by name on every access, so it follows the hero into a reloaded scene.
    /// </summary>
    public static Player Hero => Play.Get<Player>("Player");
    public static string Text(string name) => Play.Get<Text>(name).text;
    /// <summary>
    /// GameObject.Find only returns active objects, so an inactive object counts as absent here.
    /// Checks on inactive objects go through Play.Find instead.
    /// </summary>
    public static bool Active(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// The invariant culture formats 0.5 as "0.5" in every locale, so the host can read the
    /// command.
    /// </summary>
    public static void Wait(float seconds) => Play.Do("wait " + seconds.ToString(CultureInfo.InvariantCulture));
    /// <summary>
    /// Any non-empty reply from the host fails the test at that click.
    /// </summary>
    public static void Click(string name) => Assert.Equal("", Play.Do("click " + name));
    public static GameObject[] Monsters => GameObject.FindGameObjectsWithTag("Monster");
    /// <summary>
    /// The gauge fill is the fraction of HP left, for example 114/120 after a 6-damage bullet on a
    /// 120-HP monster.
    /// </summary>
    public static float Gauge(GameObject monster) => monster.GetComponent<Monster>()._hpGauge.fillAmount;

    /// <summary>Play.Battle with a hero that outlives the monsters while a test looks elsewhere.</summary>
    public static void Battle(int mission, System.Action prefs = null)
    {
        Play.Battle(mission, prefs);
        // Set after the scene has loaded, so monsters cannot end a test that is looking elsewhere.
        Hero._hp = 1000;
    }

    /// <summary>One shot from the firing stick (fire type B, the first install's).</summary>
    public static void Fire()
    {
        // A drag and release at the stick's centre is a tap, which fires once. The short wait lets
        // the bullet and effects spawn.
        Play.Do("drag JoystickTRotateB 0 0");
        Play.Do("release JoystickTRotateB");
        Wait(0.1f);
    }

    /// <summary>A contact between two active objects (the host's `touch`), without a frame after it.</summary>
    public static void Touch(string a, string b = "Player") => EngineHost.Touch(GameObject.Find(a), GameObject.Find(b));

    /// <summary>Touches the hero with a source of damage; returns the HP lost.</summary>
    public static float Hit(string source)
    {
        float hp = Hero._hp;
        Touch(source);
        // A result of 0 means the contact cost no HP, as under the shield or within the damage
        // floor's one-second gap.
        return hp - Hero._hp;
    }

    /// <summary>
    /// Each item click toggles that weapon: it is equipped if free and unequipped if already in a
    /// slot.
    /// </summary>
    public static void Equip(params string[] items)
    {
        Click("Bn_ShowWeaponList");
        foreach (string item in items) Click(item);
        Click("Bn_CloseWeaponList");
    }

    /// <summary>The exit with the hero's HP set, then the result.</summary>
    public static void Clear(float hp)
    {
        // Stars are judged from this HP, and the 3-second wait lets the result panel show.
        Hero._hp = hp;
        Touch("Exit(Clone)");
        Wait(3);
    }
}

public class BattleTests
{
    [Fact]
    public void B1_MissionStartBuildsTheMapPlaysTheDialogAndStarts()
    {
        Play.Lobby();
        // One frame lets the lobby set up before its mission button is clicked.
        Bt.Wait(0.02f);
        Bt.Click("Bn_Mission_1");
        Assert.Equal("1_BattlePlay", SceneManager.GetActiveScene().name);
        Bt.Wait(5);
        Assert.Equal(49, GameObject.Find("Map").transform.childCount);
        // Names lose "(Clone)" and are sorted, so spawn order does not matter; mission 1 has six
        // event objects.
        Assert.Equal(new[] { "Door", "Exit", "Key", "Monster", "Monster", "Start" },
            Enumerable.Range(0, 6).Select(i => GameObject.Find("Event").transform.GetChild(i).name.Replace("(Clone)", "")).OrderBy(n => n));
        Assert.Equal("Captain", Bt.Text("Text_DialogName_0"));
        Assert.Equal("We are at the first zone. Stay sharp.", Bt.Text("Text_DialogMessage_0"));
        Bt.Click("Bn_DialogNext");
        Bt.Wait(1.3f);
        Assert.Equal(PlayerPrefs.GetString("UserName"), Bt.Text("Text_DialogName_1"));
        Assert.Same(Play.Get<SpriteLink>("HeadSpriteLink")._spritese[0], Play.Get<Image>("Img_DialogPic_1").sprite);
        // The battle stays in Ready while the dialog runs.
        Assert.Equal(PlayScene.GameState.Ready, Bt.Scene._gameState);
        Bt.Click("Bn_DialogSkip");
        Bt.Wait(0.6f);
        Assert.Equal("MISSION 1", Bt.Text("Text_MissionTitle"));
        Assert.Equal("First Step", Bt.Text("Text_MissionName"));
        // The mission title shows first, and play starts within these 4 seconds.
        Bt.Wait(4);
        Assert.Equal(PlayScene.GameState.Play, Bt.Scene._gameState);
        // The hero is placed on the Start event's position.
        Assert.Equal(GameObject.Find("Start(Clone)").transform.position, Bt.Hero.transform.position);
        Assert.All(Bt.Monsters, m => Assert.True(m.GetComponent<Monster>().enabled));
        Assert.True(Bt.Active("MonsterUi"));
        Assert.Equal("MISSION 1", Bt.Text("Text_Mission"));
        Bt.Wait(1);
        Assert.Equal("2", Bt.Text("Text_PlayTime"));
        Play.NoErrors();

        Play.Lobby();
        PlayerPrefs.SetInt("SelectMission", 2);
        EngineHost.LoadScene("1_BattlePlay");
        // The map text assets are replaced with CRLF copies before any frame runs. The same 49
        // tiles and 8 events show that the parsing accepts both line endings.
        MapInfo crlf = ((GameObject)Resources.Load("MapInfo/MapInfo_2")).GetComponent<MapInfo>();
        crlf._tileDataText = new TextAsset(crlf._tileDataText.text.Replace("\n", "\r\n"));
        crlf._eventDataText = new TextAsset(crlf._eventDataText.text.Replace("\n", "\r\n"));
        Bt.Wait(0.02f);
        Assert.Equal(49, GameObject.Find("Map").transform.childCount);
        Assert.Equal(8, GameObject.Find("Event").transform.childCount);
        Play.NoErrors();

        // Mission 1000 is the infinite-fire mode, with three monsters and no exit.
        Play.Battle(1000);
        Assert.Equal(PlayScene.GameMode.InfiniteFire, Bt.Scene._gameMode);
        Assert.Equal("INFINITE FIRE", Bt.Text("Text_MissionTitle"));
        Assert.Equal(3, Bt.Monsters.Length);
        Assert.Null(GameObject.Find("Exit(Clone)"));
        Play.NoErrors();
    }

    [Fact]
    public void B2_SticksControlAndCameraTypesMoveTheHeroCameraAndMinimap()
    {
        Bt.Battle(2);
        Transform hero = Bt.Hero.transform;
        float x = hero.position.x;
        Play.Do("drag JoystickTMove 0 0");
        Play.Do("drag JoystickTMove 10 0");
        Bt.Wait(1);
        Play.Do("release JoystickTMove");
        // Moving right for one second at 80% of 5.6 is about 4.48 units, inside 4 to 5.
        Assert.InRange(hero.position.x - x, 4f, 5f); // world space, 80% of speed 5.6
        // The hero's x and z are doubled on the minimap, and the root moves the opposite way so
        // the marker stays centred.
        Assert.Equal(new Vector3(hero.position.x, hero.position.z, 0) * 2, GameObject.Find("MiniMap_P").transform.localPosition);
        Assert.Equal(GameObject.Find("MiniMap_P").transform.localPosition * -1, GameObject.Find("MiniMapRoot").transform.localPosition);
        // The main camera follows at a fixed offset of (0, 12, -8).
        Assert.Equal(hero.position + new Vector3(0, 12, -8), Camera.main.transform.position);

        Play.Do("drag JoystickTRotateB 0 0");
        Play.Do("drag JoystickTRotateB -10 0");
        Play.Do("release JoystickTRotateB");
        // Dragging the firing stick left turns the hero to face 270 degrees.
        Assert.Equal(270f, hero.eulerAngles.y, 1);
        Bt.Click("Bn_Pause");
        // Control type 1 is chosen from the pause menu, and resuming confirms the switch.
        Bt.Click("Bn_ControlType_1");
        Bt.Click("Bn_GoGame");
        Assert.True(Play.Find("ControlTypeB_On").activeSelf && !Play.Find("ControlTypeA_On").activeSelf);
        float z = hero.position.z;
        Play.Do("drag JoystickTMove 0 0");
        Play.Do("drag JoystickTMove 0 10");
        Bt.Wait(0.5f);
        Play.Do("release JoystickTMove");
        Assert.Equal(0f, hero.eulerAngles.y, 1); // turned to the stick, then forward at full speed
        // 0.5 s at full speed 5.6 is 2.8 units, inside 2.5 to 3.2.
        Assert.InRange(hero.position.z - z, 2.5f, 3.2f);

        Bt.Click("Bn_CameraTypeA");
        Assert.True(Bt.Active("Camera_Fps") && !Bt.Active("Main Camera") && Bt.Active("UI_CameraTypeB") && !Bt.Active("UI_CameraTypeA") && !Bt.Active("Fx_Skill_Group"));
        // Camera type A makes the first-person camera, entry 1 of _cameraAll, the play camera.
        Assert.Same(Bt.Scene._cameraAll[1], Bt.Scene._playCamera);
        Play.Do("drag JoystickFRotate 0 0");
        Play.Do("drag JoystickFRotate 10 0");
        Bt.Wait(0.5f);
        Play.Do("release JoystickFRotate");
        // Starting from 0 degrees, 0.5 s at 120 degrees a second gives about 60.
        Assert.InRange(hero.eulerAngles.y, 55f, 65f); // 120 degrees a second
        Transform fps = Bt.Scene._cameraAll[1].transform, billboard = Bt.Monsters[0].GetComponent<Monster>()._monUi.transform;
        Assert.Equal(fps.eulerAngles.y, billboard.eulerAngles.y, 1); // the billboards face the active camera
        Vector3 before = hero.position;
        Play.Do("drag JoystickFMove 0 0");
        Play.Do("drag JoystickFMove 0 10");
        Bt.Wait(0.5f);
        Play.Do("release JoystickFMove");
        Vector3 step = hero.position - before;
        // Facing about 60 degrees, forward is sin 60 ≈ 0.87 in x and cos 60 = 0.5 in z, so x grows
        // more than z.
        Assert.True(step.x > 1 && step.z > 0.5f); // forward where the hero faces
        Bt.Click("Bn_CameraTypeB");
        Assert.True(Bt.Active("Main Camera") && Bt.Active("UI_CameraTypeA") && !Bt.Active("UI_CameraTypeB"));
        Play.NoErrors();
    }

    [Fact]
    public void B3_FiringShootsTheWeaponCountsRoundsAndReloads()
    {
        Bt.Battle(2);
        // Earlier calls are cleared so the check sees only this shot's trigger.
        Play.Get<Animator>("CameraBox").calls.Clear();
        Bt.Fire();
        Assert.Equal(0, GameObject.Find("Bullet_0(Clone)").GetComponent<ExplodingProjectile>()._id);
        Assert.True(Bt.Active("Fx_Muzzle_0(Clone)") && Bt.Active("Sound_14(Clone)"));
        Assert.Contains("SetTrigger CameraShakeTrigger", Play.Get<Animator>("CameraBox").calls);
        // Weapon 0 holds 17 rounds, and one shot leaves 16.
        Assert.Equal("16/17", Bt.Text("Text_WeaponSlot_0"));

        Bt.Click("Bn_Reload");
        Assert.True(Bt.Active("ReloadingGroup"));
        Bt.Wait(0.5f);
        // The gauge is near half at 0.5 s, and the reload is done by 1.2 s.
        Assert.InRange(Play.Get<Image>("Gauge_Reloading").fillAmount, 0.4f, 0.6f);
        Bt.Wait(0.7f);
        Assert.False(Bt.Active("ReloadingGroup"));
        Assert.Equal("17/17", Bt.Text("Text_WeaponSlot_0"));

        Bt.Click("Bn_Pause");
        Bt.Click("Toggle_FireTypeA");
        // After these two toggles the fire button replaces the firing stick.
        Bt.Click("Toggle_FireTypeB");
        Bt.Click("Bn_GoGame");
        Assert.True(Bt.Active("Bn_FireT") && !Bt.Active("JoystickTRotateB"));
        Play.Do("press Bn_FireT");
        Bt.Wait(1);
        // Holding fire spends rounds over time: 7 to 10 are left after 1 s and all 17 are gone by
        // 2.5 s.
        Assert.InRange(int.Parse(Bt.Text("Text_WeaponSlot_0").Split('/')[0]), 7, 10);
        Bt.Wait(1.5f);
        Play.Do("release Bn_FireT");
        Assert.Equal("0/17", Bt.Text("Text_WeaponSlot_0"));
        Assert.True(Bt.Active("ReloadingGroup")); // the empty magazine reloads
        Bt.Wait(1.2f);
        Assert.Equal("17/17", Bt.Text("Text_WeaponSlot_0"));
        Play.NoErrors();
    }

    [Fact]
    public void B4_WeaponItemsSlotsAndTheBattleListKeepEachSlotsRounds()
    {
        Bt.Battle(2, () => PlayerPrefs.SetInt("WeaponLv_1", 1));
        Bt.Fire();
        Bt.Click("Bn_ShowWeaponList");
        // Opening the weapon list stops time.
        Assert.Equal(0f, Time.timeScale);
        // Only owned weapons are listed, so weapon 2, at level 0, is missing.
        Assert.True(Bt.Active("weaponItem_0") && Bt.Active("weaponItem_1") && !Bt.Active("weaponItem_2"));
        Bt.Click("weaponItem_1");
        Bt.Click("Bn_CloseWeaponList");
        Assert.Equal("8/8", Bt.Text("Text_WeaponSlot_1"));
        Assert.True(Bt.Active("Weapon_1(Clone)") && !Bt.Active("Weapon_0(Clone)"));
        Bt.Fire();
        Assert.Equal(1, GameObject.Find("Bullet_1(Clone)").GetComponent<ExplodingProjectile>()._id);
        Bt.Click("Bn_WeaponSlot_0");
        Assert.True(Bt.Active("Weapon_0(Clone)"));
        Bt.Fire();
        // Each slot keeps its own count: weapon 0 has fired twice (15/17) and weapon 1 once (7/8).
        Assert.Equal("15/17", Bt.Text("Text_WeaponSlot_0"));
        Assert.Equal("7/8", Bt.Text("Text_WeaponSlot_1"));

        // The pickup fills the free third slot, and the wait lets the pickup be removed.
        Bt.Touch("WeaponItem(Clone)");
        Bt.Wait(0.1f);
        Assert.False(Bt.Active("WeaponItem(Clone)"));
        Assert.Equal("5/5", Bt.Text("Text_WeaponSlot_2")); // not owned: level 0
        Assert.Equal("You got a weapon", Bt.Text("BattleMessageText_0"));
        Assert.True(Bt.Active("Weapon_3(Clone)") && Play.Find("DropIcon_2").activeSelf);

        Bt.Equip("weaponItem_1"); // unequips
        Assert.Equal("", Bt.Text("Text_WeaponSlot_1"));
        Assert.False(Bt.Scene._weaponSlots[1]._onGet);
        Assert.True(Bt.Active("Weapon_3(Clone)"));
        Play.NoErrors();
    }

    [Fact]
    public void B5_SkillButtonFiresTheHeadsSkillThenChargesFifteenSeconds()
    {
        Bt.Battle(2);
        Bt.Click("Bn_Skill");
        // The default head's skill is a 40-damage wave.
        Assert.Equal(40, GameObject.Find("Fx_DamageWave(Clone)").GetComponent<TriggerExplosion>()._damage);
        Assert.Equal("Damage Wave", Bt.Text("Text_SkillName"));
        Bt.Wait(1.5f);
        Assert.Equal("", Bt.Text("Text_SkillName"));
        // The skill charges for 15 seconds, so 1.5 s in, 1 - 1.5/15 = 0.9 of the cover is left.
        Assert.InRange(Play.Get<Image>("Img_SkillDisable").fillAmount, 0.88f, 0.92f);
        // A press while charging spawns nothing, and after 15.5 s in total the skill works again.
        Bt.Click("Bn_Skill");
        Assert.False(Bt.Active("Fx_DamageWave(Clone)"));
        Bt.Wait(14);
        Bt.Click("Bn_Skill");
        Assert.True(Bt.Active("Fx_DamageWave(Clone)"));

        foreach (int head in new[] { 1, 2, 3, 4 })
        {
            // Each head is tried in a fresh battle at level 1.
            Bt.Battle(2, () => { PlayerPrefs.SetInt("SelectHead", head); PlayerPrefs.SetInt("HeadLv_" + head, 1); });
            Player p = Bt.Hero;
            int atk = p._atk;
            float speed = p._speed;
            Bt.Click("Bn_Skill");
            Assert.Equal(HeadSkillStats._skillName[head], Bt.Text("Text_SkillName"));
            if (head == 1) Assert.Equal(8, GameObject.Find("Fx_EightBullets(Clone)").transform.childCount);
            if (head == 2) Assert.Equal(40, GameObject.Find("Fx_TimeBomb(Clone)").transform.GetChild(0).GetComponent<TriggerExplosion>()._damage);
            // Head 3 triples attack and head 4 multiplies speed by 1.7, each for 4 seconds.
            if (head == 3) Assert.Equal(atk * 3, p._atk);
            if (head == 4) Assert.Equal(speed * 1.7f, p._speed, 3);
            // Heads 1 and 2 have no timed effect to check.
            if (head < 3) continue;
            Assert.Equal("4", Bt.Text("Text_SkillTime"));
            Assert.True(Bt.Active(head == 3 ? "Fx_AtkUp" : "Fx_SpeedUp"));
            Bt.Wait(4.1f);
            Assert.Equal(atk, p._atk);
            Assert.Equal(speed, p._speed);
            Assert.False(Bt.Active("Text_SkillTime") || Bt.Active("Fx_AtkUp") || Bt.Active("Fx_SpeedUp"));
            Assert.True(Play.Get<Image>("Img_SkillDisable").fillAmount > 0.9f); // charging again
        }
        Play.NoErrors();
    }

    [Fact]
    public void B6_MonstersChaseAndHitTheHeroAndDieToBulletsAndExplosions()
    {
        Bt.Battle(1);
        // Five seconds lets the monsters reach the hero and land 20-damage hits.
        Bt.Wait(5);
        Assert.True(Bt.Hero._hp < 1000);
        Assert.Equal("20", GameObject.Find("DamageLabel_Player(Clone)").transform.GetChild(0).GetComponent<TextMesh>().text);
        Assert.Contains("SetTrigger Hit", Play.Get<Animator>("PlayerBody").calls);

        GameObject monster = Bt.Monsters[0];
        Bt.Fire();
        EngineHost.Touch(GameObject.Find("Bullet_0(Clone)"), monster);
        Assert.Equal(114f / 120, Bt.Gauge(monster), 3);
        Assert.Equal("6", GameObject.Find("DamageLabel_Monster(Clone)").transform.GetChild(0).GetComponent<TextMesh>().text);
        // This message takes 10 HP: the fill goes from 114/120 to 104/120.
        monster.SendMessage("MonsterSkillBulletHit", 5);
        Assert.Equal(104f / 120, Bt.Gauge(monster), 3);
        Bt.Click("Bn_Skill");
        GameObject wave = GameObject.Find("Fx_DamageWave(Clone)");
        Vector3 at = monster.transform.position;
        // Four touches of the 40-damage wave are more than the 104 HP left.
        for (int i = 0; i < 4; i++) EngineHost.Touch(wave, monster);
        Assert.Equal(0f, Bt.Gauge(monster));
        Assert.Equal("2", Bt.Text("Text_Score"));
        Assert.Equal("Monster down!", Bt.Text("BattleMessageText_1"));
        // One of mission 1's two monsters remains, and the kill scored 2.
        Assert.Equal(1, Bt.Scene._monsterCount);
        // The dead monster is destroyed by the next frame and drops a weapon pickup where it
        // stood.
        Bt.Wait(0.02f);
        Assert.True(monster == null);
        Assert.True(Bt.Active("Fx_MonsterDead(Clone)"));
        Assert.Equal(at, GameObject.Find("WeaponItem(Clone)").transform.position);

        Play.Battle(51);
        // Play.Battle leaves the HP unchanged, so it is raised here so the boss cannot win during
        // the wait.
        Bt.Hero._hp = 100000;
        Assert.Single(Bt.Monsters);
        Bt.Wait(7);
        Assert.Equal(4, Bt.Monsters.Length); // the boss called three
        Play.NoErrors();
    }

    [Fact]
    public void B7_TurretsShootTheHeroShotsBreakDrumsAndTurretsDrumsBlastMonsters()
    {
        Bt.Battle(2);
        // One turret bullet deals 25.
        Assert.Equal(25f, Bt.Hit("TurretBullet(Clone)"));
        for (int i = 0; i < 3; i++)
        {
            // Each round the new shot is found by name, and three hits break the drum.
            Bt.Fire();
            Bt.Touch("Bullet_0(Clone)", "Drum(Clone)");
        }
        // One frame lets the drum be destroyed and its explosion spawn.
        Bt.Wait(0.02f);
        Assert.False(Bt.Active("Drum(Clone)"));
        Assert.True(Bt.Active("DrumExplosion") && Bt.Active("Fx_DrumExplosion(Clone)") && Bt.Active("Sound_10(Clone)"));
        GameObject monster = Bt.Monsters[0];
        EngineHost.Touch(GameObject.Find("DrumExplosion"), monster);
        // The blast leaves the monster with 10 to 30 of its 120 HP.
        Assert.InRange(Bt.Gauge(monster), 10f / 120, 30f / 120);

        // HP 3 lets a single bullet destroy the turret.
        Play.Get<Turret>("Turret(Clone)")._hp = 3;
        Bt.Fire();
        Bt.Touch("Bullet_0(Clone)", "Turret(Clone)");
        Bt.Wait(0.02f);
        Assert.False(Bt.Active("Turret(Clone)"));
        GameObject[] blasts = EngineHost.FindAll("Fx_DrumExplosion(Clone)"); // the drum's, then the turret's
        Assert.Equal(2, blasts.Length);
        // Both blast effects are placed under the Event object.
        Assert.All(blasts, fx => Assert.Same(GameObject.Find("Event").transform, fx.transform.parent));
        Play.NoErrors();
    }

    [Fact]
    public void B8_AKeyOpensADoorOnceAndADoorWithoutAKeyStaysShut()
    {
        Play.Battle(1);
        Transform door = GameObject.Find("DoorObj").transform;
        // Without a key, touching the door leaves it closed at 0 degrees.
        Bt.Touch("Door(Clone)");
        Assert.Equal(0f, door.localEulerAngles.z);
        Bt.Touch("Key(Clone)");
        Bt.Wait(0.02f);
        Assert.False(Bt.Active("Key(Clone)"));
        Assert.Equal("x 1", Bt.Text("Text_KeyCount"));
        Assert.True(Bt.Active("Icon_key"));
        Assert.Equal("You got a key!", Bt.Text("BattleMessageText_0"));
        Bt.Touch("Door(Clone)");
        // Opening the door swings it 90 degrees, disables its collider and uses up the key.
        Assert.Equal(90f, door.localEulerAngles.z, 1);
        Assert.False(Play.Get<BoxCollider>("Door(Clone)").enabled);
        Assert.Equal(0, Bt.Scene._getKey);
        Assert.False(Bt.Active("Icon_key"));
        Bt.Wait(0.02f);
        // The door's minimap marker is gone a frame later.
        Assert.False(Bt.Active("MiniMap_D(Clone)"));
        Play.NoErrors();
    }

    [Fact]
    public void B9_ExitClearsTheMissionWithStarsRewardsAndTheNextMission()
    {
        Play.Battle(1);
        Bt.Clear(Bt.Hero._hpMax);
        // Clearing at full HP gives three stars and shows only the three-star result.
        Assert.True(Bt.Active("MiCom_Clear") && Bt.Active("Star_3") && !Bt.Active("Star_2"));
        Assert.Equal(3, PlayerPrefs.GetInt("MissionInfo_1"));
        // Mission 2's entry stays 0 after mission 1 is cleared.
        Assert.Equal(0, PlayerPrefs.GetInt("MissionInfo_2"));
        Assert.Equal("3", Bt.Text("Text_ResultExp"));
        Assert.Equal("3", Bt.Text("Text_ResultCoin"));
        Assert.Equal(4, PlayerPrefs.GetInt("UserExp"));
        Assert.Equal(3, PlayerPrefs.GetInt("UserCoin"));
        Assert.False(Bt.Active("UI_LevelUp"));
        Bt.Click("Bn_GoNext");
        // Next writes the new mission to PlayerPrefs and to the scene.
        Assert.Equal(2, PlayerPrefs.GetInt("SelectMission"));
        Assert.Equal(2, Bt.Scene._selectMission);
        Play.NoErrors();
    }

    [Fact]
    public void B10_DefeatOffersOneContinueThenFails()
    {
        Play.Battle(2);
        Bt.Hero._hp = 10;
        // A 25-damage bullet on 10 HP defeats the hero and shows the fail banner.
        Bt.Touch("TurretBullet(Clone)");
        Bt.Wait(0.1f);
        Assert.True(Bt.Active("MiCom_Fail"));
        Bt.Wait(2);
        // Taking the continue restores full HP and gives 2 seconds of shield.
        Bt.Click("Bn_WatchAds");
        Assert.False(Bt.Active("UI_Continue") || Bt.Active("MiCom_Fail"));
        Assert.Equal(Bt.Hero._hpMax, Bt.Hero._hp);
        Assert.Equal(0f, Bt.Hit("TurretBullet(Clone)")); // 2 s of shield
        Bt.Wait(0.5f);
        Assert.Equal(PlayScene.GameState.Play, Bt.Scene._gameState);
        Bt.Wait(1.6f);
        Bt.Hero._hp = 10;
        Bt.Touch("TurretBullet(Clone)");
        // A second defeat skips the continue offer and ends in the fail result with the GameOver
        // state.
        Bt.Wait(2.1f);
        Assert.False(Bt.Active("UI_Continue"));
        Assert.True(Bt.Active("UI_ResultFail"));
        Assert.Equal(PlayScene.GameState.GameOver, Bt.Scene._gameState);

        // Replaying starts a new run, so the continue is offered again. Giving it up also leads to
        // the fail result.
        Bt.Click("Bn_FailReplay");
        Bt.Wait(10);
        Bt.Hero._hp = 10;
        Bt.Touch("TurretBullet(Clone)");
        Bt.Wait(2.1f);
        Bt.Click("Bn_Giveup");
        Bt.Wait(0.1f);
        Assert.True(Bt.Active("UI_ResultFail") && !Bt.Active("UI_Continue"));
        Play.NoErrors();
    }

    [Fact]
    public void B11_PauseListAndMapStopTimeAndEscapePressesTheirCloseButtons()
    {
        Bt.Battle(2);
        Bt.Click("Bn_Pause");
        string time = Bt.Text("Text_PlayTime");
        Bt.Wait(2);
        // The play time text does not change while paused.
        Assert.Equal(time, Bt.Text("Text_PlayTime"));
        Assert.Equal(0f, Time.timeScale);
        Bt.Click("Toggle_Vibrate");
        // Toggles are saved as the strings "True" or "False".
        Assert.Equal("True", PlayerPrefs.GetString("Vibrate"));
        Bt.Click("Toggle_FireTypeA");
        Assert.Equal("True", PlayerPrefs.GetString("FireTypeA"));
        Assert.True(Bt.Active("UI_FireTypeA"));
        // Escape works like the open panel's close button, so each panel closes and time runs
        // again.
        Play.Do("key Escape");
        Assert.False(Bt.Active("UI_Pause"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(PlayScene.GameState.Play, Bt.Scene._gameState);
        Bt.Click("Bn_ShowWeaponList");
        Assert.Equal(0f, Time.timeScale);
        Play.Do("key Escape");
        Assert.False(Bt.Active("UI_WeaponList"));
        Bt.Click("Bn_ShowWorldMap");
        // The world map hides the main UI while it is open.
        Assert.True(Bt.Active("WorldMap") && !Bt.Active("UI_Main"));
        Assert.Equal(0f, Time.timeScale);
        Play.Do("key Escape");
        Assert.True(!Bt.Active("WorldMap") && Bt.Active("UI_Main"));
        Assert.Equal(1f, Time.timeScale);

        Bt.Click("Bn_Pause");
        // Next from the pause menu moves to mission 3 and restores the time scale.
        Bt.Click("Bn_PauseNext");
        Assert.Equal(3, Bt.Scene._selectMission);
        Assert.Equal(1f, Time.timeScale);
        PlayScene next = Bt.Scene;
        Bt.Wait(8);
        Bt.Click("Bn_Pause");
        Bt.Click("Bn_PauseReplay");
        // Replay builds a new PlayScene for the same mission.
        Assert.NotSame(next, Bt.Scene);
        Assert.Equal(3, Bt.Scene._selectMission);
        Bt.Wait(2); // the hero is shown after the entry effect (1.2 s): the pause's vibrate toggle messages it
        Bt.Click("Bn_Pause");
        Bt.Click("Bn_PauseHome");
        // Home leads to the "0_Intro" scene.
        Assert.Equal("0_Intro", SceneManager.GetActiveScene().name);
        Play.NoErrors();
    }

    [Fact]
    public void M1_SmallPartsSpinExpireShakeReplayFadeSendAndRegister()
    {
        Bt.Battle(2);
        Bt.Fire();
        Assert.True(Bt.Active("Sound_14(Clone)"));
        Bt.Click("Bn_Reload");
        Bt.Wait(0.1f);
        // The spin has turned 8 steps of 6 degrees backwards: 360 - 48 = 312.
        Assert.Equal(360f - 8 * 6, GameObject.Find("Img_ReloadingSpin").transform.eulerAngles.z, 1);
        Bt.Wait(1);
        // The shot's sound object has expired by now.
        Assert.False(Bt.Active("Sound_14(Clone)"));
        Animator shake = Play.Get<Animator>("CameraBox");
        shake.calls.Clear();
        Play.Do("send CameraBox ShakeCamera");
        Assert.Equal(new[] { "SetTrigger CameraShakeTrigger" }, shake.calls);

        CanvasGroup main = Play.Get<CanvasGroup>("UI_Main");
        Assert.Equal(1f, main.alpha, 3);
        Play.Do("send UI_Main CanvasFadeOut false");
        // The fade starts at once at 0.8 and reaches 0 within 0.3 s. The true argument then also
        // deactivates the object.
        Assert.Equal(0.8f, main.alpha, 3);
        Bt.Wait(0.3f);
        Assert.Equal(0f, main.alpha, 3);
        Play.Do("send UI_Main CanvasFadeIn");
        Bt.Wait(0.3f);
        Assert.Equal(1f, main.alpha, 3);
        Play.Do("send UI_Main CanvasFadeOut true");
        Bt.Wait(0.3f);
        Assert.False(Bt.Active("UI_Main"));

        Play.Do("send Bn_HoldWorldMap OnPress true");
        // The world map shows only while the button is held.
        Assert.True(Bt.Active("UI_WorldMap"));
        Play.Do("send Bn_HoldWorldMap OnPress false");
        Assert.False(Bt.Active("UI_WorldMap"));
        // The asset registers itself in a static field.
        Assert.Equal("MultiplayAsset", MultiplayAsset._multiplayAsset.name);

        Bt.Clear(1);
        // The clear banner's tween is rewound and then played forward.
        Assert.Equal(new[] { "DORewind", "DOPlayForward" }, Play.Get<DOTweenAnimation>("MiCom_Clear").Calls);
        Assert.True(Play.Get<Button>("Bn_GoHome").IsSameOrSubclassOf<MonoBehaviour>());
        Assert.False(Play.Get<Button>("Bn_GoHome").IsSameOrSubclassOf<Toggle>());
        // A stale success still counts as success, and a timeout does not.
        Assert.True(CommonTypesUtil.StatusIsSuccess(ResponseStatus.SuccessWithStale));
        Assert.False(CommonTypesUtil.StatusIsSuccess(ResponseStatus.Timeout));
        Play.NoErrors();
    }
}
