/*
 * Formats any value with thousands separators and up to five decimals, using the current culture.
 */
using UnityEngine;

namespace President.Views {
	public static class NumericValueFormatter {

		public static string FormatNumericSeparatorForGameUI(this object num) {
			return string.Format("{0:#,##0.#####}",num);
		}
	}
}
