using System;
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// The class that a [SubClass(label)] attribute names for a label of an enum type
	/// (the discriminator table of a [SuperClass] hierarchy, looked up from the other side).
	/// </summary>
	public static class SubClassTable
	{
		static readonly Dictionary<Type, Dictionary<object, Type>> s_tables = new Dictionary<Type, Dictionary<object, Type>>();

		public static Type GetClass(Type enumType, object label)
		{
			Dictionary<object, Type> table;
			lock (s_tables)
			{
				if (!s_tables.TryGetValue(enumType, out table))
				{
					table = new Dictionary<object, Type>();
					foreach (var type in typeof(SubClassTable).Assembly.GetTypes())
					{
						if (type.IsAbstract)
							continue;
						var sub = type.GetCustomAttributes(typeof(SubClassAttribute), false).FirstOrDefault() as SubClassAttribute;
						if (sub != null && sub.value != null && sub.value.GetType() == enumType && !table.ContainsKey(sub.value))
							table.Add(sub.value, type);
					}
					s_tables.Add(enumType, table);
				}
			}
			Type ret;
			return label != null && table.TryGetValue(label, out ret) ? ret : null;
		}
	}
}
