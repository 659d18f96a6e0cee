/*
 * Copies its inspector settings into Logging's static fields every frame, so edits made while the
 * game runs take effect at once.
 */
using UnityEngine;
namespace President {
    public class LoggingController: MonoBehaviour {
	[SerializeField]
	bool m_dontTrim = false;

	[SerializeField]
	string m_target = string.Empty;

	[SerializeField]
	Logging.Level m_level = Logging.Level.DEBUG;

	void Update() {
	    Logging.target = m_target;
	    Logging.level = m_level;
	    Logging.dontTrim = m_dontTrim;
	}
    }
}
