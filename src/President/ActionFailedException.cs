/*
 * Exception type that carries only a message.
 */
using UnityEngine;
using System;

namespace President
{
	public class ActionFailedException : Exception
	{
		public ActionFailedException(string msg) : base(msg){ }
	}
}
