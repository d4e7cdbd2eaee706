// Stand-in for NGUI's widgets and controls (a plain stand-in, not NGUI): labels, sprites, panels,
// buttons, sliders, input fields and scroll views as plain components that keep their values.
// Nothing is drawn; the console host reads the values and presses buttons with UIButton.Click.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Something drawn: a colour (with alpha) and a size in pixels.</summary>
public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }
    public int width { get; set; } = 100;
    public int height { get; set; } = 100;
    public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
    private string m_strText = string.Empty;
    public string text { get { return m_strText; } set { m_strText = value ?? string.Empty; } }
}

/// <summary>A sprite set of a texture; no art here, so it only identifies the set.</summary>
public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
    public string spriteName { get; set; } = string.Empty;
    public UIAtlas atlas { get; set; }
}

public class UIPanel : MonoBehaviour
{
    public int depth { get; set; }
    /// <summary>The centre of the clipped area, in the panel's own space; a scroll moves it.</summary>
    public Vector2 clipOffset { get; set; }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }
    /// <summary>Only the look; whether the button fires depends on enabled.</summary>
    public State state { get; set; } = State.Normal;
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite { get; set; } = string.Empty;

    /// <summary>Called by the host for a tap: fires onClick if the button is enabled and shown.</summary>
    public bool Click()
    {
        if (!enabled || gameObject == null || !gameObject.activeInHierarchy) return false;
        EventDelegate.Execute(onClick);
        return true;
    }
}

public class UISlider : MonoBehaviour
{
    public delegate void OnDragFinished();

    /// <summary>Called after a drag ends; the host sets value and then calls it.</summary>
    public OnDragFinished onDragFinished;

    private float m_fValue = 1f;
    public float value { get { return m_fValue; } set { m_fValue = Mathf.Clamp01(value); } }
}

public class UIInput : MonoBehaviour
{
    private string m_strValue = string.Empty;

    /// <summary>The typed text; setting it (the host types) also shows it in the field's label.</summary>
    public string value
    {
        get { return m_strValue; }
        set
        {
            m_strValue = value ?? string.Empty;
            UILabel[] labels = GetComponentsInChildren<UILabel>(true);
            if (labels.Length > 0) labels[0].text = m_strValue;
        }
    }
}

/// <summary>Scrolls its content by moving itself; its UIPanel's clipOffset moves the other way.</summary>
public class UIScrollView : MonoBehaviour
{
    /// <summary>How far one unit of Scroll moves the content, along y.</summary>
    public float fScrollStep = 100f;

    private Vector3 m_vMoved;

    public void Scroll(float delta) { MoveRelative(new Vector3(0f, delta * fScrollStep, 0f)); }

    /// <summary>Back to where the view was before any scroll.</summary>
    public void ResetPosition() { MoveRelative(-m_vMoved); }

    internal void MoveRelative(Vector3 vOffset)
    {
        transform.localPosition = transform.localPosition + vOffset;
        m_vMoved = m_vMoved + vOffset;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset = panel.clipOffset - new Vector2(vOffset.x, vOffset.y);
    }
}

/// <summary>Centres the nearest active child of its object in the scroll view above it.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public void Recenter()
    {
        UIScrollView view = null;
        for (Transform t = transform; t != null && view == null; t = t.parent) view = t.GetComponent<UIScrollView>();
        if (view == null) return;

        UIPanel panel = view.GetComponent<UIPanel>();
        Vector3 vCenter = view.transform.position + (panel != null ? (Vector3)panel.clipOffset : Vector3.zero);
        Transform nearest = null;
        float fBest = float.MaxValue;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            float fDist = Vector3.Distance(child.position, vCenter);
            if (fDist < fBest) { fBest = fDist; nearest = child; }
        }
        if (nearest != null) view.MoveRelative(vCenter - nearest.position);
    }
}
