// The rules and branches that the battle jobs rest on, through the "1_BattlePlay" set-up.
using UnityEngine;
using Xunit;

/// <summary>
/// Checks battle rules by playing whole missions through the Bt helpers. Each test starts a battle,
/// and may first seed PlayerPrefs through the callback passed on to Play.Battle. It then clicks,
/// touches and waits, and reads saved PlayerPrefs, UI texts and which named objects are active.
/// Results come from setting the hero's HP and touching the exit, so stars and rewards can be
/// checked against exact HP values. Each test ends with Play.NoErrors.
/// </summary>
public class BattleRuleTests
{
    [Fact]
    public void StarsFollowHpLeftOnlyALockedNextMissionUnlocksAndTheBestStarsStay()
    {
        // Mission 2 already stores 3 stars and mission 3 stores 1, so the one-star clear below
        // must leave both entries as they were.
        Bt.Battle(2, () => { PlayerPrefs.SetInt("MissionInfo_2", 3); PlayerPrefs.SetInt("MissionInfo_3", 1); });
        Bt.Clear(50); // below half of 102
        // With 102 maximum HP, 50 is about 49% and gives one star. The 51 used next is exactly
        // half and gives two, so the two-star bound includes half.
        Assert.True(Bt.Active("Star_1") && !Bt.Active("Star_2"));
        Assert.Equal(3, PlayerPrefs.GetInt("MissionInfo_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("MissionInfo_3"));

        Bt.Click("Bn_GoNext");
        // Bt.Hero is looked up by name on each use, so after this wait Clear acts on the next
        // mission's hero.
        Bt.Wait(8);
        Bt.Clear(51); // half
        Assert.True(Bt.Active("Star_2") && !Bt.Active("Star_1") && !Bt.Active("Star_3"));
        // The new clear writes its stars to its own entry, and the entry after it stays 0.
        Assert.Equal(2, PlayerPrefs.GetInt("MissionInfo_3"));
        Assert.Equal(0, PlayerPrefs.GetInt("MissionInfo_4"));

        Bt.Click("Bn_GoNext");
        Bt.Wait(8);
        Bt.Clear(Bt.Hero._hpMax);
        Assert.True(Bt.Active("Star_3"));
        Assert.Equal(3, PlayerPrefs.GetInt("MissionInfo_4"));
        Assert.Equal(0, PlayerPrefs.GetInt("MissionInfo_5"));
        Play.NoErrors();
    }

    [Fact]
    public void ALevelJumpGivesOneStatPointAndMission51GivesNoRewardButTheEnding()
    {
        // 10000 exp spans many levels at once, yet only one stat point is expected.
        Bt.Battle(1, () => PlayerPrefs.SetInt("UserExp", 10000));
        Bt.Clear(Bt.Hero._hpMax);
        Assert.Equal(16, PlayerPrefs.GetInt("UserLevel"));
        Assert.Equal("Lv.16", Bt.Text("Text_NewLevel"));
        Assert.Equal(1, PlayerPrefs.GetInt("StatsPoint"));

        // Mission 51's result hides the exp and coin panels and both usual buttons, leaving only
        // the ending button at (0, -200, 0).
        Bt.Battle(51);
        Bt.Clear(Bt.Hero._hpMax);
        Assert.Equal(1, PlayerPrefs.GetInt("UserExp"));
        Assert.Equal(0, PlayerPrefs.GetInt("UserCoin"));
        Assert.False(Bt.Active("ResultExp") || Bt.Active("ResultCoin") || Bt.Active("Bn_GoNext") || Bt.Active("Bn_GoHome"));
        Assert.Equal(new Vector3(0, -200, 0), GameObject.Find("Bn_GoEnding").transform.localPosition);
        Bt.Click("Bn_GoEnding");
        Assert.True(Bt.Active("UI_Ending"));
        Play.NoErrors();
    }

    [Fact]
    public void InfiniteFireSavesTheHighScoreOnlyWhenBeaten()
    {
        // The stored best is 2 and one kill scores 2, so this run ties it. The replay kills two
        // monsters for 4 and beats it.
        Play.Battle(1000, () => PlayerPrefs.SetInt("InfiniteFireScore", 2));
        Bt.Monsters[0].SendMessage("MonsterExplosionHit", 500);
        Die();
        Assert.True(Bt.Active("UI_ResultGameOver") && Bt.Active("MiCom_GameOver"));
        Assert.Equal(2, PlayerPrefs.GetInt("InfiniteFireScore")); // a tie
        Assert.False(Bt.Active("Img_NewRecord"));

        Bt.Click("Bn_OverReplay");
        Bt.Wait(8);
        foreach (GameObject monster in Bt.Monsters) // the two on the right; the one below comes on
            if (monster.transform.position.x > 10) monster.SendMessage("MonsterExplosionHit", 500);
        Die();
        Assert.Equal(4, PlayerPrefs.GetInt("InfiniteFireScore"));
        Assert.True(Bt.Active("Img_NewRecord"));
        Play.NoErrors();
    }

    /// <summary>The hero falls to a monster, the continue offer is given up, the result shows.</summary>
    static void Die()
    {
        // HP 1 makes the next monster hit fatal. The loop steps 0.02 s at most 600 times (12 s)
        // until the state leaves Play. The later waits let the continue offer appear and then the
        // result.
        Bt.Hero._hp = 1;
        for (int i = 0; i < 600 && Bt.Scene._gameState == PlayScene.GameState.Play; i++) Bt.Wait(0.02f);
        Bt.Wait(2.1f);
        Bt.Click("Bn_Giveup");
        Bt.Wait(0.6f);
    }

    [Fact]
    public void AFullSetOfSlotsLeavesTheItemAndDroppingTheSelectedWeaponSelectsTheNextOrNone()
    {
        // Owning weapons 1 and 2 and equipping both fills all three slots, so the touched pickup
        // has no free slot and stays.
        Bt.Battle(2, () => { PlayerPrefs.SetInt("WeaponLv_1", 1); PlayerPrefs.SetInt("WeaponLv_2", 1); });
        Bt.Equip("weaponItem_1", "weaponItem_2");
        Bt.Touch("WeaponItem(Clone)");
        Bt.Wait(0.1f);
        Assert.True(Bt.Active("WeaponItem(Clone)"));
        Assert.Equal(new[] { 0, 1, 2 }, System.Array.ConvertAll(Bt.Scene._weaponSlots, s => s._weaponId));

        // Unequipping the selected weapon moves the selection to slot 0.
        Bt.Equip("weaponItem_2"); // the selected one
        Assert.Same(Bt.Scene._weaponSlots[0], Bt.Scene._selectWeaponSlot);
        Assert.True(Bt.Active("Weapon_0(Clone)") && Bt.Active("SelectWeaponBox"));
        Bt.Equip("weaponItem_1", "weaponItem_0");
        Assert.False(Bt.Active("SelectWeaponBox") || Bt.Active("Weapon_0(Clone)"));
        Bt.Fire();
        Assert.False(Bt.Active("Bullet_0(Clone)"));
        Play.NoErrors();
    }

    [Fact]
    public void TheDamageFloorHurtsOnceASecondAndTheShieldBlocksDamage()
    {
        Bt.Battle(2, () => { PlayerPrefs.SetInt("SelectHead", 5); PlayerPrefs.SetInt("HeadLv_5", 1); });
        // A touch deals 20, a second touch at once deals nothing, and after one second it deals 20
        // again.
        Assert.Equal(20f, Bt.Hit("DamageFloor(Clone)"));
        Assert.Equal(0f, Bt.Hit("DamageFloor(Clone)"));
        Bt.Wait(1);
        Assert.Equal(20f, Bt.Hit("DamageFloor(Clone)"));

        Bt.Click("Bn_Skill");
        Assert.Equal("Shield", Bt.Text("Text_SkillName"));
        Assert.Equal("4", Bt.Text("Text_SkillTime"));
        Assert.True(Bt.Active("Fx_Shield"));
        Assert.Equal(0f, Bt.Hit("TurretBullet(Clone)"));
        Bt.Wait(4.1f);
        Assert.False(Bt.Active("Fx_Shield"));
        Assert.Equal(25f, Bt.Hit("TurretBullet(Clone)"));
        Play.NoErrors();
    }

    [Fact]
    public void AWeaponChangeCancelsTheReload()
    {
        Bt.Battle(2, () => PlayerPrefs.SetInt("WeaponLv_1", 1));
        Bt.Equip("weaponItem_1");
        Bt.Fire();
        Assert.Equal("7/8", Bt.Text("Text_WeaponSlot_1"));
        // Changing slots mid-reload hides the reload, and slot 1 still reads 7/8 a second later.
        Bt.Click("Bn_Reload");
        Bt.Click("Bn_WeaponSlot_0");
        Assert.False(Bt.Active("ReloadingGroup"));
        Bt.Click("Bn_WeaponSlot_1");
        Bt.Wait(1);
        Assert.Equal("7/8", Bt.Text("Text_WeaponSlot_1"));
        Bt.Fire();
        Assert.Equal("6/8", Bt.Text("Text_WeaponSlot_1"));
        Play.NoErrors();
    }
}
