// Stand-in for the NGUI widget library: widgets keep their state for the host's screen print,
// tweens animate over time, sliders and toggles raise their events, and a click reaches a button
// as NGUI's OnClick message.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] Color mColor = Color.white;
    [SerializeField] int mDepth;
    [SerializeField] int mWidth = 100;
    [SerializeField] int mHeight = 100;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public void SetDimensions(int w, int h)
    {
        mWidth = w;
        mHeight = h;
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 40;

    public string text { get { return mText; } set { mText = value; } }

    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
}

public class UISprite : UIWidget
{
    [SerializeField] string mSpriteName = "";

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

/// <summary>A disabled button takes no click.</summary>
public class UIButton : MonoBehaviour
{
    [SerializeField] bool mIsEnabled = true;

    public bool isEnabled { get { return mIsEnabled; } set { mIsEnabled = value; } }
}

/// <summary>A click flips the value before the button's other click handlers run.</summary>
public class UIToggle : MonoBehaviour
{
    public bool value;

    void OnClick()
    {
        if (enabled) value = !value;
    }
}

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback callback;

    public EventDelegate(Callback callback) { this.callback = callback; }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }

    public static void Execute(List<EventDelegate> list)
    {
        foreach (EventDelegate d in list.ToArray()) d.callback();
    }
}

/// <summary>Setting a new value runs onChange; onDragFinished runs when a drag lets go.</summary>
public class UISlider : MonoBehaviour
{
    public delegate void OnDragFinished();

    [SerializeField] float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public OnDragFinished onDragFinished;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }

    /// <summary>What a finger dragging the thumb to a value and letting go does.</summary>
    public void Drag(float to)
    {
        value = to;
        if (onDragFinished != null) onDragFinished();
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null) onClick(gameObject);
    }
}

/// <summary>Lays its active children out in one column, cellHeight apart, in child order.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellHeight = 100f;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(0, -cellHeight * i++, 0);
        }
    }
}

public class UIDraggableCamera : MonoBehaviour
{
    public Transform rootForBounds;
}

public class UIDragCamera : MonoBehaviour
{
    public UIDraggableCamera draggableCamera;
}

/// <summary>Steps through its frames while enabled; Reset goes back to the first.</summary>
public class UISpriteAnimation : MonoBehaviour
{
    public int framesPerSecond = 30;

    public int frame { get; private set; }

    float elapsed;

    public void Reset()
    {
        frame = 0;
        elapsed = 0;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        frame = (int)(elapsed * framesPerSecond);
    }
}

/// <summary>
/// Moves a factor from 0 to 1 over duration while enabled and applies it; Once stops and disables
/// itself at the end, PingPong turns back.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;

    float factor;
    float amountPerDelta = 1f;

    public void PlayForward() { Play(true); }

    public void PlayReverse() { Play(false); }

    void Play(bool forward)
    {
        amountPerDelta = System.Math.Abs(amountPerDelta) * (forward ? 1 : -1);
        enabled = true;
    }

    public void ResetToBeginning()
    {
        factor = amountPerDelta < 0 ? 1f : 0f;
        OnUpdate(factor);
    }

    void Update()
    {
        float step = duration > 0 ? Time.deltaTime / duration : 1f;
        factor += step * (amountPerDelta < 0 ? -1 : 1);
        if (style == Style.PingPong && (factor > 1f || factor < 0f))
        {
            factor = factor > 1f ? 2f - factor : -factor;
            amountPerDelta = -amountPerDelta;
        }
        else if (style == Style.Once && (factor > 1f || factor < 0f))
        {
            factor = Mathf.Clamp01(factor);
            OnUpdate(factor);
            enabled = false;
            return;
        }
        OnUpdate(factor);
    }

    protected abstract void OnUpdate(float t);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;

    protected override void OnUpdate(float t) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, t)); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void OnUpdate(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void OnUpdate(float t)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = Mathf.Lerp(from, to, t);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;

    protected override void OnUpdate(float t)
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.color = Color.Lerp(from, to, t);
    }
}
