/*
 * Reacts to time and input in the 3D world scene, and moves the currency fields heartPoint and
 * diaPoint. Some methods play one-off visual events: camera zoom, a skybox tint chosen from the
 * server time, skill particles and a camera look-at. Others spawn pickups and pruning markers on
 * tagged objects. Taps come in two ways: screenTouchPoint handles taps anywhere, and
 * obj3DTouchPoint handles taps on objects, branching on TouchObjParam.objectType (100 trees, 1
 * heart pickups, 2 diamond pickups). Methods share GameManager fields: skillStatus, where 2
 * switches a skill's effects and bonuses on, the point totals and the item level arrays.
 * UiItemScrollViewUpdate reloads those arrays and starts coroutines to redraw the shop lists.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Numerics;
using UnityEngine.SceneManagement;

using Facebook.Unity;
using Firebase.Messaging;


public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Sets the observation camera's maximum zoom-out to toZoomOutLimit and tweens to it over 5
    /// seconds, but only if the limit differs from the current one, so repeating a limit starts no
    /// tween. type 1 picks the easeInOutExpo curve and schedules DelayPowerLight one second later;
    /// any other type uses easeOutQuad. The Invoke comes before the comparison, so type 1 fires
    /// DelayPowerLight even when no zoom happens.
    /// </summary>
    void ZoomAnimEvent(float toZoomOutLimit, int type = 0)
    {
        string easeType = "easeOutQuad";
        if (type == 1)
        {
            easeType = "easeInOutExpo";
            Invoke("DelayPowerLight", 1f);
        }
        else
        {
            easeType = "easeOutQuad";
        }
        float toOutZoomLimit = camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut;
        toOutZoomLimit = toZoomOutLimit;
        if (toOutZoomLimit != camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut)
        {
            camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut = toOutZoomLimit;
            camera3dObservationObj.GetComponent<ObservationCamera>().ZoomOutEvent(5f, easeType);
        }

    }

    /// <summary>
    /// Tints the skybox by copying the current skybox material and setting its _Color1 and _Color2.
    /// Because each branch copies rather than edits, the scene's own material keeps its colors.
    /// type 0 picks a palette from the server time and may turn on snow. Types 1, 2 and 3 force the
    /// day, night and evening palettes. Any other type changes nothing, so the cleanup at the end
    /// skips.
    /// </summary>
    void DayAndNightEvent(int type = 0)
    {
        // Kept so the end of the method can tell whether a branch replaced the skybox.
        Material oldSkybox = RenderSettings.skybox;

        if (type == 0)
        {
            // Month, day and hour come from the DateTime that TimeUtil.GetDateTime builds from the
            // shared now value.
            System.DateTime serverTime = TimeUtil.GetDateTime(now);


            int month = serverTime.Month;
            int day = serverTime.Day;
            int hour = serverTime.Hour;

            // Snow shows in December from the 18th on, and in January and February, but not on
            // days divisible by 3. For example, 9 January gives no snow and 10 January gives snow.
            // This code only ever switches the snow object on; nothing here turns it off.
            if (month >= 12 || month <= 2)
            {
                if (month == 12 && day < 18)
                {
                }
                else
                {
                    if (day % 3 == 0)
                    {
                    }
                    else
                    {

                        if (particleStageObj)
                        {
                            particleStageObj.transform.Find("WorldParticle_Snow").gameObject.SetActive(true);
                        }

                    }


                }
            }

            // DateTime.Hour is 0 to 23, so hours 17 and 18 get the evening colors, 19 to 23 and 0
            // to 6 get the night colors, and 7 to 16 get the day colors. For example, hour 18 is
            // evening and hour 6 is night.
            if (hour >= 17 && hour <= 18)
            {
                Material mt = new Material(RenderSettings.skybox);
                mt.SetColor("_Color1", new Color(0.90588f, 0.58039f, 0.0f));
                mt.SetColor("_Color2", new Color(1f, 0.55686f, 0.0f));


                RenderSettings.skybox = mt;
            }
            else if (hour > 18 && hour <= 24 || hour < 7)
            {
                Material mt = new Material(RenderSettings.skybox);
                mt.SetColor("_Color1", Color.black);
                mt.SetColor("_Color2", Color.blue);

                RenderSettings.skybox = mt;
            }
            else
            {
                Material mt = new Material(RenderSettings.skybox);
                mt.SetColor("_Color2", Color.white);
                mt.SetColor("_Color1", new Color(0.31764f, 0.74117f, 0.52941f));

                RenderSettings.skybox = mt;

            }
        }

        // Types 1 to 3 ignore the clock. The skill code below passes 2 to force night while the
        // firefly or aurora effect runs.
        if (type == 1)
        {
            Material mt = new Material(RenderSettings.skybox);
            mt.SetColor("_Color2", Color.white);
            mt.SetColor("_Color1", new Color(0.31764f, 0.74117f, 0.52941f));

            RenderSettings.skybox = mt;

        }

        if (type == 2)
        {
            Material mt = new Material(RenderSettings.skybox);
            mt.SetColor("_Color1", Color.black);
            mt.SetColor("_Color2", Color.blue);

            RenderSettings.skybox = mt;
        }
        if (type == 3)
        {
            Material mt = new Material(RenderSettings.skybox);

            mt.SetColor("_Color1", new Color(0.90588f, 0.58039f, 0.0f));
            mt.SetColor("_Color2", new Color(1f, 0.55686f, 0.0f));


            RenderSettings.skybox = mt;
        }

        // The copy made by the last call is freed once replaced; the scene's own skybox never is.
        if (RenderSettings.skybox != oldSkybox)
        {
            if (skyboxCopy) Destroy(skyboxCopy);
            // skyboxCopy remembers the material this method made, so the next call can destroy it.
            // Repeated calls from the skill toggles therefore leave only one copy alive.
            skyboxCopy = RenderSettings.skybox;
        }
    }
    /// <summary>
    /// Syncs the world effects with skillStatus. Slot 0 is the firefly particle, slot 1 rain and
    /// slot 2 aurora. A status of 2 switches a slot's particle on and plays its sound; any other
    /// status switches it off. Slots 0 and 2 also force the night sky and a black ambient color.
    /// Every branch needs particleStageObj: without it nothing toggles and no use is counted.
    /// Sounds replay on every call while a skill is active.
    /// </summary>
    void skillSpawnEvent()
    {
        bool skillUseResult=false;
        
        // The loop runs to SKILL_TYPE.max, but only indices 0, 1 and 2 have branches; any higher
        // index does nothing.
        for (int i = 0; i < (int)Constant.SKILL_TYPE.max; i++)
        {
            if (i == 0)
            {
                if (skillStatus[i] == 2)
                {
                    if (particleStageObj)
                    {
                        particleStageObj.transform.Find("Skill_WorldParticle_FireFly").gameObject.SetActive(true);
                        Sound.PlaySe("se_skill_0_firefly", -1, 0.7f);
                        DayAndNightEvent(2);
                        RenderSettings.ambientSkyColor = Color.black;
                        skillUseResult = true;
                    }
                }
                else
                {

                    if (particleStageObj)
                    {
                        particleStageObj.transform.Find("Skill_WorldParticle_FireFly").gameObject.SetActive(false);

                        //オーロラを同時に呼べない仕様としてる。どっちも呼ぶと、決まったらすぐ月だから、雰囲気が台無し
                        if (skillStatus[2] != 2)
                        {


                            // Mode 0 re-derives the palette from the server time, so turning the
                            // effect off returns to whatever the clock gives.
                            DayAndNightEvent(0);
                            RenderSettings.ambientSkyColor = Color.white;
                        }


                    }

                }
            }else if (i == 1)
            {
                if (skillStatus[i] == 2)
                {
                    if (particleStageObj)
                    {
                        particleStageObj.transform.Find("Skill_Particle_Rain").gameObject.SetActive(true);
                        Sound.PlaySe("se_rain_30sec", -1, 0.7f);
                        skillUseResult = true;
                    }
                }
                else
                {
                    if (particleStageObj)
                    {
                        particleStageObj.transform.Find("Skill_Particle_Rain").gameObject.SetActive(false);
                    }

                }
            }
            else if (i == 2)
            {
                if (skillStatus[i] == 2)
                {
                    if (particleStageObj)
                    {
                        particleStageObj.transform.Find("Skill_Particle_Aurora").gameObject.SetActive(true);
                        Sound.PlaySe("se_skill_2_aurora", -1, 0.7f);
                        DayAndNightEvent(2);
                        RenderSettings.ambientSkyColor = Color.black;
                        skillUseResult = true;
                    }
                }
                else
                {
                    if (particleStageObj)
                    {
                        particleStageObj.transform.Find("Skill_Particle_Aurora").gameObject.SetActive(false);

                        //オーロラを同時に呼べない仕様としてる。どっちも呼ぶと、決まったらすぐ月だから、雰囲気が台無し
                        if (skillStatus[0] != 2)
                        {


                            DayAndNightEvent(0);
                            RenderSettings.ambientSkyColor = Color.white;
                        }
                    }
                }
            }
        }

        // This adds one per call, not one per active skill: two active skills in one call still
        // add 1 to the daily count.
        if (skillUseResult)
        {
            SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT += 1;
        }

    }
    /// <summary>
    /// Points cam3D at the target and, 2.5 seconds later, DelayDefaultLookAt points it back. If
    /// either object is missing or destroyed, Unity's null check skips both steps.
    /// </summary>
    void LookAtEvent(GameObject target)
    {

        if (target && cam3D)
        {
            cam3D.transform.LookAt(target.transform);
            Invoke("DelayDefaultLookAt", 2.5f);
        }
    }

    /// <summary>
    /// Aims the camera back at a fixed point in the world. It also sets the ambient color to white
    /// whatever skillStatus holds.
    /// </summary>
    void DelayDefaultLookAt()
    {
        RenderSettings.ambientSkyColor = Color.white;
        cam3D.transform.LookAt(new Vector3(-0.05078125f, 5.417419f, -0.02996826f));

    }

    /// <summary>
    /// Puts a single ScissorsObj marker on the largest tree, that is, the objectType 100 object
    /// with objectVal above 5. The first pass finds the highest value and deletes every existing
    /// marker. The second pass attaches the new marker to the object with the matching objectId.
    /// For example, trees with values 4, 7 and 9 get one marker, on the 9. If no tree is above 5,
    /// maxBonsaiId stays -1 and no marker is made.
    /// </summary>
    void SenteiMarkGen()
    {
        //大きくなったらマジックナンバー以上で銀河解杯表示

        float maxVal = 0;
        int maxBonsaiId = -1;
        GameObject[] taggedObjs = GameObject.FindGameObjectsWithTag("3DTouchObj");
        foreach (GameObject obj in taggedObjs)
        {
            // The comparison is strict, so when two trees tie on the highest value, the one found
            // first keeps the marker.
            if (obj.GetComponent<TouchObjParam>() && obj.GetComponent<TouchObjParam>().objectType == 100 && obj.GetComponent<TouchObjParam>().objectVal > 5f && maxVal < obj.GetComponent<TouchObjParam>().objectVal)
            {
                maxVal = obj.GetComponent<TouchObjParam>().objectVal;
                maxBonsaiId = obj.GetComponent<TouchObjParam>().objectId;
            }

            // Every old marker goes, not only those of a tree that led the search.
            if (obj.transform.Find("ScissorsObj"))
            {
                GameObject destroyObj = obj.transform.Find("ScissorsObj").gameObject;
                if (destroyObj)
                {
                    GameObject.Destroy(destroyObj);
                }
            }
        }

        //なんで二回繰り返すか↑で最大値の検知何故か曖昧

        GameObject[] taggedObjs2 = GameObject.FindGameObjectsWithTag("3DTouchObj");
        foreach (GameObject obj in taggedObjs2)
        {
            // The match is by objectId, so any tree sharing the winner's id gets a marker too.
            if (obj.GetComponent<TouchObjParam>() && obj.GetComponent<TouchObjParam>().objectType == 100 && obj.GetComponent<TouchObjParam>().objectId == maxBonsaiId)
            {
                GameObject mainObj = (GameObject)Resources.Load("Prefabs/Effects/Navi/ScissorsObj");

                // The marker is turned to the camera's yaw only, so it faces the viewer
                // horizontally and stays upright.
                GameObject effect = GameObject.Instantiate(mainObj, new Vector3(obj.transform.position.x, obj.transform.position.y, obj.transform.position.z), Quaternion.Euler(0, cam3D.transform.localEulerAngles.y, 0));
                // The fixed name lets the first pass above, and obj3DTouchPoint, find and delete
                // the marker by name.
                effect.name = "ScissorsObj";
                effect.gameObject.transform.parent = obj.gameObject.transform;


            }

        }
    }

    /// <summary>
    /// Replaces the heart pickups. First it destroys every 3DTouchObj whose objectType is 1. Then,
    /// for each GenerateBaseObj with objectType 200, it checks the pickup level at index objectId.
    /// If that level is unlocked (above 0), a heart spawns there with a 50% chance. The count is
    /// checked with &lt;= 1 before it is incremented, so a call makes at most two hearts. Each
    /// heart pops from scale 0.1 to its prefab scale in 0.5 seconds and is destroyed after 10
    /// seconds if nobody collects it.
    /// </summary>
    void PickUpHeartGen()
    {
        int pickUpHeartCnt = 0;
        GameObject[] destroyObjs = GameObject.FindGameObjectsWithTag("3DTouchObj");
        foreach (GameObject obj in destroyObjs)
        {
            if (obj && obj.GetComponent<TouchObjParam>())
            {
                if(obj.GetComponent<TouchObjParam>().objectType == 1)
                {

                GameObject.Destroy(obj);
                }
            }

        }



        GameObject[] objects = GameObject.FindGameObjectsWithTag("GenerateBaseObj");
        foreach (GameObject obj in objects)
        {
            if (obj.GetComponent<TouchObjParam>()&& obj.GetComponent<TouchObjParam>().objectType == 200)
            {


                // Only the iteration where i equals objectId can match, so this reads
                // pickupItemLv[objectId]. A base whose id is outside the array never spawns a
                // heart.
                for (int i = 0; i < pickupItemLv.Length; i++)
                {
                    if (obj.GetComponent<TouchObjParam>().objectId == i && pickupItemLv[i] > 0 && pickUpHeartCnt <= 1)
                    {
                        if (UnityEngine.Random.value > 0.5f)
                        {
                            pickUpHeartCnt++;




                            GameObject toGetPointPrefabs = (GameObject)Resources.Load("Prefabs/Bonsai/TouchObj/Heart_Sphere");



                            // The heart appears 2.8 units above its base and is parented to it, so
                            // it moves with the base.
                            GameObject newToGetPointPrefabs = GameObject.Instantiate(toGetPointPrefabs, new Vector3(
                                obj.transform.position.x,
                                obj.transform.position.y + 2.8f,
                                obj.transform.position.z
                                ), Quaternion.Euler(0, 0, 0));
                            newToGetPointPrefabs.transform.parent = obj.transform;

                            // The heart takes its base's id, so the heart can be traced back to
                            // the base that spawned it.
                            newToGetPointPrefabs.GetComponent<TouchObjParam>().objectId = obj.GetComponent<TouchObjParam>().objectId;

                            Vector3 defaultScale = newToGetPointPrefabs.transform.localScale;

                            newToGetPointPrefabs.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

                            float popOutTime = 0.5f;
                            iTween.ScaleTo(newToGetPointPrefabs, iTween.Hash("x", defaultScale.x, "y", defaultScale.y, "z", defaultScale.z, "easeType", "easeOutCubic", "time", popOutTime));

                            GameObject.Destroy(newToGetPointPrefabs, 10f);

                        }
                    }
                }


            }
        }
    }
    /// <summary>
    /// Runs one second after ZoomAnimEvent with type 1. Switching the StoneDown object off and then
    /// on in the same call re-enables it even when it was already active, so its components run
    /// their enable logic again. It also shows a PowerPointLight at the prefab's own position for 3
    /// seconds and plays a sound.
    /// </summary>
    void DelayPowerLight()
    {
        if (particleStageObj)
        {
            particleStageObj.transform.Find("Event_Particle_StoneDown").gameObject.SetActive(false);

            particleStageObj.transform.Find("Event_Particle_StoneDown").gameObject.SetActive(true);
        }


        GameObject point = (GameObject)Resources.Load("Prefabs/Effects/Common/PowerPointLight");

        GameObject ptl = GameObject.Instantiate(point, point.transform.position, point.transform.rotation);
        GameObject.Destroy(ptl, 3.0f);
        Sound.PlaySe("se_water_zankyou", -1, 0.7f);
    }
    /// <summary>
    /// Adds passive income, but only when plusAutoPoint is above 1; a value of 0 or 1 adds nothing.
    /// The amount is plusAutoPoint × (animalCnt + 1), times 10 while slot 1 (rain) is active. For
    /// example, plusAutoPoint 50 with animalCnt 2 gives 150, or 1500 with rain. Floating text and
    /// the plus display update only in gameMode 0; the total and its UI update in every mode.
    /// </summary>
    void autoPoint() { 
        if(plusAutoPoint > 1)
        {
            BigInteger convertValue = 0;

            convertValue = plusAutoPoint;

            convertValue = plusAutoPoint * (animalCnt + 1 );
            if (skillStatus[1] == 2)
            {

                convertValue *= 10;
            }
            heartPoint += convertValue;

            UiHeartPointUpdate();
            if (gameMode == 0)
            {
                GameObject toGetPointPrefabs = (GameObject)Resources.Load("Prefabs/Effects/Navi/PlusText");

                GameObject newToGetPointPrefabs = GameObject.Instantiate(toGetPointPrefabs, toGetPointPrefabs.transform.position, Quaternion.Euler(0, -180, 0));
                newToGetPointPrefabs.GetComponent<TextMesh>().text = "+ " + IntUnitization(convertValue.ToString());
                // The fourth component, 0.5, makes the passive-income text half transparent.
                newToGetPointPrefabs.GetComponent<TextMesh>().color = new Color(0.7590f, 0.957f, 0.508f,0.5f);

                newToGetPointPrefabs.GetComponent<TextMesh>().fontSize = 40;
                GameObject.Destroy(newToGetPointPrefabs, 3.0f);

                UiPlusHeartPointUpdate(convertValue.ToString());
            }

            

        }
    }


    /// <summary>
    /// Pays the tap income when the left mouse button or a touch is released, or when forceTap is
    /// set. A forced tap still pays and still shows its effects, but plays no splash sound and is
    /// left out of the daily tap count. The tap value is plusTapPoint, doubled while slot 1 is
    /// active. Passive income and pickups get ×10 instead.
    /// </summary>
    void screenTouchPoint(bool forceTap=false)
    {
        if (Input.GetMouseButtonUp(0) || forceTap)
        {
            if (!forceTap)
            {
            Sound.PlaySe("se_water_basha", -1, 0.7f);
                
            }
            BigInteger getPointVal = plusTapPoint;
            if (skillStatus[1] == 2)
            {

                getPointVal = plusTapPoint * 2;
            }


            heartPoint += getPointVal;


            // While the tutorial page is 2 or lower, the first tap and then every tap from the
            // tenth on call TutorialEventCheck. For example, tap 1 calls it, taps 2 to 9 do not,
            // and taps 10, 11 and onward each call it.
            if (tutorialSelectPageNum <= 2)
            {
                tutorialTapCount++;

                if (tutorialTapCount == 1)
                {
                    TutorialEventCheck();
                }
                else if (tutorialTapCount >= 10)
                {
                    TutorialEventCheck();

                }

            }

            UiHeartPointUpdate();


            if (gameMode == 0)
            {

                GameObject toGetPointPrefabs = (GameObject)Resources.Load("Prefabs/Effects/Navi/PlusText");

                // Yawed to match the camera, so the text faces the viewer.
                GameObject newToGetPointPrefabs = GameObject.Instantiate(toGetPointPrefabs, toGetPointPrefabs.transform.position, Quaternion.Euler(0, cam3D.transform.localEulerAngles.y, 0));
                newToGetPointPrefabs.GetComponent<TextMesh>().text = "+ " + IntUnitization(getPointVal.ToString());
                GameObject.Destroy(newToGetPointPrefabs, 3.0f);
            }


            // The ring spawns at the prefab's stored position, not at the tapped point. It is made
            // in every game mode.
            GameObject ringPrefab = (GameObject)Resources.Load("Prefabs/Effects/Vendor/RingImpactGreen_GOOD");

            GameObject ringEffect = GameObject.Instantiate(ringPrefab, ringPrefab.transform.position, Quaternion.Euler(0, 0, 0));
            GameObject.Destroy(ringEffect, 1.0f);


            if (!forceTap)
            {
                
            SaveData.Instance.jsonUtility_DAILY_TAP_COUNT += 1;
            }


        }
    }


    /// <summary>
    /// Grows every tree whose objectVal is above 1. It doubles objectVal, capped at 20, and tweens
    /// the scale to twice its current size over 5 seconds. For example, 6 becomes 12, and 15
    /// becomes 20 rather than 30. LSystemsGen.senteiEvent then gets the tree's id and new value, as
    /// pruning does, so the generator sees every change.
    /// </summary>
    void Skill3LeafPowerUp()
    {
        GameObject[] taggedObjs = GameObject.FindGameObjectsWithTag("3DTouchObj");
        foreach (GameObject obj in taggedObjs)
        {
            if (obj.GetComponent<TouchObjParam>() && obj.GetComponent<TouchObjParam>().objectType == 100 && obj.GetComponent<TouchObjParam>().objectVal > 1)
            {
                float toOutVal = 0;


                if (obj.GetComponent<TouchObjParam>().objectVal * 2 > 20)
                {
                    toOutVal = 20;
                    
                }
                else
                {
                    toOutVal = obj.GetComponent<TouchObjParam>().objectVal * 2;

                }

                // The target scale is read now, so it doubles whatever scale the object has at the
                // moment of the call.
                Vector3 defaultScale = obj.transform.localScale;

                iTween.ScaleTo(obj, iTween.Hash("x", defaultScale.x * 2, "y", defaultScale.y * 2, "z", defaultScale.z * 2, "easeType", "easeOutCirc", "time", 5.0f));
                obj.GetComponent<TouchObjParam>().objectVal = toOutVal;

                lSystemGenObj.GetComponent<LSystemsGen>().senteiEvent(obj.GetComponent<TouchObjParam>().objectId, toOutVal);



            }
        }

    }
    /// <summary>
    /// On mouse or touch release, casts a ray from cam3D through the pointer and acts on the first
    /// collider hit. It returns true when that object is tagged 3DTouchObj, even if it has no
    /// TouchObjParam or no branch matches. A miss, an untagged hit or no release returns false.
    /// </summary>
    bool obj3DTouchPoint()
    {
        bool clickResultFlag = false;
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = cam3D.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit))
            {
                GameObject obj = hit.collider.gameObject;

                if (obj.tag == "3DTouchObj")
                {
                    clickResultFlag = true;


                    if (obj.GetComponent<TouchObjParam>())
                    {
                        if (obj.GetComponent<TouchObjParam>().objectType == 100)
                        {
                            //タッチした時の対象の大きさを取得し、半分にする。
                            if (obj.GetComponent<TouchObjParam>().objectVal > 2)
                            {

                                Sound.PlaySe("se_sentei", -1, 0.7f);
                                // Pruning a tree removes its marker; SenteiMarkGen may then mark
                                // it again later.
                                if (obj.transform.Find("ScissorsObj"))
                                {
                                    GameObject destroyObj = obj.transform.Find("ScissorsObj").gameObject;
                                    if (destroyObj)
                                    {
                                        GameObject.Destroy(destroyObj);
                                    }
                                }


                                Vector3 defaultScale = obj.transform.localScale;
                                //テストタッチ後大きさ半分タッチオブジェクト挙動仕様
                                iTween.ScaleTo(obj, iTween.Hash("x", defaultScale.x / 2, "y", defaultScale.y / 2, "z", defaultScale.z / 2, "easeType", "easeOutCirc", "time", 0.5f));



                                GameObject ringPrefab = (GameObject)Resources.Load("Prefabs/Effects/Vendor/RingImpactGreen_GOOD_SenteiEf");

                                GameObject ringEffect = GameObject.Instantiate(ringPrefab, obj.transform.position, Quaternion.Euler(0, 0, 0));

                                GameObject.Destroy(ringEffect, 3f);


                                // objectVal is halved together with the scale, and LSystemsGen
                                // gets the same value, so the value and the generator stay in
                                // step.
                                float toOutVal = obj.GetComponent<TouchObjParam>().objectVal / 2;
                                obj.GetComponent<TouchObjParam>().objectVal = toOutVal;

                                lSystemGenObj.GetComponent<LSystemsGen>().senteiEvent(obj.GetComponent<TouchObjParam>().objectId, toOutVal);

                                // The diamond chance uses the value after halving. For example, 10
                                // is halved to 5, giving 5/20 = 0.25. A tree at 40 or more has a
                                // chance of 1 or above, so it always drops.
                                float getDiaPer = obj.GetComponent<TouchObjParam>().objectVal / 20;
                                if (UnityEngine.Random.value < getDiaPer)
                                {

                                    GameObject toGetPointPrefabs = (GameObject)Resources.Load("Prefabs/Bonsai/TouchObj/Dia_Sphere");

                                    // The diamond sits above the tree by the prefab's world
                                    // height. It carries the tree's halved value, which the
                                    // objectType 2 branch turns into diamonds.
                                    GameObject newToGetPointPrefabs = GameObject.Instantiate(toGetPointPrefabs, new Vector3(
                                        obj.transform.position.x,
                                        obj.transform.position.y + toGetPointPrefabs.transform.lossyScale.y,
                                        obj.transform.position.z
                                        ), Quaternion.Euler(0, 0, 0));


                                    Vector3 defaultScale2 = newToGetPointPrefabs.transform.localScale;

                                    newToGetPointPrefabs.GetComponent<TouchObjParam>().objectVal = obj.GetComponent<TouchObjParam>().objectVal;


                                    newToGetPointPrefabs.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

                                    float popOutTime = 0.5f;
                                    iTween.ScaleTo(newToGetPointPrefabs, iTween.Hash("x", defaultScale2.x, "y", defaultScale2.y, "z", defaultScale2.z, "easeType", "easeOutCubic", "time", popOutTime));
                                    //これで上に軽く上がってくる
                                    iTween.MoveBy(newToGetPointPrefabs, iTween.Hash("y", defaultScale2.y * 2, "easeType", "easeOutCubic", "time", popOutTime));


                                    // Diamonds that are not tapped disappear after 10 seconds.
                                    GameObject.Destroy(newToGetPointPrefabs, 10f);


                                }
                            }
                        }
                        else if (obj.GetComponent<TouchObjParam>().objectType == 1)
                        {
                            // A heart pays pickItemPlusPoint, or ten times that while slot 1 is
                            // active. The total, a pink floating number and a burst effect appear
                            // at the heart.
                            Sound.PlaySe("se_dia_get_point", -1, 0.7f);
                            int itemLv = 1;
                            BigInteger convertValue = 0;
                            convertValue = pickItemPlusPoint * itemLv;
                            
                            if (skillStatus[1] == 2)
                            {

                                convertValue = pickItemPlusPoint * 10;
                            }
                            else
                            {

                                convertValue = pickItemPlusPoint;

                            }
                            heartPoint += convertValue;

                            UiHeartPointUpdate();

                            GameObject toGetPointPrefabs = (GameObject)Resources.Load("Prefabs/Effects/Navi/PlusText");

                            GameObject newToGetPointPrefabs = GameObject.Instantiate(toGetPointPrefabs, obj.transform.position, Quaternion.Euler(0, 0, 0));
                            newToGetPointPrefabs.GetComponent<TextMesh>().text = "+ " + IntUnitization(convertValue.ToString());
                            newToGetPointPrefabs.GetComponent<TextMesh>().color = new Color(0.8590f, 0.157f, 0.608f,0.5f);
                            GameObject.Destroy(newToGetPointPrefabs, 3.0f);

                            GameObject ringPrefab = (GameObject)Resources.Load("Prefabs/Effects/Vendor/ChargeYellow_GOOD_HeartGet");

                            GameObject ringEffect = GameObject.Instantiate(ringPrefab, obj.transform.position, Quaternion.Euler(0, 0, 0));
                            GameObject.Destroy(ringEffect, 1.0f);

                            float popOutTime = 0.5f;

                            iTween.ScaleTo(obj, iTween.Hash("x", 0.01f, "y", 0.01f, "z", 0.01f, "easeType", "easeOutCubic", "time", popOutTime));
                            // Untagged, a second tap before the destroy pays nothing.
                            obj.tag = "Untagged";


                            // Destroyed after 1 second, so the 0.5-second shrink finishes first.
                            GameObject.Destroy(obj, 1.0f);

                        }
                        else if (obj.GetComponent<TouchObjParam>().objectType == 2)
                        {
                            Sound.PlaySe("se_dia_get_point", -1, 0.7f);
                            // The product is truncated to an int and then 1 is added, so a diamond
                            // whose product is between 0 and 1 still pays one.
                            int getDiaVal = (int)(obj.GetComponent<TouchObjParam>().objectVal * (tapItemLv[0] / 50));//適当

                            getDiaVal += 1;
                            diaPoint += getDiaVal;

                            UiDiaPointUpdate();

                            GameObject toGetPointPrefabs = (GameObject)Resources.Load("Prefabs/Effects/Navi/PlusText");

                            GameObject newToGetPointPrefabs = GameObject.Instantiate(toGetPointPrefabs, obj.transform.position, Quaternion.Euler(0, 0, 0));
                            newToGetPointPrefabs.GetComponent<TextMesh>().text = "+ " + getDiaVal.ToString();
                            newToGetPointPrefabs.GetComponent<TextMesh>().color = new Color(0f, 0.8745f, 1f,0.5f);
                            GameObject.Destroy(newToGetPointPrefabs, 3.0f);

                            GameObject ringPrefab = (GameObject)Resources.Load("Prefabs/Effects/Vendor/ChargeYellow_GOOD_DiaGet");

                            GameObject ringEffect = GameObject.Instantiate(ringPrefab, obj.transform.position, Quaternion.Euler(0, 0, 0));
                            GameObject.Destroy(ringEffect, 1.0f);

                            float popOutTime = 0.5f;

                            iTween.ScaleTo(obj, iTween.Hash("x", 0.01f, "y", 0.01f, "z", 0.01f, "easeType", "easeOutCubic", "time", popOutTime));
                            // Untagged, a second tap before the destroy pays nothing.
                            obj.tag = "Untagged";

                            GameObject.Destroy(obj, 1.0f);

                        }

                    }


                    // Returns as soon as a tagged object is hit, whichever branch ran.
                    return clickResultFlag;
                }
            }
        }


        return clickResultFlag;
    }


    /// <summary>
    /// Hides the ×10 and ×100 level-up buttons on each active scroll view's rows. Scroll view 0 has
    /// one row, view 1 has 15 and view 2 has 12, named Item_0 upward. View 3 is checked for being
    /// active but has no branch, so its buttons stay as they are. Each path is found before
    /// SetActive, so rows without a button are skipped.
    /// </summary>
    void itemCost10Cost100BtnUpdate()
    {
        for (int y = 0; y <= 3; y++)
        {
            if (ScrollViewTypeObjs[y].active)
            {
                int type = y + 1;

                if (type == 1)
                {
                    for (int i = 0; i < 1; i++)
                    {

                        if (ScrollViewTypeObjs[y].transform.Find("UIGrid/Item_" + i.ToString() + "/UnLockMenu/Btn_Growth_Jump10_LvUp"))
                        {
                            ScrollViewTypeObjs[y].transform.Find("UIGrid/Item_" + i.ToString() + "/UnLockMenu/Btn_Growth_Jump10_LvUp").gameObject.SetActive(false);
                        }
                        if (ScrollViewTypeObjs[y].transform.Find("UIGrid/Item_" + i.ToString() + "/UnLockMenu/Btn_Growth_Jump100_LvUp"))
                        {
                            ScrollViewTypeObjs[y].transform.Find("UIGrid/Item_" + i.ToString() + "/UnLockMenu/Btn_Growth_Jump100_LvUp").gameObject.SetActive(false);
                        }

                    }
                }
                else if (type == 2)
                {
                    for (int i = 0; i < 15; i++)
                    {
                        if (ScrollViewTypeObjs[y].transform.Find("UIGrid/Item_" + i.ToString() + "/UnLockMenu/Btn_Growth_Jump10_LvUp"))
                        {

                            ScrollViewTypeObjs[y].transform.Find("UIGrid/Item_" + i.ToString() + "/UnLockMenu/Btn_Growth_Jump10_LvUp").gameObject.SetActive(false);



                        }
                        if (ScrollViewTypeObjs[y].transform.Find("UIGrid/Item_" + i.ToString() + "/UnLockMenu/Btn_Growth_Jump100_LvUp"))
                        {
                            ScrollViewTypeObjs[y].transform.Find("UIGrid/Item_" + i.ToString() + "/UnLockMenu/Btn_Growth_Jump100_LvUp").gameObject.SetActive(false);


                        }

                    }
                }
                else if (type == 3)
                {
                    for (int i = 0; i < 12; i++)
                    {
                        if (ScrollViewTypeObjs[y].transform.Find("UIGrid/Item_" + i.ToString() + "/UnLockMenu/Btn_Growth_Jump10_LvUp"))
                        {

                            ScrollViewTypeObjs[y].transform.Find("UIGrid/Item_" + i.ToString() + "/UnLockMenu/Btn_Growth_Jump10_LvUp").gameObject.SetActive(false);



                        }
                        if (ScrollViewTypeObjs[y].transform.Find("UIGrid/Item_" + i.ToString() + "/UnLockMenu/Btn_Growth_Jump100_LvUp"))
                        {
                            ScrollViewTypeObjs[y].transform.Find("UIGrid/Item_" + i.ToString() + "/UnLockMenu/Btn_Growth_Jump100_LvUp").gameObject.SetActive(false);


                        }

                    }
                }

            }

        }


    }






    /// <summary>
    /// Writes MyMathCoefficient's results for levels 0 to 1499 to the log in two blocks. The first
    /// block uses mode 0 with the cost coefficients: the tap table, the 15 auto entries and the 12
    /// pickup entries. That is 28 × 1500 = 42,000 values. The second block uses mode 1 with the
    /// effect coefficients; its auto and pickup rows appear only for items whose level is above 0.
    /// </summary>
    void BenchMarkTest()
    {
        int maxNum = 1500;

        BigInteger value = BigInteger.Parse("0");

        string outputString = string.Empty;
        // Each section header is prefixed with the current value: 0 at the start, and the last
        // computed value after that.
        outputString += value.ToString() + "\n ===コスト=== \n";
        outputString += value.ToString() + "\n ===盆栽=== \n";
        for (int i = 0; i < 1; i++)
        {
            for (int j = 0; j < maxNum; j++)
            {
                value = MyMathCoefficient((int)costTapItemLvCoefficient, j, 0);

                outputString += value.ToString() + "\n";
            }
        }



        outputString += value.ToString() + "\n ===環境=== \n";

        for (int i = 0; i < 15; i++)
        {
            for (int j = 0; j < maxNum; j++)
            {
                value = MyMathCoefficient(costAutoItemLvCoefficient[i], j, 0);

                outputString += value.ToString() + "\n";
            }
        }


        outputString += value.ToString() + "\n ===pickUP=== \n";
        for (int i = 0; i < 12; i++)
        {
            for (int j = 0; j < maxNum; j++)
            {
                value = MyMathCoefficient(costPickupItemLvCoefficient[i], j, 0);

                outputString += value.ToString() + "\n";
            }
        }




        //コスト終わり
        Debug.Log("output!!!!! \n" + outputString);
        outputString = string.Empty;
        outputString += value.ToString() + "\n ===効果=== \n";
        outputString += value.ToString() + "\n ===盆栽=== \n";
        for (int i = 0; i < 1; i++)
        {
            for (int j = 0; j < maxNum; j++)
            {

                // The tap coefficient is cast to int before the call, the same as in the cost
                // pass.
                value = MyMathCoefficient((int)costTapItemLvCoefficient, j, 1);
                outputString += value.ToString() + "\n";
            }
        }



        outputString += value.ToString() + "\n ===環境=== \n";

        for (int i = 0; i < 15; i++)
        {
            for (int j = 0; j < maxNum; j++)
            {
                // The lock check is on slot i inside the level loop, so a locked slot adds no
                // lines at all.
                if (autoItemLv[i] > 0)
                {
                    BigInteger outValue = MyMathCoefficient(autoItemLvCoefficient[i], j, 1);
                    outputString += outValue.ToString() + "\n";

                }
            }
        }


        outputString += value.ToString() + "\n ===pickUP=== \n";
        for (int i = 0; i < 12; i++)
        {
            for (int j = 0; j < maxNum; j++)
            {
                if (pickupItemLv[i] > 0)
                {
                    BigInteger outValue = MyMathCoefficient(pickupItemLvCoefficient[i], j, 1);
                    outputString += outValue.ToString() + "\n";

                }
            }
        }






        Debug.Log("output!!!!! \n" + outputString);
    }









    /// <summary>
    /// Refreshes one shop list. datatype is scrollViewIndex + 1 and picks the rows and the level
    /// array: 1 is tapItemLv (1 row), 2 is autoItemLv (15), 3 is pickupItemLv (12) and 4 is
    /// collectionItemLv (12). Each row's level is reloaded with ItemsDataLoad, and a coroutine is
    /// started to redraw the row. AddUiItemUpdateCoroutine runs when addModeFlg is set, with an
    /// extra argument of 1 for type 1 and 4 for type 4; otherwise UiItemUpdateCoroutine runs.
    /// Setting choiceItemEventFlg makes the matching row keep its stored level and get no
    /// coroutine.
    /// </summary>
    void UiItemScrollViewUpdate(int scrollViewIndex, bool addModeFlg = false, bool choiceItemEventFlg = false, int choiceItemType = 0, int choiceItemNum = 0)
    {
        int datatype = scrollViewIndex + 1;


        // Returns early if the scroll view for this index is missing or destroyed.
        if (!ScrollViewTypeObjs[scrollViewIndex])
        {
            return;
        }


        GameObject scrollGrid = ScrollViewTypeObjs[scrollViewIndex].transform.Find("UIGrid").gameObject;



        if (!scrollGrid)
        {
            return;
        }


        if (datatype == 1)
        {
            for (int i = 0; i < 1; i++)
            {
                if (choiceItemEventFlg && datatype == choiceItemType && choiceItemNum == i)
                {
                    continue;
                }

                tapItemLv[i] = ItemsDataLoad(datatype, i);
                if (addModeFlg)
                {

                    StartCoroutine(AddUiItemUpdateCoroutine(scrollGrid, datatype, i, 1));

                }
                else
                {
                    StartCoroutine(UiItemUpdateCoroutine(scrollGrid, datatype, i));

                }
            }
        }
        else if (datatype == 2)
        {
            for (int i = 0; i < 15; i++)
            {
                if (choiceItemEventFlg && datatype == choiceItemType-1 && choiceItemNum == i)
                {
                    continue;
                }
                autoItemLv[i] = ItemsDataLoad(datatype, i);
                if (addModeFlg)
                {

                    StartCoroutine(AddUiItemUpdateCoroutine(scrollGrid, datatype, i));

                }
                else
                {
                    StartCoroutine(UiItemUpdateCoroutine(scrollGrid, datatype, i));

                }
            }
        }
        else if (datatype == 3)
        {

            for (int i = 0; i < 12; i++)
            {
                if (choiceItemEventFlg && datatype == choiceItemType-1 && choiceItemNum == i)
                {
                    continue;
                }
                pickupItemLv[i] = ItemsDataLoad(datatype, i);
                if (addModeFlg)
                {

                    StartCoroutine(AddUiItemUpdateCoroutine(scrollGrid, datatype, i));

                }
                else
                {
                    StartCoroutine(UiItemUpdateCoroutine(scrollGrid, datatype, i));

                }
            }
        }
        else if (datatype == 4)
        {

            for (int i = 0; i < 12; i++)
            {
                if (choiceItemEventFlg && datatype == choiceItemType-1 && choiceItemNum == i)
                {
                    continue;
                }
                collectionItemLv[i] = ItemsDataLoad(datatype, i);
                if (addModeFlg)
                {

                    StartCoroutine(AddUiItemUpdateCoroutine(scrollGrid, datatype, i, 4));

                }
                else
                {
                    StartCoroutine(UiItemUpdateCoroutine(scrollGrid, datatype, i));

                }
            }
        }

        if (addModeFlg)
        {


            // Only add mode re-lays the grid and resets the scroll view to its start, after every
            // row's coroutine has been started.
            scrollGrid.GetComponent<UIGrid>().Reposition();
            ScrollViewTypeObjs[scrollViewIndex].GetComponentInChildren<UIScrollView>().ResetPosition();
        }



    }
}
