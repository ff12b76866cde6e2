using System;
using System.Collections.Generic;

public static class QueueHelper
{
    /// <summary>
    /// Replaces the head of the gift queue with the given entry, keeping the order of the rest,
    /// and returns the same queue. An empty queue gets the entry as its only item.
    /// </summary>
    public static Queue<KeyValuePair<int, DateTime?>> SetFirstTo(this Queue<KeyValuePair<int, DateTime?>> queue, KeyValuePair<int, DateTime?> first)
    {
        KeyValuePair<int, DateTime?>[] items = queue.ToArray();
        queue.Clear();
        queue.Enqueue(first);
        for (int i = 1; i < items.Length; i++)
        {
            queue.Enqueue(items[i]);
        }
        return queue;
    }
}
