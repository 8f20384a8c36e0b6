// Working replacement of the Boo and UnityScript runtime helpers that the compiled scripts call:
// dynamic operators with Boo's numeric rules (int with int stays int, any float gives float),
// equality, coercion, unboxing and member access by name through reflection.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        static bool IsNumberType(Type t) => t.IsPrimitive && t != typeof(bool) && t != typeof(char) || t == typeof(decimal);
        static bool IsNumber(object o) => o != null && IsNumberType(o.GetType());
        static bool IsWhole(object o) => IsNumber(o) && !(o is float || o is double || o is decimal);

        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (!IsNumber(lhs) || !IsNumber(rhs)) return InvokeOperator(operatorName, lhs, rhs);
            if (IsWhole(lhs) && IsWhole(rhs))
            {
                long a = Convert.ToInt64(lhs, Invariant), b = Convert.ToInt64(rhs, Invariant);
                object compared = Compare(operatorName, a.CompareTo(b));
                if (compared != null) return compared;
                // Whole-number results are always cast back to int here, so long operands or
                // results beyond the int range come back truncated as int; Boo's own runtime keeps
                // long arithmetic in long.
                return (int)(operatorName switch
                {
                    "op_Addition" => a + b,
                    "op_Subtraction" => a - b,
                    "op_Multiply" => a * b,
                    "op_Division" => a / b,
                    "op_Modulus" => a % b,
                    _ => throw new ArgumentException(operatorName)
                });
            }
            double x = Convert.ToDouble(lhs, Invariant), y = Convert.ToDouble(rhs, Invariant);
            object order = Compare(operatorName, x.CompareTo(y));
            if (order != null) return order;
            double r = operatorName switch
            {
                "op_Addition" => x + y,
                "op_Subtraction" => x - y,
                "op_Multiply" => x * y,
                "op_Division" => x / y,
                "op_Modulus" => x % y,
                _ => throw new ArgumentException(operatorName)
            };
            return lhs is double || rhs is double ? r : (object)(float)r;
        }

        static object Compare(string operatorName, int order) => operatorName switch
        {
            "op_GreaterThan" => order > 0,
            "op_GreaterThanOrEqual" => order >= 0,
            "op_LessThan" => order < 0,
            "op_LessThanOrEqual" => order <= 0,
            "op_Equality" => order == 0,
            "op_Inequality" => order != 0,
            _ => null
        };

        public static object InvokeUnaryOperator(string operatorName, object operand)
        {
            if (operatorName == "op_UnaryNegation" && IsNumber(operand))
                return IsWhole(operand) ? -Convert.ToInt32(operand, Invariant)
                    : operand is double d ? -d : (object)-Convert.ToSingle(operand, Invariant);
            return InvokeOperator(operatorName, operand);
        }

        // The operands' own op_ method; int arguments are converted to the parameter's number type.
        static object InvokeOperator(string operatorName, params object[] args)
        {
            var methods = args.Where(a => a != null).Select(a => a.GetType()).Distinct()
                .SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .Where(m => m.Name == operatorName && m.GetParameters().Length == args.Length);
            foreach (var method in methods)
            {
                var types = method.GetParameters().Select(p => p.ParameterType).ToArray();
                if (args.Select((a, i) => a != null && types[i].IsInstanceOfType(a) || IsNumber(a) && IsNumberType(types[i])).All(ok => ok))
                    return method.Invoke(null, args.Select((a, i) => Coerce(a, types[i])).ToArray());
            }
            throw new InvalidOperationException(operatorName + " is not applicable to " + string.Join(", ", args.Select(a => a?.GetType().Name ?? "null")));
        }

        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == null || rhs == null) return lhs == rhs;
            if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs, Invariant) == Convert.ToDouble(rhs, Invariant);
            return lhs.Equals(rhs);
        }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (IsNumber(value) && IsNumberType(toType)) return Convert.ChangeType(value, toType, Invariant);
            throw new InvalidCastException("Cannot cast " + value.GetType().Name + " to " + toType.Name);
        }

        public static float UnboxSingle(object value) => Convert.ToSingle(value, Invariant);

        public static int UnboxInt32(object value) => Convert.ToInt32(value, Invariant);

        public static bool ToBool(object value) =>
            value is bool b ? b : IsNumber(value) ? Convert.ToDouble(value, Invariant) != 0 : value != null;

        public static object SetProperty(object target, string name, object value)
        {
            var field = target.GetType().GetField(name);
            if (field != null) field.SetValue(target, Coerce(value, field.FieldType));
            else
            {
                var property = target.GetType().GetProperty(name) ?? throw new MissingMemberException(target.GetType().Name, name);
                property.SetValue(target, Coerce(value, property.PropertyType));
            }
            return value;
        }
    }
}

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        // A public field or property by name; a struct target is read from its boxed copy.
        public static object GetProperty(object target, string name)
        {
            var field = target.GetType().GetField(name);
            if (field != null) return field.GetValue(target);
            var property = target.GetType().GetProperty(name) ?? throw new MissingMemberException(target.GetType().Name, name);
            return property.GetValue(target);
        }
    }
}
