using UnityEngine;

// The camera of observation mode: zooms out to its limit and turns about the bonsai while idle.
public class ObservationCamera : MonoBehaviour
{
    public float cameraMaxZoomOut = -28f;
    public bool isAutoRotate;
    // Degrees a second
    const float AUTO_ROTATE_SPEED = 10f;

    public void ZoomOutEvent(float time, string easeType)
    {
        iTween.MoveTo(gameObject, iTween.Hash("z", cameraMaxZoomOut, "isLocal", true, "time", time, "easeType", easeType));
    }

    void Update()
    {
        if (isAutoRotate)
        {
            transform.localEulerAngles = transform.localEulerAngles + new Vector3(0f, AUTO_ROTATE_SPEED * Time.deltaTime, 0f);
        }
    }
}
