// Stands in for iTween and iTweenPath, a third-party tweening plugin that no registry serves: a small
// replacement written from its callers. MoveTo moves an object along a named path, one step a frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, pingPong }

    Vector3[] path;
    float time, elapsed;
    LoopType loop;

    // A table of name/value pairs.
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    // Moves the target along "path" over "time" seconds; with "looptype" pingPong back and forth without end.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.path = (Vector3[])args["path"];
        tween.time = Convert.ToSingle(args["time"]);
        tween.loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = elapsed / time;
        if (loop == LoopType.pingPong)
        {
            t %= 2f;
            t = t > 1f ? 2f - t : t;
        }
        float along = Math.Min(t, 1f) * Length();
        for (int i = 0; i + 1 < path.Length; i++)
        {
            float leg = Vector3.Distance(path[i], path[i + 1]);
            if (along <= leg || i + 2 == path.Length)
            {
                transform.position = Vector3.Lerp(path[i], path[i + 1], leg > 0 ? along / leg : 1f);
                return;
            }
            along -= leg;
        }
    }

    float Length()
    {
        float length = 0;
        for (int i = 0; i + 1 < path.Length; i++)
        {
            length += Vector3.Distance(path[i], path[i + 1]);
        }
        return length;
    }
}

// A named path of points, set by the scene.
public class iTweenPath : MonoBehaviour
{
    public string pathName;
    public Vector3[] nodes;

    public static Vector3[] GetPath(string requestedName)
    {
        foreach (iTweenPath p in Engine.Components<iTweenPath>())
        {
            if (p.pathName == requestedName)
            {
                return p.nodes;
            }
        }
        return null;
    }
}
