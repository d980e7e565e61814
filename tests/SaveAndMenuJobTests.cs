/*
 * Plays longer stories through the Game fixture: daily missions and their reset on a new day, the
 * interval save and reload, and cloud save and restore against a GameServer the test starts and
 * stops. It also covers the settings switches, the tutorial gate, tree growth with its rank,
 * scissors and drops, observation and VR modes, and the home and quit paths. Saves are changed
 * either through PlayerPrefs, flushed by Prefs before a Boot, or through SaveData.Instance
 * followed by its Save.
 */
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class SaveAndMenuJobTests
{
    const string Meters = "PopupMenu/2_Play/Meters/";
    const string HeartLabel = Meters + "HeartPoint/Label_HeartPoint";
    const string Settings = "PopupMenu/Popup_Switch/MenuType_3/";
    const string Page5 = "PopupMenu/Popup_Switch/MenuType_5/";
    const string Page7 = "PopupMenu/Popup_Switch/MenuType_7/";
    const string Tutorial = "PopupMenu/0_Common/Popup_Tutorial";
    const string Accordion = "PopupMenu/2_Play/BtnMenuAccordion/";

    static long Now() { return GameManager.TimeUtil.GetUnixTime(DateTime.Now); }

    /// <summary>
    /// Runs the setter, then writes the prefs file so that a following Boot, which starts again on
    /// the same saves, sees the change.
    /// </summary>
    static void Prefs(Action set)
    {
        set();
        PlayerPrefs.Save();
    }

    [Fact]
    public void DailyMissionRewardIsPaidOnceAndResetsOnANewDay()
    {
        const string mission = "PopupMenu/Popup_Switch/MenuType_6/ScrollView_Mission_Daily/UIGrid/Mission_Daily_1/LockMenu/Btn_Mission_RewardGet";
        const string badge = Meters + "Btn_MissionBoard/BadgeObj";
        const string dia = Meters + "HeartPoint/DiaPoint/Label_DiaPoint";
        const string taps = "PopupMenu/Popup_Switch/MenuType_6/ScrollView_Mission_Daily/UIGrid/Mission_Daily_2/LockMenu/Btn_Mission_RewardGet";
        using (var game = Game.Playing())
        {
            // A little over one second of play is enough to show the mission badge.
            game.Seconds(1.1f);
            Assert.True(game.Active(badge));

            game.Click(Meters + "Btn_MissionBoard");
            Assert.False(game.Active(badge));
            Assert.True(game.Active("PopupMenu/Popup_Switch/MenuType_6"));
            Assert.Equal("0", game.Text(dia));

            // Mission 1 pays 20 diamonds and sets its status to 2. Its button is then disabled,
            // still two seconds later, and diamonds stay at 20.
            game.Click(mission);
            Assert.Equal("20", game.Text(dia));
            Assert.Equal(2, SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[0]);
            Assert.Equal("disabled: " + mission, MainBonsaiScene.Click(mission));
            game.Seconds(2);
            Assert.Equal("disabled: " + mission, MainBonsaiScene.Click(mission));
            Assert.Equal("20", game.Text(dia));

            // With the daily counters filled and a saved date long past, the next boot treats it
            // as a new day and clears all five mission statuses and the counters.
            SaveData.Instance.jsonUtility_DAILY_TAP_COUNT = 2000;
            SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT = 5;
            SaveData.Instance.jsonUtility_DAILY_PLAY_TIME = "1815";
            SaveData.Instance.Save();
            Prefs(() => PlayerPrefs.SetInt(Constant.PREF_NAME_DAILY_SAVE_DATE, 20000101));
            game.Boot();
            Assert.Equal(new int[5], SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS);
            Assert.Equal(0, SaveData.Instance.jsonUtility_DAILY_TAP_COUNT);
            Assert.Equal(0, SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT);
            Assert.Equal("0", SaveData.Instance.jsonUtility_DAILY_PLAY_TIME);
            game.Seconds(1.1f);
            Assert.True(game.Active(badge));

            game.Click(Meters + "Btn_MissionBoard");
            // With the tap count back at 0 the tap mission is disabled; 1999 plus one tap makes
            // 2000, after which it pays and its status becomes 2.
            Assert.Equal("disabled: " + taps, MainBonsaiScene.Click(taps));
            game.Click("PopupMenu/Popup_Switch/MenuType_6/Btn_PopupMenu_Close");
            SaveData.Instance.jsonUtility_DAILY_TAP_COUNT = 1999;
            game.Seconds(0.3f);
            game.Tap();
            game.Click(Meters + "Btn_MissionBoard");
            game.Click(taps);
            Assert.Equal(2, SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[1]);
        }
    }

    [Fact]
    public void IntervalSaveWritesHeartsAndPlayTimeAndTheNextBootLoadsThem()
    {
        using (var game = Game.Playing())
        {
            game.Tap();
            game.Tap();
            game.Tap();
            // Three taps make 3 hearts, but the saved value waits for the interval save.
            Assert.NotEqual("3", PlayerPrefs.GetString(Constant.PREF_NAME_HEART_POINT));

            game.Seconds(10);
            // After 10 seconds the hearts are saved, the progress time is within 5 seconds of now
            // and the daily play time reads 10; another 10 seconds make it 20.
            Assert.Equal("3", PlayerPrefs.GetString(Constant.PREF_NAME_HEART_POINT));
            Assert.InRange(long.Parse(PlayerPrefs.GetString(Constant.PREF_NAME_PROGRESS_TIME)), Now() - 5, Now());
            Assert.Equal("10", SaveData.Instance.jsonUtility_DAILY_PLAY_TIME);
            game.Seconds(10);
            Assert.Equal("20", SaveData.Instance.jsonUtility_DAILY_PLAY_TIME);

            // A new boot shows the saved 3 hearts and keeps the play time.
            game.Boot();
            Assert.Equal("3", game.Text(HeartLabel));
            Assert.Equal("20", SaveData.Instance.jsonUtility_DAILY_PLAY_TIME);
        }
    }

    [Fact]
    public void CloudSaveAndRestoreRoundTripAndFailWithoutServer()
    {
        using (var game = Game.Playing())
        {
            Action<string> page5 = key =>
            {
                Assert.True(game.Active(Page5 + "Label_Body"));
                Assert.Equal(LocalizationManager.Get(key), game.Text(Page5 + "Label_Body"));
            };
            Action save = () =>
            {
                game.Click(Meters + "Btn_Stop");
                game.Click(Settings + "Btn_PopupMenuType_3_CloudSave");
            };
            Action restore = () =>
            {
                game.Click(Meters + "Btn_Stop");
                game.Click(Settings + "Btn_PopupMenuType_3_CloudRestore");
                game.Click(Page7 + "Btn_PopupMenuType_7_Right");
                game.Frames(1);
            };
            // The server is started on the game's save folder and stopped in finally, so a failing
            // assert doesn't leave it running.
            GameServer server = MainBonsaiScene.StartGameServer(game.DataDir);
            Assert.NotNull(server);
            try
            {
                game.Tap();
                game.Tap();
                game.Tap();
                game.Seconds(10);
                // Three hearts, saved after 10 seconds, are what the server receives.
                save();
            }
            finally
            {
                server.Stop();
            }
            page5("POPUP_CLOUD_SAVE_COMP_MSG");
            game.Click(Page5 + "Btn_PopupMenu_Close");

            game.Frames(6);
            game.Tap();
            game.Tap();
            game.Seconds(10);
            // With the server stopped, saving 5 hearts shows the request error page.
            save();
            page5("POPUP_CLOUD_REQUEST_NG");
            game.Click(Page5 + "Btn_PopupMenu_Close");
            GameManager manager = game.Manager;
            // A failed restore keeps the same GameManager object and the local 5 hearts.
            restore();
            page5("POPUP_CLOUD_REQUEST_NG");
            Assert.Same(manager, game.Manager);
            Assert.Equal("5", game.Text(HeartLabel));
            Assert.Equal("5", PlayerPrefs.GetString(Constant.PREF_NAME_HEART_POINT));
            game.Click(Page5 + "Btn_PopupMenu_Close");

            server = MainBonsaiScene.StartGameServer(game.DataDir);
            Assert.NotNull(server);
            try
            {
                // With the server up, a restore replaces the GameManager, brings back the 3 hearts
                // and closes the popups.
                restore();
            }
            finally
            {
                server.Stop();
            }
            Assert.NotSame(manager, game.Manager);
            Assert.Equal("3", game.Text(HeartLabel));
            Assert.False(game.Active("PopupMenu/Popup_Switch"));
        }
    }

    [Fact]
    public void SettingsSwitchesToggleBgmSeAndEcoMode()
    {
        using (var game = Game.Playing())
        {
            Bloom bloom = game.Find("Camera3D").FindComponent<Bloom>();
            // In the start state bloom is off and the frame rate is 30.
            Assert.False(bloom.enabled);
            Assert.Equal(30, Application.targetFrameRate);

            game.Click(Meters + "Btn_Stop");
            Assert.Equal("\uF205", game.Text(Settings + "Btn_PopupMenuType_3_BgmSwitch/Label"));
            Assert.Equal("\uF205", game.Text(Settings + "Btn_PopupMenuType_3_EcoSwitch/Label"));

            // The BGM switch writes BgmMute 1 and changes its label to the other glyph; a second
            // click writes 0 and restores the first glyph.
            game.Click(Settings + "Btn_PopupMenuType_3_BgmSwitch");
            Assert.Equal(1, PlayerPrefs.GetInt("BgmMute"));
            Assert.Equal("\uF204", game.Text(Settings + "Btn_PopupMenuType_3_BgmSwitch/Label"));
            game.Click(Settings + "Btn_PopupMenuType_3_BgmSwitch");
            Assert.Equal(0, PlayerPrefs.GetInt("BgmMute"));
            Assert.Equal("\uF205", game.Text(Settings + "Btn_PopupMenuType_3_BgmSwitch/Label"));

            game.Click(Settings + "Btn_PopupMenuType_3_SeSwitch");
            Assert.Equal(1, PlayerPrefs.GetInt("SeMute"));
            Assert.Equal("\uF204", game.Text(Settings + "Btn_PopupMenuType_3_SeSwitch/Label"));

            // Turning eco off writes EcoQuality 0, turns bloom on and targets 60 frames; switching
            // it back restores bloom off and 30.
            game.Click(Settings + "Btn_PopupMenuType_3_EcoSwitch");
            Assert.Equal(0, PlayerPrefs.GetInt("EcoQuality"));
            Assert.Equal("\uF204", game.Text(Settings + "Btn_PopupMenuType_3_EcoSwitch/Label"));
            Assert.True(bloom.enabled);
            Assert.Equal(60, Application.targetFrameRate);
            game.Click(Settings + "Btn_PopupMenuType_3_EcoSwitch");
            Assert.Equal(1, PlayerPrefs.GetInt("EcoQuality"));
            Assert.False(bloom.enabled);
            Assert.Equal(30, Application.targetFrameRate);
        }
    }

    [Fact]
    public void TutorialGateLetsOnlyTheAskedButtonThroughAndSkipEndsIt()
    {
        const string tabs = "PopupMenu/2_Play/Menus/Tabs/BtnItemTab_";
        const string views = "PopupMenu/2_Play/Menus/ScrollView_Type";
        using (var game = new Game())
        {
            // Left on page 5, whose tab a start doesn't show: it resumes on page 4, which opens it.
            Prefs(() => PlayerPrefs.SetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM, 5));
            game.Boot();
            Assert.Equal(LocalizationManager.Get("TUTORIAL_MES_4"), game.Text(Tutorial + "/Label_Body"));
            game.Click(Tutorial + "/Btn_MesNext");
            Assert.False(game.Active(Tutorial));

            // During the tutorial a tab other than the one asked for is ignored: tab 3 leaves list
            // 1 shown and the page stays 4.
            game.Click(tabs + "3");
            Assert.False(game.Active(views + "3"));
            Assert.True(game.Active(views + "1"));
            Assert.Equal(4, game.Get<int>("tutorialSelectPageNum"));

            // Tab 2 is the asked button: it opens list 2, saves page 5 and shows that page's text.
            game.Click(tabs + "2");
            Assert.True(game.Active(views + "2"));
            Assert.Equal(5, PlayerPrefs.GetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM));
            Assert.Equal(LocalizationManager.Get("TUTORIAL_MES_5"), game.Text(Tutorial + "/Label_Body"));

            game.Click(Tutorial + "/Btn_MesNext");
            // Skip writes page 20, the value Game.Playing saves for a finished tutorial, after
            // which tab 3 opens.
            game.Click("PopupMenu/2_Play/Btn_TutorialSkip");
            Assert.Equal(20, PlayerPrefs.GetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM));
            Assert.False(game.Active(Tutorial));
            game.Click(tabs + "3");
            Assert.True(game.Active(views + "3"));
        }
    }

    [Fact]
    public void BonsaiGrowsWithTimeRanksUpMarksTheBiggestLeafAndAnimalsDropHearts()
    {
        const string rank = "PopupMenu/2_Play/Menus/ScrollView_Type1/UIGrid/Item_0/UnLockMenu/Label_Growth_Rank";
        using (var game = Game.Returning(() =>
        {
            PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "1_0", 10);
            PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "3_0", 1);
            PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "1000000");
            PlayerPrefs.SetString(Constant.PREF_NAME_PROGRESS_TIME, Now().ToString());
            PlayerPrefs.SetString(Constant.PREF_NAME_GROWTH_POINT_TIME, (Now() - 4 * 3600).ToString());
        }))
        {
            // With the growth stamp 4 hours back and tap item 0 at level 10, the first frames show
            // the rank 0 name, leaves up to Leaf_3 and no scissors yet.
            game.Frames(3);
            Assert.Equal(LocalizationManager.Get("BONSAI_GROWTH_RANK_NAME_0"), game.Text(rank));
            Assert.True(game.Active("LSystemGenObj/Leaf_3"));
            Assert.Null(game.Find("LSystemGenObj/Leaf_4"));
            Assert.Null(game.Find("LSystemGenObj/Leaf_0/ScissorsObj"));

            // A new stamp 2 hours back, Random seeded for the drops and 12 seconds of play raise
            // the rank to 1. They also show Leaf_5, put scissors on Leaf_0 only and leave a heart
            // sphere on a sparrow.
            Prefs(() => PlayerPrefs.SetString(Constant.PREF_NAME_GROWTH_POINT_TIME, (Now() - 2 * 3600).ToString()));
            UnityEngine.Random.source = new System.Random(3);
            game.Seconds(12);
            Assert.Equal(LocalizationManager.Get("BONSAI_GROWTH_RANK_NAME_1"), game.Text(rank));
            Assert.True(game.Active("LSystemGenObj/Leaf_5"));
            Assert.NotNull(game.Find("LSystemGenObj/Leaf_0/ScissorsObj"));
            Assert.Null(game.Find("LSystemGenObj/Leaf_1/ScissorsObj"));
            Assert.True(game.Active("MainStage/Item_Obj_Animal_Sparrow(Clone)/Heart_Sphere(Clone)"));

            // Past 30000 s of play one airship comes; touching it pays a diamond and removes it.
            const string airship = "Item_Obj_LowPolyAirship(Clone)";
            // Moving starttime back puts play time at 30001 seconds. 2.1 seconds later exactly one
            // airship exists, touching it adds 1 diamond, and 1.1 seconds after that it is gone.
            game.Set("starttime", Now() - 30001);
            game.Seconds(2.1f);
            Assert.Single(Engine.AllObjects(), o => o.name == airship);
            game.Touch(airship);
            Assert.Equal(1, game.Get<System.Numerics.BigInteger>("diaPoint"));
            game.Seconds(1.1f);
            Assert.Null(game.Find(airship));
        }
    }

    [Fact]
    public void AccordionSwitchesToObservationModeAndCardboardVr()
    {
        using (var game = Game.Playing())
        {
            // Hiding the menu shows the show and Cardboard buttons. After 3.5 idle seconds the
            // observation camera turns by itself, and the stop and show buttons are hidden.
            game.Click(Accordion + "BtnMenuAccordionHide");
            Assert.True(game.Active(Accordion + "BtnMenuAccordionShow"));
            Assert.False(game.Active(Accordion + "BtnMenuAccordionHide"));
            Assert.True(game.Active(Accordion + "Btn_GoogleVRCardBoard"));

            ObservationCamera cam = game.Find("ObservationCamera").FindComponent<ObservationCamera>();
            game.Seconds(3.5f);
            Assert.True(cam.isAutoRotate);
            Assert.True(cam.transform.localEulerAngles.y > 0f);
            Assert.False(game.Active(Meters + "Btn_Stop"));
            Assert.False(game.Active(Accordion + "BtnMenuAccordionShow"));

            // A tap stops the rotation and brings the stop button back.
            game.Tap();
            Assert.False(cam.isAutoRotate);
            Assert.True(game.Active(Meters + "Btn_Stop"));

            // Cardboard hides PopupMenu and shows GoogleVR; Escape, read on the next frame,
            // returns to the menu with no popup open.
            game.Click(Accordion + "Btn_GoogleVRCardBoard");
            Assert.True(game.Active("GoogleVR"));
            Assert.False(game.Active("PopupMenu"));
            Input.PressKey(KeyCode.Escape);
            game.Frames(1);
            Assert.False(game.Active("GoogleVR"));
            Assert.True(game.Active("PopupMenu"));
            Assert.False(game.Active("PopupMenu/Popup_Switch"));

            // Showing the menu again hides the Cardboard button, and 4 idle seconds no longer
            // start the rotation.
            game.Click(Accordion + "BtnMenuAccordionShow");
            Assert.True(game.Active(Accordion + "BtnMenuAccordionHide"));
            Assert.False(game.Active(Accordion + "Btn_GoogleVRCardBoard"));
            game.Seconds(4);
            Assert.False(cam.isAutoRotate);
            Assert.True(game.Active(Meters + "Btn_Stop"));
        }
    }

    [Fact]
    public void HomeGoesToTitleAndEscapeAsksToQuit()
    {
        using (var game = Game.Playing())
        {
            try
            {
                game.Click(Meters + "Btn_Stop");
                // Escape with the settings popup open does not open the quit page.
                Input.PressKey(KeyCode.Escape);
                game.Frames(1);
                Assert.False(game.Active("PopupMenu/Popup_Switch/MenuType_7"));
                // Home returns to the title screen, and Start goes back to play.
                game.Click(Settings + "Btn_Home");
                game.Frames(1);
                Assert.True(game.Active("PopupMenu/1_Top"));
                Assert.False(game.Active("PopupMenu/2_Play"));

                game.Click("PopupMenu/1_Top/Btn_Start");
                game.Frames(1);
                Assert.True(game.Active("PopupMenu/2_Play"));

                // On the play screen Escape asks to quit, and its right button sets
                // Application.quitRequested.
                Input.PressKey(KeyCode.Escape);
                game.Frames(1);
                Assert.True(game.Active("PopupMenu/Popup_Switch/MenuType_7"));
                Assert.Equal(LocalizationManager.Get("POPUP_QUIT_CONFIRM_MSG"), game.Text(Page7 + "Label_Body"));
                game.Click(Page7 + "Btn_PopupMenuType_7_Right");
                Assert.True(Application.quitRequested);
            }
            finally
            {
                // quitRequested is static, so it is cleared here for the tests that follow.
                Application.quitRequested = false;
            }
        }
    }
}
