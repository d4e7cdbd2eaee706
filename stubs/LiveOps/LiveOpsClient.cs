// Stand-in for the live-ops / analytics SDK (notice popups, local push, activity logs): a plain
// stand-in with no service behind it. Nothing is shown or sent: a notice request finds no notice and
// answers at once through the cancel callback (the popup closes); local pushes are kept by event id
// (a new one replaces the old) and activity logs are kept in order; every call is also logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LiveOps
{
    public sealed class LocalPush
    {
        public int EventId { get; internal set; }
        public int Seconds { get; internal set; }
        public string Text { get; internal set; }
    }

    public static class LiveOpsClient
    {
        /// <summary>Pending local pushes by event id.</summary>
        public static readonly Dictionary<int, LocalPush> ScheduledPushes = new Dictionary<int, LocalPush>();
        /// <summary>Activity logs written so far: (category, activity).</summary>
        public static readonly List<KeyValuePair<string, string>> Activities = new List<KeyValuePair<string, string>>();

        /// <summary>Shows the notice popup of spaceKey, if the service has one: here it never has.</summary>
        public static void ShowNoticePopup(string spaceKey, Action onPopupClick, Action onCancelPopupClick)
        {
            Debug.Log("LiveOps notice " + spaceKey + ": none");
            if (onCancelPopupClick != null) onCancelPopupClick();
        }

        public static void SetLocalPush(int eventId, int seconds, string text)
        {
            ScheduledPushes[eventId] = new LocalPush { EventId = eventId, Seconds = seconds, Text = text };
            Debug.Log(string.Format("LiveOps local push {0} in {1}s: {2}", eventId, seconds, text));
        }

        public static void WriteActivity(string category, string activity)
        {
            Activities.Add(new KeyValuePair<string, string>(category, activity));
            Debug.Log(string.Format("LiveOps activity {0}: {1}", category, activity));
        }
    }
}
