// Stand-in for iTween: each tween applies its end values to the object at once.
using System.Collections;
using UnityEngine;

public static class iTween
{
    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    static Vector3 Apply(Vector3 v, Hashtable args, bool add)
    {
        float Get(string k, float old) { return args.ContainsKey(k) ? (add ? old : 0f) + System.Convert.ToSingle(args[k]) : old; }
        return new Vector3(Get("x", v.x), Get("y", v.y), Get("z", v.z));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        target.transform.localScale = Apply(target.transform.localScale, args, false);
    }

    /// <summary>
    /// The time and easeType entries are ignored here, while iTween moves the object over the given
    /// time.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (args.ContainsKey("isLocal") && (bool)args["isLocal"])
            target.transform.localPosition = Apply(target.transform.localPosition, args, false);
        else
            target.transform.position = Apply(target.transform.position, args, false);
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        target.transform.localPosition = Apply(target.transform.localPosition, args, true);
    }
}
