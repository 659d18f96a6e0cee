/*
 * Finds static debug command methods marked with DebugCommandAttribute and runs them by name with
 * string arguments. The static constructor scans once and fills two lookup tables, one keyed by
 * command name and one by alias. RunCommand checks them in that order, converts each argument to
 * its parameter's type and invokes the method, while the listing and help methods read the same
 * tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Reflection;
using System.Text;

public static class DebugCommand
{
	static readonly BindingFlags methodBindingFlags = BindingFlags.Static | BindingFlags.Public;
	static Dictionary<string, MethodInfo> cachedMethods = new Dictionary<string, MethodInfo>();
	static Dictionary<string, MethodInfo> aliasMethods = new Dictionary<string, MethodInfo>();

	/// <summary>
	/// Dictionary.Add throws on a repeated command name or alias, and an exception here fails the
	/// type initializer, so every later use of this class throws.
	/// </summary>
	static DebugCommand()
	{
		var methods = FindMethodsFromAssemblies();
		foreach (var method in methods)
		{
			var attribute = GetDebugCommandAttribute(method);
			cachedMethods.Add(attribute.command, method);
			if (attribute.aliases != null)
			{
				foreach (var alias in attribute.aliases)
				{
					aliasMethods.Add(alias, method);
				}
			}
		}
	}

	/// <summary>
	/// Returns the method's return value, which is null for a void method, and also null for an
	/// unknown command, so null alone does not tell the two apart.
	/// </summary>
	public static object RunCommand(string command, string[] args)
	{
		MethodInfo method;
		if (cachedMethods.TryGetValue(command, out method))
		{
			return InvokeMethod(method, args);
		}
		else if (aliasMethods.TryGetValue(command, out method))
		{
			return InvokeMethod(method, args);
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// Sorted primary command names only; aliases are not listed.
	/// </summary>
	public static IEnumerable<string> GetCommands()
	{
		return cachedMethods.Keys.OrderBy(command => command);
	}
	
	/// <summary>
	/// For a command foo(int count) with aliases f and fo, builds "foo &lt;count&gt;", then a
	/// tab-indented description and "Aliases: f, fo". An alias passed here returns null.
	/// </summary>
	public static string GetCommandString(string command)
	{
		MethodInfo method;
		if (cachedMethods.TryGetValue(command, out method))
		{
			DebugCommandAttribute attribute = GetDebugCommandAttribute(method);
			StringBuilder builder = new StringBuilder();
			builder.Append(command);

			int i = 0;
			foreach (var parameter in method.GetParameters())
			{
				builder.Append(" ");
				builder.AppendFormat("<{0}>", parameter.Name);
				i++;
			}

			builder.AppendFormat("\n\t{0}", attribute.description ?? "No description.");

			if (attribute.aliases != null)
			{
				if (attribute.aliases.Length >= 2)
				{
					builder.AppendFormat("\n\tAliases: {0}", string.Join(", ", attribute.aliases));
				}
				else if (attribute.aliases.Length >= 1)
				{
					builder.AppendFormat("\n\tAlias: " + attribute.aliases.First());
				}
			}

			return builder.ToString();
		}
		else
		{
			return null;
		}
	}

	public static IEnumerable<string> GetAliases(string command)
	{
		MethodInfo method;
		if (cachedMethods.TryGetValue(command, out method))
		{
			DebugCommandAttribute attribute = GetDebugCommandAttribute(method);
			if (attribute.aliases != null)
			{
				return attribute.aliases;
			}
		}

		return Enumerable.Empty<string>();
	}

	static MethodInfo[] FindMethodsFromAssemblies()
	{
		List<MethodInfo> allMethods = new List<MethodInfo>();

        // 旧：AppDomain.CurrentDomain.GetAssemblies()してassemblyをたどっていって継承関係等を比べる方法では
        // IL2CPPでのリリースビルド時にコマンドを見つけられなかったので、暫定対処としてPresidentDebugCommandsをここに記述
        Type type = typeof(PresidentDebugCommands);

			// Only public static methods of this one type are searched; methods without the
			// attribute are skipped, and a generic one stops the scan with an exception.
			foreach (MethodInfo method in type.GetMethods(methodBindingFlags))
			{
				DebugCommandAttribute attribute = GetDebugCommandAttribute(method);

				if (attribute == null)
				{
					continue;
				}

				if (!method.IsStatic)
				{
					throw new InvalidOperationException("Debug command method must be static: " + GetMethodName(method));
				}
				else if (method.IsGenericMethod)
				{
					throw new InvalidOperationException("Debug command method must be non-generic: " + GetMethodName(method));
				}
				else
				{
					allMethods.Add(method);
				}
			}

		return allMethods.ToArray();
	}

	/// <summary>
	/// Arguments pair up with parameters by position: extra strings are ignored, and with too few
	/// the array comes up short and Invoke throws for the count mismatch. A string that ChangeType
	/// cannot convert, such as "abc" for an int, throws before the call.
	/// </summary>
	static object InvokeMethod(MethodInfo method, string[] args)
	{
		List<object> stronglyTypedArgs = new List<object>();

		int i = 0;
		foreach (var parameter in method.GetParameters())
		{
			if (i >= args.Length)
				break;
			var arg = args[i];
			var stronglyTypedArg = System.Convert.ChangeType(arg, parameter.ParameterType);
			stronglyTypedArgs.Add(stronglyTypedArg);

			i++;
		}

		return method.Invoke(null, stronglyTypedArgs.ToArray());
	}

	static string GetMethodName(MethodInfo method)
	{
		return string.Format("{0}.{1}", method.DeclaringType, method.Name);
	}


	/// <summary>
	/// Lazily yields every class and struct type from the assemblies loaded in the current domain.
	/// </summary>
	static IEnumerable<Type> GetAllClassesAndValueTypes()
	{
		var assemblies = AppDomain.CurrentDomain.GetAssemblies();
		foreach (var a in assemblies)
		{
			Type[] types = a.GetTypes();
			foreach (var t in types)
			{
				if (t.IsClass || t.IsValueType)
				{
					yield return t;
				}
			}
		}
	}

	/// <summary>
	/// Returns the first attribute declared directly on the method, or null when there is none.
	/// </summary>
	static DebugCommandAttribute GetDebugCommandAttribute(MethodInfo method)
	{
		var attributes = (DebugCommandAttribute[])method.GetCustomAttributes(typeof(DebugCommandAttribute), false);
		if (attributes.Length > 0)
		{
			return attributes[0];
		}
		else
		{
			return null;
		}
	}
}
