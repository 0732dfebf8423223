// Stand-in for the UnityScript/Boo runtime (UnityScript.Lang.UnityRuntimeServices and
// UnityBuiltins): replaces the helpers UnityScript emitted for `for (x in y)` loops and the
// global parseInt function.
using System;
using System.Collections;
using System.Globalization;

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
        // JavaScript-style parseInt: numbers are truncated, strings yield their leading integer.
        public static int parseInt(float value) => (int)value;
        public static int parseInt(double value) => (int)value;
        public static int parseInt(int value) => value;

        public static int parseInt(string value)
        {
            if (value == null) return 0;
            int i = 0, n = value.Length;
            while (i < n && char.IsWhiteSpace(value[i])) i++;
            int start = i;
            if (i < n && (value[i] == '+' || value[i] == '-')) i++;
            int digits = i;
            while (i < n && value[i] >= '0' && value[i] <= '9') i++;
            if (i == digits) return 0;
            long.TryParse(value.Substring(start, i - start), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out long r);
            return (int)Math.Clamp(r, int.MinValue, int.MaxValue);
        }
    }
}
