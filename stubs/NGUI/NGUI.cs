// Stand-in for the NGUI interface kit: widgets, buttons, tweens, grids and scroll views, with only
// the members the game calls. Nothing is drawn; labels keep their text for the host to show.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    public float fillAmount = 1f;
}

public class UIButton : MonoBehaviour
{
    public static UIButton current;
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // A press as the player makes it: runs onClick when the button is enabled.
    public bool Press()
    {
        if (!isEnabled || !gameObject.activeInHierarchy) return false;
        UIButton previous = current;
        current = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            current = previous;
        }
        return true;
    }
}

public class EventDelegate
{
    MonoBehaviour target;
    string methodName;

    public EventDelegate() { }
    public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

    public void Set(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (target) Engine.Call(target, methodName);
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public abstract class UITweener : MonoBehaviour
{
    public int tweenGroup;
    public float tweenFactor;

    public void ResetToBeginning() { tweenFactor = 0f; }
    /// <summary>
    /// PlayForward only enables the component and leaves tweenFactor unchanged, whereas NGUI's
    /// tweener plays the tween toward its end.
    /// </summary>
    public void PlayForward() { enabled = true; }
}

public class TweenScale : UITweener { }

public class UIGrid : MonoBehaviour
{
    /// <summary>
    /// Does nothing in this stub; NGUI's UIGrid lays its children out in a grid.
    /// </summary>
    public void Reposition() { }
}

public class UIScrollView : MonoBehaviour
{
    /// <summary>
    /// Does nothing in this stub; NGUI's UIScrollView moves its content back to the start.
    /// </summary>
    public void ResetPosition() { }
}

public class UIPanel : MonoBehaviour
{
    public Vector2 clipOffset;
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab, Vector3.zero, Quaternion.identity);
        go.transform.parent = parent.transform;
        go.transform.localPosition = prefab.transform.localPosition;
        go.transform.localScale = prefab.transform.localScale;
        return go;
    }
}

public static class Localization
{
    public static string language = "English";
}
