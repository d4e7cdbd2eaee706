// Stand-in for iTween and its path component (a plain stand-in, not iTween). MoveTo reads only the
// keys the game passes: "path" (world points), "time" (seconds, default 1) and "delay" (seconds);
// "easeType" is always linear here. After the delay the object moves at an even speed from where it
// is through each path point in turn, then the iTween component removes itself.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3[] m_arrPath;
    private Vector3[] m_arrPoints;
    private float m_fTime = 1f;
    private float m_fDelay;
    private float m_fElapsed;

    /// <summary>Pairs of key and value into a table.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Moves the object along args["path"]; with no path nothing moves. A new move replaces a running one.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3[] path = args["path"] as Vector3[];
        if (path == null || path.Length == 0) return;
        foreach (iTween old in target.GetComponents<iTween>())
        {
            old.enabled = false;
            Destroy(old);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.m_arrPath = (Vector3[])path.Clone();
        if (args.ContainsKey("time")) tween.m_fTime = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("delay")) tween.m_fDelay = Convert.ToSingle(args["delay"]);
    }

    private void Update()
    {
        m_fElapsed += Time.deltaTime;
        if (m_fElapsed < m_fDelay) return;
        if (m_arrPoints == null)
        {
            // The move starts from wherever the object is when the delay ends.
            m_arrPoints = new Vector3[m_arrPath.Length + 1];
            m_arrPoints[0] = transform.position;
            m_arrPath.CopyTo(m_arrPoints, 1);
        }
        float f = m_fTime > 0f ? Mathf.Clamp01((m_fElapsed - m_fDelay) / m_fTime) : 1f;
        transform.position = PointAt(f);
        if (f >= 1f)
        {
            enabled = false;
            Destroy(this);
        }
    }

    /// <summary>The point a fraction f of the way along the whole path, by length.</summary>
    private Vector3 PointAt(float f)
    {
        float fTotal = 0f;
        for (int i = 1; i < m_arrPoints.Length; i++) fTotal += Vector3.Distance(m_arrPoints[i - 1], m_arrPoints[i]);
        float fLeft = f * fTotal;
        for (int i = 1; i < m_arrPoints.Length; i++)
        {
            float fSeg = Vector3.Distance(m_arrPoints[i - 1], m_arrPoints[i]);
            if (fSeg > 0f && fLeft <= fSeg) return Vector3.Lerp(m_arrPoints[i - 1], m_arrPoints[i], fLeft / fSeg);
            fLeft -= fSeg;
        }
        return m_arrPoints[m_arrPoints.Length - 1];
    }
}

/// <summary>A named list of world points that iTween.MoveTo can follow; found while its object is in the scene.</summary>
public class iTweenPath : MonoBehaviour
{
    public string pathName = string.Empty;
    public List<Vector3> nodes = new List<Vector3>();

    /// <summary>The nodes of the active path with this name (any letter case), or null.</summary>
    public static Vector3[] GetPath(string requestedName)
    {
        foreach (GameObject go in Engine.AllObjects())
            foreach (iTweenPath path in go.GetComponents<iTweenPath>())
                if (path.isActiveAndEnabled && string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
                    return path.nodes.ToArray();
        return null;
    }
}
