// Stand-in for the iTween library: MoveTo slides a GameObject in a straight line to the hashed position, then calls its "oncomplete" method.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// MoveTo puts (or reuses) one iTween component on the moved object; each frame it moves the
/// world position at "speed" units per second, or so that it arrives after "time" seconds
/// (default 1). Only linear easing exists. A new MoveTo on the same object replaces the running
/// one.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    Vector3 target;
    float unitsPerSecond;
    bool moving;
    string onComplete;
    GameObject onCompleteTarget;
    object onCompleteParams;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 to = target.transform.position;
        if (args["position"] is Vector3) to = (Vector3)args["position"];
        if (args["position"] is Transform) to = ((Transform)args["position"]).position;
        if (args.Contains("x")) to.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) to.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) to.z = Convert.ToSingle(args["z"]);

        float distance = Vector3.Distance(target.transform.position, to);
        float speed = args.Contains("speed") ? Convert.ToSingle(args["speed"]) : 0f;
        if (speed <= 0f)
        {
            float time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
            speed = time > 0f ? distance / time : float.PositiveInfinity;
        }

        iTween tween = target.GetComponent<iTween>();
        if (tween == null) tween = target.AddComponent<iTween>();
        tween.target = to;
        tween.unitsPerSecond = speed;
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
        tween.onCompleteParams = args["oncompleteparams"];
        tween.moving = true;
    }

    void Update()
    {
        if (!moving) return;
        float step = float.IsInfinity(unitsPerSecond) ? float.MaxValue : unitsPerSecond * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, target, step);
        if (Vector3.Distance(transform.position, target) > 0f) return;

        moving = false;
        if (!string.IsNullOrEmpty(onComplete)) CallOnComplete();
    }

    // Calls the named method on the scripts of the "oncompletetarget" object, as SendMessage would.
    void CallOnComplete()
    {
        GameObject receiver = onCompleteTarget;
        foreach (MonoBehaviour script in receiver.GetComponentsInChildren<MonoBehaviour>(true))
        {
            if (script.gameObject != receiver) continue;
            MethodInfo method = script.GetType().GetMethod(onComplete, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) continue;
            method.Invoke(script, method.GetParameters().Length == 0 ? null : new object[] { onCompleteParams });
        }
    }
}
