/*
 * Runs the main play scene: Start picks the title or play menu, loads saved progress, refreshes
 * the point labels and resumes the tutorial, and Update, only while the "2_Play" menu is selected,
 * routes taps and advances play state and the skill UI. Progress lives in BigInteger point totals,
 * per-slot item level arrays, three-slot skill timers and a tutorial page number written to
 * PlayerPrefs on every step. LevelUpObjEvent reads the level arrays after they change and turns
 * them into scene changes, animated when type is 0 and applied at once when type is 1, so callers
 * set the new level first. Coroutines send JSON POST requests for cloud saves and user tags, and
 * the save requests report their outcome in popups.
 */
using System;
using UnityEngine.Networking;
using UnityEngine;
using System.Collections;

public partial class GameManager : MonoBehaviour {
    // 各ワールド
    public GameObject secondIslandStageObj;
    public GameObject thirdIslandStageObj;
    public GameObject fourthIslandStageObj;
    public GameObject mainStageObj;
    public GameObject particleStageObj;

    // シーンのオブジェクト（シーンが設定する）
    public GameObject popupMenu;
    public GameObject cam3D;
    public GameObject camEvent3D;
    public GameObject camera3dObservationObj;
    public GameObject lSystemGenObj;
    /// <summary>
    /// Switched by changeCardBoard together with the cam3D camera component and popupMenu, which
    /// always take the opposite state.
    /// </summary>
    public GameObject googleVRObj;

    // 2_Play の UI（NguiMenuSwitch で取得）
    GameObject comboLabelObj;
    GameObject heartPointParentObj;
    GameObject MenusObj;
    GameObject skillsMenuObj;
    GameObject skillStatusObj;
    GameObject BtnMenuAccordion;
    GameObject tabsObj;
    GameObject StatusUIParentObj;
    GameObject BalloonParentObj;
    GameObject DebugMenusObj;
    UILabel comboLabel;
    UILabel heartPointLabel;
    UILabel diaPointLabel;
    GameObject[] ScrollViewTypeObjs = new GameObject[4];

    // ポイント
    System.Numerics.BigInteger heartPoint;
    System.Numerics.BigInteger diaPoint;
    /// <summary>
    /// These gains start at 1 rather than the BigInteger default of 0, so each tap, tick or pickup
    /// is worth a point until they are changed.
    /// </summary>
    System.Numerics.BigInteger plusTapPoint = 1;
    System.Numerics.BigInteger plusAutoPoint = 1;
    System.Numerics.BigInteger pickItemPlusPoint = 1;
    System.Numerics.BigInteger returnRewardHeartPoint;

    // アイテムレベル
    int[] tapItemLv = new int[1];
    int[] autoItemLv = new int[15];
    int[] pickupItemLv = new int[12];
    int[] collectionItemLv = new int[12];

    // バランス値
    public float tapItemLvCoefficient = 30f;
    public float costTapItemLvCoefficient = 3f;
    /// <summary>
    /// One entry per auto slot (15) and per pickup or collection slot (12), matching the level
    /// arrays; the auto and pickup tables grow linearly, e.g. autoItemLvCoefficient[4] is 3 × 5 =
    /// 15 and pickupItemLvCoefficient[4] is 6 × 5 = 30.
    /// </summary>
    public int[] autoItemLvCoefficient = { 3, 6, 9, 12, 15, 18, 21, 24, 27, 30, 33, 36, 39, 42, 45 };
    public int[] costAutoItemLvCoefficient = { 3, 6, 9, 12, 15, 18, 21, 24, 27, 30, 33, 36, 39, 42, 45 };
    public int[] pickupItemLvCoefficient = { 6, 12, 18, 24, 30, 36, 42, 48, 54, 60, 66, 72 };
    public int[] costPickupItemLvCoefficient = { 6, 12, 18, 24, 30, 36, 42, 48, 54, 60, 66, 72 };
    /// <summary>
    /// Collection slot 0 has coefficient 0 and each later slot adds 10, e.g. slot 3 has 30.
    /// </summary>
    public int[] costCollectionItemLvCoefficient = { 0, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100, 110 };
    public float autoPointSpan = 1f;
    /// <summary>
    /// Indexed by skill 0 to 2; skillCharge copies skillCoolDownTimeLimit[i] into
    /// skillCoolDownTime[i] for each idle, unlocked skill, e.g. 60 seconds for skill 1.
    /// </summary>
    public float[] skillCoolDownTimeLimit = { 30f, 60f, 90f };
    public float[] skillFeverTimeLimit = { 10f, 30f, 10f };
    public float skillChargeCoolDownTimeLimit = 300f;

    // 状態
    int[] skillStatus = new int[3];
    float[] skillCoolDownTime = new float[3];
    float[] skillFeverTime = new float[3];
    float skillChargeCoolDownTime;
    int skillChargeStatus;
    int animalCnt;
    /// <summary>
    /// Unix times from TimeUtil.GetUnixTime; Start sets now and starttime to the same instant.
    /// </summary>
    long now;
    long starttime;
    long playDurationTime;
    float leftTime;
    float heartGenIntervalTime;
    float autoPointTime;
    float time1secDuration;
    float skillAutoScreenTapTime;
    float cameraAutoRotateTime;
    float prevTime;
    float onClickingTime;
    int frameCount;
    int rewardObjGenCnt;
    int statusBalloonCnt;
    int debugTypeCnt;
    int renzokuLvUpCnt;
    int lastItemType;
    int lastItemNum;
    string selectedMenu;
    /// <summary>
    /// Item tab shown first; Start's tutorial resume relies on a fresh start showing tab 1.
    /// </summary>
    int selectTab = 1;
    int gameMode;
    int gameStatus;
    /// <summary>
    /// 0 means no popup is open; TutorialPopup sets 10 while a page is shown and 0 when hidden, and
    /// Update opens the quit prompt on Escape only at 0.
    /// </summary>
    int popupMode;
    bool missionAlertFlg;
    bool debugMenuShow;
    int tutorialSelectPageNum;
    int tutorialTapCount;
    /// <summary>
    /// Button name set by TutorialPopup for the current page, and reset to empty when the tutorial
    /// ends or a page names no button.
    /// </summary>
    string tutorialLimitBtnName = "";
    Material skyboxCopy;

    void Start()
    {
        // Captured before playStartEffectEvent, which measures the time since the saved play start
        // from this value.
        now = TimeUtil.GetUnixTime(DateTime.Now);
        starttime = now;
        // Reads 0 when the key has never been written, and 20 once TutorialEventCheck has finished
        // the tutorial.
        tutorialSelectPageNum = PlayerPrefs.GetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM, 0);

        InitDataGen();
        EcoMode();
        Sound.PlayBgm("bgm_main", true);

        // Either the title game status or a scene named "Title" shows the top menu; every other
        // case runs the play setup below.
        if (gameStatus == (int)Constant.GAME_MODE.TITLE_MODE || Application.loadedLevelName == "Title") {
            NguiMenuSwitch("1_Top");
        } else {
            NguiMenuSwitch("2_Play");
            // Runs after switching to the play menu and before the heart and diamond labels are
            // refreshed, so the refresh reflects whatever it sets.
            initDataLoad();
            UiHeartPointUpdate();
            UiDiaPointUpdate();
            playStartEffectEvent();

            // The count is read, raised by one and saved on every play start; only the start where
            // it becomes exactly 5 (saved 4, now 5) opens the review popup, and later starts never
            // do.
            int playCount = PlayerPrefs.GetInt(Constant.PREF_NAME_PLAY_COUNT, 0) + 1;
            PlayerPrefs.SetInt(Constant.PREF_NAME_PLAY_COUNT, playCount);
            PlayerPrefs.Save();
            // 5回目の起動でレビューのお願い
            if (playCount == 5) {
                ReviewPopup(true, 0);
            }
            // Pages 0 to 11 are resumed; a finished tutorial stores 20 and skips this block.
            // Example: a saved 7 is lowered to 6, so the tab-opening page is shown again before
            // page 7.
            if (tutorialSelectPageNum < 12) {
                // Pages 5, 7 and 9 need the tab that the page before opens; a start shows tab 1.
                if (tutorialSelectPageNum == 5 || tutorialSelectPageNum == 7 || tutorialSelectPageNum == 9) {
                    tutorialSelectPageNum--;
                }
                // Shows the page held in tutorialSelectPageNum; from page 3 on this also sets
                // Time.timeScale to 0.
                TutorialPopup(true, 0);
            }
        }
    }

    void Update()
    {
        // Title-screen frames skip tap handling, play updates and the Escape prompt entirely.
        if (selectedMenu != "2_Play") {
            return;
        }

        // ボタンを押した直後は画面タップとして数えない
        if (onClickingTime > 0) {
            // Uses unscaled time so the guard still runs out while the tutorial holds
            // Time.timeScale at 0.
            onClickingTime -= Time.unscaledDeltaTime;
        } else if (!obj3DTouchPoint()) {
            screenTouchPoint();
        }

        playingUpdate();
        UiSkillStatusUpdate();

        // Requires gameMode 0 and no open popup, so Escape does not stack the quit prompt over a
        // tutorial page (popupMode 10) or another popup.
        if (Input.GetKeyDown(KeyCode.Escape) && gameMode == 0 && popupMode == 0) {
            Popups(true, 8, 1, LocalizationManager.Get("POPUP_QUIT_CONFIRM_MSG"));
        }
    }

    IEnumerator UiItemUpdateCoroutine(GameObject grid, int itemType, int itemNum)
    {
        // Waits one frame before looking up child "Item_" + itemNum, so a child added to the grid
        // this frame can be found; a missing child makes Find return null and the .gameObject
        // access throw.
        yield return null;
        UiItemUpdate(grid.transform.Find("Item_" + itemNum).gameObject, itemType, itemNum);
    }

    IEnumerator AddUiItemUpdateCoroutine(GameObject grid, int itemType, int itemNum, int waitFrame = 2)
    {
        // Waits waitFrame frames (2 by default); 0 or less runs the update on the coroutine's
        // first step without yielding. Unlike UiItemUpdateCoroutine it passes 1 as the extra
        // UiItemUpdate argument.
        for (int i = 0; i < waitFrame; i++) {
            yield return null;
        }
        UiItemUpdate(grid.transform.Find("Item_" + itemNum).gameObject, itemType, itemNum, 1);
    }

    /**
     * チュートリアルを次へ進める（11以降で終了）
     */
    void TutorialEventCheck()
    {
        // Page 11 or beyond ends the tutorial: the page jumps to 20, which Start's resume check
        // (below 12) ignores, the button limit clears and the popup closes. Otherwise the next
        // page opens, e.g. 10 becomes 11 and shows the skill-button page. Either way the page is
        // saved at once, so a restart resumes at the same point.
        if (tutorialSelectPageNum >= 11) {
            tutorialSelectPageNum = 20;
            tutorialLimitBtnName = "";
            TutorialPopup(false, 0);
        } else {
            tutorialSelectPageNum++;
            TutorialPopup(true, 0);
        }
        PlayerPrefs.SetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM, tutorialSelectPageNum);
        PlayerPrefs.Save();
    }

    void TutorialPopup(bool active, int type)
    {
        // Looked up on every call; a renamed popup path makes Find return null and this line
        // throw.
        GameObject popupObj = popupMenu.transform.Find("0_Common/Popup_Tutorial").gameObject;
        popupObj.SetActive(active);
        if (active) {
            // Text comes from the key "TUTORIAL_MES_" plus the page number, e.g. page 4 reads
            // TUTORIAL_MES_4.
            popupObj.transform.Find("Label_Body").GetComponent<UILabel>().text = LocalizationManager.Get("TUTORIAL_MES_" + tutorialSelectPageNum);
            // Odd pages 3 to 9 name the level-up button, even pages 4 to 10 name one of the four
            // item tab buttons and page 11 the first skill button; pages 0 to 2 and anything above
            // 11 clear the name.
            switch (tutorialSelectPageNum) {
            case 3:
            case 5:
            case 7:
            case 9:
                tutorialLimitBtnName = "Btn_Growth_LvUp";
                break;
            case 4:
                tutorialLimitBtnName = "BtnItemTab_2";
                break;
            case 6:
                tutorialLimitBtnName = "BtnItemTab_4";
                break;
            case 8:
                tutorialLimitBtnName = "BtnItemTab_3";
                break;
            case 10:
                tutorialLimitBtnName = "BtnItemTab_1";
                break;
            case 11:
                tutorialLimitBtnName = "Btn_Skill_0";
                break;
            default:
                tutorialLimitBtnName = "";
                break;
            }
            popupMode = 10;
            // Pages 0 to 2 keep game time running; from page 3 game time stops while the page is
            // shown.
            if (tutorialSelectPageNum >= 3) {
                Time.timeScale = 0;
            }
        } else {
            // Hiding resets popupMode to 0, which lets Update's Escape prompt open again.
            popupMode = 0;
        }
    }

    void ReviewPopup(bool active, int type)
    {
        // Shows or hides the review popup under the common popup group.
        popupMenu.transform.Find("0_Common/popup_review").gameObject.SetActive(active);
    }

    /**
     * リワード動画（type 0: 放置報酬をもう一度, 1: スキルチャージ）
     */
    void videoRewardStart(int type)
    {
        // Does nothing when no ad is loaded, so no reward is granted. The callback pays only when
        // watched is true: type 0 adds the full returnRewardHeartPoint to heartPoint and refreshes
        // its label, type 1 recharges the skills, and other types pay nothing. The reload
        // coroutine starts after every show, watched or not.
        if (GameSceneSingleton.Instance.mediationIsLoaded()) {
            RewardedVideoAd.Show(watched => {
                if (watched) {
                    if (type == 0) {
                        heartPoint += returnRewardHeartPoint;
                        UiHeartPointUpdate();
                    } else if (type == 1) {
                        skillCharge();
                    }
                }
                StartCoroutine(NendLoad());
            });
        }
    }

    IEnumerator changeCardBoard(bool vrFlg = false)
    {
        // VR on enables the VR object and disables both the main 3D camera component and the popup
        // menu; VR off reverses all three. The single yield makes the coroutine finish on its
        // second step.
        googleVRObj.SetActive(vrFlg);
        cam3D.GetComponent<Camera>().enabled = !vrFlg;
        popupMenu.SetActive(!vrFlg);
        yield return null;
    }

    IEnumerator Share()
    {
        // Waits until the current frame has finished rendering before opening the system share
        // sheet with the localized message.
        yield return new WaitForEndOfFrame();
        ShareSheet.Share(LocalizationManager.Get("SHARE_MESSAGE"));
    }


    /**
     * USERタグ送信
     */
    IEnumerator UserTagPost(string url, string bodyJsonString)
    {
        // Sends the JSON body as UTF-8 and ignores the response entirely; the request is disposed
        // once it completes, whatever the status.
        var request = new UnityWebRequest(url, "POST");
        byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(bodyJsonString);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");
        yield return request.Send();
        request.Dispose();
    }

    /**
     * クラウドセーブデータ送受信
     */
    IEnumerator SaveDataPost(string url, string bodyJsonString, int type = 0)
    {
        // Same request setup as UserTagPost. Only status 200 counts as success; with type 0 either
        // outcome shows a popup, while any other type completes silently.
        var request = new UnityWebRequest(url, "POST");

        byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(bodyJsonString);
        request.uploadHandler = new UploadHandlerRaw(bodyRaw);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        // The coroutine resumes only after the request has finished.
        yield return request.Send();

        if (type == 0) {
            if (request.responseCode == 200) {
                Popups(true, 5, 1, LocalizationManager.Get("POPUP_CLOUD_SAVE_COMP_MSG"));
            } else {
                Popups(true, 5, 1, LocalizationManager.Get("POPUP_CLOUD_REQUEST_NG"));
            }
        }
        request.Dispose();
    }

    /**
     * データ取得で回るコルーチン
     */
    IEnumerator SaveDataDownload(string url)
    {
        // Posts with no upload body and only a download buffer; on status 200 the response text is
        // handed to SaveData.Instance.ServerSaveLoad, otherwise the request-failed popup shows.
        var request = new UnityWebRequest(url, "POST");

        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json");

        yield return request.Send();
        if (request.responseCode == 200) {
            string txt = request.downloadHandler.text;
            SaveData.Instance.ServerSaveLoad(txt);
        } else {
            Popups(true, 5, 1, LocalizationManager.Get("POPUP_CLOUD_REQUEST_NG"));
        }
        // Disposed only after the response text has been read, since disposing releases the
        // download handler.
        request.Dispose();
    }

    /**
     * 広告リロード（FullScreen）
     */
    IEnumerator NendLoad()
    { 
        yield return new WaitForEndOfFrame();
    }


    /**
     * 植物抽選システム
     */
    void rewardEvent()
    {
        // Loads the airship prefab on every call; Resources.Load returns null for a missing path,
        // and the Instantiate below then throws.
        GameObject resourceFile = (GameObject)Resources.Load("Prefabs/Bonsai/TouchObj/Item_Obj_LowPolyAirship");
        GameObject genObj = Instantiate(resourceFile, resourceFile.transform.position, resourceFile.transform.rotation);
        // No parent is set, so these local values are the prefab's own and the copy sits at the
        // prefab's pose in the scene root.
        genObj.transform.localPosition = resourceFile.transform.localPosition;
        genObj.transform.localScale = resourceFile.transform.localScale;

        // Each copy removes itself 190 seconds later; rewardObjGenCnt counts every spawn and is
        // not lowered when a copy is destroyed.
        Destroy(genObj, 190.0f);
        rewardObjGenCnt++;
    }

    /**
     * スキルチャージ
     */
    void skillCharge()
    {
        // Only skills with status 0 are reset. Skill 2 below Constant.SKILL_LEAF_GROWTH_RELEASE_LV
        // and skill 1 below Constant.SKILL_DOUBLE_RELEASE_LV get a cooldown time of 0; every other
        // idle skill gets its full limit, e.g. skill 0 gets 30. Fever time is cleared for all idle
        // skills, and the charge cooldown and charge status reset afterwards, before the skill
        // menu is redrawn.
        for (int i = 0; i < (int)Constant.SKILL_TYPE.max; i++) {
            if (skillStatus[i] == 0) {
                if (tapItemLv[0] < Constant.SKILL_LEAF_GROWTH_RELEASE_LV && i == 2) {
                    skillCoolDownTime[i] = 0.0f;
                } else if (tapItemLv[0] < Constant.SKILL_DOUBLE_RELEASE_LV && i == 1) {
                    skillCoolDownTime[i] = 0.0f;
                }
                else {
                    skillCoolDownTime[i] = skillCoolDownTimeLimit[i];
                }
                skillFeverTime[i] = 0.0f;
            }
        }
        skillChargeCoolDownTime = 0.0f;
        skillChargeStatus = 0;
        UiSkillMenuUpdate();
    }


    /**
     * 開始経過時間演出の追加
     */
    void playStartEffectEvent()
    {
        // Integer division truncates: with a unit of 100 and a gap of 250 since the saved start,
        // both labels show 2 followed by the localized age suffix.
        long nowDephTime = (now - getSaveTimeStamp(Constant.PREF_NAME_PLAY_START_TIME)) / Constant.TIME_TO_GROWTH_POINT_UNIT;

        GameObject playOpeningObj = popupMenu.gameObject.transform.Find("2_Play/Day_Opening").gameObject;
        // The opening board is activated on each play start and both labels get the same text.
        playOpeningObj.SetActive(true);
        playOpeningObj.gameObject.transform.Find("DayBoard/LabelObjs/Label_StartNum").GetComponent<UILabel>().text = nowDephTime.ToString() + LocalizationManager.Get("UI_AGE_NAME");
        playOpeningObj.gameObject.transform.Find("DayBoard/LabelObjs/Label_StartNum2").GetComponent<UILabel>().text = nowDephTime.ToString() + LocalizationManager.Get("UI_AGE_NAME");
    }

    /**
     * アイテムレベル変更時に発動（強制アイテム復元時用・レベルを渡して回す）
     */
    void LevelUpObjEvent(int itemType, int itemNum, bool addModeFlg = false, int type = 0)
    {
        // クリック（タップ）
        if (itemType == 1)
        {
            // カメラズーム処理
            float cameraZoomSize = camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut;
            // Reads the level arrays, so they must already hold the new level. With addModeFlg
            // false only exact thresholds react (level 1 for spawns, 10 for the lid), so one
            // level-up spawns once; true also accepts any higher level, for rebuilding a saved
            // scene. Type 0 animates with sounds and effects, type 1 sets final sizes directly.
            // The zoom chain below is checked top to bottom and the first true case wins.
            if (tapItemLv[itemNum] >= 0 && tapItemLv[itemNum] < 10)
            {
                cameraZoomSize = -80.0f;
            }
            else if (tapItemLv[itemNum] >= 10 && autoItemLv[11] > 0)
            {
                cameraZoomSize = -80.0f;
            } else if (tapItemLv[itemNum] >= 10 && collectionItemLv[7] > 0) {
                cameraZoomSize = -70.0f;
            } else if (tapItemLv[itemNum] >= 10 && collectionItemLv[5] > 0) {
                cameraZoomSize = -54.0f;
            } else if (tapItemLv[itemNum] >= 10 && autoItemLv[5] > 0) {
                cameraZoomSize = -42.0f;
            } else if (tapItemLv[itemNum] == 10)
            {
                // Reached only at level exactly 10 with auto slots 11 and 5 and collection slots 7
                // and 5 all at 0 or below, and it is the only branch that calls ZoomAnimEvent;
                // e.g. level 10 with autoItemLv[5] = 1 takes the -42 branch and does not zoom.
                cameraZoomSize = -36.0f;
                ZoomAnimEvent(cameraZoomSize, 1);
            } else
            {
                // Reached for levels above 10 with none of those slots set, and for negative
                // levels.
                cameraZoomSize = -28.0f;
            }

            // The lid opens on a normal level-up to exactly 10, or on a restore call at 10 or
            // above. It is destroyed 5 seconds after its trigger so the opening animation can
            // play, and later calls find nothing and skip.
            if (tapItemLv[itemNum] == 10 || (addModeFlg && (tapItemLv[itemNum] >= 10)))
            {
            // 天空の蓋アニメを削除
                if (mainStageObj.transform.Find("Sky_Island_Lid")) {
                    GameObject obj = mainStageObj.transform.Find("Sky_Island_Lid").gameObject;
                    if (obj && obj.GetComponent<Animator>()) {
                        obj.GetComponent<Animator>().SetTrigger("openSeedFlg");
                        Destroy(obj, 5.0f);
                    }
                }
            }
            // チュートリアル用処理
            if (tutorialSelectPageNum == 3 && tapItemLv[itemNum] >= 10) {
                TutorialEventCheck();
            }
            // The ring effect is not gated by type, so restores (type 1) play it as well; each
            // copy is destroyed after one second.
            GameObject resourceEffect = (GameObject)Resources.Load("Prefabs/Effects/Vendor/RingImpactGreen_GOOD_TapItemLvUp");
            GameObject effObj = Instantiate(resourceEffect, resourceEffect.transform.position, Quaternion.Euler(0.0f, 0.0f, 0.0f));
            Destroy(effObj, 1.0f);
        }
        // オート
        else if (itemType == 2)
        {
            // チュートリアル用処理
            if (tutorialSelectPageNum == 5 && autoItemLv[0] >= 10) {
                TutorialEventCheck();
            }
            // 雨・水を降らせる
            if (itemNum == 4)
            {
                // On a normal level-up this spawns only at level 1; restores spawn for any level
                // above 0. Each qualifying call creates a new copy with no check for one already
                // present. Without mainStageObj the copy stays at the scene root and no sound
                // plays; the waterfall sound plays for both types, the pop only for type 0.
                if (autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0))
                {
                    GameObject resourceFile = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_WaterFall");
                    GameObject genObj = Instantiate(resourceFile, resourceFile.transform.position, resourceFile.transform.rotation);
                    if (mainStageObj) {
                        genObj.transform.parent = mainStageObj.gameObject.transform;
                        genObj.transform.localPosition = resourceFile.transform.localPosition;
                        genObj.transform.localScale = resourceFile.transform.localScale;
                        if (type == 0) {
                            Sound.PlaySe("se_pon_1", -1, 0.7f);
                        }
                        Sound.PlaySe("se_waterfall_1", -1, 0.7f);
                    }
                }
            } else if (itemNum == 5) {
                // Same spawn rule as slot 4; the pop sound and a zoom to -40 run only on animated
                // calls.
                if (autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0)) {
                    GameObject resourceFile = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_skyMinIsland");
                    GameObject genObj = Instantiate(resourceFile, resourceFile.transform.position, resourceFile.transform.rotation);
                    if (mainStageObj) {
                        genObj.transform.parent = mainStageObj.gameObject.transform;
                        genObj.transform.localPosition = resourceFile.transform.localPosition;
                        genObj.transform.localScale = resourceFile.transform.localScale;
                        if (type == 0) {
                            Sound.PlaySe("se_pon_1", -1, 0.7f);
                            ZoomAnimEvent(-40.0f, 0);
                        }
                    }
                }
            } else if (itemNum == 10) {
                if (autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0)) {
                    // Activated here, before the growth loop below, so the slot-10 objects on this
                    // island are active when their branch checks the island in the same call.
                    fourthIslandStageObj.SetActive(true);
                    if (type == 0) {
                        Sound.PlaySe("se_water_zankyou", -1, 0.7f);
                    }
                }
            } else if (itemNum == 12) {
                if (autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0)) {
                    GameObject resourceFile = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_Moon");
                    // The moon and, below, Saturn are left unparented at the prefab's world pose.
                    Instantiate(resourceFile, resourceFile.transform.position, resourceFile.transform.rotation);
                }
            } else if (itemNum == 13) {
                if (autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0)) {
                    GameObject resourceFile = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_Saturn");
                    Instantiate(resourceFile, resourceFile.transform.position, resourceFile.transform.rotation);
                }
            } else if (itemNum == 14) {
                if (autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0)) {
                    GameObject resourceFile = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_GoldMounten");
                    GameObject genObj = Instantiate(resourceFile, resourceFile.transform.position, resourceFile.transform.rotation);
                    if (mainStageObj) {
                        genObj.transform.parent = mainStageObj.gameObject.transform;
                        genObj.transform.localPosition = resourceFile.transform.localPosition;
                        genObj.transform.localScale = resourceFile.transform.localScale;
                    }
                }
            }

            // 切り株（オートオブジェクト）の拡大
            // FindGameObjectsWithTag returns only active objects. Growth objects on an island that
            // is still hidden are not updated by this call.
            GameObject[] ObjList = GameObject.FindGameObjectsWithTag("GrowthAutoObj");
            foreach (GameObject targetObj in ObjList)
            {
                // Only objects carrying TouchObjParam with objectType 400 and objectId equal to
                // itemNum change, so a level-up touches only that slot's objects. Each branch maps
                // the level to a target, base + level × step, held at a fixed value past a level
                // limit; type 0 tweens to it with a growth effect and type 1 writes it directly.
                if (targetObj.GetComponent<TouchObjParam>())
                {
                    if (targetObj.GetComponent<TouchObjParam>().objectType == 400 &&
                        (itemNum == targetObj.GetComponent<TouchObjParam>().objectId))
                    {
                        int objectId = itemNum;
                        if (objectId == targetObj.GetComponent<TouchObjParam>().objectId)
                        {
                            if (targetObj.GetComponent<TouchObjParam>().objectId == 0)
                            {
                                // Uniform scale 0.5 + level × 0.01 up to level 40 (0.9), then held
                                // at 0.9; level 0 still applies 0.5.
                                float growthSizeXZ = 0.5f;
                                if (autoItemLv[objectId] <= 40) {
                                    growthSizeXZ = 0.5f + (autoItemLv[objectId] * 0.01f);
                                }
                                else {
                                    growthSizeXZ = 0.9f;
                                }
                                if (type == 0) {
                                    iTween.ScaleTo(targetObj, iTween.Hash("x", growthSizeXZ, "y", growthSizeXZ, "z", growthSizeXZ,
                                       "easeType", "easeOutQuad", "time", 1.0f));
                                    GenerateEffect(targetObj.transform, 2);
                                } else if (type == 1) {
                                    targetObj.transform.localScale = new Vector3(growthSizeXZ, growthSizeXZ, growthSizeXZ);
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 1)
                            {
                                // Only the y scale follows 0.5 + level × 0.025 up to level 19
                                // (0.975); from 20 it jumps to 1.0.
                                float growthSizeXZ = 0.5f;
                                if (autoItemLv[objectId] <= 19) {
                                    growthSizeXZ = 0.5f + (autoItemLv[objectId] * 0.025f);
                                }
                                else {
                                    growthSizeXZ = 1.0f;
                                }
                                if (type == 0) {
                                    iTween.ScaleTo(targetObj, iTween.Hash("y", growthSizeXZ,
                                       "easeType", "easeOutQuad", "time", 1.0f));
                                    GenerateEffect(targetObj.transform, 2);
                                } else if (type == 1) {
                                    targetObj.transform.localScale = new Vector3(targetObj.transform.localScale.x, growthSizeXZ, targetObj.transform.localScale.z);
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 2)
                            {
                                // Moves local y instead of scaling: -11.37 + level × 0.1, so level
                                // 19 gives -9.47, the same as the value for 20 and above.
                                float growthSizeXZ = -11.37f;
                                if (autoItemLv[objectId] <= 19) {
                                    growthSizeXZ = -11.37f + (autoItemLv[objectId] * 0.1f);
                                }
                                else {
                                    growthSizeXZ = -9.47f;
                                }
                                if (type == 0) {
                                    iTween.MoveTo(targetObj, iTween.Hash("y", growthSizeXZ, "isLocal", true,
                                       "easeType", "easeOutQuad", "time", 0.5f));
                                    GenerateEffect(targetObj.transform, 2);
                                } else if (type == 1) {
                                    targetObj.transform.localPosition = new Vector3(targetObj.transform.localPosition.x, growthSizeXZ, targetObj.transform.localPosition.z);
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 3)
                            {
                                // Local y -8.08 + level × 0.05, reaching -6.08 at level 40, equal
                                // to the held value.
                                float growthSizeXZ = -8.08f;
                                if (autoItemLv[objectId] <= 40) {
                                    growthSizeXZ = -8.08f + (autoItemLv[objectId] * 0.05f);
                                }
                                else {
                                    growthSizeXZ = -6.08f;
                                }
                                if (type == 0) {
                                    iTween.MoveTo(targetObj, iTween.Hash("y", growthSizeXZ, "isLocal", true,
                                       "easeType", "easeOutQuad", "time", 0.5f));
                                    GenerateEffect(targetObj.transform, 2);
                                } else if (type == 1) {
                                    targetObj.transform.localPosition = new Vector3(targetObj.transform.localPosition.x, growthSizeXZ, targetObj.transform.localPosition.z);
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 4)
                            {
                                // From slot 4 on, level 0 is skipped and the prefab's values stay;
                                // here only the x scale grows, 0.1 + level × 0.02, e.g. 0.5 at
                                // level 20 and 0.9 from 40 on.
                                if (autoItemLv[objectId] > 0)
                                {
                                    Vector3 lwSc = targetObj.gameObject.transform.lossyScale;
                                    float growthSizeXZ = 0.1f;
                                    if (autoItemLv[objectId] <= 40) {
                                        growthSizeXZ = 0.1f + (autoItemLv[objectId] * 0.02f);
                                    }
                                    else {
                                        growthSizeXZ = 0.9f;
                                    }
                                    if (type == 0) {
                                        iTween.ScaleTo(targetObj, iTween.Hash("x", growthSizeXZ,
                                           "easeType", "easeOutQuad", "time", 1.0f));
                                        GenerateEffect(targetObj.transform, 2);
                                    } else if (type == 1) {
                                        targetObj.transform.localScale = new Vector3(growthSizeXZ, targetObj.transform.localScale.y, targetObj.transform.localScale.z);
                                    }
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 5)
                            {
                                if (autoItemLv[objectId] > 0)
                                {
                                    // Uniform scale 0.1 + level × 0.056, giving 2.9 at level 50;
                                    // the held value 2.8999999 is that same amount.
                                    float growthSizeXZ = 0.1f;
                                    if (autoItemLv[objectId] <= 50) {
                                        growthSizeXZ = 0.1f + (autoItemLv[objectId] * 0.056f);
                                    }
                                    else {
                                        growthSizeXZ = 2.8999999f;
                                    }
                                    if (type == 0) {
                                        iTween.ScaleTo(targetObj, iTween.Hash("x", growthSizeXZ, "y", growthSizeXZ, "z", growthSizeXZ,
                                       "easeType", "easeOutQuad", "time", 1.0f));
                                        GenerateEffect(targetObj.transform, 2);
                                    } else if (type == 1) {
                                        targetObj.transform.localScale = new Vector3(growthSizeXZ, growthSizeXZ, growthSizeXZ);
                                    }
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 6)
                            {
                                if (autoItemLv[objectId] > 0)
                                {
                                    // Only the y scale: 0.1 + level × 0.009, reaching 1.0 at level
                                    // 100 and held there.
                                    float growthSizeXZ = 1.0f;
                                    if (autoItemLv[objectId] <= 100) {
                                        growthSizeXZ = 0.1f + (autoItemLv[objectId] * 0.009f);
                                    }
                                    else {
                                        growthSizeXZ = 1.0f;
                                    }
                                    if (type == 0) {
                                        iTween.ScaleTo(targetObj, iTween.Hash("y", growthSizeXZ,
                                           "easeType", "easeOutQuad", "time", 1.0f));
                                        GenerateEffect(targetObj.transform, 2);
                                    } else if (type == 1) {
                                        targetObj.transform.localScale = new Vector3(targetObj.transform.localScale.x, growthSizeXZ, targetObj.transform.localScale.z);
                                    }
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 7)
                            {
                                if (autoItemLv[objectId] > 0)
                                {
                                    // Same y-scale formula as slot 6.
                                    float growthSizeXZ = 1.0f;
                                    if (autoItemLv[objectId] <= 100) {
                                        growthSizeXZ = 0.1f + (autoItemLv[objectId] * 0.009f);
                                    }
                                    else {
                                        growthSizeXZ = 1.0f;
                                    }
                                    if (type == 0) {
                                        iTween.ScaleTo(targetObj, iTween.Hash("y", growthSizeXZ,
                                           "easeType", "easeOutQuad", "time", 1.0f));
                                        GenerateEffect(targetObj.transform, 2);
                                    } else if (type == 1) {
                                        targetObj.transform.localScale = new Vector3(targetObj.transform.localScale.x, growthSizeXZ, targetObj.transform.localScale.z);
                                    }
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 8)
                            {
                                // Only the object with this exact name is moved. Other id-8
                                // objects keep their position.
                                if (autoItemLv[objectId] > 0 && targetObj.name == "Item_Obj_Auto_Base_Yama")
                                {
                                    // Local y 1.487427 + level × 0.0278, e.g. 4.267427 at level
                                    // 100 and 7.047427 at 200, equal to the held value.
                                    float growthSizeXZ = 1.487427f;
                                    if (autoItemLv[objectId] <= 200) {
                                        growthSizeXZ = 1.487427f + (autoItemLv[objectId] * 0.0278f);
                                    }
                                    else {
                                        growthSizeXZ = 7.047427f;
                                    }
                                    if (type == 0) {
                                        iTween.MoveTo(targetObj, iTween.Hash("y", growthSizeXZ, "isLocal", true,
                                       "easeType", "easeOutQuad", "time", 0.5f));
                                        GenerateEffect(targetObj.transform, 2);
                                    } else if (type == 1) {
                                        targetObj.transform.localPosition = new Vector3(targetObj.transform.localPosition.x, growthSizeXZ, targetObj.transform.localPosition.z);
                                    }
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 9)
                            {
                                if (autoItemLv[objectId] > 0)
                                {
                                    // Only the z scale: 0.1 + level × 0.018, 1.0 at level 50 and
                                    // held.
                                    float growthSizeXZ = 0.1f;
                                    if (autoItemLv[objectId] <= 50) {
                                        growthSizeXZ = 0.1f + (autoItemLv[objectId] * 0.018f);
                                    }
                                    else {
                                        growthSizeXZ = 1.0f;
                                    }
                                    if (type == 0) {
                                         iTween.ScaleTo(targetObj, iTween.Hash("z", growthSizeXZ,
                                            "easeType", "easeOutQuad", "time", 1.0f));
                                        GenerateEffect(targetObj.transform, 2);
                                    } else if (type == 1) {
                                        targetObj.transform.localScale = new Vector3(targetObj.transform.localScale.x, targetObj.transform.localScale.y, growthSizeXZ);
                                    }
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 10)
                            {
                                // Skipped while the fourth island is inactive; the activation for
                                // slot 10 earlier in this call comes first. Local y -60.16 + level
                                // × 0.3588, e.g. -24.28 at level 100, the held value.
                                if (autoItemLv[objectId] > 0 && fourthIslandStageObj.active == true)
                                {
                                    float growthSizeXZ = -60.16f;
                                    if (autoItemLv[objectId] <= 100)
                                    {
                                        growthSizeXZ = (-60.16f + autoItemLv[objectId] * 0.3588f);
                                    }
                                    else
                                    {
                                        growthSizeXZ = (-24.279999f);
                                    }
                                    if (type == 0) {
                                        iTween.MoveTo(targetObj, iTween.Hash("y", growthSizeXZ, "isLocal", true,
                                       "easeType", "easeOutQuad", "time", 0.5f));
                                        GenerateEffect(targetObj.transform, 2);
                                    } else if (type == 1) {
                                        targetObj.transform.localPosition = new Vector3(targetObj.transform.localPosition.x, growthSizeXZ, targetObj.transform.localPosition.z);
                                    }
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 11)
                            {
                                if (autoItemLv[objectId] > 0 && fourthIslandStageObj.active == true)
                                {
                                    // Needs the fourth island active; uniform scale 0.5 + level ×
                                    // 0.015, 2.0 at level 100 and held.
                                    float growthSizeXZ = 0.5f;
                                    if (autoItemLv[objectId] <= 100)
                                    {
                                        growthSizeXZ = (0.5f + autoItemLv[objectId] * 0.015f);
                                    }
                                    else
                                    {
                                        growthSizeXZ = (2.0f);
                                    }
                                    if (type == 0) {
                                        iTween.ScaleTo(targetObj, iTween.Hash("x", growthSizeXZ, "y", growthSizeXZ, "z", growthSizeXZ,
                                       "easeType", "easeOutQuad", "time", 1.0f));
                                        GenerateEffect(targetObj.transform, 2);
                                    } else if (type == 1) {
                                        targetObj.transform.localScale = new Vector3(growthSizeXZ, growthSizeXZ, growthSizeXZ);
                                    }
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 12)
                            {
                                if (autoItemLv[objectId] > 0)
                                {
                                    // Uniform scale 1.3 + level × 0.0235, 6.0 at level 200 and
                                    // held.
                                    float growthSizeXZ = 1.3f;
                                    if (autoItemLv[objectId] <= 200)
                                    {
                                        growthSizeXZ = (1.3f + autoItemLv[objectId] * 0.0235f);
                                    }
                                    else
                                    {
                                        growthSizeXZ = (6.0f);
                                    }
                                    if (type == 0) {
                                        iTween.ScaleTo(targetObj, iTween.Hash("x", growthSizeXZ, "y", growthSizeXZ, "z", growthSizeXZ,
                                       "easeType", "easeOutQuad", "time", 1.0f));
                                        GenerateEffect(targetObj.transform, 2);
                                    } else if (type == 1) {
                                        targetObj.transform.localScale = new Vector3(growthSizeXZ, growthSizeXZ, growthSizeXZ);
                                    }
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 13)
                            {
                                if (autoItemLv[objectId] > 0)
                                {
                                    // Uniform scale 2.0 + level × 0.016, 10.0 at level 500 and
                                    // held.
                                    float growthSizeXZ = 2.0f;
                                    if (autoItemLv[objectId] <= 500)
                                    {
                                        growthSizeXZ = (2.0f + autoItemLv[objectId] * 0.016f);
                                    }
                                    else
                                    {
                                        growthSizeXZ = (10.0f);
                                    }
                                    if (type == 0) {
                                        iTween.ScaleTo(targetObj, iTween.Hash("x", growthSizeXZ, "y", growthSizeXZ, "z", growthSizeXZ,
                                           "easeType", "easeOutQuad", "time", 1.0f));
                                        GenerateEffect(targetObj.transform, 2);
                                    } else if (type == 1) {
                                        targetObj.transform.localScale = new Vector3(growthSizeXZ, growthSizeXZ, growthSizeXZ);
                                    }
                                }
                            }
                            else if (targetObj.GetComponent<TouchObjParam>().objectId == 14)
                            {
                                if (autoItemLv[objectId] > 0)
                                {
                                    // Only the y scale, steep and short: 0.85 + level × 0.43, e.g.
                                    // 1.71 at level 2 and 3.0 from level 5 on.
                                    float growthSizeXZ = 0.85f;
                                    if (autoItemLv[objectId] <= 5)
                                    {
                                        growthSizeXZ = (0.85f + autoItemLv[objectId] * 0.43f);
                                    }
                                    else
                                    {
                                        growthSizeXZ = (3.0f);
                                    }
                                    if (type == 0) {
                                        iTween.ScaleTo(targetObj, iTween.Hash("y", growthSizeXZ,
                                           "easeType", "easeOutQuad", "time", 1.0f));
                                        GenerateEffect(targetObj.transform, 2);
                                    } else if (type == 1) {
                                        targetObj.transform.localScale = new Vector3(targetObj.transform.localScale.x, growthSizeXZ, targetObj.transform.localScale.z);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // ピックアップ
        else if (itemType == 3)
        {
            // チュートリアル用処理
            if (tutorialSelectPageNum == 9 && pickupItemLv[0] >= 1) {
                // Page 9 advances once pickup slot 0 is at 1 or more, on any pickup call.
                TutorialEventCheck();
            }
            // Spawns on a normal level-up only at level 1 and on restores for any level above 0.
            // Constant.GENERATE_ANIMAL_OBJS[itemNum] names the prefab, which must carry
            // TouchObjParam or the placement checks below throw.
            if (pickupItemLv[itemNum] == 1 || (addModeFlg && pickupItemLv[itemNum] > 0))
            {
                GameObject resourceFileObj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateObj/" + Constant.GENERATE_ANIMAL_OBJS[itemNum]);
                GameObject genObj = Instantiate(resourceFileObj, resourceFileObj.transform.position, resourceFileObj.transform.rotation);
                // Placement follows the prefab's own objectId, not itemNum: 7 and 9 go to the
                // second island, 10 to the third, 11 to the fourth, 8 stays unparented at its
                // world pose, and all others go under the main stage. A missing island root leaves
                // the copy at the scene root.
                if (resourceFileObj.GetComponent<TouchObjParam>().objectId == 7 ||
                    resourceFileObj.GetComponent<TouchObjParam>().objectId == 9) {
                    if (secondIslandStageObj) {
                        genObj.transform.parent = secondIslandStageObj.gameObject.transform;
                        genObj.transform.localPosition = resourceFileObj.transform.localPosition;
                        genObj.transform.localScale = resourceFileObj.transform.localScale;
                        genObj.transform.localRotation = resourceFileObj.transform.localRotation;
                    }
                } else if (resourceFileObj.GetComponent<TouchObjParam>().objectId == 8) {
                    //何もしない
                } else if (resourceFileObj.GetComponent<TouchObjParam>().objectId == 10) {
                    if (thirdIslandStageObj) {
                        genObj.transform.parent = thirdIslandStageObj.gameObject.transform;
                        genObj.transform.localPosition = resourceFileObj.transform.localPosition;
                        genObj.transform.localScale = resourceFileObj.transform.localScale;
                        genObj.transform.localRotation = resourceFileObj.transform.localRotation;
                    }
                } else if (resourceFileObj.GetComponent<TouchObjParam>().objectId == 11) {
                    if (fourthIslandStageObj) {
                        genObj.transform.parent = fourthIslandStageObj.gameObject.transform;
                        genObj.transform.localPosition = resourceFileObj.transform.localPosition;
                        genObj.transform.localScale = resourceFileObj.transform.localScale;
                        genObj.transform.localRotation = resourceFileObj.transform.localRotation;
                    }
                } else if (mainStageObj) {
                    genObj.transform.parent = mainStageObj.gameObject.transform;
                    genObj.transform.localPosition = resourceFileObj.transform.localPosition;
                    genObj.transform.localScale = resourceFileObj.transform.localScale;
                    genObj.transform.localRotation = resourceFileObj.transform.localRotation;
                }
                // Sound and spawn effect only on animated calls; restores add the animal silently.
                if (type == 0) {
                    Sound.PlaySe("se_animal_item_gen", -1, 0.7f);
                    GenerateEffect(genObj.transform, 1);
                }

            }
            
            // 土台の拡大
            if (type == 0) {
                // Animated calls only: each base object found with tag "GenerateBaseObj",
                // objectType 200 and objectId equal to itemNum gets a growth effect; inactive
                // objects are not found.
                GameObject[] ObjList = GameObject.FindGameObjectsWithTag("GenerateBaseObj");
                foreach (GameObject targetObj in ObjList) {
                    if (targetObj.GetComponent<TouchObjParam>()) {
                        if (targetObj.GetComponent<TouchObjParam>().objectType == 200 &&
                            (itemNum == targetObj.GetComponent<TouchObjParam>().objectId)) {
                            GenerateEffect(targetObj.transform, 2);
                        }
                    }
                }
            }
        }
        // 収集
        else if (itemType == 4)
        {
            // チュートリアル用処理
            if (tutorialSelectPageNum == 7 && collectionItemLv[0] >= 1) {
                // Page 7 advances once collection slot 0 is at 1 or more, on any collection call.
                TutorialEventCheck();
            }
            // Same threshold rule as the other spawns. Entries containing "mod_resource_" unlock
            // an island instead of spawning a prefab; such names other than _1, _2 and _3 do
            // nothing.
            if (collectionItemLv[itemNum] == 1 || (addModeFlg && collectionItemLv[itemNum] > 0))
            {
                if (Constant.GENERATE_DECO_OBJS[itemNum].IndexOf("mod_resource_") != -1)
                {
                    if (Constant.GENERATE_DECO_OBJS[itemNum] == "mod_resource_1")
                    {
                        // Each unlock zooms further out on animated calls: -50 for the second
                        // island, -70 for the third, -80 for the fourth.
                        secondIslandStageObj.SetActive(true);
                        if (type == 0) {
                            ZoomAnimEvent(-50.0f, 0);
                        }
                    } else if (Constant.GENERATE_DECO_OBJS[itemNum] == "mod_resource_2")
                    {
                        thirdIslandStageObj.SetActive(true);
                        if (type == 0) {
                            ZoomAnimEvent(-70.0f, 0);
                        }
                    } else if (Constant.GENERATE_DECO_OBJS[itemNum] == "mod_resource_3")
                    {
                        fourthIslandStageObj.SetActive(true);
                        if (type == 0) {
                            ZoomAnimEvent(-80.0f, 0);
                        }
                    }

                }
                else
                {
                    string part = string.Empty;
                    // The island comes from the third underscore-separated part of an
                    // "Item_Obj_Res" name, e.g. "Item_Obj_Res2_X" gives "Res2" and the third
                    // island. Other names keep part empty and go to the main stage; a matching
                    // name with fewer than three parts makes the index throw.
                    if (Constant.GENERATE_DECO_OBJS[itemNum].IndexOf("Item_Obj_Res") != -1)
                    {
                        part = Constant.GENERATE_DECO_OBJS[itemNum].Split('_')[2];
                    }
                    if (part == "Res1") {
                        if (secondIslandStageObj) {
                            GameObject resourceFileObj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateDecoObj/" + Constant.GENERATE_DECO_OBJS[itemNum]);
                            GameObject genObj = Instantiate(resourceFileObj, resourceFileObj.transform.position, resourceFileObj.transform.rotation);
                            genObj.transform.parent = secondIslandStageObj.gameObject.transform;
                            genObj.transform.localPosition = resourceFileObj.transform.localPosition;
                            genObj.transform.localScale = resourceFileObj.transform.localScale;
                            genObj.transform.localRotation = resourceFileObj.transform.localRotation;
                            // Animated calls start the copy at zero scale and grow it to the
                            // prefab scale over 0.5 seconds with a spawn effect; restores leave it
                            // at full size.
                            if (type == 0) {
                                Vector3 scl = genObj.transform.localScale;
                                genObj.transform.localScale = Vector3.zero;
                                iTween.ScaleTo(genObj, iTween.Hash("x", scl.x, "y", scl.y, "z", scl.z,
                                    "easeType", "easeOutCubic", "time", 0.5f));
                                GenerateEffect(genObj.transform, 0);
                            }
                        }
                    }
                    else if (part == "Res2")
                    {
                        if (thirdIslandStageObj) {
                            GameObject resourceFileObj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateDecoObj/" + Constant.GENERATE_DECO_OBJS[itemNum]);
                            GameObject genObj = Instantiate(resourceFileObj, resourceFileObj.transform.position, resourceFileObj.transform.rotation);
                            genObj.transform.parent = thirdIslandStageObj.gameObject.transform;
                            genObj.transform.localPosition = resourceFileObj.transform.localPosition;
                            genObj.transform.localScale = resourceFileObj.transform.localScale;
                            genObj.transform.localRotation = resourceFileObj.transform.localRotation;
                            if (type == 0) {
                                Vector3 scl = genObj.transform.localScale;
                                genObj.transform.localScale = Vector3.zero;
                                iTween.ScaleTo(genObj, iTween.Hash("x", scl.x, "y", scl.y, "z", scl.z,
                                    "easeType", "easeOutCubic", "time", 0.5f));
                                GenerateEffect(genObj.transform, 0);
                            }
                        }
                    }
                    else if (part == "Res3")
                    {
                        if (fourthIslandStageObj) {
                            GameObject resourceFileObj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateDecoObj/" + Constant.GENERATE_DECO_OBJS[itemNum]);
                            GameObject genObj = Instantiate(resourceFileObj, resourceFileObj.transform.position, resourceFileObj.transform.rotation);
                            genObj.transform.parent = fourthIslandStageObj.gameObject.transform;
                            genObj.transform.localPosition = resourceFileObj.transform.localPosition;
                            genObj.transform.localScale = resourceFileObj.transform.localScale;
                            genObj.transform.localRotation = resourceFileObj.transform.localRotation;
                            if (type == 0) {
                                Vector3 scl = genObj.transform.localScale;
                                genObj.transform.localScale = Vector3.zero;
                                iTween.ScaleTo(genObj, iTween.Hash("x", scl.x, "y", scl.y, "z", scl.z,
                                    "easeType", "easeOutCubic", "time", 0.5f));
                                GenerateEffect(genObj.transform, 0);
                            }
                        }
                    }
                    else if (mainStageObj) {
                        GameObject resourceFileObj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateDecoObj/" + Constant.GENERATE_DECO_OBJS[itemNum]);
                        GameObject genObj = Instantiate(resourceFileObj, resourceFileObj.transform.position, resourceFileObj.transform.rotation);
                        genObj.transform.parent = mainStageObj.gameObject.transform;
                        genObj.transform.localPosition = resourceFileObj.transform.localPosition;
                        genObj.transform.localScale = resourceFileObj.transform.localScale;
                        genObj.transform.localRotation = resourceFileObj.transform.localRotation;
                        if (type == 0) {
                            Vector3 scl = genObj.transform.localScale;
                            genObj.transform.localScale = Vector3.zero;
                            iTween.ScaleTo(genObj, iTween.Hash("x", scl.x, "y", scl.y, "z", scl.z,
                                "easeType", "easeOutCubic", "time", 0.5f));
                            GenerateEffect(genObj.transform, 0);
                        }
                    }
                    // The pop sound plays on animated decoration calls even when no object was
                    // spawned; island unlocks above have no sound.
                    if (type == 0) {
                        Sound.PlaySe("se_pon_1", -1, 0.7f);
                    }
                }
            }
        }
    }
}
