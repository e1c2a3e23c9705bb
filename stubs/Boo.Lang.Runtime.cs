// Replacement for the late-bound helpers of the Boo runtime, which no registry serves: operators
// by name on boxed values, truth, equality, member and slice access by name, and conversion, done
// with reflection. Only the members that the scripts call.
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
    /// <summary>
    /// Late-bound operations on values whose type is known only at run time.
    /// </summary>
    public static class RuntimeServices
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Applies an operator by its method name (op_Addition, op_LessThan, ...): numbers are
        /// promoted to the wider type, other types use their operator methods.
        /// </summary>
        public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
        {
            if (IsNumber(lhs) && IsNumber(rhs))
            {
                return Arithmetic(operatorName, lhs, rhs);
            }
            object[] args = { lhs, rhs };
            MethodInfo method = FindMethod(lhs.GetType(), operatorName, BindingFlags.Static | BindingFlags.Public, args)
                ?? FindMethod(rhs.GetType(), operatorName, BindingFlags.Static | BindingFlags.Public, args);
            if (method == null)
            {
                throw new InvalidOperationException(operatorName + " is not defined for " + lhs.GetType() + " and " + rhs.GetType());
            }
            return Call(method, null, args);
        }

        public static bool ToBool(object value)
        {
            if (value == null)
            {
                return false;
            }
            if (value is bool b)
            {
                return b;
            }
            if (value is string s)
            {
                return s.Length > 0;
            }
            return !IsNumber(value) || Convert.ToDouble(value) != 0;
        }

        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs == null || rhs == null)
            {
                return lhs == rhs;
            }
            if (IsNumber(lhs) && IsNumber(rhs))
            {
                return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
            }
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Sets a field or property, public or not, converting the value to its type. On a boxed
        /// struct the box itself changes.
        /// </summary>
        public static void SetProperty(object target, string name, object value)
        {
            MemberInfo member = FindMember(target.GetType(), name);
            if (member is FieldInfo field)
            {
                field.SetValue(target, Coerce(value, field.FieldType));
            }
            else
            {
                PropertyInfo property = (PropertyInfo)member;
                property.SetValue(target, Coerce(value, property.PropertyType));
            }
        }

        /// <summary>
        /// Reads target's member name, then its indexer at args.
        /// </summary>
        public static object GetSlice(object target, string name, object[] args)
        {
            object container = GetProperty(target, name);
            PropertyInfo indexer = Indexer(container, args.Length);
            return indexer.GetValue(container, IndexArgs(indexer, args));
        }

        /// <summary>
        /// Writes target's member name through its indexer: the last of args is the value.
        /// </summary>
        public static void SetSlice(object target, string name, object[] args)
        {
            object container = GetProperty(target, name);
            PropertyInfo indexer = Indexer(container, args.Length - 1);
            object[] index = IndexArgs(indexer, args[..^1]);
            indexer.SetValue(container, Coerce(args[^1], indexer.PropertyType), index);
        }

        public static float UnboxSingle(object value)
        {
            return Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts value to type: as it is when it already fits, numbers and enums by value.
        /// </summary>
        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value))
            {
                return value;
            }
            if (toType.IsEnum)
            {
                return Enum.ToObject(toType, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            // No implicit conversion operators are tried, so a value that does not implement
            // IConvertible makes Convert.ChangeType throw. Boo's runtime also looks for such an
            // operator on either type.
            return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
        }

        internal static object GetProperty(object target, string name)
        {
            MemberInfo member = FindMember(target.GetType(), name);
            return member is FieldInfo field ? field.GetValue(target) : ((PropertyInfo)member).GetValue(target);
        }

        /// <summary>
        /// Calls the method whose parameters take args, converting them; on a boxed struct the
        /// method changes the box itself.
        /// </summary>
        internal static object Invoke(Type type, object target, string name, BindingFlags flags, object[] args)
        {
            MethodInfo method = FindMethod(type, name, flags, args);
            if (method == null)
            {
                throw new MissingMethodException(type.FullName, name);
            }
            return Call(method, target, args);
        }

        private static object Call(MethodInfo method, object target, object[] args)
        {
            ParameterInfo[] parameters = method.GetParameters();
            object[] converted = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                converted[i] = Coerce(args[i], parameters[i].ParameterType);
            }
            try
            {
                return method.Invoke(target, converted);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static MethodInfo FindMethod(Type type, string name, BindingFlags flags, object[] args)
        {
            // The first method in reflection's order whose parameters accept the arguments is
            // taken, whereas Boo's runtime scores all candidates and calls the best fit.
            foreach (MethodInfo method in type.GetMethods(flags))
            {
                if (method.Name == name && Accepts(method.GetParameters(), args))
                {
                    return method;
                }
            }
            return null;
        }

        private static bool Accepts(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
            {
                return false;
            }
            for (int i = 0; i < args.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                bool fits = args[i] == null ? !type.IsValueType : type.IsInstanceOfType(args[i]) || (IsNumber(args[i]) && IsNumberType(type));
                if (!fits)
                {
                    return false;
                }
            }
            return true;
        }

        private static MemberInfo FindMember(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MemberInfo member = (MemberInfo)t.GetField(name, Members) ?? t.GetProperty(name, Members);
                if (member != null)
                {
                    return member;
                }
            }
            throw new MissingMemberException(type.FullName, name);
        }

        private static PropertyInfo Indexer(object container, int arity)
        {
            foreach (PropertyInfo property in container.GetType().GetProperties())
            {
                if (property.GetIndexParameters().Length == arity)
                {
                    return property;
                }
            }
            throw new MissingMemberException(container.GetType().FullName, "indexer");
        }

        private static object[] IndexArgs(PropertyInfo indexer, object[] index)
        {
            ParameterInfo[] parameters = indexer.GetIndexParameters();
            object[] converted = new object[index.Length];
            for (int i = 0; i < index.Length; i++)
            {
                converted[i] = Coerce(index[i], parameters[i].ParameterType);
            }
            return converted;
        }

        private static bool IsNumber(object value)
        {
            return value != null && IsNumberType(value.GetType());
        }

        private static bool IsNumberType(Type type)
        {
            TypeCode code = Type.GetTypeCode(type);
            return !type.IsEnum && code >= TypeCode.SByte && code <= TypeCode.Double;
        }

        private static object Arithmetic(string operatorName, object lhs, object rhs)
        {
            TypeCode code = (TypeCode)Math.Max((int)Type.GetTypeCode(lhs.GetType()), (int)Type.GetTypeCode(rhs.GetType()));
            double a = Convert.ToDouble(lhs);
            double b = Convert.ToDouble(rhs);
            double result;
            // Only these six operators are handled, and any other, such as op_Modulus or
            // op_LessThanOrEqual, throws here, unlike Boo's runtime, which applies them to numbers
            // too.
            switch (operatorName)
            {
                case "op_LessThan": return a < b;
                case "op_GreaterThan": return a > b;
                case "op_Addition": result = a + b; break;
                case "op_Subtraction": result = a - b; break;
                case "op_Multiply": result = a * b; break;
                case "op_Division": result = code >= TypeCode.Single ? a / b : Math.Truncate(a / b); break;
                default: throw new InvalidOperationException(operatorName);
            }
            if (code == TypeCode.Double)
            {
                return result;
            }
            if (code == TypeCode.Single)
            {
                return (float)result;
            }
            return code <= TypeCode.Int32 ? (object)(int)result : (long)result;
        }
    }
}
