using System;
using System.Collections.Generic;
using System.Reflection;

public static class UnitTest
{
	// logger
	static Logger logger = new Logger("test");
	
	/// <summary>
	/// the binding flags used by reflection to find the unit test methods to run
	/// </summary>
	private static readonly BindingFlags methodBindingFlags = BindingFlags.Instance | 
															  BindingFlags.Static | 
															  BindingFlags.Public |
															  BindingFlags.NonPublic | 
															  BindingFlags.DeclaredOnly;  
	public static void Dummy()
	{
	}

	/// <summary>
	/// find any unit test attributes in all assemblies
	/// </summary>
	private static MethodInfo[] FindMethodsFromAssemblies()
	{
		// Stays empty, giving a zero-length array, when no method carries the attribute.
		List<MethodInfo> methods = new List<MethodInfo>();
		
		// loop all types...
		foreach (Type type in GetAllClassesAndValueTypes())
		{
			// ... and all their methods
			foreach (MethodInfo mi in type.GetMethods(methodBindingFlags))
			{
				// require a specific attribute
				UnitTestAttribute attribute = GetUnitTestAttribute(mi);
				// Unmarked methods are skipped before the static and generic checks, so only a
				// marked method can raise an error, and the first bad one aborts the whole scan.
				if (attribute == null) 
					continue;
				
				// require methods to be static
				if (mi.IsStatic == false)
					throw new System.InvalidOperationException("Debug command method must be static: " 
					                                           + GetMethodName(mi));
				
				// non generic required
				if (mi.IsGenericMethod)
					throw new System.InvalidOperationException("Debug command method must be non-generic: " 
					                                           + GetMethodName(mi));

				// mark this method for use
				methods.Add(mi);
			}
		}
		
		return methods.ToArray();
	}

	/// <summary>
	/// get a displayable name for a debug command
	/// </summary>
	private static string GetMethodName(MethodInfo method)
	{
		// DeclaringType prints its full name, so method Run on Game.Tests gives "Game.Tests.Run".
		return string.Format("{0}.{1}", method.DeclaringType, method.Name);
	}

	/// <summary>
	/// all classes in all assemblies
	/// </summary>
	private static IEnumerable<Type> GetAllClassesAndValueTypes()
	{			
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		foreach (Type type in assembly.GetTypes())
		{
			// types also contains enums
			if ((type.IsClass || type.IsValueType))
				yield return type;
		}
	}
	
	/// <summary>
	/// get a custom attribute of specific type for a method
	/// </summary>	
	private static UnitTestAttribute GetUnitTestAttribute(MethodInfo method)
	{
		// Passing the attribute type makes the returned array castable to UnitTestAttribute[];
		// false ignores attributes declared on a base method that this method overrides.
		UnitTestAttribute[] attributes = (UnitTestAttribute[]) method.GetCustomAttributes(typeof(UnitTestAttribute), false);
		if (attributes.Length > 0)
			return attributes[0];
		return null;
	}

}
