// Replacement for the UnityScript runtime library, which no registry serves: its dynamic Array and
// the late-bound member access and calls that converted scripts make. Only the members that the
// scripts call.
using System;
using System.Collections.Generic;
using System.Reflection;
using Boo.Lang.Runtime;

namespace UnityScript.Lang
{
    /// <summary>
    /// A growable list of untyped values.
    /// </summary>
    public class Array
    {
        private readonly List<object> items;

        public Array(params object[] values)
        {
            items = new List<object>(values);
        }

        public int length { get { return items.Count; } }

        public object this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public void Push(object value)
        {
            items.Add(value);
        }

        /// <summary>
        /// Removes and returns the first value.
        /// </summary>
        public object Shift()
        {
            object first = items[0];
            items.RemoveAt(0);
            return first;
        }

        /// <summary>
        /// A typed copy of the values.
        /// </summary>
        public System.Array ToBuiltin(Type type)
        {
            System.Array typed = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                typed.SetValue(RuntimeServices.Coerce(items[i], type), i);
            }
            return typed;
        }
    }

    /// <summary>
    /// Late-bound member reads and calls, and the write-back of changed boxed structs.
    /// </summary>
    public static class UnityRuntimeServices
    {
        public static object GetProperty(object target, string name)
        {
            return RuntimeServices.GetProperty(target, name);
        }

        /// <summary>
        /// Calls an instance method of target, or a static one when target is a Type.
        /// </summary>
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            if (target is Type type)
            {
                return RuntimeServices.Invoke(type, null, name, BindingFlags.Static | BindingFlags.Public, args);
            }
            return RuntimeServices.Invoke(target.GetType(), target, name, BindingFlags.Instance | BindingFlags.Public, args);
        }

        public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
        {
            foreach (ValueTypeChange change in changes)
            {
                change.Propagate();
            }
        }

        /// <summary>
        /// A boxed struct that was changed and must be written back where it came from.
        /// </summary>
        public abstract class ValueTypeChange
        {
            public abstract void Propagate();
        }

        /// <summary>
        /// Writes a changed boxed struct back into target's member.
        /// </summary>
        public class MemberValueTypeChange : ValueTypeChange
        {
            private readonly object target;
            private readonly string member;
            private readonly object value;

            public MemberValueTypeChange(object target, string member, object value)
            {
                this.target = target;
                this.member = member;
                this.value = value;
            }

            public override void Propagate()
            {
                RuntimeServices.SetProperty(target, member, value);
            }
        }
    }
}
