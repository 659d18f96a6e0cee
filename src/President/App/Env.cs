/*
 * Holds the app's fixed version and store address, and exposes the version's major and minor parts
 * separately: version 114.29 gives compatibilityVersion 114 and minorVersion 29.
 */
using System;

namespace President.App {
	public static class Env {
		//======================================================
		public static readonly Version version = new Version(114,29, 0, 0);
		public static readonly string StoreUrl = "https://play.google.com/store/apps/details?id=jp.selrovio.scs";
		//======================================================
		//バージョン
		public static int compatibilityVersion {
			get {
				return version.Major;
			}
		}
		public static int minorVersion {
			get {
				return version.Minor;
			}
		}
	}
}
