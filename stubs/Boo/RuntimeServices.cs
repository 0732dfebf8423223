// Stand-in for the UnityScript/Boo runtime (Boo.Lang.Runtime.RuntimeServices): replaces the
// dynamic-typing helpers the compiler emitted calls to (coercion, unboxing, truth tests,
// equality and `+`), following Boo's late-bound rules in plain C#.
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        // ---- numbers -----------------------------------------------------------------
        internal static bool IsNumber(object o) => o != null && IsNumberType(o.GetType());

        static bool IsNumberType(Type t)
        {
            if (t.IsEnum) return false;
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64:
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        }

        static bool IsFloating(object o) => o is float || o is double || o is decimal;

        // ---- coercion ----------------------------------------------------------------
        public static object Coerce(object value, Type toType)
        {
            if (value == null)
                return toType.IsValueType ? Activator.CreateInstance(toType) : null;
            Type from = value.GetType();
            if (toType.IsAssignableFrom(from))
                return value;
            MethodInfo conv = FindConversion(from, toType);
            if (conv != null)
                return conv.Invoke(null, new[] { value });
            if (toType.IsEnum && IsNumber(value))
                return Enum.ToObject(toType, value);
            if (value is IConvertible && (IsNumber(value) || value is bool || value is char || value is Enum)
                && (IsNumberType(toType) || toType == typeof(bool) || toType == typeof(char)))
                return Convert.ChangeType(value, toType, Inv);
            throw new InvalidCastException($"Cannot coerce {from} to {toType}.");
        }

        // A user-defined op_Implicit / op_Explicit on either type that takes `from` and yields `to`.
        static MethodInfo FindConversion(Type from, Type to)
        {
            foreach (string name in new[] { "op_Implicit", "op_Explicit" })
                foreach (Type owner in new[] { from, to })
                    foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
                    {
                        if (m.Name != name || !to.IsAssignableFrom(m.ReturnType)) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(from))
                            return m;
                    }
            return null;
        }

        // ---- unboxing ----------------------------------------------------------------
        public static int UnboxInt32(object value) => value is int i ? i : Convert.ToInt32(value, Inv);
        public static float UnboxSingle(object value) => value is float f ? f : Convert.ToSingle(value, Inv);
        public static bool UnboxBoolean(object value) => value is bool b ? b : ToBool(value);

        // ---- truth -------------------------------------------------------------------
        public static bool ToBool(object value)
        {
            if (value == null) return false;
            if (value is bool b) return b;
            if (value is string s) return s.Length != 0;
            if (IsNumber(value)) return Convert.ToDouble(value, Inv) != 0.0;
            return true;
        }

        // ---- equality ----------------------------------------------------------------
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (ReferenceEquals(lhs, rhs)) return true;
            if (IsNumber(lhs) && IsNumber(rhs))
            {
                if (IsFloating(lhs) || IsFloating(rhs))
                    return Convert.ToDouble(lhs, Inv) == Convert.ToDouble(rhs, Inv);
                if (lhs is ulong || rhs is ulong)
                    return Convert.ToDecimal(lhs, Inv) == Convert.ToDecimal(rhs, Inv);
                return Convert.ToInt64(lhs, Inv) == Convert.ToInt64(rhs, Inv);
            }
            // A user-defined == (e.g. engine objects that compare equal to null once destroyed).
            MethodInfo op = FindOperator("op_Equality", lhs, rhs);
            if (op != null) return ToBool(op.Invoke(null, new[] { lhs, rhs }));
            if (lhs == null || rhs == null) return false;
            return lhs.Equals(rhs);
        }

        // ---- addition ----------------------------------------------------------------
        public static string op_Addition(string lhs, string rhs) => string.Concat(lhs, rhs);

        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (operatorName == "op_Addition")
            {
                if (lhs is string || rhs is string)
                    return string.Concat(lhs, rhs);
                if (IsNumber(lhs) && IsNumber(rhs))
                    return AddNumbers(lhs, rhs);
            }
            MethodInfo op = FindOperator(operatorName, lhs, rhs);
            if (op != null) return op.Invoke(null, new[] { lhs, rhs });
            throw new InvalidOperationException(
                $"No operator {operatorName} for {lhs?.GetType().Name ?? "null"} and {rhs?.GetType().Name ?? "null"}.");
        }

        static object AddNumbers(object a, object b)
        {
            if (a is decimal || b is decimal) return Convert.ToDecimal(a, Inv) + Convert.ToDecimal(b, Inv);
            if (a is double || b is double) return Convert.ToDouble(a, Inv) + Convert.ToDouble(b, Inv);
            if (a is float || b is float) return Convert.ToSingle(a, Inv) + Convert.ToSingle(b, Inv);
            if (a is long || b is long || a is uint || b is uint || a is ulong || b is ulong)
                return Convert.ToInt64(a, Inv) + Convert.ToInt64(b, Inv);
            return Convert.ToInt32(a, Inv) + Convert.ToInt32(b, Inv);
        }

        // A public static operator method named `name` on either operand's type accepting both.
        static MethodInfo FindOperator(string name, object lhs, object rhs)
        {
            foreach (object owner in new[] { lhs, rhs })
            {
                if (owner == null) continue;
                foreach (MethodInfo m in owner.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 2 && Accepts(ps[0].ParameterType, lhs) && Accepts(ps[1].ParameterType, rhs))
                        return m;
                }
            }
            return null;
        }

        static bool Accepts(Type t, object v) =>
            v == null ? (!t.IsValueType || Nullable.GetUnderlyingType(t) != null) : t.IsInstanceOfType(v);
    }
}
