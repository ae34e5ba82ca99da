/*
 * Keeps one multicast Callback per event name in a static table shared by the whole program.
 * Broadcast calls that Callback, and an unknown or emptied name does nothing.
 */
using System.Collections.Generic;

namespace Assets.Source.Libraries.Messenging
{
    public delegate void Callback();

    /// <summary>
    /// Named events without arguments: Broadcast calls every listener added under that name.
    /// </summary>
    public static class Messenger
    {
        private static Dictionary<string, Callback> eventTable = new Dictionary<string, Callback>();

        public static void AddListener(string eventType, Callback handler)
        {
            eventTable.TryGetValue(eventType, out Callback listeners);
            // A missing name gives null, and null plus handler is just handler. Adding the same
            // handler twice makes it run twice.
            eventTable[eventType] = listeners + handler;
        }

        public static void RemoveListener(string eventType, Callback handler)
        {
            if (eventTable.TryGetValue(eventType, out Callback listeners))
                eventTable[eventType] = listeners - handler;
        }

        public static void Broadcast(string eventType)
        {
            if (eventTable.TryGetValue(eventType, out Callback listeners) && listeners != null)
                listeners();
        }
    }
}
