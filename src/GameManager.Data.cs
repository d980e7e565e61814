/*
 * Handles GameManager's persistence and time logic: first-launch setup, saving and loading
 * progress in PlayerPrefs, offline catch-up, daily resets, bonsai growth, and copying state
 * between PlayerPrefs and the SaveData singleton for server upload. PlayerPrefs is the working
 * store. PlayerPrefsToSaveData copies it into SaveData before CloudSave posts it, and
 * SaveDataToPlayerPrefs copies a reloaded SaveData back. Times are whole seconds from TimeUtil;
 * they are kept in the shared field now and stored as strings. initDataLoad runs the catch-up
 * path: it refreshes now, credits elapsed time to skills and auto points, calls
 * BonsaiGrowthUpdate, and then applies the once-a-day reset through DateUpdate(true).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using System;
using System.Numerics;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Opens the accordion menu when showFlg is true and closes it when false. Returns false
    /// without changing anything when BtnMenuAccordion is not assigned, and true otherwise. The two
    /// branches mirror each other: each swaps the show and hide buttons, toggles the cardboard
    /// button and ObservationCamera, and replays one tween group on MenusObj.
    /// </summary>
    bool AccordionMenuSwitch(bool showFlg) {

        if (!BtnMenuAccordion) return false;

        if (showFlg) {
            BtnMenuAccordion.transform.Find("BtnMenuAccordionShow").gameObject.SetActive(false);
            BtnMenuAccordion.transform.Find("BtnMenuAccordionHide").gameObject.SetActive(true);
            BtnMenuAccordion.transform.Find("Btn_GoogleVRCardBoard").gameObject.SetActive(false);

            //ObservationCameraのスクリプトを一旦止める
            camera3dObservationObj.GetComponent<ObservationCamera>().enabled = false;

            //メニュー初回
            foreach (var aTween in MenusObj.GetComponents<UITweener>())
            {
                // Only tweens in group 0 run on open; group 1 is the close set. ResetToBeginning
                // before PlayForward restarts a tween that has already finished, so every open
                // animates again.
                if (aTween.tweenGroup != 0) continue;
                aTween.ResetToBeginning();
                aTween.PlayForward(); //順番に
            }

        } else {

            BtnMenuAccordion.transform.Find("BtnMenuAccordionShow").gameObject.SetActive(true);
            BtnMenuAccordion.transform.Find("BtnMenuAccordionHide").gameObject.SetActive(false);
            
            BtnMenuAccordion.transform.Find("Btn_GoogleVRCardBoard").gameObject.SetActive(true);

            //ObservationCameraのスクリプトを再開する
            camera3dObservationObj.GetComponent<ObservationCamera>().enabled = true;

            //メニュー最終状態
            foreach (var aTween in MenusObj.GetComponents<UITweener>())
            {
                if (aTween.tweenGroup!=1) continue;
                aTween.ResetToBeginning();
                aTween.PlayForward(); //順番に
            }

        }

        return true;

    }


    /// <summary>
    /// Runs at startup. A missing UUID, read back as the default "0", marks a first launch. That
    /// launch writes the ID and the default sound, quality and vibration settings. It seeds both
    /// growth timestamps with the same moment, so BonsaiGrowthUpdate starts from zero elapsed time,
    /// and it enters TITLE_MODE. Any later launch only sets PLAY_MODE.
    /// </summary>
    void InitDataGen() {

        if (PlayerPrefs.GetString(Constant.PREF_NAME_UUID, "0") == "0") {
            DateTime dt = DateTime.Now;
            Guid guid = Guid.NewGuid();
            // The ID joins a GUID, the ToBinary value of the local time and a random int from 1 to
            // 9999998. The int overload of Range excludes its upper bound, and the literal GcG
            // sits between the first two parts.
            string myStr = guid.ToString() + "GcG" + dt.ToBinary().ToString() + UnityEngine.Random.Range(1, 9999999).ToString();
            PlayerPrefs.SetString(Constant.PREF_NAME_UUID, myStr);

            PlayerPrefs.SetInt("BgmMute", 0); //何も無かったら音を出す
            PlayerPrefs.SetInt("SeMute", 0); //何も無かったら音を出す
            PlayerPrefs.SetInt("EcoQuality", 1); // エコ設定はデフォルト

            //初回起動時のバイブレーション設定
            if (SystemInfo.supportsVibration)
            {
                PlayerPrefs.SetInt("Vibration", 0); //Vibration 対応端末は0
            }
            else
            {
                PlayerPrefs.SetInt("Vibration", 1); //Vibration 非対応端末は1
            }

            long now = GameManager.TimeUtil.GetUnixTime(System.DateTime.Now);
            setSaveTimeStamp(Constant.PREF_NAME_PLAY_START_TIME, now);
            setSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME, now);
            PlayerPrefs.Save();

            //Bonsai
            GameObject BonsaiInstance = (GameObject)Resources.Load("Prefabs/Bonsai/Gen/LSystemB"); // LSystemB
            // Creates a generator from the LSystemB prefab only to fill its random parameter
            // tables and save them as slot 0. RandFloatP2 to RandFloatP5 must each hold at least
            // 100 entries, or the loop throws.
            GameObject myStage = Instantiate(BonsaiInstance, BonsaiInstance.transform.position, Quaternion.identity);
            myStage.name = "LSystemGenObj";
            var myStageData = myStage.GetComponent("LSystemsB") as LSystemsB;
            for (int i = 0; i < 100; i++) {
                myStageData.read.RandFloatP2[i] = UnityEngine.Random.Range(-1.4f, 1.4f);
                myStageData.read.RandFloatP3[i] = UnityEngine.Random.Range(-1.0f, 1.0f);
                myStageData.read.RandFloatP4[i] = UnityEngine.Random.Range(-0.4f, 0.4f);
                myStageData.read.RandFloatP5[i] = UnityEngine.Random.Range(0.0f, 1.0f);
            }

            myStageData.SerializableDataSave(0);

            //Bonsai 終わり
            GameObject[] bonsais = GameObject.FindGameObjectsWithTag("Bonsai");
            // Every object tagged Bonsai in the scene is then destroyed. Destroy is deferred until
            // the end of the current frame.
            foreach (GameObject bonsai in bonsais)
            {
                Destroy(bonsai);
            }

            // The status is written both to the scene singleton and to the gameStatus field, so
            // the two stay in agreement.
            GameSceneSingleton.Instance.setGameStatus((int)Constant.GAME_MODE.TITLE_MODE);
            gameStatus = (int)Constant.GAME_MODE.TITLE_MODE;

        } else {
            GameSceneSingleton.Instance.setGameStatus((int)Constant.GAME_MODE.PLAY_MODE);
            gameStatus = (int)Constant.GAME_MODE.PLAY_MODE;
        }

    }

    /// <summary>
    /// PlayerPrefs has no long type, so timestamps are written as decimal strings and read back by
    /// getSaveTimeStamp.
    /// </summary>
    void setSaveTimeStamp(string prefNameTimeData, long longTime) {
        //プレイヤープレフの時間はStringで固定
        PlayerPrefs.SetString(prefNameTimeData, longTime.ToString());


    }

    long getSaveTimeStamp(string prefNameTimeData) {
        // A missing key yields 0, which callers treat as no timestamp. A stored value that is not
        // a whole number makes long.Parse throw.
        long myVal = long.Parse(PlayerPrefs.GetString(prefNameTimeData, "0"));
        return myVal;

    }

    /// <summary>
    /// Reads the field now rather than the clock, so now must be current. Type 0 gives the time
    /// left until the next midnight as unpadded hours, minutes and seconds: 3725 seconds left gives
    /// "1:2:5". Any other type formats nextDayTime, which is built from year, month and day only,
    /// so it always reads "0:0:0".
    /// </summary>
    string DailyLimitTime(int type = 0) {
        DateTime convertDateTime = GameManager.TimeUtil.GetDateTime(now);
        DateTime nextDate = convertDateTime.AddDays(1.0D);
        DateTime nextDayTime = new DateTime(nextDate.Year, nextDate.Month, nextDate.Day);
        long nextDayUnix = GameManager.TimeUtil.GetUnixTime(nextDayTime);
        long diffTime = nextDayUnix - now;

        DateTime diffDateTime = GameManager.TimeUtil.GetDateTime(diffTime);
        if (type == 0) {
            //残りの時刻
            return diffDateTime.Hour.ToString() + ":" + diffDateTime.Minute.ToString() + ":" + diffDateTime.Second.ToString();

        } else {
            //本日のログイン期限
            return nextDayTime.Hour.ToString() + ":" + nextDayTime.Minute.ToString() + ":" + nextDayTime.Second.ToString();

        }
    }

    /// <summary>
    /// Reports whether the calendar day of now is later than the stored daily date, or whether no
    /// date has been stored yet. The date is written only when updateFlg is true, so a call without
    /// the flag can be repeated and keeps returning true until some call stores the date.
    /// </summary>
    bool DateUpdate(bool updateFlg = false) {

        bool retStatus = false;
        DateTime convertDateTime = GameManager.TimeUtil.GetDateTime(now);
        int iVal = 0;
        // Packs the day as year*10000 + month*100 + day, so any later calendar day gives a larger
        // number, including across month and year ends.
        iVal = convertDateTime.Year * 10000 + convertDateTime.Month * 100 + convertDateTime.Day; //年月日に切り分ける
        if (!PlayerPrefs.HasKey(Constant.PREF_NAME_DAILY_SAVE_DATE)) {

            if (updateFlg) {
                PlayerPrefs.SetInt(Constant.PREF_NAME_DAILY_SAVE_DATE, iVal);
                PlayerPrefs.Save();
            }
            retStatus = true;

        } else if (iVal - PlayerPrefs.GetInt(Constant.PREF_NAME_DAILY_SAVE_DATE) > 0) {

            // A positive difference means the stored date is earlier, which counts as a new day. A
            // stored date equal to or later than today returns false, for example after the device
            // clock is set back.
            if (updateFlg) {
                PlayerPrefs.SetInt(Constant.PREF_NAME_DAILY_SAVE_DATE, iVal);
                PlayerPrefs.Save();
            }
            retStatus = true;

        } else {
            retStatus = false;
        }

        return retStatus;
    }

    
    /// <summary>
    /// Writes the in-memory points, the progress timestamp and the skill cooldowns to PlayerPrefs.
    /// It then saves both SaveData and PlayerPrefs.
    /// </summary>
    void IntervalSave(int type = 0) {

        // Points are BigInteger values, so they are stored as strings; initDataLoad parses them
        // back with BigInteger.Parse.
        PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, heartPoint.ToString());
        PlayerPrefs.SetString(Constant.PREF_NAME_DIA_POINT, diaPoint.ToString());

        //時間は早い段階で保存して、ゲーム中断やリセットを考慮
        PlayerPrefs.SetString(Constant.PREF_NAME_PROGRESS_TIME, now.ToString());

        for (int i = 0; i < (int)Constant.SKILL_TYPE.max; i++) {
			// Each skill has its own key made of the prefix, the index and a trailing underscore.
			// This is the same key that initDataLoad and both SaveData copy methods use.
			PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + i.ToString() + "_", skillCoolDownTime[i]);
        }

        PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, skillChargeCoolDownTime);

        //Daily にプレイスタンプをセーブするか
        if (!DateUpdate()) {
            //10秒増加
            if (type == (int)Constant.CALL_TIMING.INTERVAL_SAVE) {

                // Adds a flat 10 to the daily play time, which SaveData holds as a decimal string.
                // This happens only when the date has not changed and the call comes from the
                // interval save. On a new day, initDataLoad resets the value to "0".
                long dailyPlayTime = long.Parse(SaveData.Instance.jsonUtility_DAILY_PLAY_TIME) + 10;
                SaveData.Instance.jsonUtility_DAILY_PLAY_TIME = dailyPlayTime.ToString();
            }

        }

        // The daily counts live in SaveData only: keep them with the rest.
        SaveData.Instance.Save();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns immediately while tutorialSelectPageNum is 12 or less, which also skips the daily
    /// reset, the cloud save and the lighting call. ALL_EXCHANGE reloads points, cooldowns and item
    /// levels from PlayerPrefs; other types only run the time catch-up and the daily check.
    /// </summary>
    void initDataLoad(int type = (int)Constant.DATA_TYPE.ALL_EXCHANGE) {

        //[1]
        if (tutorialSelectPageNum <= 12) return;

        //何も指定がなければ初期化
        if (type == (int)Constant.DATA_TYPE.ALL_EXCHANGE) {

            //[2]
            string heartPointStr = PlayerPrefs.GetString(Constant.PREF_NAME_HEART_POINT, heartPoint.ToString());
            // The current field value is the fallback, so a missing key leaves the points
            // unchanged.
            heartPoint = BigInteger.Parse(heartPointStr);

            string diaPointStr = PlayerPrefs.GetString(Constant.PREF_NAME_DIA_POINT, diaPoint.ToString());
            diaPoint = BigInteger.Parse(diaPointStr);

            for (int i = 0; i < (int)Constant.SKILL_TYPE.max; i++) {
                skillCoolDownTime[i] = PlayerPrefs.GetFloat(Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + i.ToString() + "_", 0f);
            }
            skillChargeCoolDownTime = PlayerPrefs.GetFloat(Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, 0f);

            //[3]
            for (int i = (int)Constant.ITEMS_TYPE.TAP_ITEM; i <= (int)Constant.ITEMS_TYPE.COLLECTION_ITEM; i++) {

                if (i == (int)Constant.ITEMS_TYPE.TAP_ITEM) {
                    for (int j = 0; j < tapItemLv.Length; j++) {
                        tapItemLv[j] = ItemsDataLoad(i, j);
                    }

                } else if (i == (int)Constant.ITEMS_TYPE.AUTO_ITEM) {

                    for (int j = 0; j < autoItemLv.Length; j++) {
                        autoItemLv[j] = ItemsDataLoad(i, j);
                    }

                    // plusAutoPoint starts at 1. Each owned auto item, meaning one with a level
                    // above 0, adds MyMathCoefficient of its coefficient and level, so with no
                    // auto items the value stays at 1.
                    BigInteger plusVal = BigInteger.Parse("1");
                    for (int j = 0; j < autoItemLv.Length; j++) {

                        if (autoItemLv[j] > 0) {
                            BigInteger val = MyMathCoefficient(autoItemLvCoefficient[j], autoItemLv[j], 1);
                            plusVal = plusVal + val;
                        }
                    }
                    plusAutoPoint = plusVal;

                } else if (i == (int)Constant.ITEMS_TYPE.PICKUP_ITEM) {
                    for (int j = 0; j < pickupItemLv.Length; j++) {
                        pickupItemLv[j] = ItemsDataLoad(i, j);
                    }

                } else if (i == (int)Constant.ITEMS_TYPE.COLLECTION_ITEM) {
                    for (int j = 0; j < collectionItemLv.Length; j++) {
                        collectionItemLv[j] = ItemsDataLoad(i, j);
                    }
                }
            }

        }

        //[4]
        if (getSaveTimeStamp(Constant.PREF_NAME_PROGRESS_TIME) != 0) {

            // now is refreshed here because the elapsed time, the skill catch-up and
            // BonsaiGrowthUpdate all read it.
            now = GameManager.TimeUtil.GetUnixTime(System.DateTime.Now); //今の時刻
            // between is the whole number of seconds since the stored progress time. It is held as
            // a BigInteger so it can multiply the auto point values below.
            BigInteger between = BigInteger.Parse((now - getSaveTimeStamp(Constant.PREF_NAME_PROGRESS_TIME)).ToString()); //経過時間

            // The charge gauge is filled to its limit when between/1000 exceeds the limit, or when
            // between is negative, for example after the device clock went back. Otherwise
            // between/1000 is added to the gauge.
            if ((skillChargeCoolDownTimeLimit < float.Parse(between.ToString()) / 1000.0f) || float.Parse(between.ToString()) < 0f) {
                skillChargeCoolDownTime = skillChargeCoolDownTimeLimit;

            } else {
                skillChargeCoolDownTime = skillChargeCoolDownTime + float.Parse(between.ToString()) / 1000.0f;

            }
            
            for (int i=0;i< (int)Constant.SKILL_TYPE.max; i++) {
                // Only skills in STOP status catch up; every other skill keeps the cooldown loaded
                // above.
                if (skillStatus[i] == (int)Constant.SKILL_STATUS.STOP) {
                    if ((skillCoolDownTimeLimit[i] < float.Parse(between.ToString()) / 1000.0f) || float.Parse(between.ToString()) < 0f) {
                        skillCoolDownTime[i] = skillCoolDownTimeLimit[i];
                    } else {
                        skillCoolDownTime[i] = skillCoolDownTime[i] + float.Parse(between.ToString()) / 1000.0f;
                    }
                }
            }


            //条件を満たしていれば放置で稼ぐ
            if (plusAutoPoint > (System.Numerics.BigInteger)(int)Constant.POINT_VALUE.ONE) {

                BigInteger multiGetPoint = (System.Numerics.BigInteger)(int)Constant.POINT_VALUE.ZERO;

                // Offline reward = plusAutoPoint × (animalCnt + 1) × (between / autoPointSpan),
                // using whole-number division. For example, with plusAutoPoint 5, animalCnt 2,
                // between 100 and a span of 10, the reward is 5 × 3 × 10 = 150 heart points.
                multiGetPoint = plusAutoPoint * (animalCnt + 1);

                BigInteger autoTime = (System.Numerics.BigInteger)(int)Constant.POINT_VALUE.ZERO;
                autoTime = between / (int)autoPointSpan; // スパン秒ごとに加算
                multiGetPoint = multiGetPoint * autoTime;

                //自動的にポイントを取得する
                if (multiGetPoint > (System.Numerics.BigInteger)(int)Constant.POINT_VALUE.ZERO) {
                    heartPoint = heartPoint + multiGetPoint;
                    // returnRewardHeartPoint keeps the amount just credited. The popup shows that
                    // amount shortened by IntUnitization.
                    returnRewardHeartPoint = multiGetPoint;
                    string addGetString = string.Format(LocalizationManager.Get("MSG_RESUME_POINT_GET"), LocalizationManager.Get("UI_HEART_POINT_NAME") + IntUnitization(multiGetPoint.ToString()));

                    Sound.PlaySe("se_dialog_get_point", -1, 0.7f);
                    Popups(true, 1, 1, addGetString);
                }
            }

            // Runs after now is refreshed, so growth uses the same current time as the point
            // catch-up. It is skipped entirely when no progress time has been stored.
            BonsaiGrowthUpdate();

        }

        //ミッション情報の確認
        if (type == (int)Constant.DATA_TYPE.ALL_EXCHANGE)
        {
            if (missionAlertFlg)
            {
                // The mission badge is set from missionAlertFlg only on a full load.
                popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive(true);
            }
            else
            {
                popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive(false);
            }

            //タイトル時にコール。砂場の蓋
            if (mainStageObj != null && mainStageObj.transform.Find("Sky_Island_Lid"))
            {
                GameObject suna = mainStageObj.transform.Find("Sky_Island_Lid").gameObject;
                // While the first tap item is below level 50, the lid is shown. If it has an
                // Animator, its openSeedFlg trigger is fired and the lid is destroyed five seconds
                // later. From level 50 on, the lid is hidden and destroyed at once.
                if (tapItemLv[0] < 50)
                {
                    if (suna != null)
                    {
                        suna.SetActive(true);
                        if (suna.GetComponent<Animator>() != null)
                        {
                            suna.GetComponent<Animator>().SetTrigger("openSeedFlg");
                            Destroy(suna, 5.0f);
                        }
                    }
                    else
                    {
                        suna.SetActive(false);
                        Destroy(suna);
                    }
                }
                else {
                    suna.SetActive(false);
                    Destroy(suna);
                }
            }

            

        }

        //日付変更確認 戻り値確認 日付が変更されているか。trueなら変更
        if (DateUpdate(true)) {
            // DateUpdate(true) stores today's date, so missions, the login bonus and the daily
            // counts reset once per calendar day. IntervalSave only checks the date and never
            // stores it.
            for (int i = 0; i < (int)Constant.MISSION_TYPE.max; i++) {
                SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[i] = (int)Constant.MISSION_STATUS.ENABLE;
            }
            SaveData.Instance.jsonUtility_DAILY_LOGIN_BONUS = (int)Constant.DAILY_LOGIN_BONUS.ACCESS;
            SaveData.Instance.jsonUtility_DAILY_TAP_COUNT = 0;
            SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT = 0;
            SaveData.Instance.jsonUtility_DAILY_PLAY_TIME = "0";
            
        }
        
        //Data load で保存

        if (type == (int)Constant.DATA_TYPE.ALL_EXCHANGE)
        {
            // Only a full load uploads. CloudSave copies PlayerPrefs into SaveData first, so the
            // post carries the values stored so far.
            CloudSave((int)Constant.CLOUD_SAVE_TYPE.Auto);
        }

        
        //ライト整形
        DayAndNightEvent(0);
        
    }

    //アクセスした時点でサーバへの保存
    void CloudSave(int type = 0) {

        //サーバーに飛ばすときは、最新のPlayerPrefsから取得したセーブデータを利用する。jsonUtilityが再ロードの方
        PlayerPrefsToSaveData();

        // The query carries the UUID and the progress day, which fall back to "0" and 0 when
        // unset. CloudSave returns as soon as the coroutine has started; SaveDataPost handles the
        // request and its reply.
        string send_api_url = Constant.MY_SET_API_URL
            + PlayerPrefs.GetString(Constant.PREF_NAME_UUID, "0")
            + "&pc=" + PlayerPrefs.GetInt(Constant.PREF_NAME_PROGRESS_DAY, 0).ToString();

        StartCoroutine(SaveDataPost(send_api_url, SaveData.Instance.ServerSaveGetJson(), type));
    }

    //Loadで実行
    void CloudRestore() {

        // Builds the same query as CloudSave but on the read URL. SaveDataDownload handles the
        // reply; nothing here writes to SaveData or PlayerPrefs.
        string send_api_url = Constant.MY_GET_API_URL
            + PlayerPrefs.GetString(Constant.PREF_NAME_UUID, "0")
            + "&pc=" + PlayerPrefs.GetInt(Constant.PREF_NAME_PROGRESS_DAY, 0).ToString();

        StartCoroutine(SaveDataDownload(send_api_url));
    }

    //アクセスした時点でサーバへの保存
    void UserTagPush() {

        byte[] randomBytes = new byte[4];
        using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider()) {
            rng.GetBytes(randomBytes);
        }
        // Four bytes from the cryptographic generator, read as an unsigned int, taken modulo 99998
        // and then increased by 1, give a tag from 1 to 99998.
        string randomDigit = (1 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 99998u)).ToString();
        // UIButton.current is the NGUI button whose click is being handled. This method must
        // therefore run from a button callback, and that button needs a child named Label.
        GameObject aLabel = ((UIButton.current).transform.Find("Label")).gameObject;
        aLabel.GetComponent<UILabel>().text = "Tag:" + randomDigit;

        // The same number is sent to the server as the himo parameter, so the label matches the
        // value posted.
        string send_api_url = Constant.MY_USERTAG_API_URL
            + PlayerPrefs.GetString(Constant.PREF_NAME_UUID, "0")
            + "&himo=" + randomDigit
            + "&pc=" + PlayerPrefs.GetInt(Constant.PREF_NAME_PROGRESS_DAY, 0).ToString();

        StartCoroutine(UserTagPost(send_api_url, SaveData.Instance.ServerSaveGetJson()));
    }


    /// <summary>
    /// Converts between DateTime and whole seconds since the Unix epoch. Subtraction ignores
    /// DateTimeKind, so passing DateTime.Now gives seconds of local wall-clock time, and
    /// GetDateTime returns that same wall-clock reading. Day boundaries in DateUpdate and
    /// DailyLimitTime therefore follow local midnight.
    /// </summary>
    public static class TimeUtil {
        private static DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        //DateTime => unix timeに変換
        public static long GetUnixTime(System.DateTime dateTime) {
            // The cast drops fractional seconds, so 12.9 seconds becomes 12.
            return (long)((dateTime - UnixEpoch).TotalSeconds);

        }

        //unix time => DateTimeに変換
        public static System.DateTime GetDateTime(long unixTime) {
            return UnixEpoch.AddSeconds(unixTime);

        }
    }

    /// <summary>
    /// Returns its argument unchanged.
    /// </summary>
    private long SetLongTime(long time) {

        return time;

    }


    /// <summary>
    /// Maps the first tap item's level to the maximum number of growth steps that
    /// BonsaiGrowthUpdate allows. Below level 10 the limit is 5, and it rises in bands up to 30
    /// from level 1000 on. Level 45, for example, falls in the 40 to 59 band and gives 8.
    /// </summary>
    int GetBonsaiGrowthLimit() {
        int retRank = 1;

        if (tapItemLv[0] < 10) {
            retRank = 5;

        } else if (tapItemLv[0] >= 10 && tapItemLv[0] < 20) {
            retRank = 6;

        } else if (tapItemLv[0] >= 20 && tapItemLv[0] < 40) {
            retRank = 7; 

        } else if (tapItemLv[0] >= 40 && tapItemLv[0] < 60) {
            retRank = 8;

        } else if (tapItemLv[0] >= 60 && tapItemLv[0] < 100) {
            retRank = 10;

        } else if (tapItemLv[0] >= 100 && tapItemLv[0] < 140) {
            retRank = 12;

        } else if (tapItemLv[0] >= 140 && tapItemLv[0] < 180) {
            retRank = 14;

        } else if (tapItemLv[0] >= 180 && tapItemLv[0] < 200) {
            retRank = 15;

        } else if (tapItemLv[0] >= 200 && tapItemLv[0] < 250) {
            retRank = 18;

        } else if (tapItemLv[0] >= 250 && tapItemLv[0] < 320) {
            retRank = 20;

        } else if (tapItemLv[0] >= 320 && tapItemLv[0] < 400) {
            retRank = 23;

        } else if (tapItemLv[0] >= 400 && tapItemLv[0] < 500) {
            retRank = 25;

        } else if (tapItemLv[0] >= 500 && tapItemLv[0] < 1000) {
            retRank = 28;

        } else if (tapItemLv[0] >= 1000 && tapItemLv[0] < 2000) {
            retRank = 30;

        } else if (tapItemLv[0] >= 2000) {
            retRank = 30;

        }

        return retRank;

    }

    //連番を　0,1,2,3,4,5,6
    int GetBonsaiRank() {
        int retRank = 0;
        // Reads numberSegmentsAdd from the LSystemsGen on lSystemGenObj, so a missing component
        // throws. Values of 30 and above all give RANK_6, and negative values give RANK_0.
        int val = lSystemGenObj.GetComponent<LSystemsGen>().numberSegmentsAdd;

        // Each rank spans five segment counts, so val 10 starts RANK_2.
        if (val < 5) {
            retRank = (int)Constant.BONSAI_RANK.RANK_0;

        } else if (val >= 5 && val < 10) {
            retRank = (int)Constant.BONSAI_RANK.RANK_1;

        } else if (val >= 10 && val < 15) {
            retRank = (int)Constant.BONSAI_RANK.RANK_2;

        } else if (val >= 15 && val < 20) {
            retRank = (int)Constant.BONSAI_RANK.RANK_3;

        } else if (val >= 20 && val < 25) {
            retRank = (int)Constant.BONSAI_RANK.RANK_4;

        } else if (val >= 25 && val < 30) {
            retRank = (int)Constant.BONSAI_RANK.RANK_5;

        } else if (val >= 30) {
            retRank = (int)Constant.BONSAI_RANK.RANK_6;

        }

        return retRank;

    }

    /// <summary>
    /// Turns the time since the last growth update into whole growth units and does nothing while
    /// the growth timestamp is 0. Elapsed seconds plus the stored remainder are divided by
    /// TIME_TO_GROWTH_POINT_UNIT. Below one unit, the sum is stored as the new remainder. At one
    /// unit or more, the remainder is reset to 0 and the seconds beyond the whole units are not
    /// carried over.
    /// </summary>
    void BonsaiGrowthUpdate() {

        //盆栽成長のために [単位時間値を算出した値で更新しない！！ * 誤差がなくなり累積が大きくなる！！]
        long between = now - getSaveTimeStamp(Constant.PREF_NAME_PLAY_START_TIME); //ゲームスタートから経過時間 statupTime < 現在時刻

        //初回起動時以外。。 * 起動指定の時刻秒読みから使った時間の加算された終了値
        if (getSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME) != 0) {

            //ゲームスタートから経過時間 = 現在時刻 - 終了時刻
            long between2 = now - getSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME); //瞬間に経過した時間

            //経過時刻を累積に足す
            int getSavePoint = PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_POINT, 0);
            between2 = between2 + getSavePoint; //経過時間の成長変換前の累積加算

            int round2 = (int)(between2 / Constant.TIME_TO_GROWTH_POINT_UNIT);

            //成長経過時間 ０未満
            if (round2 < 1) {
                PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_POINT, (int)between2);
            } else {
                PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_POINT, 0);
            }

            int numPlusAdd = PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 0);

            //成長度状態。。成長分の増加
            int stepLimit = GetBonsaiGrowthLimit();
            // Growth steps are the new units plus the stored segment count, capped at
            // GetBonsaiGrowthLimit. For example, 3 new units, 4 stored and a limit of 5 give 5.
            // This method only reads the stored count and never writes it.
            if (round2 + numPlusAdd > stepLimit) {
                round2 = stepLimit;
            } else {
                round2 = round2 + numPlusAdd;
            }

            // growthEvent receives the capped step count and the elapsed seconds including the
            // remainder. The growth timestamp then moves to now, so the next call measures from
            // this point.
            lSystemGenObj.GetComponent<LSystemsGen>().growthEvent(round2, between2);

            //成長状態をマーク
            setSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME, now); //最終時刻の保存
            PlayerPrefs.Save();

        }

    }

    /// <summary>
    /// Stores an item level only when it is higher than the saved one, so this method never lowers
    /// a level. Keys are prefix + category + "_" + index, the same format ItemsDataLoad reads. Save
    /// runs even when nothing changed.
    /// </summary>
    void ItemsDataSet(int category = 1, int type = 0, int num = 0) {

        //セーブデータの値が、引数の値より少ない時は大きい方で更新
        if (PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + category.ToString() + "_" + type.ToString(), (int)Constant.POINT_VALUE.ZERO) < num) {
            PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + category.ToString() + "_" + type.ToString(), num);
        }

        PlayerPrefs.Save();
    }

    int ItemsDataLoad(int type = 1, int num = 0) {
        // Returns POINT_VALUE.ZERO for an item that was never stored.
        return PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + type.ToString() + "_" + num.ToString(), (int)Constant.POINT_VALUE.ZERO);
    }

    /// <summary>
    /// Cycles the time scale 1 → 2 → 50 → 1; any other value goes back to 1.
    /// </summary>
    void DebugTimeScale() {

        if (Time.timeScale == 1f) {
            Time.timeScale = 2f;
        } else if (Time.timeScale == 2f) {
            Time.timeScale = 50f;
        } else if (Time.timeScale == 50f) {
            Time.timeScale = 1f;
        } else {
            Time.timeScale = 1f;
        }
    }

    void EcoMode() {

        // ECO_ON turns Bloom off and uses the MY_FRAME_RATE_30 rate, while ECO_OFF turns Bloom on
        // and uses MY_FRAME_RATE_60. Any other stored value, or a missing cam3D, changes nothing.
        if (PlayerPrefs.GetInt("EcoQuality", (int)Constant.POINT_VALUE.ZERO) == (int)Constant.ECO_MODE_FLG.ECO_ON) {
            if (cam3D) {
                cam3D.GetComponent<Bloom>().enabled = false;
                Application.targetFrameRate = (int)Constant.MY_FRAME_RATE.MY_FRAME_RATE_30;
            }

        } else if (PlayerPrefs.GetInt("EcoQuality", (int)Constant.POINT_VALUE.ZERO) == (int)Constant.ECO_MODE_FLG.ECO_OFF) {
            if (cam3D) {
                cam3D.GetComponent<Bloom>().enabled = true;
                Application.targetFrameRate = (int)Constant.MY_FRAME_RATE.MY_FRAME_RATE_60;
            }

        }

    }

    /// <summary>
    /// Shortens a decimal string to three-digit groups plus a suffix from INT_SUFFIX_STR. The loop
    /// counts how many times 1000 fits into the number, and unitnum picks the suffix.
    /// </summary>
    string IntUnitization(string orgBitInt = "0") {

        BigInteger chkNum = BigInteger.Parse(orgBitInt);
        BigInteger chkInt = BigInteger.Parse("1000");
        int unitnum = 0;
        while (chkNum / chkInt >= (System.Numerics.BigInteger)1) {
            chkInt = chkInt * (System.Numerics.BigInteger)1000;
            unitnum++;
        }

        // After the loop, chkInt is 1000^(unitnum+1). Dividing by 1,000,000 leaves
        // 1000^(unitnum−1), so the shown number keeps up to three digits below the unit.
        chkInt = chkInt / (System.Numerics.BigInteger)1000000;

        string retTextStr = String.Empty;
        if (unitnum > (int)Constant.POINT_VALUE.ZERO) {

            // The group separator is replaced with a dot, so the extra digits read like decimals.
            // With comma grouping, 1234567 becomes "1,234", then "1.234" plus INT_SUFFIX_STR[2].
            // 1500 becomes "1.500" plus INT_SUFFIX_STR[1], and 999 stays "999".
            string fstr = string.Format("{0:#,##0}", float.Parse((chkNum / chkInt).ToString()));
            fstr = fstr.Replace(",", ".");

            retTextStr = fstr + " " + (Constant.INT_SUFFIX_STR[unitnum]).ToString();
            return retTextStr;

        } else {
            retTextStr = chkNum.ToString();
            return retTextStr;

        }
    }


    void ScreenOrientationEvent(int type = (int)Constant.SCREEN_ORIENTATION_TYPE.PORTRAIT) {

        // Either portrait orientation becomes a landscape one, and either landscape orientation
        // becomes Portrait. Other values, such as AutoRotation, are left as they are.
        switch (Screen.orientation)
        {
            case ScreenOrientation.Portrait:
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                break;
            case ScreenOrientation.PortraitUpsideDown:
                Screen.orientation = ScreenOrientation.LandscapeRight;
                break;
            case ScreenOrientation.LandscapeLeft:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
            case ScreenOrientation.LandscapeRight:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
        }
                
    }

    /// <summary>
    /// Reloads the SaveData singleton and writes its fields into PlayerPrefs, the reverse of
    /// PlayerPrefsToSaveData. The item loops use the lengths of the in-memory level arrays, so each
    /// SaveData item array needs at least that many entries. The in-memory fields themselves are
    /// not refreshed here; initDataLoad reads them from PlayerPrefs.
    /// </summary>
    public void SaveDataToPlayerPrefs() {

        //[1]
        SaveData.Instance.Reload();

        PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, SaveData.Instance.jsonUtility_PREF_NAME_HEART_POINT);
        PlayerPrefs.SetString(Constant.PREF_NAME_DIA_POINT, SaveData.Instance.jsonUtility_PREF_NAME_DIA_POINT);

        PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_POINT, SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_POINT);
        PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD);
        PlayerPrefs.SetString(Constant.PREF_NAME_PLAY_START_TIME, SaveData.Instance.jsonUtility_PREF_NAME_PLAY_START_TIME);
        PlayerPrefs.SetString(Constant.PREF_NAME_PROGRESS_TIME, SaveData.Instance.jsonUtility_PREF_NAME_PROGRESS_TIME);
        PlayerPrefs.SetString(Constant.PREF_NAME_GROWTH_POINT_TIME, SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_POINT_TIME);

        for (int i = (int)Constant.ITEMS_TYPE.TAP_ITEM; i <= (int)Constant.ITEMS_TYPE.COLLECTION_ITEM; i++) {

            if (i == (int)Constant.ITEMS_TYPE.TAP_ITEM) {
                for (int j = 0; j < tapItemLv.Length; j++) {
                    PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1[j]);
                }

            } else if (i == (int)Constant.ITEMS_TYPE.AUTO_ITEM) {
                for (int j = 0; j < autoItemLv.Length; j++) {

                    PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2[j]);
                }

            } else if (i == (int)Constant.ITEMS_TYPE.PICKUP_ITEM) {
                for (int j = 0; j < pickupItemLv.Length; j++) {

                    PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3[j]);
                }

            } else if (i == (int)Constant.ITEMS_TYPE.COLLECTION_ITEM) {
                for (int j = 0; j < collectionItemLv.Length; j++) {

                    PlayerPrefs.SetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4[j]);
                }
            }
        }

        for (int i = 0; i < (int)Constant.SKILL_TYPE.max; i++) {
            PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + i.ToString() + "_", SaveData.Instance.jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS[i]);
        }

        PlayerPrefs.SetFloat(Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, SaveData.Instance.jsonUtility_PREF_NAME_SKILL_CHARGE_PROGRESS);

        //NULL 初回起動時
        PlayerPrefs.SetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM, SaveData.Instance.jsonUtility_PREF_NAME_TUTORIAL_PAGE_NUM);
        PlayerPrefs.SetInt(Constant.PREF_NAME_PLAY_COUNT, SaveData.Instance.jsonUtility_PREF_NAME_PLAY_COUNT);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Copies PlayerPrefs into SaveData and saves it; CloudSave calls this so the upload reflects
    /// the latest PlayerPrefs. Missing numeric keys become 0 and missing timestamps become "0",
    /// which getSaveTimeStamp and BonsaiGrowthUpdate treat as unset.
    /// </summary>
    public void PlayerPrefsToSaveData() {

        // These two reads pass no default, so a missing point key gives an empty string.
        SaveData.Instance.jsonUtility_PREF_NAME_HEART_POINT = PlayerPrefs.GetString(Constant.PREF_NAME_HEART_POINT);
        SaveData.Instance.jsonUtility_PREF_NAME_DIA_POINT = PlayerPrefs.GetString(Constant.PREF_NAME_DIA_POINT);

        SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_POINT = PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_POINT, (int)Constant.POINT_VALUE.ZERO);
        SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD = PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, (int)Constant.POINT_VALUE.ZERO);
        SaveData.Instance.jsonUtility_PREF_NAME_PLAY_START_TIME = PlayerPrefs.GetString(Constant.PREF_NAME_PLAY_START_TIME, "0");
        SaveData.Instance.jsonUtility_PREF_NAME_PROGRESS_TIME = PlayerPrefs.GetString(Constant.PREF_NAME_PROGRESS_TIME, "0");
        SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_POINT_TIME = PlayerPrefs.GetString(Constant.PREF_NAME_GROWTH_POINT_TIME, "0");

        for (int i = (int)Constant.ITEMS_TYPE.TAP_ITEM; i <= (int)Constant.ITEMS_TYPE.COLLECTION_ITEM; i++) {

            if (i == (int)Constant.ITEMS_TYPE.TAP_ITEM) {
                for (int j = 0; j < tapItemLv.Length; j++) {
                    SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1[j] = PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), 0);
                }

            } else if (i == (int)Constant.ITEMS_TYPE.AUTO_ITEM) {
                for (int j = 0; j < autoItemLv.Length; j++) {
                    SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2[j] = PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), 0);
                }

            } else if (i == (int)Constant.ITEMS_TYPE.PICKUP_ITEM) {
                for (int j = 0; j < pickupItemLv.Length; j++) {
                    SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3[j] = PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), 0);
                }

            } else if (i == (int)Constant.ITEMS_TYPE.COLLECTION_ITEM) {
                for (int j = 0; j < collectionItemLv.Length; j++) {
                    SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4[j] = PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString() + "_" + j.ToString(), 0);
                }
            }
        }
        
        for (int i = 0; i < (int)Constant.SKILL_TYPE.max; i++) {
            SaveData.Instance.jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS[i] = PlayerPrefs.GetFloat(Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + i.ToString() + "_", 0f);
        }
        SaveData.Instance.jsonUtility_PREF_NAME_SKILL_CHARGE_PROGRESS = PlayerPrefs.GetFloat(Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, 0f);

        //NULL 初回起動時
        SaveData.Instance.jsonUtility_PREF_NAME_TUTORIAL_PAGE_NUM = PlayerPrefs.GetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM, 0);
        SaveData.Instance.jsonUtility_PREF_NAME_PLAY_COUNT = PlayerPrefs.GetInt(Constant.PREF_NAME_PLAY_COUNT, 0);

        SaveData.Instance.Save();
    }

}
