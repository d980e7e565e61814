/*
 * Runs the in-play frame loop and the UI refreshes it drives. playingUpdate accumulates
 * Time.deltaTime into several timers that fire balloons and saving, heart spawns, auto points and
 * a one-second tick. The tick refreshes now and playDurationTime and checks daily missions. It
 * also steps each skill through cooldown (0), ready (1) and active (2) using skillStatus and its
 * time arrays. At the end of the frame it redraws the skill meters. Other methods format heart and
 * dia labels, build and claim mission rows from SaveData.Instance daily fields, compute BigInteger
 * tap values, and classify whether an item can be bought.
 */
using System;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManager : MonoBehaviour
{
    //skillのアイコンの表示状態の更新
    void UiSkillMenuUpdate()
    {
        //スキルのステータス画面が表示されている時のみ実行するように修正
        if(selectTab == 1)
        {
            // Only drawn while tab 1 is selected and the menu exists; buttons are looked up by
            // path as Btn_Skill_0 up to SKILL_TYPE.max minus one, so the hierarchy must use those
            // names.
            if(skillsMenuObj)
            {
                for(int i = 0; i < (int)Constant.SKILL_TYPE.max; i++)
                {
                    // Cooldown state: the green meter fills with elapsed over limit, e.g. 3 s of a
                    // 12 s limit gives 0.25.
                    if(skillStatus[i] == 0)
                    {
                        float fillMeterVal = skillCoolDownTime[i] / skillCoolDownTimeLimit[i];
                        skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_"+i+"/Sprite_Meter").gameObject.GetComponent<UISprite> ().color = Color.green;
                        skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_"+i+"/Sprite_Meter").gameObject.GetComponent<UISprite>().fillAmount = fillMeterVal;
                        skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_"+i+"/Background").gameObject.GetComponent<UISprite> ().color = Color.gray;
                    }
                    else if(skillStatus[i] == 2)
                    {
                        // Active state: the yellow meter drains as fever time runs, e.g. 2 s into
                        // an 8 s limit gives 1 - 0.25 = 0.75.
                        float fillMeterVal = 1.0f - skillFeverTime[i] / skillFeverTimeLimit[i];
                        skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_"+i+"/Sprite_Meter").gameObject.GetComponent<UISprite> ().color = Color.yellow;
                        skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_"+i+"/Sprite_Meter").gameObject.GetComponent<UISprite>().fillAmount = fillMeterVal;
                        skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_"+i+"/Background").gameObject.GetComponent<UISprite> ().color = Color.yellow;
                    }
                    else
                    {
                        // Ready state (or any other value): full meter and white background; the
                        // meter colour is left as the last branch set it.
                        skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_"+i+"/Background").gameObject.GetComponent<UISprite> ().color = Color.white;
                        skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_"+i+"/Sprite_Meter").gameObject.GetComponent<UISprite>().fillAmount = 1.0f;
                    }
                }
                // Charge button: status 0 fills by cooldown ratio with a black icon; status 1
                // shows a full meter with a yellow icon; any other value leaves the button as it
                // was.
                if(skillChargeStatus == 0)//チャージめーたー
                {
                    float fillMeterVal = skillChargeCoolDownTime / skillChargeCoolDownTimeLimit;
                    skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_Charge/Sprite_Meter").gameObject.GetComponent<UISprite>().fillAmount = fillMeterVal;
                    skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_Charge/Label_IconFont").gameObject.GetComponent<UILabel> ().color = Color.black;
                }
                else if(skillChargeStatus == 1)//チャージめーたーおわり
                {
                    skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_Charge/Label_IconFont").gameObject.GetComponent<UILabel> ().color = Color.yellow;
                    skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_Charge/Sprite_Meter").gameObject.GetComponent<UISprite>().fillAmount = 1.0f;
                }
            }

        }
    }

    /// <summary>
    /// Per-frame play logic; the order matters because the skill timers are advanced before
    /// UiSkillMenuUpdate redraws them at the end.
    /// </summary>
    void playingUpdate(){
        // Read on every call but used only in the debug label below.
        long startGameTime = getSaveTimeStamp (Constant.PREF_NAME_PLAY_START_TIME);

        //色々デバックメニュー
        if (DebugMenusObj && DebugMenusObj.active) 	{
            // These PlayerPrefs and SaveData reads happen only while the debug menu is shown.
            int growthNumberSaveData = PlayerPrefs.GetInt (Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 0);
            long saveTime = getSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME);
            long saveTimeDiff = now - saveTime;
            // Integer division, so the fractional part of the difference is dropped.
            int returnGrowthTimePoint = (int)(saveTimeDiff / 100000);
            // long.Parse throws if the stored daily play time is not a plain integer string.
            long playDurationTimeDailySaveData = long.Parse(SaveData.Instance.jsonUtility_DAILY_PLAY_TIME);

            // FPS estimate: frames counted since prevTime divided by the elapsed real time, with
            // the window restarting every half second.
            frameCount++;
            float time = Time.realtimeSinceStartup - prevTime;
            if (time >= 0.5f) {
                frameCount = 0;
                prevTime = Time.realtimeSinceStartup;
            }

            DebugMenusObj.transform.Find ("Label_SandBoxMes").gameObject.GetComponent<UILabel> ().text = "systemTime " + System.DateTime.Now.ToString()+ "("+now+")" + "\n"
                + "プレイ時間 " + playDurationTime + "\n"
                + "プレイ時間daily " + playDurationTimeDailySaveData + "\n"
                + "初回起動時間 " + startGameTime + "\n"
                + "前回保存成長時間 " + saveTime + "\n"
                + " それとの現在時間の差分:"+ saveTimeDiff + "(returnGrowthTimePoint: "+returnGrowthTimePoint+")" +  "\n"
                + "sleepDiffTime:" + PlayerPrefs.GetInt (Constant.PREF_NAME_PROGRESS_TIME, 0) + "\n"
                + "現在の成長数:" + growthNumberSaveData + "\n"
                + "tutorialSelectPageNum:" + tutorialSelectPageNum + "\n"
                + "gameMode:"+gameMode + " gameStatus:"+gameStatus + "\n"
                + "FPS: " + (frameCount / time) + "\n"
                + "singleton-gameStatus:"+GameSceneSingleton.Instance.gameStatus + "\n"
                + "gameStatus:"+this.gameStatus + "\n"
                + " popupMode:"+popupMode
                ;
        }
        //レベルに応じ、表示する画像を変える。浮かぶ吹き出しをランダムでいくつか表示させる
        leftTime += Time.deltaTime;
        // Fires once per 10 s of accumulated frame time; the timer is set back to 0 rather than
        // reduced by 10, so any overshoot is dropped.
        if (leftTime >= 10) {//10秒ごとに表示と保存

            if (gameMode == 0) {//ボンボン成長モードの時のみ表示したいもの

                // balloonType is fixed at 1, so a message type is always drawn; Random.Range with
                // ints excludes the upper bound, giving 1 to 20.
                int balloonType = 1;//今は常に発現ですがね。
                int balloonMessageType = 0;
                if (balloonType == 1) {
                    balloonMessageType = UnityEngine.Random.Range (1, 21);
                }

                // Balloons appear only once tutorialSelectPageNum has reached 11.
                if (tutorialSelectPageNum >= 11) {//チュートリアル完了後

                    BalloonAdd (balloonType, balloonMessageType);

                }
            }

            // Saving and growth run on the 10 s tick in every game mode, not only mode 0.
            leftTime = 0;
            IntervalSave (1);
            BonsaiGrowthUpdate ();

        }

        //ポイント自動で下記
        heartGenIntervalTime += Time.deltaTime;
        // A heart pickup spawns every 12 s of frame time; the timer restarts at 0.
        if(heartGenIntervalTime >= 12f)//とりあえず12秒ごとに生成
        {
            heartGenIntervalTime = 0;
            PickUpHeartGen();
        }

        //rewardのログインボーナス的な（おためし）

        if(rewardObjGenCnt < 1 && playDurationTime > 30000 )
        {//とりあえず30秒で発現させる
            // This check runs every frame and stops firing only once rewardObjGenCnt is 1 or more.
            rewardEvent();
        }

        autoPointTime += Time.deltaTime;

        // autoPointSpan sets the auto-point period; the pruning mark is generated on the same tick
        // but only in mode 0.
        if(autoPointTime >= autoPointSpan)
        {
            autoPointTime = 0f;
            autoPoint();
            if(gameMode == 0)//ボンボン成長モードの時のみ表示したいもの
            {
                SenteiMarkGen();
            }
        }

        time1secDuration += Time.deltaTime;


        // One-second tick: now and playDurationTime are refreshed only here, so between ticks (and
        // in the debug label above) they can lag by up to a second.
        if (time1secDuration >= 1) {

            time1secDuration = 0;
            this.now = TimeUtil.GetUnixTime (System.DateTime.Now);
            playDurationTime = now - starttime;

            // The mission board is refreshed only while popupMode is 6.
            if( popupMode == 6 ) 
            {
                UiMissionBoardUpdate();
            }

            if(gameMode == 0)//ボンボン成長モードの時のみ表示したいもの
            {
                // selectTab is 1-based here; the scroll view update receives it as a 0-based
                // index.
                UiItemScrollViewUpdate(selectTab-1);

                //mission対象かchk
                if(popupMode == 0)//0は本当は通常状態
                {
                    // Mission completion is checked only in the normal popup state, so the badge
                    // is not raised while another popup is open.
                    MissionStatusCheck();

                }

            }
        }

        //skills
        if(skillStatus[0] == 2)//Tap連打状態時
        {
            // While skill 0 is active, a synthetic screen tap fires every 0.1 s; the timer resets
            // to 0, so at most one tap happens per frame even on slow frames.
            skillAutoScreenTapTime += Time.deltaTime;
            if(skillAutoScreenTapTime >= 0.1f)
            {
                skillAutoScreenTapTime = 0;
                screenTouchPoint(true);
            }
        }

        // Skill state machine: 0 counts cooldown up to its limit, 1 waits for the player in
        // UiSkillUpdate, 2 counts fever time and then returns to 0.
        for(int i = 0; i < (int)Constant.SKILL_TYPE.max; i++)//skill使用
        {
            // A locked skill keeps a zero cooldown and shows its unlock label; break leaves the
            // loop, so any later index is not processed this frame.
            if(tapItemLv[0] < Constant.SKILL_LEAF_GROWTH_RELEASE_LV && i == 2)
            {
                skillCoolDownTime[i] = 0;
                skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_"+i+"/Label_UnLock").gameObject.SetActive(true);
                break;
            }
            // When skill 1 is locked the break also skips skill 2, whatever its own unlock level.
            if(tapItemLv[0] < Constant.SKILL_DOUBLE_RELEASE_LV && i == 1)
            {
                skillCoolDownTime[i] = 0;
                skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_"+i+"/Label_UnLock").gameObject.SetActive(true);
                break;
            }
            else if(i == 1 || i == 2)
            {
                // Unlocked skills 1 and 2 hide the unlock label every frame.
                skillsMenuObj.transform.Find("UIGridSkills/Btn_Skill_"+i+"/Label_UnLock").gameObject.SetActive(false);
            }
            if(skillStatus[i] == 0)//待機状態
            {
                // The limit is compared before adding time, so a skill becomes ready on the frame
                // after its cooldown crosses the limit.
                if(skillCoolDownTime[i] >= skillCoolDownTimeLimit[i])
                {
                    skillStatus[i] = 1;//使用可能状態
                    // Skill index i maps to status balloon i + 1.
                    StatusBalloonAdd(i + 1, string.Empty, 1);
                }
                else
                {
                    skillCoolDownTime[i] += Time.deltaTime;
                }
            }
            if(skillStatus[i] == 2)//効果発揮中
            {
                // Fever time is zeroed on expiry; cooldown time was already zeroed at activation,
                // so the next cooldown starts from 0.
                if(skillFeverTime[i] >= skillFeverTimeLimit[i])
                {
                    skillFeverTime[i] = 0;
                    skillStatus[i] = 0;//待機状態に戻る

                    skillSpawnEvent();
                }
                else
                {
                    skillFeverTime[i] += Time.deltaTime;
                }
            }

        }

        // Charge state 0 fills over time; state 1 is reached only when the meter is full and some
        // unlocked skill sits in cooldown.
        if(skillChargeStatus == 0)//チャージ中
        {
            if(skillChargeCoolDownTime >= skillChargeCoolDownTimeLimit)
            {
                // Clamped so the meter reads exactly full; if no skill is in cooldown the status
                // stays 0 and this check repeats each frame.
                skillChargeCoolDownTime = skillChargeCoolDownTimeLimit;

                bool allExecSkillFlg = false;
                // Skills 1 and 2 count only once tapItemLv[0] has reached their unlock levels;
                // skill 0 always counts.
                if(tapItemLv[0] >= Constant.SKILL_LEAF_GROWTH_RELEASE_LV && skillStatus[2] == 0) allExecSkillFlg = true;
                if(tapItemLv[0] >= Constant.SKILL_DOUBLE_RELEASE_LV && skillStatus[1] == 0) allExecSkillFlg = true;
                if(skillStatus[0] == 0) allExecSkillFlg = true;
                if(allExecSkillFlg) skillChargeStatus = 1;//ダイスがまわるイメージ
            }
            else
            {
                skillChargeCoolDownTime += Time.deltaTime;
            }
        }
        // Redraw after all timers above have moved, so the meters show this frame's values.
        UiSkillMenuUpdate();
        //camera rotate
        if(gameMode == 1)//camera自動で回転させるのは「照覧モード」のみ
        {
            // Observation mode: any mouse press or release restarts the idle timer, stops
            // auto-rotation and restores the heart label, buttons and menu accordion.
            cameraAutoRotateTime += Time.deltaTime;
            if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonDown(0))
            {
                cameraAutoRotateTime = 0;
                camera3dObservationObj.GetComponent<ObservationCamera>().isAutoRotate = false;
                heartPointParentObj.GetComponent<UILabel>().alpha = 1;
                popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_SnsShare").gameObject.SetActive(true);
                popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_Stop").gameObject.SetActive(true);
                popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_MissionBoard").gameObject.SetActive(true);

                BtnMenuAccordion.SetActive(true);
            }
            else
            {
                // After more than 3 s without a press or release the camera auto-rotates and the
                // overlay UI is hidden; these calls repeat on each idle frame.
                if(cameraAutoRotateTime > 3f)//タッチなどの入力が３秒いない時自動で回転。
                {
                    camera3dObservationObj.GetComponent<ObservationCamera>().isAutoRotate = true;
                    heartPointParentObj.GetComponent<UILabel>().alpha = 0;
                    popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_SnsShare").gameObject.SetActive(false);
                    popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_Stop").gameObject.SetActive(false);
                    popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_MissionBoard").gameObject.SetActive(false);
                    BtnMenuAccordion.SetActive(false);
                }
            }
            
            // GetKey is true on every frame the key is held, so this starts the coroutine once per
            // such frame.
            if (Input.GetKey (KeyCode.Escape) && googleVRObj)
            {
                StartCoroutine (changeCardBoard ());
            }
        }
    }

    //type0:タップエフェクト type1:スカイランタン生成エフェクト
    void GenerateEffect(Transform trans, int type = 0)
    {
        // Types other than 0 to 3 fall back to the same prefab as type 0.
        string prefabName = "Vendor/ChargeYellow_GOOD";
        if(type == 0) prefabName = "Vendor/ChargeYellow_GOOD";
        else if(type == 1) prefabName = "Common/CusTomGen_034_new";
        else if(type == 2) prefabName = "Common/Particle_Mowato";
        else if(type == 3) prefabName = "Common/Particle_Mowato";

        // Prefabs load from Resources under Prefabs/Effects; both spawned objects are destroyed
        // after 3 s.
        GameObject prefab = (GameObject)Resources.Load("Prefabs/Effects/" + prefabName);
        GameObject ins = Instantiate(prefab, trans.position, UnityEngine.Quaternion.Euler(0,0,0));
        Destroy(ins, 3.0f);

        // Type 2 skips LookAtEvent and the ambient colour change.
        if(type != 2)
        {
            LookAtEvent(ins);
            RenderSettings.ambientSkyColor = Color.gray;//timegradient用
        }
        // Type 2 gets the line-light effect at the centre; all other types get the Komorebi
        // effect, so types 2 and 3 share a main prefab but differ here.
        if(type != 2)
        {
            GameObject prefabCenter = (GameObject)Resources.Load("Prefabs/Effects/Common/Generate_ParticleSystem_Komorebi");
            GameObject insCenter = Instantiate(prefabCenter, trans.position, prefabCenter.transform.rotation);
            Destroy(insCenter, 3.0f);
        }else{//skill2は細い光を出現
            GameObject prefabCenter = (GameObject)Resources.Load("Prefabs/Effects/Common/Generate_ParticleSystem_LineLight");
            GameObject insCenter = Instantiate(prefabCenter, trans.position, prefabCenter.transform.rotation);
            Destroy(insCenter, 3.0f);
        }
    }

    /// <summary>
    /// Writes a localized message into the balloon of each active skill and clears the balloons of
    /// the rest; balloons are named from 1, so index i uses Balloon_SkillStatus_(i+1).
    /// </summary>
    void UiSkillStatusUpdate()
    {
        if (skillStatusObj) {
            for(int i = 0; i < (int)Constant.SKILL_TYPE.max; i++)//ItemBalloonmenuを順番に更新していく
            {
                if(skillStatus[i] == 2)
                {
                    string message = string.Empty;
                    if(i == 0)
                    {
                        // Remaining seconds are truncated, e.g. a 10 s limit with 3.7 s elapsed
                        // shows 6.
                        int leftSkillTime = (int)(skillFeverTimeLimit[i] - skillFeverTime[i]);
                        message = string.Format(LocalizationManager.Get("STATUS_MES_EXEC_SKILL_1"), "10",leftSkillTime);
                    }
                    else if(i == 1)
                    {
                        message = string.Format(LocalizationManager.Get("STATUS_MES_EXEC_SKILL_2"), skillFeverTimeLimit[i],LocalizationManager.Get("UI_HEART_POINT_NAME"),"10");
                    }
                    else if(i == 2)
                    {
                        message = string.Format(LocalizationManager.Get("STATUS_MES_EXEC_SKILL_3"));
                    }
                    skillStatusObj.transform.Find ("Balloon_SkillStatus_"+(i+1)+"/Label").gameObject.GetComponent<UILabel>().text = message;
                }
                else
                {
                    skillStatusObj.transform.Find ("Balloon_SkillStatus_"+(i+1)+"/Label").gameObject.GetComponent<UILabel>().text = string.Empty;
                }
            }
        }
    }

    void UiHeartPointUpdate()
    {
        // IntUnitization turns the point count's decimal string into the shown form.
        if (heartPointLabel)
        {
            heartPointLabel.text = IntUnitization(heartPoint.ToString());
        }
    }

    void UiPlusHeartPointUpdate(string addPoint)
    {
        if (heartPointParentObj)
        {
            // Sets the "+amount" text and restarts only the tweens in group 1, so other tween
            // groups on the object are not replayed.
            GameObject heartPointPlusObj = heartPointParentObj.transform.Find("HeartPointPlusObj").gameObject;
            heartPointPlusObj.transform.Find ("Label_HeartPointPlus").gameObject.GetComponent<UILabel> ().text = "+"+IntUnitization(addPoint);
            foreach (var item in heartPointPlusObj.GetComponents<UITweener>()) {
                if (item.tweenGroup == 1) {
                    item.ResetToBeginning();
                    item.PlayForward();
                }
            }
        }
    }

    void UiDiaPointUpdate()
    {
        if (diaPointLabel)
        {
            diaPointLabel.text = IntUnitization(diaPoint.ToString());
        }
    }

    void UiSkillUpdate(GameObject ItemSkillObj)//UI_Skill切り替えの処理。今回は特殊なのでfunc化する
    {
        // The index is the third '_' part of the object name, e.g. Btn_Skill_2 gives 2; a name
        // with fewer parts or a non-numeric part throws.
        string itemSkillNum =  ItemSkillObj.transform.name.Split('_')[2];
        int itemSkillIndex = int.Parse(itemSkillNum);

        // Only a ready skill (status 1) is activated; presses in cooldown or while active do
        // nothing.
        if(skillStatus[itemSkillIndex] == 1)//使用可能状態なら
        {
            // Cooldown is zeroed here and fever time is zeroed on expiry in playingUpdate, so both
            // counters start clean for the next cycle.
            skillCoolDownTime[itemSkillIndex] = 0;
            skillStatus[itemSkillIndex] = 2;//使用状態に

            if(itemSkillIndex == 0)
            {
                skillSpawnEvent();
            }
            else if(itemSkillIndex == 1)
            {
                skillSpawnEvent();
            }
            else if(itemSkillIndex == 2)
            {
                // Skill 2 additionally runs Skill3LeafPowerUp on top of the shared spawn event.
                skillSpawnEvent();
                Skill3LeafPowerUp();
            }

        }
    }

    /// <summary>
    /// Returns the tap (type 0) or auto-tap (type 1) value as a BigInteger; other types return 0.
    /// </summary>
    System.Numerics.BigInteger MyMathCoefficient(int costTapItemLvCoefficient,int exponentiation,int type = 0)
    {
        System.Numerics.BigInteger value = System.Numerics.BigInteger.Parse("0");//オーバフロー防止
        if(type == 0)//tap用
        {
            // doubleNum is the number of doubling spans reached; it becomes 2 to that power, or 1
            // when no span is reached, so the multiplication below never multiplies by 0.
            long doubleNum =  Mathf.CeilToInt((float)(exponentiation / Constant.MATH_DOUBLE_SPAN_LV));
            if(doubleNum >= 1){
                doubleNum = (long)Math.Pow(2, doubleNum);
                // A double too large for long can come back negative when cast, which the negative
                // test catches along with the upper cap.
                if(doubleNum >= 9223372036854770000 || doubleNum < 0){
                    doubleNum = 9223372036854770000;
                }
            }else{
                doubleNum = 1;//0の時後の掛け算回避
            }

            // Integer division by 3 happens before the float cast, so the ceiling changes nothing,
            // e.g. 10 gives 3 and 2 gives 0, which is then raised to 1.
            costTapItemLvCoefficient = Mathf.CeilToInt((float)(costTapItemLvCoefficient / 3));
            if(costTapItemLvCoefficient < 1)
            {
                costTapItemLvCoefficient = 1;
            }

            // Base product: coefficient × level × doubling factor, all in BigInteger so no step
            // overflows.
            value = costTapItemLvCoefficient;
            value *= exponentiation;
            value *= doubleNum;
            int campingNumMagnification = 1;
            // Above level 1000 the level is quadrupled for the segment factor only, and the result
            // is scaled by animalCnt + 1.
            if(exponentiation > 1000)
            {
                exponentiation *= 4;
                campingNumMagnification = animalCnt+1;
            }
            // Integer division, e.g. level 1000 gives 120 + 12 = 132, while level 1600 becomes
            // 6400 and gives 120 + 80 = 200.
            int segmentLv = 120 + (exponentiation/80);
            value *= segmentLv ;

            value *= campingNumMagnification ;

        }
        else if(type == 1)//オートメーションポイントタップアイテム用
        {
            long doubleNum =  Mathf.CeilToInt((float)(exponentiation / Constant.MATH_DOUBLE_SPAN_LV));
            if(doubleNum >= 1){
                doubleNum = (long)Math.Pow(2, doubleNum);
                if(doubleNum >= 9223372036854770000 || doubleNum < 0){
                    doubleNum = 9223372036854770000;
                }
            }else{
                doubleNum = 1;//0の時後の掛け算回避
            }

            costTapItemLvCoefficient = Mathf.CeilToInt((float)(costTapItemLvCoefficient / 3));
            if(costTapItemLvCoefficient < 1)
            {
                costTapItemLvCoefficient = 1;
            }

            value = costTapItemLvCoefficient;
            value *= exponentiation;
            value *= doubleNum;

        }
        // Values longer than 81 decimal digits are replaced by a fixed all-nines number so the
        // display cannot grow beyond it.
        if(value.ToString().Length > 81 )//campingの表示限界超えた場合。
        {
            value = BigInteger.Parse("99999999999999999999999999999999999999999999999999999999999999999999999999999999");
        }
        return value;

    }


    void UiMissionBoardUpdate()
    {
        // Runs only when the mission popup exists and is active, and rows are refreshed only while
        // the daily scroll view is active.
        if(popupMenu && popupMenu.transform.Find("Popup_Switch/MenuType_6"))
        {
            GameObject itemPopupMenuType = popupMenu.transform.Find("Popup_Switch/MenuType_6").gameObject;
            if(itemPopupMenuType.active)
            {
                string message = string.Format(LocalizationManager.Get("POPUP_DAILY_MISSION_LIMIT_MSG"),DailyLimitTime(0));
                itemPopupMenuType.transform.Find("Label_LimitMessage").gameObject.GetComponent<UILabel>().text = message;

                GameObject scrollViewMissionDaily = itemPopupMenuType.transform.Find("ScrollView_Mission_Daily").gameObject;

                if(scrollViewMissionDaily.active)
                {
                    GameObject grid = scrollViewMissionDaily.transform.Find("UIGrid").gameObject;

                    // Rows are named Mission_Daily_1 to MISSION_TYPE.max, matching the 1-based
                    // mission numbers used by UiMissionUpdate.
                    for(int i = 1; i<=(int)Constant.MISSION_TYPE.max; i++)
                    {
                        GameObject ItemObj = grid.transform.Find("Mission_Daily_"+i).gameObject;
                        UiMissionUpdate(ItemObj,0,i);//ミッション名等
                    }
                }
            }
        }
    }

    void MissionStatusCheck()
    {
        // Once the alert flag is set the whole check is skipped, so the badge stays on until
        // something else clears the flag.
        if(!missionAlertFlg)
        {
            for(int missionNum = 1; missionNum<=(int)Constant.MISSION_TYPE.max; missionNum++)
            {
                int showMission = 0;
                // Status 2 (claimed) is skipped; status 0 or 1 is re-evaluated from the daily
                // counters.
                if(SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[missionNum-1] == 2) continue;

                switch(missionNum)
                {
                    case 1:
                        int loginBonus = SaveData.Instance.jsonUtility_DAILY_LOGIN_BONUS;
                        if(loginBonus == 1)
                        {
                            showMission = 1;
                        }
                        break;
                    case 2://タップ2000回！
                        int tapCount = SaveData.Instance.jsonUtility_DAILY_TAP_COUNT;
                        if(tapCount >= 2000)
                        {
                            showMission = 1;
                        }
                        break;
                    case 3://スキル５回！
                        int skillUseCount = SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT;
                        if(skillUseCount >= 5)
                        {
                            showMission = 1;
                        }

                        break;
                    case 4:
                        // long.Parse throws if the saved daily play time is not an integer string.
                        long playTime =  long.Parse(SaveData.Instance.jsonUtility_DAILY_PLAY_TIME);
                        if(playTime >= 1800)
                        {
                            showMission = 1;
                        }
                        break;

                    case 5://自分以外に４つの達成
                        int achievedCount = 0;
                        // Counts missions 1 to 4 whose status is above 0, so both reached and
                        // claimed ones count toward mission 5.
                        for(int countNum = 0; countNum <= 3; countNum++)
                        {
                            if(SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[countNum] > 0)
                            {
                                achievedCount++;
                            }
                        }
                        if(achievedCount >= 4)
                        {
                            showMission = 1;
                        }
                        break;

                    default:
                        break;
                }
                // The first mission that is reached and not yet claimed sets the flag and ends the
                // scan.
                if(showMission == 1)
                {
                    missionAlertFlg = true;
                    break;
                }

            }

            if(missionAlertFlg)
            {
                popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive(true);
            }
        }
    }

    //ミッションボタンの更新
    void UiMissionUpdate(GameObject ItemObj,int itemType = 0,int itemNum = 0, bool clickFlg = false)
    {
        // missionStatus is 0 in progress, 1 reached and 2 claimed; itemNum must be 1 or more
        // because it indexes the saved status array at itemNum - 1.
        int missionStatus = 0;
        int itemUpTypeNum = 0;
        int pickUpPoint = 0;
        float rate = 0;
        switch(itemNum)
        {
            case 1:
                
                itemUpTypeNum = 0;
                pickUpPoint = 20;
                int loginBonus = SaveData.Instance.jsonUtility_DAILY_LOGIN_BONUS;
                if(loginBonus == 1)
                {
                    missionStatus = 1;
                }
                // rate is progress toward the goal, e.g. 500 taps gives 500 / 2000 = 0.25; it is
                // clamped to 1 below.
                rate = loginBonus / 1f;
                break;
            case 2://タップ2000回！
               
                itemUpTypeNum = 0;
                pickUpPoint = 20;
                int tapCount = SaveData.Instance.jsonUtility_DAILY_TAP_COUNT;
                if(tapCount >= 2000)
                {
                    missionStatus = 1;
                }
                rate = tapCount / 2000f;

                break;
            case 3://スキル５回！
                
                itemUpTypeNum = 1;
                pickUpPoint = 10;
                int skillUseCount = SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT;
                if(skillUseCount >= 5)
                {
                    missionStatus = 1;
                }
                rate = skillUseCount / 5f;

                break;
            case 4:
                
                itemUpTypeNum = 0;
                pickUpPoint = 20;
                long playTime =  long.Parse(SaveData.Instance.jsonUtility_DAILY_PLAY_TIME);
                if(playTime >= 1800)
                {
                    missionStatus = 1;
                }
                rate = playTime / 1800f;

                break;

            case 5://自分以外に４つの達成
                
                itemUpTypeNum = 0;
                pickUpPoint = 80;
                int achievedCount = 0;
                for(int i = 0; i <= 3; i++)
                {
                    if(SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[i] > 0)
                    {
                        achievedCount++;
                    }
                }
                if(achievedCount >= 4)
                {
                    missionStatus = 1;
                }
                rate = achievedCount / 4f;


                break;

            default:
                break;
        }
        // A saved claimed status overrides the recomputed one, so progress counters cannot unlock
        // a reward twice.
        if(SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[itemNum-1] == 2)
        {
            missionStatus = 2;
        }

        // A claim needs a reached mission plus clickFlg; type 0 pays pickUpPoint dia, type 1
        // raises tapItemLv[0] by 10 and recomputes plusTapPoint with the type 1 formula.
        if(missionStatus == 1 && clickFlg)
        {
            missionStatus = 2;
            if(itemUpTypeNum == 0)
            {
                Sound.PlaySe("se_dia_get_point");
                diaPoint = diaPoint + pickUpPoint;
                UiDiaPointUpdate();
            }
            else if(itemUpTypeNum == 1)
            {
                Sound.PlaySe("se_dia_get_point");
                tapItemLv[0] += 10;
                ItemsDataSet(1,0,tapItemLv[0]);
                var value = MyMathCoefficient((int)tapItemLvCoefficient,tapItemLv[0],1);
                plusTapPoint = value;
            }

            // The claimed state is written to SaveData before saving, so a later refresh takes the
            // status 2 path above.
            SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[itemNum-1] = 2;
            PlayerPrefsToSaveData();
        }
        else if(missionStatus == 1)
        {
            // A reached but unclaimed mission is saved as 1 on every refresh that sees it,
            // including each second the board is open.
            SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[itemNum-1] = 1;
            PlayerPrefsToSaveData();
        }

        if(rate > 1f)
        {
            rate = 1f;
        }

        // The progress meter uses the clamped rate, so overachieving shows a full bar.
        ItemObj.transform.Find("LockMenu/Sprite_SpanMeter").gameObject.GetComponent<UISprite>().fillAmount = rate;

        //cost等に応じて表示を変更していく。
        ItemObj.transform.Find("LockMenu/Label_Growth_1_ItemName").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("MISSION_DAILY_NAME_"+itemNum.ToString());
        ItemObj.transform.Find("LockMenu/Label_Growth_Info").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("MISSION_DAILY_CONTENT_"+itemNum.ToString());
        if(itemUpTypeNum == 0)
        {
            // Dia rewards show the icon-font glyph and "+points"; the level-up reward clears the
            // glyph and shows the item name with the level bonus.
            ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet/Label_IconFont").gameObject.GetComponent<UILabel>().text = "\uF219";
            ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet/Label_RewardGetPoint").gameObject.GetComponent<UILabel>().text = "+"+pickUpPoint;
        }
        else if(itemUpTypeNum == 1)
        {
            ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet/Label_IconFont").gameObject.GetComponent<UILabel>().text = "";
            ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet/Label_RewardGetPoint").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("ITEM_NAME_1_1") + "\nLv +" + pickUpPoint;
        }

        // The claim button is enabled only for status 1; status 2 also replaces the reward text
        // with the claimed message.
        if(missionStatus == 1)
        {
            ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet").gameObject.GetComponent<UIButton>().isEnabled = true;
        }
        else if(missionStatus == 2)
        {
            ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet/Label_IconFont").gameObject.GetComponent<UILabel>().text = "";
            ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet/Label_RewardGetPoint").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("UI_MISSION_GET_REWARD_BTN_MSG");
            ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet").gameObject.GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            ItemObj.transform.Find("LockMenu/Btn_Mission_RewardGet").gameObject.GetComponent<UIButton>().isEnabled = false;
        }
        
    }

    /// <summary>
    /// Returns 1 when the item is affordable and its prerequisite is met, 2 when affordable but the
    /// prerequisite is missing, and 4 when the currency is short or the type is outside 1 to 4.
    /// </summary>
    int ItemBuyCondition(int itemType, int itemNum, int targetItemLv, string costStr)
    {
        // BigInteger.Parse throws if costStr is not an integer string.
        BigInteger cost = BigInteger.Parse(costStr);

        bool buyHeartPointCondition = false;
        bool buyDiaPointCondition = false;
        bool buyChangeItemCondition = false;//あるアイテムを所持することで、購入が可能になるパターンのときに使う
        int condNum = 0;

        // Types 1 to 3 are priced in heart points; type 4 is checked against dia points below.
        if(heartPoint >= cost)
        {
            if(itemType == 1)
            {
                buyHeartPointCondition = true;
                buyDiaPointCondition = true;
                buyChangeItemCondition = true;
            }
            else if(itemType == 2)
            {
                buyHeartPointCondition = true;
                if(itemNum == 0)
                {
                    // Example: a type 2, item 0 purchase with tapItemLv[0] at 9 and enough hearts
                    // returns 2, and at level 10 it returns 1.
                    if(tapItemLv[0] >= 10) buyChangeItemCondition = true;
                }
                else if(itemNum == 3)
                {
                    if(collectionItemLv[2] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 4)
                {
                    if(autoItemLv[3] >= 40) buyChangeItemCondition = true;
                }
                else if(itemNum == 6)
                {
                    if(collectionItemLv[5] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 7)
                {
                    if(collectionItemLv[5] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 8)
                {
                    if(autoItemLv[0] >= 100) buyChangeItemCondition = true;
                }
                else if(itemNum == 9)
                {
                    if(collectionItemLv[7] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 10)
                {
                    if(autoItemLv[4] >= 40) buyChangeItemCondition = true;
                }
                else if(itemNum == 11)
                {
                    if(autoItemLv[10] >= 50) buyChangeItemCondition = true;
                }
                else if(itemNum == 14)
                {
                    if(autoItemLv[12] >= 200) buyChangeItemCondition = true;
                }
                else
                {
                    // Item numbers without a listed prerequisite are treated as unlocked.
                    buyChangeItemCondition = true;
                }

                if(buyChangeItemCondition) buyDiaPointCondition = true;
            }
            else if(itemType == 3)
            {
                buyHeartPointCondition = true;
                if(itemNum == 1)
                {
                    if(collectionItemLv[0] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 2)
                {
                    if(collectionItemLv[1] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 3)
                {
                    if(autoItemLv[3] >= 30) buyChangeItemCondition = true;
                }
                else if(itemNum == 4)
                {
                    if(collectionItemLv[3] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 5)
                {
                    if(collectionItemLv[6] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 6)
                {
                    if(autoItemLv[5] >= 50) buyChangeItemCondition = true;
                }
                else if(itemNum == 7)
                {
                    if(collectionItemLv[5] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 8)
                {
                    if(autoItemLv[10] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 9)
                {
                    if(collectionItemLv[5] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 10)
                {
                    if(collectionItemLv[7] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 11)
                {
                    if(autoItemLv[10] >= 100) buyChangeItemCondition = true;
                }
                else
                {
                    buyChangeItemCondition = true;
                }
        
                if(buyChangeItemCondition) buyDiaPointCondition = true;

            }
        }
        // Only type 4 uses dia points; for types 1 to 3 this block changes nothing.
        if(diaPoint >= cost)//diaポイントの場合
        {
            if(itemType == 4)
            {
                buyHeartPointCondition = true;
                if(itemNum == 3)
                {
                    if(autoItemLv[1] >= 20 && autoItemLv[3] >= 40) buyChangeItemCondition = true;
                }
                else if(itemNum == 6)
                {
                    if(autoItemLv[3] >= 40) buyChangeItemCondition = true;
                }
                else if(itemNum == 4)
                {
                    if(autoItemLv[2] >= 19) buyChangeItemCondition = true;
                }
                else if(itemNum == 8)
                {
                    if(collectionItemLv[7] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 9)
                {
                    if(collectionItemLv[8] > 0) buyChangeItemCondition = true;
                }
                else if(itemNum == 10)
                {
                    if(autoItemLv[11] >= 100) buyChangeItemCondition = true;
                }
                else if(itemNum == 11)
                {
                    if(collectionItemLv[10] > 0) buyChangeItemCondition = true;
                }
                else
                {
                    buyChangeItemCondition = true;
                }

                if(buyChangeItemCondition) buyDiaPointCondition = true;

            }
        }

        // Every branch that sets buyChangeItemCondition also sets buyHeartPointCondition, so an
        // unaffordable item falls to 4 whatever its prerequisite.
        if(!buyChangeItemCondition && buyHeartPointCondition )//前提条件を満たしていない判定
        {
            condNum = 2;
        }
        else if(!buyHeartPointCondition && buyChangeItemCondition)
        {
            condNum = 3;
        }
        else if(!buyChangeItemCondition && !buyHeartPointCondition)
        {
            condNum = 4;
        }
        else if( buyDiaPointCondition)
        {
            condNum = 1;
        }

        return condNum;
    }
    /// <summary>
    /// The thumbnail sprite name is built as thumb_item_type_num and assigned only when it differs
    /// from the current name, so unchanged icons are left alone.
    /// </summary>
    void UiItemThumbChange(GameObject prefab, int ResourceItemType, int ResourceItemNum){
        //画像だけ更新させて
        string thumbTextureName = "thumb_item_"+ResourceItemType+"_"+ResourceItemNum;
        UISprite itemIconThumbnailSprite = prefab.transform.Find ("Sprite_ItemIcon").GetComponent<UISprite> ();
        if (itemIconThumbnailSprite.spriteName != thumbTextureName) {
            itemIconThumbnailSprite.spriteName = "thumb_item_"+ResourceItemType+"_"+ResourceItemNum;
        }
    }

}
