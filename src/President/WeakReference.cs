namespace President
{
    /// <summary>
    /// A typed weak reference read through Target and IsAlive, as System.WeakReference is; Target
    /// is null once the object has been collected.
    /// </summary>
    public class WeakReference<T> : System.WeakReference where T : class
    {
        public WeakReference(T target) : base(target)
        {
        }

        public new T Target
        {
            get { return (T)base.Target; }
            set { base.Target = value; }
        }
    }
}
