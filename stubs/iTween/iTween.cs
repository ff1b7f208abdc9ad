// Stand-in for iTween: MoveTo moves an object to a world point over a time (iTween's default
// easeOutExpo), as a component on that object; `tweens` lists the tweens running now.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static List<Hashtable> tweens = new List<Hashtable>();

    static iTween() { Host.Resetting += () => tweens.Clear(); }

    Hashtable entry;
    Vector3 from, to;
    float time, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = position;
        tween.time = time;
        tween.entry = new Hashtable { { "type", "move" }, { "target", target } };
        tweens.Add(tween.entry);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        transform.position = Vector3.Lerp(from, to, t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t));
        if (t >= 1f) Destroy(this);
    }

    void OnDestroy() { tweens.Remove(entry); }
}
