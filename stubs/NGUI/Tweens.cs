// Stand-in for NGUI's tweens (a plain stand-in, not NGUI): while enabled and shown, a tween moves
// its factor from 0 to 1 over `duration` seconds of Time.deltaTime and applies from..to to the
// object. A Once tween then disables itself and fires onFinished; Loop starts over; PingPong turns.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private float m_fFactor;
    private float m_fDirection = 1f;

    /// <summary>Adds the callback to onFinished unless it is already there.</summary>
    public void AddOnFinished(EventDelegate.Callback callback) { EventDelegate.Add(onFinished, callback); }

    /// <summary>Makes the callback the only one in onFinished.</summary>
    public void SetOnFinished(EventDelegate.Callback callback)
    {
        onFinished.Clear();
        EventDelegate.Add(onFinished, callback);
    }

    /// <summary>Back to the start, applied at once.</summary>
    public void ResetToBeginning()
    {
        m_fFactor = 0f;
        m_fDirection = 1f;
        Sample(0f);
    }

    public void PlayForward()
    {
        m_fDirection = 1f;
        enabled = true;
    }

    private void Update()
    {
        m_fFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * m_fDirection;
        if (style == Style.Loop && m_fFactor > 1f) m_fFactor -= Mathf.Floor(m_fFactor);
        else if (style == Style.PingPong && m_fFactor > 1f) { m_fFactor = 2f - m_fFactor; m_fDirection = -1f; }
        else if (style == Style.PingPong && m_fFactor < 0f) { m_fFactor = -m_fFactor; m_fDirection = 1f; }

        bool bFinished = style == Style.Once && m_fFactor >= 1f;
        if (bFinished) m_fFactor = 1f;
        Sample(Mathf.Clamp01(m_fFactor));
        if (!bFinished) return;

        // Disabled first, so a callback can start the tween again.
        enabled = false;
        EventDelegate.Execute(onFinished);
    }

    /// <summary>Applies the tween at factor f (0 = from, 1 = to).</summary>
    protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;
    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;
    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

/// <summary>Fades the UIWidget (label or sprite) on the same object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    protected override void Sample(float f)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.alpha = Mathf.Lerp(from, to, f);
    }
}
