using System;
using System.Collections.Generic;

namespace Selbera.Comm.Core
{
    /// <summary>
    /// A bounded FIFO shared by a receiving side and a reading side; the oldest items are dropped
    /// when it overflows.
    /// </summary>
    public class DataBuffer<T>
    {
        private readonly Queue<T> _queue = new Queue<T>();
        private readonly int _capacity;

        public DataBuffer(int capacity)
        {
            _capacity = capacity;
        }

        public int Available
        {
            // Every access locks _queue, because the receiving and reading sides run on different
            // threads.
            get { lock (_queue) return _queue.Count; }
        }

        public void Write(T[] data)
        {
            if (data == null) return;
            lock (_queue)
            {
                foreach (T item in data)
                {
                    // When full, the oldest item goes: capacity 4096 after 5000 writes holds the
                    // last 4096. Capacity must be at least 1, or Dequeue runs on an empty queue.
                    if (_queue.Count >= _capacity) _queue.Dequeue();
                    _queue.Enqueue(item);
                }
            }
        }

        public void Read(out T[] data)
        {
            Read(out data, int.MaxValue);
        }

        public void Read(out T[] data, int count)
        {
            lock (_queue)
            {
                // At most count items are read; an empty buffer yields an empty array, never null.
                int n = Math.Min(count, _queue.Count);
                data = new T[n];
                for (int i = 0; i < n; i++) data[i] = _queue.Dequeue();
            }
        }

        public void Clear()
        {
            lock (_queue) _queue.Clear();
        }
    }
}
