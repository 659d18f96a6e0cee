/*
 * Wraps an event of any type behind one non-generic base so events of different types can share a
 * single queue. Create infers T, GetEvent<T> casts back, and Match tests the type before calling
 * the predicate.
 */
using System;
using President.Models;
using UnityEngine;

namespace President.Grid
{
    public abstract class EventHolder
    {
        public abstract object GetEvent();

        public static EventHolder<T> Create<T>(T evt)
        {
            return new EventHolder<T>(evt);
        }

        public T GetEvent<T>()
        {
            return (T)this.GetEvent();
        }

        public bool Match<T>(Func<T, bool> func)
        {
            // A null event fails the is test, so func is never called with null.
            return (this.GetEvent() is T) && func((T)this.GetEvent());
        }
    }

    public class EventHolder<T> : EventHolder
    {
        public T value;

        public EventHolder(T value)
        {
            this.value = value;
        }

        public override object GetEvent()
        {
            return this.value;
        }
    }
}
