// Stand-in for the UnityScript/Boo runtime (Boo.Lang): replaces the small part of
// Boo.Lang.dll that the decompiled game scripts use — Hash, ICallable and DuckTypedAttribute.
using System;
using System.Collections;

namespace Boo.Lang
{
    // Boo's hash literal type: an ordinary Hashtable (so `new Hash { {"k", v} }` works).
    [Serializable]
    public class Hash : Hashtable
    {
        public Hash() { }
    }

    // Anything the dynamic runtime can invoke with a list of arguments.
    public interface ICallable
    {
        object Call(object[] args);
    }

    // Marks a member whose result is treated as dynamically typed.
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class DuckTypedAttribute : Attribute { }
}
