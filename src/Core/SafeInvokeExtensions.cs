using System;

namespace Core
{
    /// <summary>
    /// Invokes a delegate only when it has handlers, so callers need no null check.
    /// </summary>
    public static class SafeInvokeExtensions
    {
        public static void SafeInvoke(this Action action)
        {
            if (action != null) action();
        }

        public static void SafeInvoke(this President.Command command)
        {
            if (command != null) command();
        }

        public static void SafeInvoke<T>(this Action<T> action, T arg)
        {
            if (action != null) action(arg);
        }

        public static void SafeInvoke<T1, T2>(this Action<T1, T2> action, T1 arg1, T2 arg2)
        {
            if (action != null) action(arg1, arg2);
        }

        public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> action, T1 arg1, T2 arg2, T3 arg3)
        {
            if (action != null) action(arg1, arg2, arg3);
        }

        public static void SafeInvoke<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            if (action != null) action(arg1, arg2, arg3, arg4);
        }
    }
}
