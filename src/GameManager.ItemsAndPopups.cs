/*
 * Drives the growth-item rows, the two kinds of message balloon and the popup menus of the game
 * manager. UiItemUpdate works out the price of the next 1, 10 or 100 levels with MyMathCoefficient
 * and asks ItemBuyCondition whether that price is allowed. It then switches the row between its
 * locked and unlocked panel and recolours the level-up buttons. When asked to buy, it charges
 * heartPoint or diaPoint, writes the new level into the shared level arrays and relabels the row.
 * A refused purchase opens a message through Popups, which shows one MenuType panel and sets
 * Time.timeScale. The balloon methods add prefabs under their parent objects, and status balloons
 * are stacked with the shared statusBalloonCnt counter.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Numerics;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Firebase.Messaging;

public partial class GameManager : MonoBehaviour
{
    /// <summary>
    /// Points the row's level-up buttons at this component's OnClick method, for the main button
    /// and for whichever of the x10 and x100 buttons the panel has.
    /// </summary>
    private void UiItemButtonEventAdd(GameObject prefab)
    {
        // The main button lookup is not checked, so the panel passed in must have a
        // Btn_Growth_LvUp child with a UIButton, or this line throws.
        UIButton btn = prefab.transform.Find("Btn_Growth_LvUp").GetComponent<UIButton>();
        EventDelegate ev = new EventDelegate();
        // NGUI's EventDelegate finds the target by method name, so renaming OnClick would leave
        // these buttons with nothing to call and give no compile error.
        ev.Set(this, "OnClick");
        // Clearing first means each call leaves exactly one delegate on the button. UiItemUpdate
        // calls this on every full refresh, so without the clear the handlers would pile up.
        btn.onClick.Clear();
        btn.onClick.Add(ev);
        // Transform.Find returns null when the child is absent, and the implicit bool of a Unity
        // object is false for null. Panels without jump buttons are therefore skipped.
        if (prefab.transform.Find("Btn_Growth_Jump10_LvUp"))
        {
            UIButton btn10 = prefab.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<UIButton>();
            EventDelegate ev10 = new EventDelegate();
            ev10.Set(this, "OnClick");
            btn10.onClick.Clear();
            btn10.onClick.Add(ev10);
        }
        if (prefab.transform.Find("Btn_Growth_Jump100_LvUp"))
        {
            UIButton btn100 = prefab.transform.Find("Btn_Growth_Jump100_LvUp").GetComponent<UIButton>();
            EventDelegate ev100 = new EventDelegate();
            ev100.Set(this, "OnClick");
            btn100.onClick.Clear();
            btn100.onClick.Add(ev100);
        }

    }
    //アイテムのパラメータを更新
    //引数
    //itemType:アイテムタイプ（ShopItemTypeリストの値参照）（苗木：１、ジョウロ：２、霊験：３、収集アイテム：４）
    //itemNum:アイテムの種類（アイテム種類リストの値参照）
    //addmodeType:要素処理モード（アイテム表示更新：１/レベルアップイベント実施（ポイント計算処理も実施）：２）
    private void UiItemUpdate(GameObject ItemObj, int itemType = 0, int itemNum = 0, int addModeType = 0, int type = 0, bool costUpdateFlg = false)
    {

        // A missing or destroyed row object ends the call here, before any price is worked out or
        // any currency is charged.
        if (!ItemObj)
        {
            return;
        }

        // tmp becomes the panel (UnLockMenu or LockMenu) that every later child lookup goes
        // through. tmpItemLv starts as the target level, stored level plus step size.
        // tmpItemLvLength is the size of the item's level array and bounds the rate loops further
        // down.
        GameObject tmp;
        int tmpItemLv;
        int tmpItemLvLength;
        // The x10 and x100 sums keep their zero start unless renzokuLvUpCnt is above 1. They are
        // also what the jump buttons are checked against and labelled with.
        BigInteger tmpItemCost = BigInteger.Parse("0");
        BigInteger tmpItemCost1 = BigInteger.Parse("0");
        BigInteger tmpItemCostCls10 = BigInteger.Parse("0");
        BigInteger tmpItemCostCls100 = BigInteger.Parse("0");
        // type picks the step size: 0 gives 1, 1 gives 10, 2 gives 100, and any other value keeps
        // 1.
        int levelupCnt = 1;
        if (type == 0)
        {
            levelupCnt = 1;
        }
        else if (type == 1)
        {
            levelupCnt = 10;
        }
        else if (type == 2)
        {
            levelupCnt = 100;
        }

        if (itemType == 1)
        {
            // Example: stored level 5 with type 1 gives a target level of 15.
            tmpItemLv = tapItemLv[itemNum] + levelupCnt;
            tmpItemLvLength = tapItemLv.Length;
            // tmpItemCost is the price of the requested step, and tmpItemCost1 is the one-level
            // price at the target level, which the main button's cost label shows. Both start as
            // the same single price.
            tmpItemCost = MyMathCoefficient((int)costTapItemLvCoefficient, tmpItemLv, 0);
            tmpItemCost1 = MyMathCoefficient((int)costTapItemLvCoefficient, tmpItemLv, 0);

            // With renzokuLvUpCnt above 1, the jump costs are sums of single prices. The x10 cost
            // adds the prices of levels stored+1 to stored+10, and the x100 cost adds stored+1 to
            // stored+100. For type 1 or 2 the matching sum replaces the requested price. For
            // example, from level 5 a x10 step costs the prices of levels 6 through 15 added
            // together.
            if (renzokuLvUpCnt > 1)
            {

                for (int i = 1; i <= 10; i++)
                {
                    tmpItemCostCls10 += MyMathCoefficient((int)costTapItemLvCoefficient, tapItemLv[itemNum] + i, 0);
                }
                for (int i = 1; i <= 100; i++)
                {
                    tmpItemCostCls100 += MyMathCoefficient((int)costTapItemLvCoefficient, tapItemLv[itemNum] + i, 0);
                }
                if (type == 1)
                {
                    tmpItemCost = tmpItemCostCls10;
                }
                else if (type == 2)
                {
                    tmpItemCost = tmpItemCostCls100;
                }
            }
        }
        else if (itemType == 2)
        {
            // Auto items and pickup items use the same pattern as tap items, except that their
            // coefficient comes from a per-item array indexed by itemNum and is passed without a
            // cast.
            tmpItemLv = autoItemLv[itemNum] + levelupCnt;
            tmpItemLvLength = autoItemLv.Length;
            tmpItemCost = MyMathCoefficient(costAutoItemLvCoefficient[itemNum], tmpItemLv, 0);
            tmpItemCost1 = MyMathCoefficient(costAutoItemLvCoefficient[itemNum], tmpItemLv, 0);
            if (renzokuLvUpCnt > 1)
            {
                for (int i = 1; i <= 10; i++)
                {
                    tmpItemCostCls10 += MyMathCoefficient(costAutoItemLvCoefficient[itemNum], autoItemLv[itemNum] + i, 0);
                }
                for (int i = 1; i <= 100; i++)
                {
                    tmpItemCostCls100 += MyMathCoefficient(costAutoItemLvCoefficient[itemNum], autoItemLv[itemNum] + i, 0);
                }
                if (type == 1)
                {
                    tmpItemCost = tmpItemCostCls10;
                }
                else if (type == 2)
                {
                    tmpItemCost = tmpItemCostCls100;
                }
            }
        }
        else if (itemType == 3)
        {
            tmpItemLv = pickupItemLv[itemNum] + levelupCnt;
            tmpItemLvLength = pickupItemLv.Length;
            tmpItemCost = MyMathCoefficient(costPickupItemLvCoefficient[itemNum], tmpItemLv, 0);
            tmpItemCost1 = MyMathCoefficient(costPickupItemLvCoefficient[itemNum], tmpItemLv, 0);
            if (renzokuLvUpCnt > 1)
            {
                for (int i = 1; i <= 10; i++)
                {
                    tmpItemCostCls10 += MyMathCoefficient(costPickupItemLvCoefficient[itemNum], pickupItemLv[itemNum] + i, 0);
                }
                for (int i = 1; i <= 100; i++)
                {
                    tmpItemCostCls100 += MyMathCoefficient(costPickupItemLvCoefficient[itemNum], pickupItemLv[itemNum] + i, 0);
                }
                if (type == 1)
                {
                    tmpItemCost = tmpItemCostCls10;
                }
                else if (type == 2)
                {
                    tmpItemCost = tmpItemCostCls100;
                }
            }
        }
        else if (itemType == 4)
        {
            // Collection items cost the fixed coefficient value for any level and any step size,
            // and they get no jump sums. Their price is charged to diaPoint further down.
            tmpItemLv = collectionItemLv[itemNum] + levelupCnt;
            tmpItemLvLength = collectionItemLv.Length;
            tmpItemCost = costCollectionItemLvCoefficient[itemNum];
            tmpItemCost1 = costCollectionItemLvCoefficient[itemNum];
        }
        else
        {
            // An unknown itemType gets level 0, so the row takes the locked panel, and its prices
            // stay 0.
            tmpItemLv = 0;
            tmpItemLvLength = 0;
            tmpItemCost = 0;
        }

        bool levelupEnableFlg = false;

        // The condition gets the target level and the price as a decimal string. Only a result of
        // 1 allows the step. Results 2 and 4 choose a refusal message below, and any other value
        // is refused without a message.
        int condValue = ItemBuyCondition(itemType, itemNum, tmpItemLv, tmpItemCost.ToString());

        if (condValue == 1)
        {
            levelupEnableFlg = true;
        }


        // From here tmpItemLv is the stored level, unless this call commits a purchase (mode 2,
        // affordable and not a cost refresh), in which case it is the new level. tmpItemCost still
        // holds the price of the requested step either way.
        if (!levelupEnableFlg || addModeType <= 1 || costUpdateFlg)
        {
            // Example: stored level 7 and a x10 request in mode 1 give a target of 17, and this
            // subtraction brings it back to 7 for display.
            tmpItemLv -= levelupCnt;
        }

        // A level above zero shows UnLockMenu and zero shows LockMenu. Later code looks up labels
        // and buttons on tmp in both cases, so both panels need those children.
        if (tmpItemLv > 0)
        {
            ItemObj.transform.Find("UnLockMenu").gameObject.SetActive(true);
            ItemObj.transform.Find("LockMenu").gameObject.SetActive(false);

            tmp = ItemObj.transform.Find("UnLockMenu").gameObject;
        }
        else
        {
            ItemObj.transform.Find("UnLockMenu").gameObject.SetActive(false);
            ItemObj.transform.Find("LockMenu").gameObject.SetActive(true);

            tmp = ItemObj.transform.Find("LockMenu").gameObject;
        }

        // A full refresh happens in mode 1, or when the level is exactly 1, for example right
        // after a first purchase moves the row to the unlocked panel. It reloads the thumbnail
        // with a one-based item number, rewires the buttons and gives all three buttons tweenGroup
        // 10 with the active tint, or 11 with gray.
        if (addModeType == 1 || tmpItemLv == 1)
        {
            UiItemThumbChange(tmp, itemType, itemNum + 1);
            UiItemButtonEventAdd(tmp);
            if (levelupEnableFlg)
            {
                tmp.transform.Find("Btn_Growth_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                tmp.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1.0f);
                if (tmp.transform.Find("Btn_Growth_Jump10_LvUp"))
                {
                    tmp.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                    tmp.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1.0f);
                }
                if (tmp.transform.Find("Btn_Growth_Jump100_LvUp"))
                {
                    tmp.transform.Find("Btn_Growth_Jump100_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                    tmp.transform.Find("Btn_Growth_Jump100_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1.0f);
                }

            }
            else
            {
                tmp.transform.Find("Btn_Growth_LvUp").GetComponent<TweenScale>().tweenGroup = 11;
                tmp.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = Color.gray;
                if (tmp.transform.Find("Btn_Growth_Jump10_LvUp"))
                {
                    tmp.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<TweenScale>().tweenGroup = 11;
                    tmp.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = Color.gray;
                }
                if (tmp.transform.Find("Btn_Growth_Jump100_LvUp"))
                {
                    tmp.transform.Find("Btn_Growth_Jump100_LvUp").GetComponent<TweenScale>().tweenGroup = 11;
                    tmp.transform.Find("Btn_Growth_Jump100_LvUp/Background").GetComponent<UISprite>().color = Color.gray;
                }
                // In mode 0 an unaffordable item ends here, so the point totals and labels below
                // are not refreshed.
                if (addModeType == 0)
                {
                    return;
                }
            }
        }

        // Outside mode 1 only the buttons for the requested step are recoloured. A x100 request
        // tints all three buttons but sets tweenGroup only on the jump buttons. A x10 request
        // tints the x10 button and a single step tints the main button.
        if (addModeType != 1)
        {
            if (levelupEnableFlg)
            {
                if (type == 2)
                {
                    if (tmp.transform.Find("Btn_Growth_Jump100_LvUp"))
                    {
                        tmp.transform.Find("Btn_Growth_Jump100_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                        tmp.transform.Find("Btn_Growth_Jump100_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1.0f);
                    }
                    if (tmp.transform.Find("Btn_Growth_Jump10_LvUp"))
                    {
                        tmp.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                        tmp.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1.0f);
                    }
                    tmp.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1.0f);
                }
                else if (type == 1)
                {
                    if (tmp.transform.Find("Btn_Growth_Jump10_LvUp"))
                    {
                        tmp.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                        tmp.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1.0f);
                    }
                }
                else if (type == 0)
                {
                    tmp.transform.Find("Btn_Growth_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                    tmp.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1.0f);
                }

            }
            else
            {
                // When the step is unaffordable only the main button turns gray, and mode 0 stops
                // here. Mode 2 goes on so that the refusal branch can show its message.
                tmp.transform.Find("Btn_Growth_LvUp").GetComponent<TweenScale>().tweenGroup = 11;
                tmp.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = Color.gray;
                if (addModeType == 0)
                {
                    return;
                }
            }
        }

        // カウンタを加算する場合と、しない場合で分岐して計算
        BigInteger plusPointBase = BigInteger.Parse("1");
        // plusPointBase starts at 1 and collects the per-item gains. The difference between
        // nextNextPlusPointBase and nextPlusPointBase is what the main button shows as "+gain".
        // These sums read the level arrays as they are stored at this point.
        BigInteger nextPlusPointBase = BigInteger.Parse("0");
        BigInteger nextNextPlusPointBase = BigInteger.Parse("0");
        if (itemType == 1)
        {
            // This loop body runs once, for index 0. When tapItemLv[0] is above zero, the rate of
            // item itemNum at its stored level is added to the base of 1.
            for (int i = 0; i < 1; i++)
            {
                if (tapItemLv[i] > 0)
                {
                    plusPointBase += MyMathCoefficient((int)tapItemLvCoefficient, tapItemLv[itemNum], 1);
                }
            }

            nextPlusPointBase = plusPointBase;
            // The next-level figure includes the base 1 in the same way plusPointBase does, so the
            // two cancel in the shown difference. The stored total goes to plusTapPoint.
            nextNextPlusPointBase = MyMathCoefficient((int)tapItemLvCoefficient, tapItemLv[itemNum] + 1, 1) + 1;

            plusTapPoint = nextPlusPointBase;
        }
        else if (itemType == 2)
        {
            // Auto rates are summed over every auto item that has a level above zero, and the sum
            // becomes plusAutoPoint. The displayed gain is the selected item's rate at its stored
            // level +1 minus its rate at the stored level; if those rates were 30 and 40, the
            // label would read +10.
            for (int i = 0; i < tmpItemLvLength; i++)
            {
                if (autoItemLv[i] > 0)
                {
                    plusPointBase += MyMathCoefficient(autoItemLvCoefficient[i], autoItemLv[i], 1);
                }
            }
            nextPlusPointBase = MyMathCoefficient(autoItemLvCoefficient[itemNum], autoItemLv[itemNum], 1);
            nextNextPlusPointBase = MyMathCoefficient(autoItemLvCoefficient[itemNum], autoItemLv[itemNum] + 1, 1);

            plusAutoPoint = plusPointBase;
        }
        else if (itemType == 3)
        {
            // animalCnt is rebuilt from zero as the number of pickup items with a level above
            // zero, while their rates are summed into pickItemPlusPoint.
            animalCnt = 0;
            for (int i = 0; i < tmpItemLvLength; i++)
            {
                if (pickupItemLv[i] > 0)
                {
                    plusPointBase += MyMathCoefficient(pickupItemLvCoefficient[i], pickupItemLv[i], 1);
                    animalCnt++;
                }
            }
            // The next-level pickup rate is taken at tmpItemLv + 1, where tmpItemLv is the level
            // that the adjustment above left.
            nextPlusPointBase = MyMathCoefficient(pickupItemLvCoefficient[itemNum], pickupItemLv[itemNum], 1);
            nextNextPlusPointBase = MyMathCoefficient(pickupItemLvCoefficient[itemNum], tmpItemLv + 1, 1);

            pickItemPlusPoint = plusPointBase;
        }
        else if (itemType == 4)
        {
            // Collection items add no rate, so their gain label shows a difference of zero.
            nextPlusPointBase = 0;
            nextNextPlusPointBase = 0;
        }

        // Currency is charged and the level stored only in mode 2, when the step is allowed and
        // the call is not just a cost refresh.
        if (addModeType == 2)
        {
            if (levelupEnableFlg == true && !costUpdateFlg)
            {
                if (itemType == 1 || itemType == 2 || itemType == 3)
                {
                    if (levelupEnableFlg)
                    {
                        // Tap, auto and pickup items are paid from heartPoint, and each payment
                        // refreshes its counter display.
                        heartPoint -= tmpItemCost;
                        UiHeartPointUpdate();
                    }
                }
                else if (itemType == 4)
                {
                    if (levelupEnableFlg)
                    {
                        diaPoint -= tmpItemCost;
                        UiDiaPointUpdate();
                    }
                }

                // The new level is written into the shared array before ItemsDataSet receives the
                // same value. UiItemThumbChange and LevelUpObjEvent later run against the updated
                // arrays.
                if (itemType == 1)
                {
                    tapItemLv[itemNum] = tmpItemLv;
                    ItemsDataSet(itemType, itemNum, tapItemLv[itemNum]);
                }
                else if (itemType == 2)
                {
                    autoItemLv[itemNum] = tmpItemLv;
                    ItemsDataSet(itemType, itemNum, autoItemLv[itemNum]);
                }
                else if (itemType == 3)
                {
                    pickupItemLv[itemNum] = tmpItemLv;
                    ItemsDataSet(itemType, itemNum, pickupItemLv[itemNum]);
                }
                else if (itemType == 4)
                {
                    collectionItemLv[itemNum] = tmpItemLv;
                    ItemsDataSet(itemType, itemNum, collectionItemLv[itemNum]);
                }
            }
            else
            {
                // Refusal messages use popup menu 4 with argType 1, so Popups shows them without
                // setting Time.timeScale to 0.
                string mesBodyStr = string.Empty;
                if (condValue == 2)
                {
                    mesBodyStr += LocalizationManager.Get("ITEM_CONDITION_NAME_" + itemType.ToString() + "_" + (itemNum + 1).ToString());
                    Sound.PlaySe("se_dialog_get_point", -1, 0.7f);
                    Popups(true, 4, 1, mesBodyStr);
                }
                else if (condValue == 4 && tmpItemLv < 1)
                {
                    // The cost message is used only for items not yet owned (level below 1). It
                    // names the item in corner brackets and names diamonds for collection items or
                    // hearts for the rest.
                    if (itemType == 4)
                    {
                        mesBodyStr += string.Format(LocalizationManager.Get("MES_ITEM_BUY_COST_NG") + "\n", "「" + LocalizationManager.Get("ITEM_NAME_" + itemType.ToString() + "_" + (itemNum + 1).ToString()) + "」", LocalizationManager.Get("UI_DIA_POINT_NAME"));
                    }
                    else
                    {
                        mesBodyStr += string.Format(LocalizationManager.Get("MES_ITEM_BUY_COST_NG") + "\n", "「" + LocalizationManager.Get("ITEM_NAME_" + itemType.ToString() + "_" + (itemNum + 1).ToString()) + "」", LocalizationManager.Get("UI_HEART_POINT_NAME"));
                    }

                    Popups(true, 4, 1, mesBodyStr);
                }

                // After a refused purchase, the consecutive level-up count is reset and the row
                // labels are left as they were. A cost refresh goes on to relabel the row.
                if (!costUpdateFlg)
                {
                    renzokuLvUpCnt = 0;
                    return;
                }
            }
        }

        // Reaching this point in mode 2 without costUpdateFlg means the purchase went through,
        // because a refusal has already returned above. Mode 0 and cost refreshes trigger no
        // level-up event.
        if (!costUpdateFlg)
        {
            if (addModeType == 1)
            {
                LevelUpObjEvent(itemType, itemNum, true, 1);
            }
            else if (addModeType == 2)
            {
                LevelUpObjEvent(itemType, itemNum, false, 0);
            }
        }

        tmp.transform.Find("Label_Growth_1_ItemName").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("ITEM_NAME_" + itemType.ToString() + "_" + (itemNum + 1).ToString());
        // A cost refresh leaves the level label untouched. Collection items never show a level.
        if (!costUpdateFlg)
        {
            if (itemType == 4)
            {
                tmp.transform.Find("Label_Growth_1_Lv").gameObject.GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                tmp.transform.Find("Label_Growth_1_Lv").gameObject.GetComponent<UILabel>().text = "Level " + tmpItemLv;
            }
        }

        // Owned rows show their total rate: tap items also get their rank text, auto items a
        // per-second unit and pickup items the heart point name. Collection items get an empty
        // line.
        if (tmpItemLv > 0)
        {
            if (itemType == 1)
            {
                tmp.transform.Find("Label_Growth_Rank").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("BONSAI_GROWTH_RANK_NAME_" + GetBonsaiRank());
                tmp.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = IntUnitization(plusPointBase.ToString()) + " / Tap";
            }
            else if (itemType == 2)
            {
                tmp.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = IntUnitization(plusPointBase.ToString()) + " / " + LocalizationManager.Get("UI_MES_SECOND");
            }
            else if (itemType == 3)
            {
                tmp.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = IntUnitization(plusPointBase.ToString()) + " / " + LocalizationManager.Get("UI_HEART_POINT_NAME");
            }
            else
            {
                tmp.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = string.Empty;
            }

            // The jump buttons are updated only in mode 2. Each one is shown with its summed cost
            // only while renzokuLvUpCnt is above 1 and ItemBuyCondition returns 1 for that sum;
            // otherwise it is hidden.
            if (addModeType == 2)
            {
                // ×10、×100の場合の必要ポイント算出
                int condJump10Value = ItemBuyCondition(itemType, itemNum, tmpItemLv, tmpItemCostCls10.ToString());
                int condJump100Value = ItemBuyCondition(itemType, itemNum, tmpItemLv, tmpItemCostCls100.ToString());

                if (renzokuLvUpCnt > 1)
                {
                    if (condJump10Value == 1)
                    {
                        if (tmp.transform.Find("Btn_Growth_Jump10_LvUp"))
                        {
                            tmp.transform.Find("Btn_Growth_Jump10_LvUp").gameObject.SetActive(true);
                            tmp.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1.0f);
                            tmp.transform.Find("Btn_Growth_Jump10_LvUp/Label_BtnGrowthCost").gameObject.GetComponent<UILabel>().text = IntUnitization(tmpItemCostCls10.ToString());
                        }

                    }
                    else
                    {
                        if (tmp.transform.Find("Btn_Growth_Jump10_LvUp"))
                        {
                            tmp.transform.Find("Btn_Growth_Jump10_LvUp").gameObject.SetActive(false);
                        }
                    }
                    if (condJump100Value == 1)
                    {
                        if (tmp.transform.Find("Btn_Growth_Jump100_LvUp"))
                        {
                            tmp.transform.Find("Btn_Growth_Jump100_LvUp").gameObject.SetActive(true);
                            tmp.transform.Find("Btn_Growth_Jump100_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1.0f);
                            tmp.transform.Find("Btn_Growth_Jump100_LvUp/Label_BtnGrowthCost").gameObject.GetComponent<UILabel>().text = IntUnitization(tmpItemCostCls100.ToString());
                        }

                    }
                    else
                    {
                        if (tmp.transform.Find("Btn_Growth_Jump100_LvUp"))
                        {
                            tmp.transform.Find("Btn_Growth_Jump100_LvUp").gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (tmp.transform.Find("Btn_Growth_Jump10_LvUp"))
                    {
                        tmp.transform.Find("Btn_Growth_Jump10_LvUp").gameObject.SetActive(false);
                    }
                    if (tmp.transform.Find("Btn_Growth_Jump100_LvUp"))
                    {
                        tmp.transform.Find("Btn_Growth_Jump100_LvUp").gameObject.SetActive(false);
                    }
                }

            }


            if (itemType == 1 || itemType == 2 || itemType == 3)
            {

                //**サークルアニメーション
                if (!costUpdateFlg)
                {
                    // The meter fills with the part of the level inside the current span. Were the
                    // span 25, level 30 would give 5 / 25 = 0.2.
                    float spanMeterVal = (tmpItemLv % Constant.MATH_DOUBLE_SPAN_LV) / Constant.MATH_DOUBLE_SPAN_LV_FLOAT;
                    tmp.transform.Find("Sprite_SpanMeter").gameObject.GetComponent<UISprite>().fillAmount = spanMeterVal;
                    bool spanLvUpFlg = false;
                    // The span effect plays only on a purchase that went through. A x100 step
                    // always plays it. A x10 step plays it when the new level is at most 9 past a
                    // span multiple; with a span of 25, going from 18 to 28 leaves 3, so it plays.
                    // A single step plays it only when it lands exactly on a nonzero multiple.
                    if (addModeType == 2 && levelupEnableFlg)
                    {
                        if (levelupCnt == 100)
                        {
                            spanLvUpFlg = true;
                        }
                        else if (levelupCnt == 10 && (tmpItemLv % Constant.MATH_DOUBLE_SPAN_LV) <= 9)
                        {
                            spanLvUpFlg = true;
                        }
                        else if (tmpItemLv >= Constant.MATH_DOUBLE_SPAN_LV && (tmpItemLv % Constant.MATH_DOUBLE_SPAN_LV) == 0)
                        {
                            spanLvUpFlg = true;
                        }
                    }
                    // Only the tweeners in group 1 on SpanLvUpEffect are replayed. Other tween
                    // groups on the same object are left alone.
                    if (spanLvUpFlg)
                    {
                        GameObject spanLvUpEffectObj = tmp.transform.Find("SpanLvUpEffect").gameObject;
                        UITweener[] spanLvUpTweener = spanLvUpEffectObj.GetComponents<UITweener>();
                        foreach (UITweener eachSpanLvUpTweener in spanLvUpTweener)
                        {
                            if (eachSpanLvUpTweener.tweenGroup == 1)
                            {
                                eachSpanLvUpTweener.ResetToBeginning();
                                eachSpanLvUpTweener.PlayForward();
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the group 1 tweeners are reset, started and disabled straight
                        // away, which leaves them at their start instead of running.
                        GameObject spanLvUpEffectObj = tmp.transform.Find("SpanLvUpEffect").gameObject;
                        UITweener[] spanLvUpTweener = spanLvUpEffectObj.GetComponents<UITweener>();
                        foreach (UITweener eachSpanLvUpTweener in spanLvUpTweener)
                        {
                            if (eachSpanLvUpTweener.tweenGroup == 1)
                            {
                                eachSpanLvUpTweener.ResetToBeginning();
                                eachSpanLvUpTweener.PlayForward();
                                eachSpanLvUpTweener.enabled = false;
                            }
                        }

                    }
                }

            }
        }
        else
        {
            // Rows not yet owned show the item's unlock condition text in place of a rate.
            tmp.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("ITEM_CONDITION_NAME_" + itemType.ToString() + "_" + (itemNum + 1).ToString());
        }

        // The main button always shows the one-level price at the target level, even when a x10 or
        // x100 step was requested.
        tmp.transform.Find("Btn_Growth_LvUp/Label_BtnGrowthCost").gameObject.GetComponent<UILabel>().text = IntUnitization(tmpItemCost1.ToString());
        tmp.transform.Find("Btn_Growth_LvUp/Label_BtnGrowthPlusPoint").gameObject.GetComponent<UILabel>().text = "+" + IntUnitization((nextNextPlusPointBase - nextPlusPointBase).ToString());

    }



    //吹き出しを追加
    //引数 
    //type:吹き出しの種類（文章データ）
    //num:文章内の値に差し込みする値
    //freeMessage:自由文章
    private void BalloonAdd(int type = 0, int num = 0, string freeMessage = "")
    {

        //吹き出しの種類
        string balloonPrefabName = "BtnBalloonSlide";
        // Type 4 uses the large balloon prefab, and every other type uses the sliding one.
        if (type == 4)
        {
            balloonPrefabName = "BtnBalloonBig";
        }
        // The text is written onto the loaded prefab asset before it is instantiated, so the copy
        // carries it. Type 0 and unknown types leave the label as the asset already holds it.
        GameObject prefab = (GameObject)Resources.Load("Prefabs/UI/Balloons/" + balloonPrefabName);

        switch (type)
        {
            case 0:
                break;
            case 1:
                // Type 1 takes its text from the localisation key BALLOON_MESSAGE_1_ followed by
                // num.
                string mesStr1 = LocalizationManager.Get("BALLOON_MESSAGE_1_" + num);
                prefab.transform.Find("Label").gameObject.GetComponent<UILabel>().text = mesStr1;
                break;
            case 4:
                prefab.transform.Find("Label").gameObject.GetComponent<UILabel>().text = freeMessage;
                break;
            default:
                break;
        }

        // The copy is parented under BalloonParentObj through NGUITools, and the copy, not the
        // asset, is destroyed after six seconds.
        GameObject prefabInstance = NGUITools.AddChild(BalloonParentObj, prefab);

        UnityEngine.Object.Destroy(prefabInstance, 6.0f);
    }

    //ステータス吹き出しを追加
    //引数 
    //type:吹き出しの種類
    //freeMessage:自由文章
    private void StatusBalloonAdd(int type = 0, string freeMessage = "", int mode = 0)
    {

        // Nothing is shown when the status UI parent is missing, and the counter is then not
        // advanced.
        if (StatusUIParentObj)
        {
            // Mode 1 destroys an existing balloon of the same type before adding the new one.
            // Other modes let balloons of one type pile up.
            if (mode == 1 && StatusUIParentObj.transform.Find("BtnStatusBalloon_Id_" + type))
            {
                GameObject deletePreBalloon = StatusUIParentObj.transform.Find("BtnStatusBalloon_Id_" + type).gameObject;
                Destroy(deletePreBalloon);
            }
            //吹き出しの種類
            string balloonPrefabName = "BtnStatusBalloon";
            GameObject prefab = (GameObject)Resources.Load("Prefabs/UI/Balloons/" + balloonPrefabName);
            string mesStr1 = string.Empty;
            // Types 1 to 3 insert the matching skill name into that skill's standby message. Any
            // other type shows freeMessage as given.
            switch (type)
            {
                case 1:
                    mesStr1 = string.Format(LocalizationManager.Get("STATUS_MES_STANDBY_SKILL_1"), LocalizationManager.Get("SKILL_NAME_1"));
                    break;
                case 2:
                    mesStr1 = string.Format(LocalizationManager.Get("STATUS_MES_STANDBY_SKILL_2"), LocalizationManager.Get("SKILL_NAME_2"));
                    break;
                case 3:
                    mesStr1 = string.Format(LocalizationManager.Get("STATUS_MES_STANDBY_SKILL_3"), LocalizationManager.Get("SKILL_NAME_3"));
                    break;
                default:
                    mesStr1 = freeMessage;
                    break;
            }
            GameObject prefabInstance = NGUITools.AddChild(StatusUIParentObj, prefab);
            // Named by type, so that mode 1 finds and replaces the type's previous balloon.
            prefabInstance.name = "BtnStatusBalloon_Id_" + type;
            prefabInstance.transform.Find("Label").gameObject.GetComponent<UILabel>().text = mesStr1;
            // Each balloon sits 32 units below the one before it. A count of 0 puts it at y = 1114
            // and a count of 3 at 1018.
            prefabInstance.transform.localPosition = new Vector2(-280, 1114 - (statusBalloonCnt * 32));

            // Nothing shown here lowers statusBalloonCnt, so destroying a balloon does not move
            // later ones back up.
            statusBalloonCnt++;
        }
    }


    // ポップアップ表示
    //　モード→　ステータス　１、ルール　２、設定　３、初期データ読込　６（ミッション・ログイン）
    private void Popups(bool active, int menuType = 0, int argType = 0, string mesBody = "")
    {


        // Does nothing when popupMenu is unset. Only a direct child named Popup_Switch is shown or
        // hidden.
        if (popupMenu)
        {

            foreach (Transform o in popupMenu.transform)
            {


                if (o.name == "Popup_Switch")
                {
                    o.gameObject.SetActive(active);

                    if (active)
                    {
                        // popupMode keeps the requested number, so a request for 8 records 8 even
                        // though panel 7 is the one shown.
                        popupMode = menuType;
                        // 中間報告はタイトル画面のポップアップ使用
                        if (menuType == 8)
                        {
                            menuType = 7;
                        }

                        // Every request except argType 1 sets Time.timeScale to 0, which freezes
                        // time-scaled updates until the popup is closed.
                        if (argType != 1)
                        {
                            Time.timeScale = 0;
                        }

                        // Exactly one of MenuType_1 to MenuType_7 is shown and the others are
                        // hidden. Missing panels are skipped, so a menuType with no panel hides
                        // all of them.
                        for (int i = 1; i <= 7; i++)
                        {
                            if (o.Find("MenuType_" + (i)))
                            {
                                if (menuType == i)
                                {
                                    o.Find("MenuType_" + (i)).gameObject.SetActive(true);
                                    // The body text is replaced only when a non-empty message is
                                    // passed and the panel has a Label_Body with a UILabel.
                                    if (mesBody != string.Empty && o.Find("MenuType_" + (i) + "/Label_Body"))
                                    {
                                        GameObject Popup_body = o.Find("MenuType_" + (i) + "/Label_Body").gameObject;
                                        if (Popup_body.gameObject.GetComponent<UILabel>())
                                        {
                                            Popup_body.GetComponent<UILabel>().text = mesBody;
                                        }
                                    }

                                    // 初期データ読込のページごとに必要な動作
                                    if (menuType == 1)
                                    {
                                        // 余興シーンでステータス移動ボタンを押した場合はResults画面に戻れないため選べないようにする
                                        GameObject amusementStatusBtn = o.Find("MenuType_" + (i) + "/SelectDialog/Btn_PopupMenuType_1_Right").gameObject;
                                        // The right button is enabled only while
                                        // GameSceneSingleton reports mediationIsLoaded.
                                        if (GameSceneSingleton.Instance.mediationIsLoaded())
                                        {

                                            amusementStatusBtn.GetComponent<UIButton>().isEnabled = true;

                                        }
                                        else
                                        {

                                            amusementStatusBtn.GetComponent<UIButton>().isEnabled = false;
                                        }
                                    }
                                    else if (menuType == 2)
                                    {
                                        // 余興シーンでステータス移動ボタンを押した場合はResults画面に戻れないため選べないようにする
                                        GameObject amusementStatusBtn = o.Find("MenuType_" + (i) + "/SelectDialog/Btn_PopupMenuType_2_Right").gameObject;
                                        if (GameSceneSingleton.Instance.mediationIsLoaded())
                                        {

                                            amusementStatusBtn.GetComponent<UIButton>().isEnabled = true;

                                        }
                                        else
                                        {

                                            amusementStatusBtn.GetComponent<UIButton>().isEnabled = false;
                                        }
                                    }
                                    else if (menuType == 3)
                                    {
                                        //スイッチ類の同調
                                        if (PlayerPrefs.GetInt("BgmMute", 0) == 0)
                                        {
                                            GameObject SwitchObj = o.Find("MenuType_" + (i) + "/Btn_PopupMenuType_3_BgmSwitch/Label").gameObject;
                                            SwitchObj.GetComponent<UILabel>().text = "\uF205";
                                        }
                                        else
                                        {
                                            GameObject SwitchObj = o.Find("MenuType_" + (i) + "/Btn_PopupMenuType_3_BgmSwitch/Label").gameObject;
                                            SwitchObj.GetComponent<UILabel>().text = "\uF204";
                                        }
                                        if (PlayerPrefs.GetInt("SeMute", 0) == 0)
                                        {
                                            GameObject SwitchObj = o.Find("MenuType_" + (i) + "/Btn_PopupMenuType_3_SeSwitch/Label").gameObject;
                                            SwitchObj.GetComponent<UILabel>().text = "\uF205";
                                        }
                                        else
                                        {
                                            GameObject SwitchObj = o.Find("MenuType_" + (i) + "/Btn_PopupMenuType_3_SeSwitch/Label").gameObject;
                                            SwitchObj.GetComponent<UILabel>().text = "\uF204";
                                        }
                                        if (PlayerPrefs.GetInt("EcoQuality", 0) == 1)
                                        {
                                            GameObject SwitchObj = o.Find("MenuType_" + (i) + "/Btn_PopupMenuType_3_EcoSwitch/Label").gameObject;
                                            SwitchObj.GetComponent<UILabel>().text = "\uF205";
                                        }
                                        else
                                        {
                                            GameObject SwitchObj = o.Find("MenuType_" + (i) + "/Btn_PopupMenuType_3_EcoSwitch/Label").gameObject;
                                            SwitchObj.GetComponent<UILabel>().text = "\uF204";
                                        }
                                    }
                                    else if (menuType == 6)
                                    {
                                        // The mission board is refreshed first. The five daily
                                        // rows are updated only while the daily scroll view is
                                        // active.
                                        UiMissionBoardUpdate();
                                        GameObject missionParentObj = o.Find("MenuType_" + (i) + "/ScrollView_Mission_Daily").gameObject;

                                        if (missionParentObj.active)
                                        {
                                            GameObject missionParentObjGrid = missionParentObj.transform.Find("UIGrid").gameObject;

                                            //デイリーミッションの表示
                                            for (int i2 = 1; i2 <= 5; i2++)
                                            {

                                                GameObject prefab = missionParentObjGrid.transform.Find("Mission_Daily_" + i2).gameObject;
                                                UiMissionUpdate(prefab, 0, i2, false);
                                            }

                                            // The rows are updated before the grid is repositioned
                                            // and the scroll view reset, so the layout uses their
                                            // new contents.
                                            missionParentObjGrid.GetComponent<UIGrid>().Reposition();
                                            missionParentObj.GetComponentInChildren<UIScrollView>().ResetPosition();
                                        }
                                    }

                                }
                                else
                                {
                                    o.Find("MenuType_" + (i)).gameObject.SetActive(false);
                                }
                            }
                        }


                    }
                    else
                    {
                        // Closing always restores Time.timeScale to 1 and clears popupMode, even
                        // when the popup was opened with argType 1 and never paused.
                        popupMode = 0;
                        Time.timeScale = 1;
                    }
                }
            }
        }
    }

}
