using UnityEngine;

// What a touchable world object is: objectType 1 heart, 2 diamond, 100 tree leaf, 200 spawn base,
// 400 auto growth object.
public class TouchObjParam : MonoBehaviour
{
    public int objectType;
    public int objectId;
    public float objectVal;
}
