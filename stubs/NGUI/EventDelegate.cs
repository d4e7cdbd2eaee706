// Stand-in for NGUI's EventDelegate (a plain stand-in, not NGUI): a list entry wrapping a
// parameterless callback. Add skips a callback that is already in the list; Execute calls each one.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback m_callback;

    public EventDelegate(Callback call) { m_callback = call; }

    /// <summary>Calls the callback; false if there is none.</summary>
    public bool Execute()
    {
        if (m_callback == null) return false;
        m_callback();
        return true;
    }

    /// <summary>Appends the callback unless the same one (same method and target) is already listed.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate del in list)
            if (Equals(del.m_callback, callback)) return del;
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    /// <summary>Calls every entry in order; entries added or removed meanwhile wait for the next call.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate del in list.ToArray()) del.Execute();
    }
}
