namespace President
{
    /// <summary>
    /// A value kept until CachedValueManager.defaultManager.Update() is called: SetValue stores it
    /// with the manager's current version, and hasValidValue holds while that version is current.
    /// </summary>
    public class CachedValue<T>
    {
        private T m_value;
        private int m_version = -1;
        private bool m_hasValue;

        public bool hasValidValue
        {
            get { return m_hasValue && m_version == CachedValueManager.defaultManager.version; }
        }

        public T GetValue()
        {
            return m_value;
        }

        public T SetValue(T value)
        {
            m_value = value;
            m_version = CachedValueManager.defaultManager.version;
            m_hasValue = true;
            return value;
        }
    }
}
