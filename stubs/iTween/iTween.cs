// Stand-in for iTween: Hash and MoveBy, which moves an object by x, y and z (along its own axes)
// over "time" seconds of game time, as a component on that object.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 amount, moved;
    float time, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    static float Get(Hashtable args, string key, float fallback) =>
        args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;

    public static void MoveBy(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.amount = new Vector3(Get(args, "x", 0), Get(args, "y", 0), Get(args, "z", 0));
        tween.time = Get(args, "time", 1);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        Vector3 target = elapsed >= time ? amount : amount * (elapsed / time);
        transform.Translate(target - moved);
        moved = target;
        if (elapsed >= time) Destroy(this);
    }
}
