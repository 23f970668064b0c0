// Stand-in for the global iTween tween component: each call adds an iTween to the target that moves,
// scales, rotates or interpolates a value in Update over simulated time (easing is linear for all
// types), then sets the end value and calls "oncomplete" by name through SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutSine,
        easeInOutElastic
    }

    string _kind;            // move, scale, rotate or value
    Hashtable _args;         // keys in lower case
    Vector3[] _points;       // start, optional path points, end (a float value travels in x)
    Vector3 _turned;         // rotation applied so far (rotate)
    bool _isFloat;
    bool _local;
    string _loop;            // none, loop or pingpong
    float _time;
    float _elapsed;
    bool _back;
    bool _done;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    // Keys: position, path (Transform[]), islocal, time or speed, oncomplete, oncompletetarget.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        args = Clean(args);
        bool local = args["islocal"] is bool && (bool)args["islocal"];
        Transform t = target.transform;
        var points = new List<Vector3> { local ? t.localPosition : t.position };
        var path = args["path"] as Transform[];
        if (path != null)
        {
            foreach (var p in path)
            {
                points.Add(local ? p.localPosition : p.position);
            }
        }
        if (args.Contains("position"))
        {
            points.Add((Vector3)args["position"]);
        }
        Launch(target, "move", args, points.ToArray(), local, false);
    }

    // Keys: scale (Vector3), time or speed, oncomplete.
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        args = Clean(args);
        Vector3 from = target.transform.localScale;
        Vector3 to = args.Contains("scale") ? (Vector3)args["scale"] : from;
        Launch(target, "scale", args, new[] { from, to }, true, false);
    }

    // Keys: amount (Vector3, in whole turns, about the object's own axes), time or speed (degrees
    // per second), looptype.
    public static void RotateBy(GameObject target, Hashtable args)
    {
        args = Clean(args);
        Vector3 amount = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
        Launch(target, "rotate", args, new[] { Vector3.zero, amount * 360f }, true, false);
    }

    // Keys: from, to (float or any number, or Vector3), time, onupdate (gets the value), oncomplete.
    public static void ValueTo(GameObject target, Hashtable args)
    {
        args = Clean(args);
        bool isFloat = !(args["from"] is Vector3);
        Vector3 from = isFloat ? new Vector3(ToFloat(args["from"]), 0f, 0f) : (Vector3)args["from"];
        Vector3 to = isFloat ? new Vector3(ToFloat(args["to"]), 0f, 0f) : (Vector3)args["to"];
        Launch(target, "value", args, new[] { from, to }, false, isFloat);
    }

    static Hashtable Clean(Hashtable args)
    {
        var clean = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        return clean;
    }

    static float ToFloat(object value)
    {
        return Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    static void Launch(GameObject target, string kind, Hashtable args, Vector3[] points, bool local, bool isFloat)
    {
        float time = 1f;
        if (args.Contains("speed"))
        {
            float length = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                length += (points[i] - points[i - 1]).magnitude;
            }
            time = length / ToFloat(args["speed"]);
        }
        else if (args.Contains("time"))
        {
            time = ToFloat(args["time"]);
        }
        var tween = target.AddComponent<iTween>();
        tween._kind = kind;
        tween._args = args;
        tween._points = points;
        tween._local = local;
        tween._isFloat = isFloat;
        tween._time = time;
        tween._loop = args.Contains("looptype") ? args["looptype"].ToString().ToLowerInvariant() : "none";
    }

    void Update()
    {
        if (_done || _points == null)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        float p = _time > 0f ? Mathf.Clamp01(_elapsed / _time) : 1f;
        Apply(_back ? 1f - p : p);
        if (p < 1f)
        {
            return;
        }
        if (_loop == "loop" || _loop == "pingpong")
        {
            _elapsed = _time > 0f ? _elapsed % _time : 0f;
            _back = _loop == "pingpong" && !_back;
            if (!_back)
            {
                _turned = _points[0];
            }
            return;
        }
        _done = true;
        Destroy(this);
        string complete = _args["oncomplete"] as string;
        if (!string.IsNullOrEmpty(complete))
        {
            GameObject receiver = _args["oncompletetarget"] as GameObject;
            if (receiver == null)
            {
                receiver = gameObject;
            }
            receiver.SendMessage(complete, null, SendMessageOptions.DontRequireReceiver);
        }
    }

    // p in 0..1 along the points, each segment taking an equal share.
    void Apply(float p)
    {
        int n = _points.Length - 1;
        Vector3 v = _points[0];
        if (n > 0)
        {
            float s = p * n;
            int i = Math.Min((int)s, n - 1);
            v = Vector3.Lerp(_points[i], _points[i + 1], s - i);
        }
        Transform t = transform;
        switch (_kind)
        {
            case "move":
                if (_local)
                {
                    t.localPosition = v;
                }
                else
                {
                    t.position = v;
                }
                break;
            case "scale":
                t.localScale = v;
                break;
            case "rotate":
                t.Rotate(v - _turned);
                _turned = v;
                break;
            default:
                string update = _args["onupdate"] as string;
                if (!string.IsNullOrEmpty(update))
                {
                    gameObject.SendMessage(update, _isFloat ? (object)v.x : v, SendMessageOptions.DontRequireReceiver);
                }
                break;
        }
    }
}
