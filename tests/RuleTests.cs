/*
 * Checks GameManager's private rules one at a time through reflection, on a game already past the
 * tutorial. It covers cost and gain curves, buy conditions, number formatting, the daily date
 * check, time left to midnight, growth over time, ranks and growth limits. Each test sets fields
 * or prefs directly before calling the method, and Dispose removes the game and its save folder.
 */
using System;
using System.Numerics;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, run on a started game's GameManager.
public class RuleTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts from its own game and save
    /// folder.
    /// </summary>
    readonly Game game = Game.Playing();

    public void Dispose() { game.Dispose(); }

    BigInteger Coefficient(int coefficient, int level, int type)
    {
        // Call rethrows the inner exception of a TargetInvocationException, so a failure inside
        // the method surfaces as its own type.
        return (BigInteger)game.Call("MyMathCoefficient", coefficient, level, type);
    }

    [Fact]
    public void CostAndGainCurves()
    {
        // cost: coefficient / 3 (at least 1) x level x doubling x (120 + level / 80)
        Assert.Equal(new BigInteger(120), Coefficient(3, 1, 0));
        Assert.Equal(new BigInteger(1 * 24 * 1 * 120), Coefficient(2, 24, 0));
        // The expected values fit a doubling every 25 levels: level 24 gives 1, 25 gives 2, 50
        // gives 4 and 80 gives 8, and 80 / 80 adds 1 to the 120.
        Assert.Equal(new BigInteger(3 * 25 * 2 * 120), Coefficient(9, 25, 0));
        Assert.Equal(new BigInteger(1 * 80 * 8 * 121), Coefficient(3, 80, 0));
        // gain: coefficient / 3 x level x doubling
        Assert.Equal(new BigInteger(10), Coefficient(30, 1, 1));
        Assert.Equal(new BigInteger(10 * 50 * 4), Coefficient(30, 50, 1));
        // Level 0 gains nothing, and type 2 gives zero even at level 10.
        Assert.Equal(BigInteger.Zero, Coefficient(30, 0, 1));
        Assert.Equal(BigInteger.Zero, Coefficient(30, 10, 2));
    }

    [Fact]
    public void AboveLevel1000CostCountsAnimalsAndTheDoublingIsCapped()
    {
        // With animalCnt at 2, the level 1001 cost carries a factor of 3 that level 1000 lacks.
        // Level 1000 adds 1000 / 80 = 12 for 132, while 1001 adds 4004 / 80 = 50 for 170.
        game.Set("animalCnt", 2);
        // the segment factor sees the level times 4, and the animals multiply the cost
        Assert.Equal(new BigInteger(1001) * BigInteger.Pow(2, 40) * (120 + 4004 / 80) * 3, Coefficient(3, 1001, 0));
        Assert.Equal(new BigInteger(1000) * BigInteger.Pow(2, 40) * (120 + 1000 / 80), Coefficient(3, 1000, 0));
        // 2^70 does not fit a long: the factor stops at its cap
        Assert.Equal(new BigInteger(10) * 1750 * 9223372036854770000, Coefficient(30, 1750, 1));
    }

    int BuyCondition(int itemType, int itemNum, string cost)
    {
        // The third argument is always 1 here and the cost is a decimal string; results seen are 1
        // to buy, 2 for an unmet condition and 4 for too few points or an unknown type.
        return (int)game.Call("ItemBuyCondition", itemType, itemNum, 1, cost);
    }

    [Fact]
    public void ItemBuyConditionAnswers()
    {
        game.Set("heartPoint", new BigInteger(100));
        game.Set("diaPoint", new BigInteger(10));
        Assert.Equal(1, BuyCondition(1, 0, "100"));
        // 100 hearts pay a cost of exactly 100 but not 101.
        Assert.Equal(4, BuyCondition(1, 0, "101"));
        // auto item 0 needs the bonsai at level 10
        Assert.Equal(2, BuyCondition(2, 0, "50"));
        game.Get<int[]>("tapItemLv")[0] = 10;
        Assert.Equal(1, BuyCondition(2, 0, "50"));
        // pickup item 1 needs collection item 0
        Assert.Equal(2, BuyCondition(3, 1, "50"));
        Assert.Equal(1, BuyCondition(3, 0, "50"));
        // collection items are paid in diamonds
        Assert.Equal(1, BuyCondition(4, 0, "10"));
        Assert.Equal(4, BuyCondition(4, 0, "11"));
        Assert.Equal(2, BuyCondition(4, 3, "10"));
        // Setting auto item 1 to 20 and auto item 3 to 40 turns the answer for collection item 3
        // from 2 to 1.
        game.Get<int[]>("autoItemLv")[1] = 20;
        game.Get<int[]>("autoItemLv")[3] = 40;
        Assert.Equal(1, BuyCondition(4, 3, "10"));
        // Type 5 answers 4 even for a zero cost.
        Assert.Equal(4, BuyCondition(5, 0, "0"));
    }

    [Theory]
    [InlineData("0", "0")]
    [InlineData("999", "999")]
    [InlineData("1000", "1.000 K")]
    [InlineData("1234567", "1.234 M")]
    [InlineData("123456789", "123.456 M")]
    [InlineData("-5000", "-5000")]
    public void IntUnitizationGroupsDigits(string value, string shown)
    {
        // Values below 1000 and negatives come back unchanged. From 1000 on, the leading group
        // stays whole and the next three digits follow the point, cut off rather than rounded:
        // 1234567 gives "1.234 M".
        Assert.Equal(shown, game.Call("IntUnitization", value));
    }

    [Fact]
    public void IntUnitizationReachesTheLastSuffixAt81Digits()
    {
        // Both a 79-digit and an 81-digit value take the av suffix.
        Assert.Equal("1.000 av", game.Call("IntUnitization", "1" + new string('0', 78)));
        Assert.Equal("100.000 av", game.Call("IntUnitization", "1" + new string('0', 80)));
    }

    void SetNow(DateTime time) { game.Set("now", GameManager.TimeUtil.GetUnixTime(time)); }

    [Fact]
    public void DateUpdateSeesANewDayOnce()
    {
        SetNow(new DateTime(2026, 3, 1, 8, 0, 0));
        PlayerPrefs.DeleteKey(Constant.PREF_NAME_DAILY_SAVE_DATE);
        // With no saved date the day counts as new. False leaves the pref unwritten, true writes
        // the date as yyyymmdd, and a second true call on the same day answers false.
        Assert.True((bool)game.Call("DateUpdate", false));
        Assert.False(PlayerPrefs.HasKey(Constant.PREF_NAME_DAILY_SAVE_DATE));
        Assert.True((bool)game.Call("DateUpdate", true));
        Assert.Equal(20260301, PlayerPrefs.GetInt(Constant.PREF_NAME_DAILY_SAVE_DATE));
        Assert.False((bool)game.Call("DateUpdate", true));
        // across a month end, and a clock set back
        PlayerPrefs.SetInt(Constant.PREF_NAME_DAILY_SAVE_DATE, 20260228);
        // The last day of the previous month is a new day; a saved date one day ahead is not, and
        // it stays saved.
        Assert.True((bool)game.Call("DateUpdate", false));
        PlayerPrefs.SetInt(Constant.PREF_NAME_DAILY_SAVE_DATE, 20260302);
        Assert.False((bool)game.Call("DateUpdate", true));
        Assert.Equal(20260302, PlayerPrefs.GetInt(Constant.PREF_NAME_DAILY_SAVE_DATE));
    }

    [Fact]
    public void DailyLimitTimeCountsToMidnight()
    {
        SetNow(new DateTime(2026, 3, 1, 21, 30, 0));
        // From 21:30 the result is 2:30:0, hours, minutes and seconds without padding. Argument 1
        // gives 0:0:0, and midnight itself gives 0:0:0 too.
        Assert.Equal("2:30:0", game.Call("DailyLimitTime", 0));
        Assert.Equal("0:0:0", game.Call("DailyLimitTime", 1));
        SetNow(new DateTime(2026, 3, 1, 0, 0, 0));
        Assert.Equal("0:0:0", game.Call("DailyLimitTime", 0));
        SetNow(new DateTime(2026, 3, 1, 23, 59, 59));
        Assert.Equal("0:0:1", game.Call("DailyLimitTime", 0));
    }

    int Segments { get { return PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD); } }

    void GrowAfter(long secondsSinceLastGrowth, int carried)
    {
        // Back-dates the growth time stamp and sets the carried points, then runs the growth rule
        // once.
        long now = game.Get<long>("now");
        PlayerPrefs.SetString(Constant.PREF_NAME_GROWTH_POINT_TIME, (now - secondsSinceLastGrowth).ToString());
        PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_POINT, carried);
        game.Call("BonsaiGrowthUpdate");
    }

    [Fact]
    public void BonsaiGrowthCarriesPartUnitsAndStopsAtTheLimit()
    {
        PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 2);
        // Points grow by one per second here. 1000 carried plus 1800 gives 2800, not enough for a
        // segment, so the count stays 2 and the stamp moves to now.
        GrowAfter(1800, 1000);
        Assert.Equal(2, Segments);
        Assert.Equal(2800, PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_POINT));
        Assert.Equal(game.Get<long>("now").ToString(), PlayerPrefs.GetString(Constant.PREF_NAME_GROWTH_POINT_TIME));

        // 2800 + 1800 = 4600 adds one segment and leaves 0 carried.
        GrowAfter(1800, 2800);
        Assert.Equal(3, Segments);
        Assert.Equal(0, PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_POINT));

        // below tap level 10 the tree stops at 5 segments
        GrowAfter(10 * 3600, 0);
        Assert.Equal(5, Segments);
        // The capped count is written both to the pref and to the tree generator.
        Assert.Equal(5, game.Find("LSystemGenObj").GetComponent<LSystemsGen>().numberSegmentsAdd);

        // no growth time stamp: nothing grows
        PlayerPrefs.SetString(Constant.PREF_NAME_GROWTH_POINT_TIME, "0");
        PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 1);
        game.Call("BonsaiGrowthUpdate");
        Assert.Equal(1, Segments);
    }

    [Theory]
    [InlineData(4, 0)]
    [InlineData(5, 1)]
    [InlineData(9, 1)]
    [InlineData(10, 2)]
    [InlineData(15, 3)]
    [InlineData(20, 4)]
    [InlineData(29, 5)]
    [InlineData(30, 6)]
    public void BonsaiRankEdges(int segments, int rank)
    {
        // Rank goes up at 5, 10, 15, 20 and 30 segments, so 29 is still rank 5.
        game.Find("LSystemGenObj").GetComponent<LSystemsGen>().numberSegmentsAdd = segments;
        Assert.Equal(rank, game.Call("GetBonsaiRank"));
    }

    [Theory]
    [InlineData(9, 5)]
    [InlineData(10, 6)]
    [InlineData(19, 6)]
    [InlineData(20, 7)]
    [InlineData(60, 10)]
    [InlineData(999, 28)]
    [InlineData(1000, 30)]
    [InlineData(5000, 30)]
    public void BonsaiGrowthLimitEdges(int tapLevel, int limit)
    {
        // The limit is 5 below tap level 10, 6 at 10, 7 at 20 and 10 at 60, reaches 28 at 999 and
        // stays 30 from 1000 on.
        game.Get<int[]>("tapItemLv")[0] = tapLevel;
        Assert.Equal(limit, game.Call("GetBonsaiGrowthLimit"));
    }
}
