/*
 * Wraps a ConcurrentDictionary and raises change events after each change that succeeds. Every
 * change goes through Notify, which sends one Reset and three property changes. When called from
 * another thread, Notify posts these events to the SynchronizationContext that was captured at
 * construction. Reads, enumeration, Keys and Values all come straight from the inner dictionary.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace System.Collections.Concurrent
{
    /// <summary>
    /// A thread-safe dictionary that tells its views of every change (INotifyCollectionChanged,
    /// INotifyPropertyChanged for Count, Keys and Values), on the thread that created it.
    /// </summary>
    public class GTObservableConcurrentDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds all the data. Reads and enumeration are served from here without raising any
        /// event.
        /// </summary>
        private readonly ConcurrentDictionary<TKey, TValue> _dictionary = new ConcurrentDictionary<TKey, TValue>();

        /// <summary>
        /// Captured when the instance is built. It is null when the instance is built on a thread
        /// without a context, and then events are raised on whatever thread made the change.
        /// </summary>
        private readonly SynchronizationContext _context = SynchronizationContext.Current;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count => _dictionary.Count;

        public bool IsReadOnly => false;

        public ICollection<TKey> Keys => _dictionary.Keys;

        public ICollection<TValue> Values => _dictionary.Values;

        public TValue this[TKey key]
        {
            get => _dictionary[key];
            set
            {
                // Adds the key or overwrites its value, and notifies in both cases, even when the
                // value is unchanged.
                _dictionary[key] = value;
                Notify();
            }
        }

        public void Add(TKey key, TValue value)
        {
            // An existing key makes TryAdd give false, so this throws and nothing is notified.
            if (!_dictionary.TryAdd(key, value))
            {
                throw new ArgumentException("An item with the same key has already been added.", nameof(key));
            }

            Notify();
        }

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        public bool Remove(TKey key)
        {
            var removed = _dictionary.TryRemove(key, out _);
            if (removed)
            {
                Notify();
            }

            return removed;
        }

        /// <summary>
        /// Removes only when both key and value match; &amp;&amp; skips NotifyTrue when nothing was
        /// removed.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Remove(item) && NotifyTrue();

        public void Clear()
        {
            // Notifies even when the dictionary was already empty.
            _dictionary.Clear();
            Notify();
        }

        public bool ContainsKey(TKey key) => _dictionary.ContainsKey(key);

        public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).Contains(item);

        public bool TryGetValue(TKey key, out TValue value) => _dictionary.TryGetValue(key, out value);

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)_dictionary).CopyTo(array, arrayIndex);

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _dictionary.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        private bool NotifyTrue()
        {
            Notify();
            return true;
        }

        private void Notify()
        {
            void Raise()
            {
                // Reset carries no items or indices, so a bound view reloads the whole collection.
                CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Keys)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Values)));
            }

            if (_context == null || _context == SynchronizationContext.Current)
            {
                Raise();
            }
            else
            {
                // Post is asynchronous: handlers run after the change has returned, and may
                // already see later changes.
                _context.Post(_ => Raise(), null);
            }
        }
    }
}
