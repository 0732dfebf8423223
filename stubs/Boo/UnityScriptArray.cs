// Stand-in for the UnityScript/Boo runtime (UnityScript.Lang.Array): replaces UnityScript's
// dynamic, growable JavaScript-style Array with a thin wrapper over List<object>.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityScript.Lang
{
    [Serializable]
    public class Array : IList
    {
        readonly List<object> _items = new List<object>();

        public Array() { }
        public Array(params object[] items) { if (items != null) _items.AddRange(items); }
        public Array(IEnumerable items) { if (items != null) foreach (object o in items) _items.Add(o); }

        // Lets `(Array)(System.Array)x` and assignments from built-in arrays work.
        public static implicit operator Array(System.Array items) => items == null ? null : new Array((IEnumerable)items);

        public int length
        {
            get => _items.Count;
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException(nameof(value));
                if (value < _items.Count) _items.RemoveRange(value, _items.Count - value);
                while (_items.Count < value) _items.Add(null);
            }
        }

        public object this[int index]
        {
            get => _items[index];
            set
            {
                if (index >= _items.Count) length = index + 1; // JS arrays grow on write
                _items[index] = value;
            }
        }

        // Appends the values; returns the new length.
        public int Push(params object[] values) { _items.AddRange(values ?? new object[] { null }); return _items.Count; }

        public object Pop()
        {
            if (_items.Count == 0) return null;
            object last = _items[_items.Count - 1];
            _items.RemoveAt(_items.Count - 1);
            return last;
        }

        public object Shift()
        {
            if (_items.Count == 0) return null;
            object first = _items[0];
            _items.RemoveAt(0);
            return first;
        }

        // Prepends the values; returns the new length.
        public int Unshift(params object[] values) { _items.InsertRange(0, values ?? new object[] { null }); return _items.Count; }

        public string Join(string separator)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < _items.Count; i++)
            {
                if (i > 0) sb.Append(separator);
                sb.Append(_items[i]);
            }
            return sb.ToString();
        }

        public int Add(object value) { _items.Add(value); return _items.Count - 1; }
        public void RemoveAt(int index) => _items.RemoveAt(index);
        public void Clear() => _items.Clear();
        public void Sort() => _items.Sort(Comparer.DefaultInvariant.Compare);

        public IEnumerator GetEnumerator() => _items.GetEnumerator();

        // Remaining IList/ICollection plumbing.
        public int Count => _items.Count;
        public bool Contains(object value) => _items.Contains(value);
        public int IndexOf(object value) => _items.IndexOf(value);
        public void Insert(int index, object value) => _items.Insert(index, value);
        public void Remove(object value) => _items.Remove(value);
        bool IList.IsFixedSize => false;
        bool IList.IsReadOnly => false;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;
        void ICollection.CopyTo(System.Array array, int index) => ((ICollection)_items).CopyTo(array, index);
    }
}
