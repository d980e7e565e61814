/*
 * Drives the play screen end to end through the Game fixture. Each test writes saved prefs and
 * boots, then ticks frames at 30 per second. It then clicks, taps or touches scene paths and
 * checks labels, active objects and the manager's private fields. The helpers only build scene
 * paths and pref keys, so a renamed scene node breaks every test that goes through them. Random is
 * seeded where leaf values or drops matter, and engine state is static and shared, with test
 * parallelization turned off for the assembly.
 */
using System;
using System.Linq;
using System.Numerics;
using UnityEngine;
using Xunit;

public class PlayJobTests
{
    const string HeartLabel = "PopupMenu/2_Play/Meters/HeartPoint/Label_HeartPoint";
    const string DiaLabel = "PopupMenu/2_Play/Meters/HeartPoint/DiaPoint/Label_DiaPoint";
    const string Skills = "PopupMenu/2_Play/Menus/SkillMenu/Item_Skills/UIGridSkills/";
    const string Popup = "PopupMenu/Popup_Switch/";

    /// <summary>
    /// Pref key for the saved level of item number index in list type; the tests read a saved value
    /// back as that row's "Level n" label.
    /// </summary>
    static string Item(int type, int index) { return Constant.PREF_NAME_ITEMS_TYPE_VAL + type + "_" + index; }

    /// <summary>
    /// Path below row n of the list opened by item tab. The tests click the LockMenu buttons while
    /// an item is at level 0 and the UnLockMenu ones after its first buy.
    /// </summary>
    static string Row(int tab, int n, string rest) { return "PopupMenu/2_Play/Menus/ScrollView_Type" + tab + "/UIGrid/Item_" + n + "/" + rest; }

    static TouchObjParam Leaf(Game game, int i) { return game.Find("LSystemGenObj/Leaf_" + i).FindComponent<TouchObjParam>(); }

    static float SkillMeter(Game game, int i) { return game.Find(Skills + "Btn_Skill_" + i + "/Sprite_Meter").FindComponent<UISprite>().fillAmount; }

    /// <summary>
    /// Names of the status balloons now under StatusMenus, in child order; the same name can occur
    /// twice, which the Assert.Single checks rule out.
    /// </summary>
    static string[] Balloons(Game game)
    {
        return game.Find("PopupMenu/2_Play/StatusMenus").transform.Cast<Transform>().Select(t => t.gameObject.name).ToArray();
    }

    [Fact]
    public void ReturningLaunchGoesStraightToPlayWithSavedPointsAndLevels()
    {
        using (var game = Game.Returning(() =>
        {
            PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "12345");
            PlayerPrefs.SetInt(Item(1, 0), 7);
            PlayerPrefs.SetInt(Item(2, 1), 3);
        }))
        {
            // After three more frames the saved 12345 hearts show grouped as "12.345 K", and each
            // row's level label reads back its saved item level.
            game.Frames(3);

            Assert.True(game.Active("PopupMenu/2_Play"));
            Assert.False(game.Active("PopupMenu/1_Top"));
            Assert.False(game.Active("PopupMenu/0_Common/Popup_Tutorial"));
            Assert.Equal("12.345 K", game.Text(HeartLabel));
            Assert.Equal("Level 7", game.Text(Row(1, 0, "UnLockMenu/Label_Growth_1_Lv")));
            Assert.Equal("Level 3", game.Text(Row(2, 1, "UnLockMenu/Label_Growth_1_Lv")));
        }
    }

    [Fact]
    public void TapAddsTapPointsAndRainDoublesThem()
    {
        using (var game = Game.Returning(() => PlayerPrefs.SetInt(Item(1, 0), 20)))
        {
            game.Frames(2);
            // With tap item 0 at level 20, one tap brings the meter from 0 to 201.
            game.Tap();
            Assert.Equal("201", game.Text(HeartLabel));

            // Writing the array slot directly puts skill 1 in status 2 without charging it; the
            // next tap adds 402, twice the 201, for 603 in all.
            game.Get<int[]>("skillStatus")[1] = 2;
            game.Tap();
            Assert.Equal("603", game.Text(HeartLabel));
        }
    }

    [Fact]
    public void TouchingLeafHeartAndDiamond()
    {
        // Seeded before the boot, so leaf values and the drops from touching are the same on every
        // run.
        UnityEngine.Random.source = new System.Random(10);
        using (var game = Game.Returning(() =>
        {
            PlayerPrefs.SetInt(Item(1, 0), 100);
            PlayerPrefs.SetInt(Item(3, 0), 1);
            PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 12);
        }))
        {
            game.Frames(2);
            Assert.Equal(12f, Leaf(game, 0).objectVal);
            Assert.Equal(2f, Leaf(game, 10).objectVal);

            game.Touch("Leaf_0");
            game.Touch("Leaf_10");
            // With 12 segments, a touch halves leaf 0 from 12 to 6 and shrinks it to a 0.09 scale,
            // while leaf 10 at 2 keeps its value; neither touch adds hearts.
            Assert.Equal(6f, Leaf(game, 0).objectVal);
            Assert.Equal(0.09f, Leaf(game, 0).transform.localScale.x, 4);
            Assert.Equal(2f, Leaf(game, 10).objectVal);
            Assert.Equal("0", game.Text(HeartLabel));

            // The diamond sphere dropped by the touches brings the diamond label to 13.
            game.Touch("Dia_Sphere(Clone)");
            Assert.Equal("13", game.Text(DiaLabel));

            // After 12 more seconds a heart sphere exists to touch, and it pays 3 hearts.
            game.Seconds(12);
            game.Touch("Heart_Sphere(Clone)");
            Assert.Equal("3", game.Text(HeartLabel));
        }
    }

    [Fact]
    public void BuyingItemLevelsSpendsHeartsOrShowsWhyNot()
    {
        using (var game = Game.Returning(() => PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "10000000")))
        {
            game.Frames(2);
            // At level 0 only the single-level buy is shown. MainBonsaiScene.Click returns a
            // "hidden: " message instead of null for an inactive button, so the fixture's Click,
            // which asserts null, can't be used here.
            string jump100 = Row(1, 0, "LockMenu/Btn_Growth_Jump100_LvUp");
            Assert.False(game.Active(Row(1, 0, "LockMenu/Btn_Growth_Jump10_LvUp")));
            Assert.Equal("hidden: " + jump100, MainBonsaiScene.Click(jump100));
            game.Click(Row(1, 0, "LockMenu/Btn_Growth_LvUp"));
            Assert.False(game.Active(Row(1, 0, "UnLockMenu/Btn_Growth_Jump10_LvUp")));
            Assert.False(game.Active(Row(1, 0, "UnLockMenu/Btn_Growth_Jump100_LvUp")));
            game.Click(Row(1, 0, "UnLockMenu/Btn_Growth_LvUp"));
            // The jump-10 button is still hidden after the second level and only appears after the
            // third.
            Assert.False(game.Active(Row(1, 0, "UnLockMenu/Btn_Growth_Jump10_LvUp")));
            game.Click(Row(1, 0, "UnLockMenu/Btn_Growth_LvUp"));
            Assert.Equal("Level 3", game.Text(Row(1, 0, "UnLockMenu/Label_Growth_1_Lv")));
            // Below level 25 a level costs 120 times its number: levels 1 to 3 cost 120 + 240 +
            // 360 = 720. The jump-10 price covers levels 4 to 13, 120 x 85 = 10200, shown as
            // "10.200 K".
            Assert.Equal(10000000 - 720, game.Hearts);
            Assert.Equal("10.200 K", game.Text(Row(1, 0, "UnLockMenu/Btn_Growth_Jump10_LvUp/Label_BtnGrowthCost")));

            game.Click(Row(1, 0, "UnLockMenu/Btn_Growth_Jump10_LvUp"));
            Assert.Equal("Level 13", game.Text(Row(1, 0, "UnLockMenu/Label_Growth_1_Lv")));
            Assert.Equal(10000000 - 720 - 10200, game.Hearts);

            game.Click(Row(1, 0, "UnLockMenu/Btn_Growth_Jump100_LvUp"));
            Assert.Equal("Level 113", game.Text(Row(1, 0, "UnLockMenu/Label_Growth_1_Lv")));
            Assert.Equal(113, PlayerPrefs.GetInt(Item(1, 0)));
            // The jump to 113 costs 5979976, leaving 4009104, which the meter shows cut down to
            // "4.009 M".
            Assert.Equal(10000000 - 720 - 10200 - 5979976, game.Hearts);
            Assert.Equal("4.009 M", game.Text(HeartLabel));

            // after a buy the gain shown is the next level's, as the list's own refresh shows it
            game.Click("PopupMenu/2_Play/Menus/Tabs/BtnItemTab_3");
            // The hearts checked below fall by 240 in all over this buy and the refused one on tab
            // 2.
            game.Click(Row(3, 0, "LockMenu/Btn_Growth_LvUp"));
            Assert.Equal("+2", game.Text(Row(3, 0, "UnLockMenu/Btn_Growth_LvUp/Label_BtnGrowthPlusPoint")));

            game.Click("PopupMenu/2_Play/Menus/Tabs/BtnItemTab_2");
            // Row 3 of tab 2 has an unmet condition: the type-4 popup shows that condition's text,
            // and the item stays at level 0.
            game.Click(Row(2, 3, "LockMenu/Btn_Growth_LvUp"));
            Assert.True(game.Active(Popup + "MenuType_4"));
            Assert.Equal(LocalizationManager.Get("ITEM_CONDITION_NAME_2_4"), game.Text(Popup + "MenuType_4/Label_Body"));
            Assert.Equal(0, PlayerPrefs.GetInt(Item(2, 3)));
            Assert.Equal(10000000 - 720 - 10200 - 5979976 - 240, game.Hearts);

            game.Click(Popup + "MenuType_4/Btn_PopupMenu_Close");
            Assert.False(game.Active(Popup + "MenuType_4"));
            // Set by reflection, 100 hearts are too few for row 1 of tab 2, so the popup names the
            // missing ♥ and the item instead, and nothing is spent.
            game.Set("heartPoint", new BigInteger(100));
            game.Click(Row(2, 1, "LockMenu/Btn_Growth_LvUp"));
            Assert.True(game.Active(Popup + "MenuType_4"));
            Assert.Equal("Not enough ♥ for 「Meadow Grass」 yet.\n", game.Text(Popup + "MenuType_4/Label_Body"));
            Assert.Equal(0, PlayerPrefs.GetInt(Item(2, 1)));
            Assert.Equal(100, game.Hearts);
        }
    }

    [Fact]
    public void ItemTabsShowTheirListAndTheSkillsOnlyOnTabOne()
    {
        using (var game = Game.Playing())
        {
            // Each click must show only its own list, and the order makes every click a switch
            // away from another tab.
            foreach (int tab in new[] { 2, 3, 4, 1 })
            {
                game.Click("PopupMenu/2_Play/Menus/Tabs/BtnItemTab_" + tab);
                for (int n = 1; n <= 4; n++)
                {
                    Assert.Equal(n == tab, game.Active("PopupMenu/2_Play/Menus/ScrollView_Type" + n));
                }
                Assert.Equal(tab == 1, game.Active("PopupMenu/2_Play/Menus/SkillMenu/Item_Skills"));
            }
        }
    }

    [Fact]
    public void FireflySkillGetsReadyAutoTapsAndEndsWhileLockedSkillsStayOff()
    {
        using (var game = Game.Returning(() =>
        {
            // Charge is saved for skills 1 and 2 only. Skill 0 becomes ready from play time alone,
            // and its balloon appears between 29 and 31 seconds.
            PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + "1_", 60f);
            PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + "2_", 90f);
        }))
        {
            game.Seconds(29);
            Assert.Null(game.Find("PopupMenu/2_Play/StatusMenus/BtnStatusBalloon_Id_1"));
            game.Seconds(2);
            Assert.Equal("Firefly Dance is ready! Tap it to use it.", game.Text("PopupMenu/2_Play/StatusMenus/BtnStatusBalloon_Id_1/Label"));
            Assert.Equal(0, game.Hearts);

            game.Click(Skills + "Btn_Skill_0");
            Assert.True(game.Active("ParticleStage/Skill_WorldParticle_FireFly"));
            // While the firefly particles run, one second of play brings hearts from 0 to 10 with
            // no tap.
            game.Seconds(1);
            Assert.Equal(10, game.Hearts);
            Assert.Equal("10", game.Text(HeartLabel));

            // Ten more seconds end the effect, and two seconds after that add no hearts.
            game.Seconds(10);
            Assert.False(game.Active("ParticleStage/Skill_WorldParticle_FireFly"));
            BigInteger hearts = game.Hearts;
            game.Seconds(2);
            Assert.Equal(hearts, game.Hearts);

            // These two skills are locked in this save, so their clicks start no particles despite
            // the saved charge.
            game.Click(Skills + "Btn_Skill_1");
            game.Click(Skills + "Btn_Skill_2");
            Assert.False(game.Active("ParticleStage/Skill_Particle_Rain"));
            Assert.False(game.Active("ParticleStage/Skill_Particle_Aurora"));
        }
    }

    [Fact]
    public void RainAndLeafSkillsRunTheirTimeAndTheChargeRefillsThem()
    {
        using (var game = Game.Returning(() =>
        {
            PlayerPrefs.SetInt(Item(1, 0), 100);
            PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 12);
            PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + "1_", 60f);
            PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + "2_", 90f);
            PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, 300f);
        }))
        {
            game.Frames(2);
            game.Click(Skills + "Btn_Skill_1");
            game.Click(Skills + "Btn_Skill_2");
            Assert.True(game.Active("ParticleStage/Skill_Particle_Rain"));
            Assert.True(game.Active("ParticleStage/Skill_Particle_Aurora"));
            // With rain and aurora both running, the twelve leaves read 20, 20, 20, then fall by 2
            // down to 4 and end at 1.
            Assert.Equal(new[] { 20f, 20f, 20f, 18f, 16f, 14f, 12f, 10f, 8f, 6f, 4f, 1f }, Enumerable.Range(0, 12).Select(i => Leaf(game, i).objectVal));

            // Aurora ends within 11 seconds while rain runs on, and rain is over by 31.
            game.Seconds(11);
            Assert.False(game.Active("ParticleStage/Skill_Particle_Aurora"));
            Assert.True(game.Active("ParticleStage/Skill_Particle_Rain"));
            game.Seconds(20);
            Assert.False(game.Active("ParticleStage/Skill_Particle_Rain"));

            // Both meters are below full after use. The charge button asks with MSG_SKILL_CHARGE,
            // and its right button fills both meters, closes the popup and leaves one ready
            // balloon per skill.
            Assert.True(SkillMeter(game, 1) < 1f && SkillMeter(game, 2) < 1f);
            game.Click(Skills + "Btn_Skill_Charge");
            Assert.Equal(LocalizationManager.Get("MSG_SKILL_CHARGE"), game.Text(Popup + "MenuType_2/Label_Body"));
            game.Click(Popup + "MenuType_2/SelectDialog/Btn_PopupMenuType_2_Right");
            game.Frames(1);
            Assert.False(game.Active("PopupMenu/Popup_Switch"));
            Assert.Equal(1f, SkillMeter(game, 1));
            Assert.Equal(1f, SkillMeter(game, 2));
            Assert.Single(Balloons(game), b => b == "BtnStatusBalloon_Id_2");
            Assert.Single(Balloons(game), b => b == "BtnStatusBalloon_Id_3");
        }
    }

    [Fact]
    public void AutoItemsEarnHeartsEachSecond()
    {
        using (var game = Game.Returning(() => PlayerPrefs.SetInt(Item(2, 0), 10)))
        {
            game.Frames(2);
            Assert.Equal(0, game.Hearts);
            game.Seconds(1);
            // Auto item 0 at level 10 earns 11 hearts each second: 0, then 11, then 22.
            Assert.Equal(11, game.Hearts);
            game.Seconds(1);
            Assert.Equal(22, game.Hearts);
            Assert.Equal("22", game.Text(HeartLabel));
        }
    }

    [Fact]
    public void ReturningStartPaysTheTimeAwayAndTheAdPaysItAgain()
    {
        using (var game = Game.Returning(() =>
        {
            PlayerPrefs.SetInt(Item(2, 0), 10);
            // The last progress time is set 100 seconds back. At 11 hearts a second the welcome
            // pays 1100, or 1111 if another second passed before the boot.
            PlayerPrefs.SetString(Constant.PREF_NAME_PROGRESS_TIME, (GameManager.TimeUtil.GetUnixTime(DateTime.Now) - 100).ToString());
        }))
        {
            BigInteger reward = game.Hearts;
            Assert.Contains(reward, new BigInteger[] { 1100, 1111 });
            Assert.True(game.Active(Popup + "MenuType_1"));
            Assert.Equal("Welcome back!\nWhile you were away, your garden gathered ♥" + game.Text(HeartLabel) + ".", game.Text(Popup + "MenuType_1/Label_Body"));

            // The right button of the welcome popup pays the same amount again, doubling the
            // total.
            game.Click(Popup + "MenuType_1/SelectDialog/Btn_PopupMenuType_1_Right");
            Assert.False(game.Active("PopupMenu/Popup_Switch"));
            Assert.Equal(2 * reward, game.Hearts);
        }
    }
}
