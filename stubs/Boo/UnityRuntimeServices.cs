// Stand-in for the UnityScript/Boo runtime (UnityScript.Lang.UnityRuntimeServices and
// UnityBuiltins): replaces the helpers UnityScript emitted for `for (x in y)` loops and the
// global parseInt function.
using System;
using System.Collections;

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        // Walks an IList by index so the loop variable can be written back by Update.
        sealed class ListWalker : IEnumerator
        {
            internal readonly IList List;
            internal int Index = -1;
            public ListWalker(IList list) { List = list; }
            public object Current => List[Index];
            public bool MoveNext() => ++Index < List.Count;
            public void Reset() => Index = -1;
        }

        public static IEnumerator GetEnumerator(object obj)
        {
            if (obj == null) return System.Array.Empty<object>().GetEnumerator();
            if (obj is IEnumerator e) return e;
            if (obj is IList list) return new ListWalker(list);
            if (obj is IEnumerable seq) return seq.GetEnumerator();
            throw new ArgumentException($"{obj.GetType()} is not enumerable.", nameof(obj));
        }

        // Stores a changed loop variable back into the list being walked (if any).
        public static void Update(IEnumerator enumerator, object newValue)
        {
            if (!(enumerator is ListWalker w) || w.Index < 0 || w.Index >= w.List.Count || w.List.IsReadOnly) return;
            if (w.List is System.Array arr)
                newValue = Boo.Lang.Runtime.RuntimeServices.Coerce(newValue, arr.GetType().GetElementType());
            w.List[w.Index] = newValue;
        }
    }

    public static class UnityBuiltins
    {
        // JavaScript-style parseInt: numbers are truncated.
        public static int parseInt(float value) => (int)value;
    }
}
