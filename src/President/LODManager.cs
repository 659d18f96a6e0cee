/*
 * isLowerDevice is computed once, on its first read, from forceLowerDevice or from system memory
 * of 1024 MB or less. Setting forceLowerDevice after that first read does not change the result.
 * is32BitDevice always returns false.
 */
using UnityEngine;

namespace President {
	public class LODManager : Singleton<LODManager> {
		bool? m_isLowerDevice;

		public bool is32BitDevice { get { return false; } }

		public bool isLowerDevice {
			get {
				if (!m_isLowerDevice.HasValue) {
					m_isLowerDevice = _isLowerDevice;
				}
				return m_isLowerDevice.Value;
			}
		}

		bool _isLowerDevice {
			get {
				if (forceLowerDevice) return true;
				return SystemInfo.systemMemorySize <= 1024;
			}
		}

		public bool forceLowerDevice { get; set; }
	}
}
