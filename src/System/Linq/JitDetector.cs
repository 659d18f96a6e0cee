using System;
using System.Collections.Generic;

namespace System.Linq {
	// Sumがaot対象になっていない問題について
	// JITの危険性を示唆する拡張メソッド
	public static class JitDetector {
		/// <summary>
		/// A plain static method, not an extension: as one it shared the namespace and signature of
		/// the LINQ Sum with an int selector, so every such call was ambiguous.
		/// </summary>
		public static int Sum<T>(IEnumerable<T> collection, Func<T, int> func) { return 0; }
	}
}
