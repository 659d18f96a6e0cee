/*
 * Null-tolerant invocation helpers for parameterless commands and for Actions of up to four
 * arguments. Core.SafeInvokeExtensions holds the static forms. The global DelegateExtensions class
 * offers the same calls as extension methods and forwards each Action overload to its Core
 * counterpart. Its President.Command overload does its own null check instead of forwarding. When
 * the delegate is null, every overload does nothing; otherwise every handler runs, and any
 * exception a handler throws reaches the caller.
 */
using System;

namespace Core
{
    /// <summary>
    /// Invokes a delegate only when it has handlers, so callers need no null check. Called as
    /// Core.SafeInvokeExtensions.SafeInvoke(handler, ...); the extension form handler.SafeInvoke(...)
    /// is DelegateExtensions, which every namespace sees.
    /// </summary>
    public static class SafeInvokeExtensions
    {
        /// <summary>
        /// The delegate arrives as a parameter, so the reference tested for null is the one
        /// invoked, even if the event field it came from is reassigned between the test and the
        /// call.
        /// </summary>
        public static void SafeInvoke(Action action)
        {
            if (action != null) action();
        }

        public static void SafeInvoke(President.Command command)
        {
            if (command != null) command();
        }

        public static void SafeInvoke<T>(Action<T> action, T arg)
        {
            if (action != null) action(arg);
        }

        public static void SafeInvoke<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2)
        {
            if (action != null) action(arg1, arg2);
        }

        public static void SafeInvoke<T1, T2, T3>(Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
        {
            if (action != null) action(arg1, arg2, arg3);
        }

        public static void SafeInvoke<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            if (action != null) action(arg1, arg2, arg3, arg4);
        }
    }
}

/// <summary>
/// handler.SafeInvoke(...) in any namespace: Core.SafeInvokeExtensions.SafeInvoke.
/// </summary>
public static class DelegateExtensions
{
    /// <summary>
    /// The null check is done here rather than by calling Core's Command overload; the result is
    /// the same.
    /// </summary>
    public static void SafeInvoke(this President.Command command)
    {
        if (command != null) command();
    }

    public static void SafeInvoke(this System.Action action)
    {
        Core.SafeInvokeExtensions.SafeInvoke(action);
    }

    public static void SafeInvoke<T>(this System.Action<T> action, T arg)
    {
        Core.SafeInvokeExtensions.SafeInvoke(action, arg);
    }

    public static void SafeInvoke<T1, T2>(this System.Action<T1, T2> action, T1 arg1, T2 arg2)
    {
        Core.SafeInvokeExtensions.SafeInvoke(action, arg1, arg2);
    }

    public static void SafeInvoke<T1, T2, T3>(this System.Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
    {
        Core.SafeInvokeExtensions.SafeInvoke(action, arg1, arg2, arg3);
    }

    public static void SafeInvoke<T1, T2, T3, T4>(this System.Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
    {
        Core.SafeInvokeExtensions.SafeInvoke(action, arg1, arg2, arg3, arg4);
    }
}
