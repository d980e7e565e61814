/*
 * Routes NGUI button taps for the game and switches which popup menu panel is visible.
 * NguiMenuSwitch turns on one child of popupMenu and records its name in selectedMenu. For the
 * play panel it also stores the labels, menus, tabs and scroll views that the click handler needs
 * later, so it must run for "2_Play" before those buttons are handled. OnClick hands each tap to
 * OnClickNotify, which plays a button sound and then branches on selectedMenu, on popupMode (0 for
 * the play screen, 1 or more while a popup is open) and on the tapped button's name. Tutorial
 * progress in tutorialSelectPageNum can block taps, and many handlers save settings through
 * PlayerPrefs or reload a scene.
 */
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public partial class GameManager : MonoBehaviour {

	/// <summary>
	/// Turns on the child of popupMenu whose name matches popupMenuName and turns off every other
	/// child, except "0_Common". If no child matches, selectedMenu keeps its old value and only
	/// "0_Common" stays active.
	/// </summary>
	private void NguiMenuSwitch (string popupMenuName)
	{
		foreach (Transform child in popupMenu.transform)
		{
			if (child.gameObject.name == popupMenuName) {
				child.gameObject.SetActive (true);
				// OnClickNotify switches on this value, so it decides which button handlers are
				// live.
				selectedMenu = popupMenuName;

				if (popupMenuName == "1_Top") {
					// Only the exact language "Japanese" shows the Ja logo and effect objects. Any
					// other language shows the En pair.
					if (Localization.language == "Japanese") {
						child.Find ("Day_Opening/Logo_Ja_Obj").gameObject.SetActive (true);
						child.Find ("Day_Opening/Logo_En_Obj").gameObject.SetActive (false);
						child.Find ("Day_Opening/Ef_Ja_Obj").gameObject.SetActive (true);
						child.Find ("Day_Opening/Ef_En_Obj").gameObject.SetActive (false);
					} else {
						child.Find ("Day_Opening/Logo_Ja_Obj").gameObject.SetActive (false);
						child.Find ("Day_Opening/Logo_En_Obj").gameObject.SetActive (true);
						child.Find ("Day_Opening/Ef_Ja_Obj").gameObject.SetActive (false);
						child.Find ("Day_Opening/Ef_En_Obj").gameObject.SetActive (true);
					}
				} else if (popupMenuName == "2_Play") {
					// These lookups fill the fields that the "2_Play" branch of OnClickNotify
					// uses, such as MenusObj, tabsObj, ScrollViewTypeObjs and skillsMenuObj. Tab
					// clicks rely on them being set here first.
					comboLabelObj = child.Find ("Meters/Label_Combo").gameObject;
					comboLabel = comboLabelObj.GetComponent("UILabel") as UILabel;

					heartPointParentObj = child.Find ("Meters/HeartPoint").gameObject;
					GameObject heartPointLabelObj = heartPointParentObj.transform.Find ("Label_HeartPoint").gameObject;
					heartPointLabel = heartPointLabelObj.GetComponent("UILabel") as UILabel;
					GameObject diaPointLabelObj = child.Find ("Meters/HeartPoint/DiaPoint/Label_DiaPoint").gameObject;
					diaPointLabel = diaPointLabelObj.GetComponent("UILabel") as UILabel;

					MenusObj = child.Find ("Menus").gameObject;
					skillsMenuObj = MenusObj.transform.Find ("SkillMenu/Item_Skills").gameObject;

					skillStatusObj = child.Find ("Meters/Balloon_SkillStatus").gameObject;
					BtnMenuAccordion = child.Find ("BtnMenuAccordion").gameObject;
					tabsObj = child.Find ("Menus/Tabs").gameObject;

					// Stores ScrollView_Type1 to ScrollView_Type4 at indexes 0 to 3. A view that
					// is already active is refreshed before the loop below sets which view is
					// shown.
					for(int i=0;i<=3;i++){
						ScrollViewTypeObjs[i] = child.Find ("Menus/ScrollView_Type"+(i+1)).gameObject;
						if (ScrollViewTypeObjs [i].active) {
							UiItemScrollViewUpdate (i, true);
						}
					}
					for(int i=1;i<=4;i++) {
						// selectTab is 1-based and the array is 0-based, so tab 3 shows
						// ScrollViewTypeObjs[2]. A selectTab outside 1 to 4 hides all four views.
						if(i==selectTab) {
							ScrollViewTypeObjs [i-1].SetActive (true);
							// The selected tab's background gets the brighter green, and every
							// other tab gets the darker one. OnClickNotify uses the same two
							// colors.
							tabsObj.transform.Find ("BtnItemTab_" + i + "/Background").gameObject.GetComponent<UISprite>().color = new Color (0.230f, 0.53f, 0.3f, 1f);
						} else {
							ScrollViewTypeObjs [i-1].SetActive (false);
							tabsObj.transform.Find ("BtnItemTab_" + i + "/Background").gameObject.GetComponent<UISprite>().color = new Color (0.125f, 0.265f, 0.15f, 1f);
						}
					}
					// The skill menu is shown only on tab 1.
					if (selectTab == 1) {
						skillsMenuObj.SetActive (true);
					} else {
						skillsMenuObj.SetActive (false);
					}
						
					StatusUIParentObj = child.Find ("StatusMenus").gameObject;
					BalloonParentObj = child.Find ("Balloon").gameObject;
						
					// In gameMode 0 the accordion menu opens, the Hide button and the 3D
					// observation camera's script is turned off. Any other mode shows the Show
					// button and the Cardboard button instead.
					if (gameMode == 0) {
						BtnMenuAccordion.SetActive (true);
						BtnMenuAccordion.transform.Find ("BtnMenuAccordionShow").gameObject.SetActive (false);
						BtnMenuAccordion.transform.Find ("BtnMenuAccordionHide").gameObject.SetActive (true);
						BtnMenuAccordion.transform.Find ("Btn_GoogleVRCardBoard").gameObject.SetActive (false);
						camera3dObservationObj.GetComponent<ObservationCamera> ().enabled = false;
						AccordionMenuSwitch (true);
					} else {
						//めくりメニュー
						BtnMenuAccordion.transform.Find ("BtnMenuAccordionShow").gameObject.SetActive (true);
						BtnMenuAccordion.transform.Find ("BtnMenuAccordionHide").gameObject.SetActive (false);
						BtnMenuAccordion.transform.Find ("Btn_GoogleVRCardBoard").gameObject.SetActive (true);
						camera3dObservationObj.GetComponent<ObservationCamera> ().enabled = true;
						AccordionMenuSwitch (false);
					}

					// The mission badge follows missionAlertFlg. Tapping Btn_MissionBoard clears
					// the flag and hides the same badge.
					if (missionAlertFlg) {
						child.Find ("Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive (true);
					} else {
						child.Find ("Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive (false);
						}

					DebugMenusObj = child.Find ("DebugMenus").gameObject;
					// The debug panel's starting visibility comes from debugMenuShow.
					// Btn_DebugMenusShow toggles it later.
					if (debugMenuShow) {
						DebugMenusObj.SetActive (true);
					} else {
						DebugMenusObj.SetActive (false);
					}
				}
			} else {
				child.gameObject.SetActive (false);
			}

			//常に表示するメニューがあれば常に表示
			if(child.gameObject.name == "0_Common"){
				// This check comes after the match and else branches, so "0_Common" is turned back
				// on even though the else branch just turned it off.
				child.gameObject.SetActive (true);
			}
		}

	}

	//NGUIのボタンタッチ時に処理を走らせる
	public void OnClick()
	{
		// UIButton.current is the NGUI button whose event is being handled. When it is not set,
		// the tap is ignored.
		if (!UIButton.current)
			return;
		OnClickNotify ();
	}

	private void OnClickNotify()
	{
		//通報がなければ処理しない
		if (!UIButton.current)
			return;

		onClickingTime = 0.2f;

		// The sound plays before the tutorial gate below, so a tap the gate rejects still makes
		// the button sound.
		Sound.PlaySe ("se_btn_common",-1,0.7f);

		switch (selectedMenu) {
		case "2_Play":
			if (popupMode == 0) {
				// While the tutorial is below page 12, only the button named in
				// tutorialLimitBtnName or Btn_TutorialSkip gets past here. Every other tap
				// returns.
				if (tutorialSelectPageNum < 12) {
					if (UIButton.current.name.Equals (tutorialLimitBtnName)) {
						// A growth button that matches the limit name still passes only for the
						// row whose id is 0. The id is the second '_' part of the button's
						// grandparent name, so "X_0" passes and "X_2" returns.
						if (UIButton.current.name.IndexOf ("Btn_Growth_") != -1) {
							GameObject growthObj = UIButton.current.gameObject.transform.parent.gameObject.transform.parent.gameObject;
							string[] tempStr = growthObj.transform.name.Split ('_');
							int growthId = int.Parse (tempStr [1]);
							if (growthId != 0) {
								return;
							}
						}
					} else if (UIButton.current.name.Equals ("Btn_TutorialSkip")) {
						// Page 20 is above the gate's limit of 12.
						tutorialSelectPageNum = 20;
						TutorialEventCheck ();
					} else {
						return;
					}
				}
				if (UIButton.current.name.IndexOf ("BtnItemTab_") != -1) {
					// For example, "BtnItemTab_3" splits into "BtnItemTab" and "3", which gives
					// selectTab 3.
					string[] tempStr = UIButton.current.gameObject.transform.name.Split ('_');
					selectTab = int.Parse (tempStr[1]);

					// Each tutorial page here expects one tab: page 4 tab 2, page 6 tab 4, page 8
					// tab 3 and page 10 tab 1. Any other pairing does not move the tutorial on.
					if (tutorialSelectPageNum == 4 && selectTab == 2) {
						TutorialEventCheck ();
					} else if (tutorialSelectPageNum == 6 && selectTab == 4) {
						TutorialEventCheck ();
					} else if (tutorialSelectPageNum == 8 && selectTab == 3) {
						TutorialEventCheck ();
					} else if (tutorialSelectPageNum == 10 && selectTab == 1) {
						TutorialEventCheck ();
					}

					for(int i=1;i<=4;i++) {
						if(i==selectTab) {
							// A missing scroll view is skipped, so its tab color is not changed
							// either.
							if (ScrollViewTypeObjs [i-1]) {
								ScrollViewTypeObjs [i-1].SetActive (true);

								GameObject parentBoardObj = MenusObj.transform.Find ("ParentBoardObj").gameObject;
								UITweener[] uITweenerModels = parentBoardObj.GetComponents<UITweener>();

								foreach(UITweener item in uITweenerModels) {
									// Group 1 tweens on the board and group 2 tweens on the tab
									// background restart from the beginning on each tab change.
									if (item.tweenGroup == 1) {
										item.ResetToBeginning ();
										item.PlayForward ();
									}
								}

								GameObject btnItemTabObj = tabsObj.transform.Find ("BtnItemTab_" + i.ToString () + "/Background").gameObject;
								UITweener[] uITweenerModels2 = btnItemTabObj.GetComponents<UITweener>();

								foreach(UITweener item in uITweenerModels2) {
									if (item.tweenGroup == 2) {
										item.ResetToBeginning ();
										item.PlayForward ();
									}
								}


								itemCost10Cost100BtnUpdate ();
								UiItemScrollViewUpdate (selectTab - 1);


								// During the tutorial the panel's clip offset moves down by a
								// fixed amount and dragging is turned off. Otherwise the scroll
								// position is reset and dragging is turned back on.
								if (tutorialSelectPageNum < 12) {
									Vector2 tempVec2 = ScrollViewTypeObjs [i - 1].GetComponent<UIPanel> ().clipOffset;
									ScrollViewTypeObjs [i - 1].GetComponent<UIPanel> ().clipOffset = new Vector2 (tempVec2.x, tempVec2.y - 427.9375f);
									ScrollViewTypeObjs [i - 1].GetComponent<UIScrollView> ().enabled = false;
								} else {
									ScrollViewTypeObjs [i - 1].GetComponent<UIScrollView> ().ResetPosition ();
									ScrollViewTypeObjs [i - 1].GetComponent<UIScrollView> ().enabled = true;
								}

								tabsObj.transform.Find ("BtnItemTab_" + i + "/Background").gameObject.GetComponent<UISprite>().color = new Color (0.230f, 0.53f, 0.3f, 1f);

							}
						} else {
							if (ScrollViewTypeObjs [i-1]) {
								ScrollViewTypeObjs [i-1].SetActive (false);
								tabsObj.transform.Find ("BtnItemTab_" + i + "/Background").gameObject.GetComponent<UISprite>().color = new Color (0.125f, 0.265f, 0.15f, 1f);
							}
						}
					}
					if (selectTab == 1) {
						skillsMenuObj.SetActive (true);
					} else {
						skillsMenuObj.SetActive (false);
					}
				} else if (UIButton.current.name.IndexOf ("Btn_Growth_") != -1) {
					
					// The row id comes from the button's grandparent name, in the same way as the
					// tutorial check above. typeNum is the current tab.
					GameObject growthObj = UIButton.current.gameObject.transform.parent.gameObject.transform.parent.gameObject;

					UITweener[] uITweenerModels = UIButton.current.GetComponents<UITweener>();
					foreach(UITweener item in uITweenerModels) {
						if (item.tweenGroup == 10) {
							item.ResetToBeginning ();
							item.PlayForward ();
						}
					}

					string[] tempStr = growthObj.transform.name.Split ('_');
					int typeNum = selectTab;
					int itemNum = int.Parse (tempStr [1]);

					// Jump10 buttons pass 1 and Jump100 buttons pass 2. Any other growth button
					// passes 0. Each kind calls UiItemUpdate twice with the same arguments, first
					// with false and then with true.
					if (UIButton.current.name.IndexOf ("Btn_Growth_Jump10_") != -1) {
						UiItemUpdate (growthObj, typeNum, itemNum, 2, 1, false);
						UiItemUpdate (growthObj, typeNum, itemNum, 2, 1, true);
					} else if (UIButton.current.name.IndexOf ("Btn_Growth_Jump100_") != -1) {
						UiItemUpdate (growthObj, typeNum, itemNum, 2, 2, false);
						UiItemUpdate (growthObj, typeNum, itemNum, 2, 2, true);
					} else {
						// For example, tapping a single-level button on item 2 three times after
						// using another item gives 0, then 1, then 2. The first increment is
						// undone by the reset below.
						renzokuLvUpCnt++;
						UiItemUpdate (growthObj, typeNum, itemNum, 2, 0, false);
						UiItemUpdate (growthObj, typeNum, itemNum, 2, 0, true);
					}

					// This compares against the previous tap, so lastItemType and lastItemNum must
					// be written only after it. Tapping another item, or the same item on another
					// tab, resets the counter to 0. A single-level press was already counted above.
					if (lastItemNum != itemNum || lastItemType != typeNum) {
						renzokuLvUpCnt = 0;
						itemCost10Cost100BtnUpdate ();
					} else if (UIButton.current.name.IndexOf ("Btn_Growth_Jump") != -1) {
						renzokuLvUpCnt++;
					}

					lastItemType = typeNum;
					lastItemNum = itemNum;

				} else if (UIButton.current.name.IndexOf ("Btn_Skill_") != -1) {
					if (UIButton.current.name == "Btn_Skill_Charge") {
						// The charge button opens its message popup only when skillChargeStatus is
						// 1. Otherwise the tap does nothing.
						if (skillChargeStatus == 1) {
							Popups (true, 2, 0, LocalizationManager.Get ("MSG_SKILL_CHARGE"));
						}
					} else {
						UiSkillUpdate (UIButton.current.gameObject);
						if (tutorialSelectPageNum == 11) {
							TutorialEventCheck ();
						}
					}
				} else if (UIButton.current.name.IndexOf ("BtnMenuAccordion") != -1) {
					//開いた状態で鉢植えモードに切り替え
					if (UIButton.current.name.Equals ("BtnMenuAccordionShow")) {
						// Show opens the menu and sets gameMode to 0, and Hide closes it and sets
						// 1. These are the two states that NguiMenuSwitch checks when it sets up
						// the panel.
						AccordionMenuSwitch (true);
						gameMode = 0;
					//開いた状態でエディットモードに切り替え
					} else if (UIButton.current.name.Equals ("BtnMenuAccordionHide")) {
						AccordionMenuSwitch (false);
						gameMode = 1;
					}
				} else if (UIButton.current.name.Equals ("Btn_GoogleVRCardBoard")) {
					if (googleVRObj) {
						StartCoroutine (changeCardBoard (true));
					}
				//シェアボタンからのシェア
				} else if (UIButton.current.name.Equals ("Btn_SnsShare")) {
					StartCoroutine (Share());
				//ミッションボードをクリック
				} else if (UIButton.current.name.Equals ("Btn_MissionBoard")) {
					if (missionAlertFlg) {
						// This path must match the badge that NguiMenuSwitch shows under "2_Play".
						popupMenu.gameObject.transform.Find ("2_Play/Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive (false);
					}
					missionAlertFlg = false;
					// Any open popup is closed before popup type 6 is opened.
					Popups (false,0,0,"");
					Popups (true, 6, 1, "");
				}


				//デバッグ用ボタン
				if (UIButton.current.name.Equals ("Btn_DebugMenusShow")) {
					if (DebugMenusObj.active) {
						DebugMenusObj.SetActive (false);
					} else {
						DebugMenusObj.SetActive (true);
					}
				} else if (UIButton.current.name.Equals ("Btn_DebugGrowthNext")) {
					// Only the stored preference gets the next segment count. The live LSystemsGen
					// component keeps its current value.
					int segAdd = lSystemGenObj.GetComponent<LSystemsGen> ().numberSegmentsAdd;
					segAdd++;
					PlayerPrefs.SetInt (Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, segAdd);
					PlayerPrefs.Save ();
				} else if (UIButton.current.name.Equals ("Btn_DebugGrowthReset")) {
					// All preferences and save data are wiped, and then the main scene is
					// reloaded.
					PlayerPrefs.DeleteAll ();
					SaveData.Instance.Delete ();
					Application.LoadLevel ("MainBonsai");
				} else if (UIButton.current.name.Equals ("Btn_DebugHighQuality")) {
					// A new material is built from the current skybox, so the colors are set on
					// that new material and not on the one it was built from.
					Material skybox = new Material (RenderSettings.skybox);
					skybox.SetColor ("_Color1", Color.black);
					skybox.SetColor ("_Color2", Color.blue);
					RenderSettings.skybox = skybox;

					//debugTypeCnt=0:dark
					//debugTypeCnt=1:light
					//debugTypeCnt=2:bloomonbloom
					if (debugTypeCnt == 0) {
						RenderSettings.ambientSkyColor = Color.black;
					} else if (debugTypeCnt == 1) {
						RenderSettings.ambientSkyColor = Color.white;
					} else if (debugTypeCnt == 2) {
						if (cam3D.GetComponent<Bloom> ().enabled) {
							cam3D.GetComponent<Bloom> ().enabled = false;
						} else {
							cam3D.GetComponent<Bloom> ().enabled = true;
						}
					}

					// The counter runs from 0 to 5. Only 0, 1 and 2 change anything, so a full
					// cycle takes six presses.
					debugTypeCnt++;
					if (debugTypeCnt > 5) {
						debugTypeCnt = 0;
					}

				} else if (UIButton.current.name.Equals ("Btn_DebugHeartAdd")) {
					// Doubling leaves a heart total of 0 at 0. Diamonds always go up by 100.
					heartPoint = heartPoint * 2;
					PlayerPrefs.SetString (Constant.PREF_NAME_HEART_POINT, heartPoint.ToString());

					diaPoint = diaPoint + 100;
					PlayerPrefs.SetString (Constant.PREF_NAME_DIA_POINT, diaPoint.ToString());

					PlayerPrefs.Save ();
					UiHeartPointUpdate ();
					UiDiaPointUpdate ();
				} else if (UIButton.current.name.Equals ("Btn_DebugTimeScale")) {
					DebugTimeScale ();
				} else if (UIButton.current.name.Equals ("Btn_DebugLevelHigh2")) {
					// Type 1 sets one item, and types 2 to 4 set five items each, so there are 16
					// ItemsDataSet calls with 2000.
					for (int typeNum = 1; typeNum <= 4; typeNum++) {
						int itemCount = 5;
						if (typeNum == 1) {
							itemCount = 1;
						}
						for (int itemNum = 0; itemNum < itemCount; itemNum++) {
							ItemsDataSet (typeNum, itemNum, 2000);
						}
					}

					heartPoint = 100;
					PlayerPrefs.SetString (Constant.PREF_NAME_HEART_POINT, heartPoint.ToString());

					PlayerPrefs.Save ();
					Application.LoadLevel ("MainBonsai");
				} else if (UIButton.current.name.Equals ("Btn_DebugLevelHigh")) {
					// Here the item counts come from the lengths of the auto, pickup and
					// collection level arrays. Type 1 still sets one item.
					for (int typeNum = 1; typeNum <= 4; typeNum++) {
						int itemCount = 1;
						if (typeNum == 2) {
							itemCount = autoItemLv.Length;
						} else if (typeNum == 3) {
							itemCount = pickupItemLv.Length;
						} else if (typeNum == 4) {
							itemCount = collectionItemLv.Length;
						}
						for (int itemNum = 0; itemNum < itemCount; itemNum++) {
							ItemsDataSet (typeNum, itemNum, 200);
						}
					}

					heartPoint = 100;
					PlayerPrefs.SetString (Constant.PREF_NAME_HEART_POINT, heartPoint.ToString());

					PlayerPrefs.Save ();
					Application.LoadLevel ("MainBonsai");
				} else if (UIButton.current.name.Equals ("Btn_Stop")) {
					Popups (true, 3, 0, "");
				}
			}else if (popupMode >= 1) {
				// Type 1 and type 2 Left buttons only close the popup. Their Right buttons close
				// it and then start video reward 0 or 1.
				if (UIButton.current.name.IndexOf ("Btn_PopupMenuType_") != -1) {
					if (UIButton.current.name == "Btn_PopupMenuType_1_Left") {
						Popups (false, 0, 0, "");
					} else if (UIButton.current.name == "Btn_PopupMenuType_1_Right") {
						Popups (false, 0, 0, "");
						videoRewardStart (0);
					} else if (UIButton.current.name == "Btn_PopupMenuType_2_Left") {
						Popups (false, 0, 0, "");
					} else if (UIButton.current.name == "Btn_PopupMenuType_2_Right") {
						Popups (false, 0, 0, "");
						videoRewardStart (1);
					//BGMミュート
					} else if (UIButton.current.name.Equals ("Btn_PopupMenuType_3_BgmSwitch")) {
						// The mute flag flips between 0 and 1, and its label glyph is updated.
						// Music stops when muted and restarts "bgm_main" when unmuted.
						if (PlayerPrefs.GetInt ("BgmMute", 0) == 0) {
							GameObject tempLabel = UIButton.current.transform.Find ("Label").gameObject;
							tempLabel.GetComponent<UILabel> ().text = "\uF204";
							PlayerPrefs.SetInt ("BgmMute", 1);
							PlayerPrefs.Save ();
							Sound.StopBgm ();
						} else {
							PlayerPrefs.SetInt ("BgmMute", 0);
							PlayerPrefs.Save ();
							GameObject tempLabel = UIButton.current.transform.Find ("Label").gameObject;
							tempLabel.GetComponent<UILabel> ().text = "\uF205";
							Sound.PlayBgm ("bgm_main", true);
						}
						//SEミュート
						} else if (UIButton.current.name.Equals ("Btn_PopupMenuType_3_SeSwitch")) {
						// Only the preference and label change here. No sound call is made.
						if (PlayerPrefs.GetInt ("SeMute", 0) == 0) {
							PlayerPrefs.SetInt ("SeMute", 1);
							PlayerPrefs.Save ();
							GameObject tempLabel = UIButton.current.transform.Find ("Label").gameObject;
							tempLabel.GetComponent<UILabel> ().text = "\uF204";
						} else {
							PlayerPrefs.SetInt ("SeMute", 0);
							PlayerPrefs.Save ();
							GameObject tempLabel = UIButton.current.transform.Find ("Label").gameObject;
							tempLabel.GetComponent<UILabel> ().text = "\uF205";
						}
					//エコモード
					} else if (UIButton.current.name.Equals ("Btn_PopupMenuType_3_EcoSwitch")) {
						// EcoMode runs after the new value is saved, in both branches.
						if (PlayerPrefs.GetInt ("EcoQuality", 0) == 0) {
							PlayerPrefs.SetInt ("EcoQuality", 1);
							PlayerPrefs.Save ();
							GameObject tempLabel = UIButton.current.transform.Find ("Label").gameObject;
							tempLabel.GetComponent<UILabel> ().text = "\uF205";
							EcoMode ();
						} else {
							PlayerPrefs.SetInt ("EcoQuality", 0);
							PlayerPrefs.Save ();
							GameObject tempLabel = UIButton.current.transform.Find ("Label").gameObject;
							tempLabel.GetComponent<UILabel> ().text = "\uF204";
							EcoMode ();
						}
					} else if (UIButton.current.name == "Btn_PopupMenuType_3_Privacy") {
						Application.OpenURL (Constant.PRIVACYPOLICY_URL);
					} else if (UIButton.current.name == "Btn_PopupMenuType_3_Notification") {
						UniLocalNotification.OpenAppSetting ();
						// The time scale is set back to 1 after the app settings are opened.
						Time.timeScale = 1f;
					} else if (UIButton.current.name == "Btn_PopupMenuType_3_CloudSave") {
						CloudSave(0);
					} else if (UIButton.current.name == "Btn_PopupMenuType_3_CloudRestore") {
						Popups (true, 7, 1, LocalizationManager.Get ("POPUP_CLOUD_LOAD_CONFIRM_MSG"));
					} else if (UIButton.current.name == "Btn_PopupMenuType_3_UserTag") {
						UserTagPush ();
					} else if (UIButton.current.name == "Btn_PopupMenuType_7_Left") {
						// Type 7 buttons serve both popupMode 7 and 8. In 7, Left goes back to
						// popup type 3 and Right restores from the cloud. In 8, Left closes the
						// popup and Right quits the app.
						if (popupMode == 7) {
							Popups (true, 3, 0, "");
						} else if (popupMode == 8) {
							Popups (false, 0, 0, "");
						}
					} else if (UIButton.current.name == "Btn_PopupMenuType_7_Right") {
						if(popupMode == 7) {
							CloudRestore ();
						}else if(popupMode == 8) {
							Application.Quit ();
						}
					}
				//ポップアップメニュー閉じる
				} else if (UIButton.current.name.Equals ("Btn_PopupMenu_Close")) {
					Popups (false, 0, 0, "");
				} else if (UIButton.current.name.Equals ("Btn_Start")) {
					NguiMenuSwitch ("2_Play");
				} else if (UIButton.current.name.Equals ("Btn_Home")) {
					Time.timeScale = 1f;
					Application.LoadLevel ("Title");
				} else if (UIButton.current.name.Equals ("Btn_MesNext")) {
					// Tutorial pages below 3 step to the next page and show it again. From page 3
					// on, the tutorial popup closes and time resumes.
					if (tutorialSelectPageNum >= 3) {
						TutorialPopup (false, 0);
						Time.timeScale = 1f;
						if (tutorialSelectPageNum == 3) {
							// Pages 3 to 6 each add 1 to their own counter. Page 3 uses the base
							// key, and pages 4 to 6 add "_4", "_5" or "_6" to it.
							int flg = PlayerPrefs.GetInt (Constant.PREF_NAME_STATUS_TUTORIAL_FLG, 0);
							PlayerPrefs.SetInt (Constant.PREF_NAME_STATUS_TUTORIAL_FLG, flg + 1);
							PlayerPrefs.Save ();
						} else if (tutorialSelectPageNum == 4) {
							int flg = PlayerPrefs.GetInt (Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_4", 0);
							PlayerPrefs.SetInt (Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_4", flg + 1);
							PlayerPrefs.Save ();
						} else if (tutorialSelectPageNum == 5) {
							int flg = PlayerPrefs.GetInt (Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_5", 0);
							PlayerPrefs.SetInt (Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_5", flg + 1);
							PlayerPrefs.Save ();
						} else if (tutorialSelectPageNum == 6) {
							int flg = PlayerPrefs.GetInt (Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_6", 0);
							PlayerPrefs.SetInt (Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_6", flg + 1);
							PlayerPrefs.Save ();
						}

					} else {
						tutorialSelectPageNum = tutorialSelectPageNum + 1;
						TutorialPopup (true, 0);
					}
				} else if (UIButton.current.name.Equals ("Btn_Skip")) {
					TutorialPopup (false, 0);
					Time.timeScale = 1f;
					// Skip writes 1 no matter how much the counter has grown.
					PlayerPrefs.SetInt (Constant.PREF_NAME_STATUS_TUTORIAL_FLG, 1);
					PlayerPrefs.Save ();
				}
				// This check is separate from the chain above, so it runs for any popupMode of 1
				// or more.
				if (UIButton.current.name.Equals ("Btn_Mission_RewardGet")) {
					UITweener[] uITweenerModels = UIButton.current.GetComponents<UITweener>();
					foreach(UITweener item in uITweenerModels) {
						if (item.tweenGroup == 10) {
							item.ResetToBeginning ();
							item.PlayForward ();
						}
					}
					GameObject mission = UIButton.current.gameObject.transform.parent.gameObject.transform.parent.gameObject;
					string[] tempStr = mission.transform.name.Split ('_');
					// The mission number is the third '_' part of the button's grandparent name,
					// so "X_Y_4" gives 4.
					int missionNum = int.Parse (tempStr [2]);
					UiMissionUpdate (mission, 0, missionNum, true);
				}

			}
			break;
		case "1_Top":
			if (UIButton.current.name.Equals ("Btn_Start")) {
				// The event camera is switched off and the main 3D camera on before the game
				// status is set to 0 and "MainBonsai" loads.
				camEvent3D.GetComponent<Camera> ().enabled = false;
				cam3D.GetComponent<Camera> ().enabled = true;
				GameSceneSingleton.Instance.setGameStatus (0);
				Application.LoadLevel ("MainBonsai");
			}
			break;
		default:
			break;
		}

		//レビューポップアップを閉じる
		if (UIButton.current.name.Equals ("popup_review")) {
			ReviewPopup (false,0);
		}
	}
}
