/*
 * Generates random identifiers: a GUID as 32 hex digits without hyphens, or its first four
 * characters.
 */
using System;
using UnityEngine;
using System.Security.Cryptography;

namespace President.Models
{
	public class HashGenerator {
		public static HashGenerator defaultGenerator = new HashGenerator();

		public string Generate()
		{
			return Guid.NewGuid().ToString("N");
		}
		public string GenerateShort()
		{
			return Generate().Substring(0, 4);
		}
	}
}
