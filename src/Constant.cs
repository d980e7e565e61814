/*
 * Names shared across the game code: the PlayerPrefs keys that SaveData mirrors as jsonUtility_
 * fields, the growth and cost numbers, the suffixes for large numbers, the names of objects that
 * can be spawned, the server addresses built on one base URL, and the enums the game passes
 * around.
 */
using System;

// Fixed values of the game: pref keys, balance constants, object names and server URLs.
public static class Constant
{
    // PlayerPrefs keys
    public const string PREF_NAME_UUID = "PREF_NAME_UUID";
    public const string PREF_NAME_HEART_POINT = "PREF_NAME_HEART_POINT";
    public const string PREF_NAME_DIA_POINT = "PREF_NAME_DIA_POINT";
    public const string PREF_NAME_PLAY_START_TIME = "PREF_NAME_PLAY_START_TIME";
    public const string PREF_NAME_PROGRESS_TIME = "PREF_NAME_PROGRESS_TIME";
    public const string PREF_NAME_PROGRESS_DAY = "PREF_NAME_PROGRESS_DAY";
    public const string PREF_NAME_GROWTH_POINT = "PREF_NAME_GROWTH_POINT";
    public const string PREF_NAME_GROWTH_POINT_TIME = "PREF_NAME_GROWTH_POINT_TIME";
    public const string PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD = "PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD";
    /// <summary>
    /// Ends in an underscore, so it serves as a prefix that something is appended to rather than as
    /// a whole key; the same holds for the next key.
    /// </summary>
    public const string PREF_NAME_ITEMS_TYPE_VAL = "PREF_NAME_ITEMS_TYPE_VAL_";
    public const string PREF_NAME_SKILL_EACH_CHARGE_PROGRESS = "PREF_NAME_SKILL_EACH_CHARGE_PROGRESS_";
    public const string PREF_NAME_SKILL_CHARGE_PROGRESS = "PREF_NAME_SKILL_CHARGE_PROGRESS";
    public const string PREF_NAME_DAILY_SAVE_DATE = "PREF_NAME_DAILY_SAVE_DATE";
    public const string PREF_NAME_TUTORIAL_PAGE_NUM = "PREF_NAME_TUTORIAL_PAGE_NUM";
    public const string PREF_NAME_STATUS_TUTORIAL_FLG = "PREF_NAME_STATUS_TUTORIAL_FLG";
    public const string PREF_NAME_PLAY_COUNT = "PREF_NAME_PLAY_COUNT";

    // Seconds of play for one growth step of the bonsai
    public const long TIME_TO_GROWTH_POINT_UNIT = 3600;
    // Levels between two doublings of cost and gain
    public const int MATH_DOUBLE_SPAN_LV = 25;
    /// <summary>
    /// The float twin keeps fractions in division: level 30 / 25f is 1.2, while 30 / 25 in ints is
    /// 1.
    /// </summary>
    public const float MATH_DOUBLE_SPAN_LV_FLOAT = 25f;
    // Tap item levels that unlock skills 1 and 2
    public const int SKILL_DOUBLE_RELEASE_LV = 20;
    public const int SKILL_LEAF_GROWTH_RELEASE_LV = 50;

    // One suffix per group of three digits, up to 81 digits
    public static readonly string[] INT_SUFFIX_STR = {
        "", "K", "M", "B", "T",
        "aa", "ab", "ac", "ad", "ae", "af", "ag", "ah", "ai", "aj", "ak",
        "al", "am", "an", "ao", "ap", "aq", "ar", "as", "at", "au", "av"
    };

    /// <summary>
    /// Twelve names, the same count as the type 3 and type 4 item rows in SaveData and in the
    /// scene's scroll views.
    /// </summary>
    public static readonly string[] GENERATE_ANIMAL_OBJS = {
        "Item_Obj_Animal_Sparrow", "Item_Obj_Animal_Rabbit", "Item_Obj_Animal_Squirrel", "Item_Obj_Animal_Goat",
        "Item_Obj_Animal_Tortoise", "Item_Obj_Animal_Tanuki", "Item_Obj_Animal_Kingfisher", "Item_Obj_Animal_Deer",
        "Item_Obj_Animal_Crane", "Item_Obj_Animal_RedPanda", "Item_Obj_Animal_Fox", "Item_Obj_Animal_Monkey"
    };

    // mod_resource_n opens island n + 1; Item_Obj_ResN_ goes on island N + 1, Item_Obj_Deco_ on the main one
    public static readonly string[] GENERATE_DECO_OBJS = {
        "Item_Obj_Deco_Lantern", "Item_Obj_Deco_WindChime", "Item_Obj_Deco_Torii", "Item_Obj_Deco_SteppingStones",
        "Item_Obj_Deco_Bridge", "mod_resource_1", "Item_Obj_Res1_Pagoda", "mod_resource_2",
        "Item_Obj_Res2_TeaHouse", "Item_Obj_Res2_PaperLanterns", "mod_resource_3", "Item_Obj_Res3_MoonDeck"
    };

    // The game server (the stand-in in stubs/ listens here)
    public const string API_BASE_URL = "http://localhost:18080/";
    /// <summary>
    /// The id is appended right after "id=", so the save address is the base URL followed by
    /// save?id= and the id; the stub server answers the save, load and usertag paths.
    /// </summary>
    public const string MY_SET_API_URL = API_BASE_URL + "save?id=";
    public const string MY_GET_API_URL = API_BASE_URL + "load?id=";
    public const string MY_USERTAG_API_URL = API_BASE_URL + "usertag?id=";
    public const string PRIVACYPOLICY_URL = API_BASE_URL + "privacy";

    public enum GAME_MODE { PLAY_MODE, TITLE_MODE }
    /// <summary>
    /// Numbering starts at 1, so TAP_ITEM to COLLECTION_ITEM are 1 to 4, matching type1 to type4 in
    /// SaveData and ScrollView_Type1 to 4 in the scene.
    /// </summary>
    public enum ITEMS_TYPE { TAP_ITEM = 1, AUTO_ITEM, PICKUP_ITEM, COLLECTION_ITEM }
    /// <summary>
    /// max is the count, 3, the length of SaveData's skill charge array.
    /// </summary>
    public enum SKILL_TYPE { FIREFLY, RAIN, AURORA, max }
    public enum SKILL_STATUS { STOP, READY, EXEC }
    /// <summary>
    /// max is 5, the length of SaveData's daily mission status array.
    /// </summary>
    public enum MISSION_TYPE { LOGIN, TAP, SKILL, PLAY_TIME, ALL_CLEAR, max }
    public enum MISSION_STATUS { ENABLE, ACHIEVED, RECEIVED }
    public enum DAILY_LOGIN_BONUS { NONE, ACCESS }
    public enum POINT_VALUE { ZERO, ONE }
    public enum CALL_TIMING { NORMAL, INTERVAL_SAVE = 1 }
    public enum DATA_TYPE { ALL_EXCHANGE }
    public enum CLOUD_SAVE_TYPE { Manual, Auto }
    public enum BONSAI_RANK { RANK_0, RANK_1, RANK_2, RANK_3, RANK_4, RANK_5, RANK_6 }
    public enum ECO_MODE_FLG { ECO_OFF, ECO_ON }
    /// <summary>
    /// The values are the rates themselves, so a cast gives 30 or 60.
    /// </summary>
    public enum MY_FRAME_RATE { MY_FRAME_RATE_30 = 30, MY_FRAME_RATE_60 = 60 }
    public enum SCREEN_ORIENTATION_TYPE { PORTRAIT, LANDSCAPE }
}
