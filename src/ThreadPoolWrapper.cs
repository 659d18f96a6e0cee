/*
 * Hands a callback to the .NET thread pool, which runs it on a background thread.
 */
using System.Threading;

public class ThreadPoolWrapper
{
    public static void QueueUserWorkItem(WaitCallback callback)
    {
        ThreadPool.QueueUserWorkItem(callback);
    }
}
