// Stand-in for iTween: MoveTo and ScaleTo move or scale an object to a target over the given time,
// Stop ends them.
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutBounce, spring }

    bool scaling;
    Vector3 start, target;
    float duration, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time) { Begin(target, false, position, time); }

    public static void ScaleTo(GameObject target, Vector3 scale, float time) { Begin(target, true, scale, time); }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>()) Destroy(tween);
    }

    static void Begin(GameObject go, bool scaling, Vector3 to, float time)
    {
        foreach (iTween old in go.GetComponents<iTween>())
        {
            if (old.scaling == scaling) Destroy(old);
        }
        iTween tween = go.AddComponent<iTween>();
        tween.scaling = scaling;
        tween.start = scaling ? go.transform.localScale : go.transform.position;
        tween.target = to;
        tween.duration = time;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
        // Always linear and ignores EaseType, whereas real iTween eases MoveTo and ScaleTo by
        // default.
        Vector3 value = Vector3.Lerp(start, target, t);
        if (scaling) transform.localScale = value;
        else transform.position = value;
        if (t >= 1f) Destroy(this);
    }
}
