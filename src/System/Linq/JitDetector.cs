/*
 * Declares an int-selector Sum extension inside System.Linq whose body always returns 0.
 */
using System;
using System.Collections.Generic;

namespace System.Linq {
	// Sumがaot対象になっていない問題について
	// JITの危険性を示唆する拡張メソッド
	public static class JitDetector {
		public static int Sum<T>(this IEnumerable<T> collection, Func<T, int> func) { return 0; }
	}
}
