// The project's own main-thread queue for server work: socket callbacks queue operations here and they run in Update.
using System;
using System.Collections.Concurrent;
using UnityEngine;

namespace Game.SlotGame.Server
{
    /// <summary>
    /// Runs queued (action, data) pairs on the main thread, in the order they were queued, in its Update.
    /// The queue is thread-safe, so network threads may queue. Kept across scenes; made on first use when
    /// no scene placed one.
    /// </summary>
    public class EventProcessor : MonoBehaviour
    {
        private static EventProcessor current;

        private readonly ConcurrentQueue<Action> queue = new ConcurrentQueue<Action>();

        public static EventProcessor instance
        {
            get
            {
                if (current == null)
                {
                    new GameObject("EventProcessor").AddComponent<EventProcessor>();
                }
                return current;
            }
        }

        void Awake()
        {
            if (current != null && current != this)
            {
                Destroy(gameObject);
                return;
            }
            current = this;
            DontDestroyOnLoad(gameObject);
        }

        public void QueueEvent(Action<object> action, object data)
        {
            queue.Enqueue(() => action(data));
        }

        void Update()
        {
            // Work queued while this runs waits for the next frame.
            int count = queue.Count;
            Action next;
            while (count-- > 0 && queue.TryDequeue(out next))
            {
                next();
            }
        }

        void OnDestroy()
        {
            if (current == this)
            {
                current = null;
            }
        }
    }
}
