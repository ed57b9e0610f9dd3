// Stand-in for the iTween animation script (not its code): MoveTo moves an object to the given x or y, local or
// world, over "time" seconds of frames, ends exactly there, then sends "onComplete" to "oncompletetarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutBack }

    Hashtable args;
    Vector3 from;
    float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().args = args;
    }

    bool IsLocal { get { return args.ContainsKey("islocal") && (bool)args["islocal"]; } }

    Vector3 Position
    {
        get { return IsLocal ? transform.localPosition : transform.position; }
        set { if (IsLocal) transform.localPosition = value; else transform.position = value; }
    }

    float To(string axis, float current) { return args.ContainsKey(axis) ? Convert.ToSingle(args[axis]) : current; }

    void Start() { from = Position; }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Math.Min(1, elapsed / Convert.ToSingle(args["time"]));
        var to = new Vector3(To("x", from.x), To("y", from.y), from.z);
        Position = t < 1 ? from + (to - from) * t : to;
        if (t < 1) return;
        if (args.ContainsKey("oncomplete")) ((GameObject)args["oncompletetarget"]).SendMessage((string)args["oncomplete"]);
        Destroy(this);
    }
}
