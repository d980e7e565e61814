/*
 * Keeps one leaf object per segment under this object. Start or the first growth or pruning call
 * rebuilds them once from the saved segment count and leaf sizes, placed by shape slot 0 of
 * LSystemsB. growthEvent adds or removes leaves to match a count and senteiEvent records a size;
 * both write the count and sizes back to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The bonsai: one leaf a segment, up to 30 segments. A leaf is a touch object (type 100) whose
// objectVal is its size; new leaves have size 1 and every added segment grows each leaf by 1, to 20.
public class LSystemsGen : MonoBehaviour
{
    const string PREF_NAME_LEAF_VAL = "LSystemsGen_LeafVal";
    /// <summary>
    /// Thirty leaves stay well inside the 100 entries of each shape array that AddLeaf indexes.
    /// </summary>
    const int MAX_SEGMENTS = 30;
    const float MAX_LEAF_VAL = 20f;
    /// <summary>
    /// A leaf's scale is 0.015 times its size, so size 20 gives 0.3.
    /// </summary>
    const float LEAF_SCALE = 0.015f;

    [Serializable]
    public class LeafData
    {
        public float[] val = new float[0];
    }

    public int numberSegmentsAdd;

    readonly List<TouchObjParam> leaves = new List<TouchObjParam>();
    LSystemsB.ShapeData shape;
    bool built;

    void Start()
    {
        Build();
    }

    // Builds the saved tree once, whichever of Start and the first growth comes first.
    void Build()
    {
        if (built)
        {
            return;
        }
        built = true;
        shape = LSystemsB.SerializableDataLoad(0);
        // A saved count above 30 is cut to 30.
        numberSegmentsAdd = Math.Min(PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 0), MAX_SEGMENTS);
        // The "{}" default yields an empty array, so every leaf then takes the fallback size.
        LeafData saved = JsonUtility.FromJson<LeafData>(PlayerPrefs.GetString(PREF_NAME_LEAF_VAL, "{}"));
        for (int i = 0; i < numberSegmentsAdd; i++)
        {
            // The fallback is the size growth would have given: with 5 segments the leaves get 5,
            // 4, 3, 2, 1, capped at 20.
            AddLeaf(i < saved.val.Length ? saved.val[i] : Math.Min(MAX_LEAF_VAL, numberSegmentsAdd - i));
        }
    }

    void AddLeaf(float val)
    {
        int i = leaves.Count;
        GameObject leaf = new GameObject("Leaf_" + i);
        leaf.tag = "3DTouchObj";
        leaf.transform.parent = transform;
        // Height rises 0.7 per leaf, so leaf 2 sits at y 2.4; x comes from RandFloatP2 doubled, z
        // from RandFloatP3.
        leaf.transform.localPosition = new Vector3(shape.RandFloatP2[i] * 2f, 1f + i * 0.7f, shape.RandFloatP3[i]);
        leaf.AddComponent<SphereCollider>().radius = 1f;
        TouchObjParam param = leaf.AddComponent<TouchObjParam>();
        param.objectType = 100;
        param.objectId = i;
        SetLeafVal(param, val);
        leaves.Add(param);
    }

    void SetLeafVal(TouchObjParam param, float val)
    {
        param.objectVal = val;
        param.transform.localScale = Vector3.one * (LEAF_SCALE * val);
    }

    public void growthEvent(int segments, long growthTime)
    {
        Build();
        // The requested count is held between 0 and 30.
        segments = Math.Max(0, Math.Min(segments, MAX_SEGMENTS));
        // Existing leaves grow before the new one is added at size 1: going from (2, 1) to four
        // leaves gives (3, 2, 1) and then (4, 3, 2, 1).
        while (leaves.Count < segments)
        {
            foreach (TouchObjParam leaf in leaves)
            {
                SetLeafVal(leaf, Math.Min(MAX_LEAF_VAL, leaf.objectVal + 1f));
            }
            AddLeaf(1f);
        }
        // Shrinking drops the newest leaves first and leaves the sizes of the kept ones as they
        // are.
        while (leaves.Count > segments)
        {
            Destroy(leaves[leaves.Count - 1].gameObject);
            leaves.RemoveAt(leaves.Count - 1);
        }
        numberSegmentsAdd = segments;
        PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, segments);
        SaveLeaves();
    }

    // Records a leaf's size after pruning or the leaf skill.
    public void senteiEvent(int id, float val)
    {
        Build();
        // An id outside the current leaves changes nothing, but the sizes are still saved.
        if (id >= 0 && id < leaves.Count)
        {
            leaves[id].objectVal = val;
        }
        SaveLeaves();
    }

    void SaveLeaves()
    {
        // Sizes are saved in leaf index order, the order Build reads them back in.
        LeafData data = new LeafData { val = new float[leaves.Count] };
        for (int i = 0; i < leaves.Count; i++)
        {
            data.val[i] = leaves[i].objectVal;
        }
        PlayerPrefs.SetString(PREF_NAME_LEAF_VAL, JsonUtility.ToJson(data));
        PlayerPrefs.Save();
    }
}
