/*
 * currentLanguage always returns Language.en, and SetCurrentLanguage reapplies GameString.
 */
using UnityEngine;

namespace President {
	public class LanguageManager : Singleton<LanguageManager> {
		public Language currentLanguage {
			get {
				return Language.en;
			}
		}

		public void SetCurrentLanguage(Language language) {
			GameString.Apply();
		}
	}
}
