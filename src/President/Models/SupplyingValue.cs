/*
 * A supplied amount shared by several SupplierEntry users. value can change while originalValue
 * keeps the amount given at construction unless it is set again. ChangeValue hands every
 * registered user the replacement object and then empties this value's user list.
 */
using System.Collections.Generic;

namespace President.Models
{
    public class SupplyingValue : Debuggable
    {
        public int value;

        private int m_originalValue;
        private LinkedList<SupplierEntry> m_users = new LinkedList<SupplierEntry>();

        public int originalValue { get { return m_originalValue; } set { m_originalValue = value; } }
        public LinkedList<SupplierEntry> users { get { return m_users; } }

        public SupplyingValue(int value, SupplierEntry user)
        {
            this.value = value;
            this.originalValue = value;
            m_users.AddFirst(user);
        }

        public void ChangeValue(SupplyingValue newValue)
        {
            // The loop visits the users from the most recently added to the oldest, because Add
            // inserts at the front.
            for(var node = m_users.First; node != null; node = node.Next)
            {
                node.Value.OnChangeSupplyingValue(newValue);
            }
            m_users.Clear();
        }

        public void Add(SupplierEntry user)
        {
            m_users.AddFirst(user);
        }

        public void Remove(SupplierEntry entry)
        {
            m_users.Remove(entry);
        }

        public override string ToString()
        {
            return string.Format("{0}, ({1}, {2})", base.ToString(), value, originalValue);
        }

        private static Logger logger = new Logger("resource dispatcher");
    }
}
