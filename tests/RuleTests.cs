// The rules that the jobs rest on: levels, rewards, stats and weapons.
using Xunit;

public class RuleTests
{
    [Fact]
    public void ExpCountStepsTheBaseByWholeNumbers()
    {
        // Level 1 needs 0 exp, level 2 needs 10 and level 3 needs 60.
        Assert.Equal(0f, LevelExpCal.ExpCount(1));
        Assert.Equal(10f, LevelExpCal.ExpCount(2));
        Assert.Equal(60f, LevelExpCal.ExpCount(3));
        Assert.Equal(176780f, LevelExpCal.ExpCount(50));
    }

    [Fact]
    public void LevelCountHasItsFloorAtOneAndCapAtHundred()
    {
        // LevelCount inverts ExpCount: 59 exp is still level 2 and 60 reaches level 3. An exp of 0
        // gives the floor of 1, and a huge total stops at 100.
        Assert.Equal(1, LevelExpCal.LevelCount(0));
        Assert.Equal(2, LevelExpCal.LevelCount(10));
        Assert.Equal(2, LevelExpCal.LevelCount(59));
        Assert.Equal(3, LevelExpCal.LevelCount(60));
        Assert.Equal(100, LevelExpCal.LevelCount(1e9f));
    }

    [Fact]
    public void MissionRewardsGrowWithMissionAndStars()
    {
        // Mission 4 with 3 stars gives 24 exp and 15 coins; mission 1 with 1 star gives 1 coin.
        Assert.Equal(24f, MissionRewardCal.MissionExp(4, 3), 3);
        Assert.Equal(15, MissionRewardCal.MissionCoin(4, 3));
        Assert.Equal(1, MissionRewardCal.MissionCoin(1, 1));
    }

    [Fact]
    public void PlayerStatsFollowTheirCurves()
    {
        // Stat level 3 gives 112 HP, and level 1 speed is 5.6 to four decimal places.
        Assert.Equal(112, PlayerStatsCal.HpCal(3));
        Assert.Equal(5.6f, PlayerStatsCal.SpeedCal(1), 4);
        Assert.Equal(3, PlayerStatsCal.AtkCal(2));
        Assert.Equal(2, PlayerStatsCal.HeadStatsCal(1));
    }

    [Fact]
    public void WeaponMagazineAndAttackGrowWithLevel()
    {
        // Weapon 0 at level 4 holds 20 rounds, and weapon 0 at level 0 still attacks for 3.
        Assert.Equal(20, WeaponState.MagazineCal(0, 4));
        Assert.Equal(19, WeaponState.AtkCal(1, 10));
        Assert.Equal(3, WeaponState.AtkCal(0, 0));
    }
}
