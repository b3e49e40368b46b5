// Stand-in for the Fabric audio middleware: no sound; a posted event is written to the console and kept.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public class EventManager
    {
        static EventManager instance;

        public static EventManager Instance { get { return instance ?? (instance = new EventManager()); } }

        static EventManager() { Host.cleared += () => instance = null; }

        // Stand-in only: the events posted, in order.
        public readonly List<string> posted = new List<string>();

        public void PostEvent(string eventName)
        {
            Debug.Log("Audio event " + eventName);
            posted.Add(eventName);
        }
    }

    public class GroupComponent : MonoBehaviour
    {
        public float Volume { get; set; } = 1;
    }
}
