/*
 * An exception type that only passes a message string to its base.
 */
using System;

namespace President {
	public class InvalidReferenceException : Exception {
		public InvalidReferenceException(string msg) : base(msg) {}
	}
}
