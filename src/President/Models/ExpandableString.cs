/*
 * Holds text with bracketed variable names, split into atoms that are either literal strings or
 * VariableExpander.Key values. Deserialize parses the text, GetString replaces each key with the
 * expander's value, and Serialize or Dexpand put the brackets back, so parsing and then
 * serializing returns the input text. All three share one StringBuilder field and clear it before
 * use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace President.Models
{
	public class ExpandableString : IObjSerializable, IObjDeserializable
	{
		/// <summary>
		/// Literal and key atoms alternate, starting and ending with a literal that may be empty,
		/// for example "[A][B]" gives "", A, "", B, "". The list stays null until Deserialize runs.
		/// </summary>
		private List<object> m_atoms;

		public ExpandableString()
		{
		}

		public ExpandableString(string str)
		{
			((IObjDeserializable)this).Deserialize(new SerializationContext(), str);
		}

		StringBuilder m_builder;
		object IObjSerializable.Serialize(SerializationContext ctx)
		{
			m_builder = m_builder ?? new StringBuilder();
			m_builder.Length = 0;
			foreach(var s in m_atoms.Select(x=>Dexpand(x)))
				m_builder.Append(s);

			return m_builder.ToString();
		}
		void IObjDeserializable.Deserialize(SerializationContext ctx,object o)
		{
			if(!(o is string))
			{
				throw new InvalidOperationException();
			}

			var inputString = o as string;
			var atoms = new List<object>();
			bool inBrace = false;
			m_builder = m_builder ?? new StringBuilder();
			m_builder.Length = 0;
			for(int i=0;i<inputString.Length;++i)
			{
				if(!inBrace)
				{
					if(inputString[i] == '[')
					{
						// Text before a bracket is kept even when empty, so "[K]x", where K is a
						// Key name, gives "", K, "x".
						atoms.Add(m_builder.ToString());
						m_builder.Length = 0;
						inBrace = true;
					}
					else if(inputString[i] == ']')
					{
						throw new InvalidOperationException();
					}
					else
					{
						m_builder.Append(inputString[i]);
					}
				}
				else
				{
					if(inputString[i] == ']')
					{
						// Enum.Parse throws if the bracket content is not a Key name, and that
						// includes an empty [] pair.
						atoms.Add(Enum.Parse(typeof(VariableExpander.Key),m_builder.ToString()));
						m_builder.Length = 0;
						inBrace = false;
					}
					else if(inputString[i] == '[')
					{
						throw new InvalidOperationException();
					}
					else
					{
						m_builder.Append(inputString[i]);
					}
				}
			}

			if(inBrace)
			{
				throw new InvalidOperationException();
			}
			atoms.Add(m_builder.ToString());

			m_atoms = atoms;
		}

		public string GetString(VariableExpander expander)
		{
			m_builder = m_builder ?? new StringBuilder();
			m_builder.Length = 0;
			foreach(var s in m_atoms.Select(x=>Expand(x,expander)))
				m_builder.Append(s);

			return m_builder.ToString();
		}

		protected string Expand(object atom,VariableExpander expander)
		{
			if(atom is string)
				return atom as string;

			// The stored atom is a boxed Key. Unboxing it to int is allowed for an enum, and the
			// int is then cast back to Key.
			return expander.ConvertKey((VariableExpander.Key)(int)atom);
		}

		public string Dexpand()
		{
			return m_atoms.Select(x=>Dexpand(x)).Inject(string.Empty,(s,r)=>s+r);
		}

		protected string Dexpand(object atom)
		{
			if(atom is string)
				return atom as string;
			
			return string.Format("[{0}]",atom.ToString());
		}
	}
}
