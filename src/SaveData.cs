using System;
using System.IO;
using UnityEngine;

// The save as one JSON file in Application.persistentDataPath: the daily counts and a mirror of
// the PlayerPrefs that the cloud save sends and restores.
[Serializable]
public class SaveData
{
    const string FILE_NAME = "SaveData.json";

    static SaveData instance;

    public static SaveData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SaveData();
                instance.Reload();
            }
            return instance;
        }
    }

    public int jsonUtility_DAILY_LOGIN_BONUS;
    public int jsonUtility_DAILY_TAP_COUNT;
    public int jsonUtility_DAILY_SKILL_USE_COUNT;
    public string jsonUtility_DAILY_PLAY_TIME = "0";
    public int[] jsonUtility_DAILY_MISSION_STATUS = new int[5];

    public string jsonUtility_PREF_NAME_HEART_POINT = "0";
    public string jsonUtility_PREF_NAME_DIA_POINT = "0";
    public int jsonUtility_PREF_NAME_GROWTH_POINT;
    public int jsonUtility_PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD;
    public string jsonUtility_PREF_NAME_PLAY_START_TIME = "0";
    public string jsonUtility_PREF_NAME_PROGRESS_TIME = "0";
    public string jsonUtility_PREF_NAME_GROWTH_POINT_TIME = "0";
    public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 = new int[1];
    public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 = new int[15];
    public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 = new int[12];
    public int[] jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4 = new int[12];
    public float[] jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS = new float[3];
    public float jsonUtility_PREF_NAME_SKILL_CHARGE_PROGRESS;
    public int jsonUtility_PREF_NAME_TUTORIAL_PAGE_NUM;
    public int jsonUtility_PREF_NAME_PLAY_COUNT;

    static string FilePath { get { return Path.Combine(Application.persistentDataPath, FILE_NAME); } }

    public void Save()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, ServerSaveGetJson());
    }

    // Reads the file back; with no file the fields take their first values.
    public void Reload()
    {
        Overwrite(File.Exists(FilePath) ? JsonUtility.FromJson<SaveData>(File.ReadAllText(FilePath)) : new SaveData());
    }

    public void Delete()
    {
        File.Delete(FilePath);
        Overwrite(new SaveData());
    }

    public string ServerSaveGetJson()
    {
        return JsonUtility.ToJson(this);
    }

    // A save restored from the server replaces the local one and reloads the scene with it.
    public void ServerSaveLoad(string json)
    {
        Overwrite(JsonUtility.FromJson<SaveData>(json));
        Save();
        GameManager manager = UnityEngine.Object.FindObjectOfType<GameManager>();
        if (manager)
        {
            manager.SaveDataToPlayerPrefs();
        }
        // The settings popup paused time; the reloaded scene starts running, as Btn_Home does.
        Time.timeScale = 1f;
        Application.LoadLevel("MainBonsai");
    }

    void Overwrite(SaveData data)
    {
        foreach (var field in typeof(SaveData).GetFields())
        {
            field.SetValue(this, field.GetValue(data));
        }
    }
}
