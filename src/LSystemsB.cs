/*
 * Holds four arrays of 100 floats that place the bonsai's leaves, written as JSON under a
 * PlayerPrefs key per slot and read back by slot.
 */
using System;
using UnityEngine;

// The bonsai's random shape, made once on the first launch and kept in PlayerPrefs.
public class LSystemsB : MonoBehaviour
{
    public const string PREF_NAME_SHAPE = "LSystemsB_Shape_";

    [Serializable]
    public class ShapeData
    {
        public float[] RandFloatP2 = new float[100];
        public float[] RandFloatP3 = new float[100];
        public float[] RandFloatP4 = new float[100];
        public float[] RandFloatP5 = new float[100];
    }

    public ShapeData read = new ShapeData();

    public void SerializableDataSave(int slot)
    {
        // Slot 0 is kept under the key LSystemsB_Shape_0.
        PlayerPrefs.SetString(PREF_NAME_SHAPE + slot, JsonUtility.ToJson(read));
        PlayerPrefs.Save();
    }

    public static ShapeData SerializableDataLoad(int slot)
    {
        string json = PlayerPrefs.GetString(PREF_NAME_SHAPE + slot, "");
        // With nothing saved, the shape is a new ShapeData whose arrays are all zeros.
        return json == "" ? new ShapeData() : JsonUtility.FromJson<ShapeData>(json);
    }
}
