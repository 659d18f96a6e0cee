/*
 * Names message keys for game text such as the title, store links, share messages and numbered
 * class labels.
 */
using President;

namespace Message
{
	public enum Game_msg
	{
		GAME_TITLE,
		SNS_HASH_TAG,
		ANDROID_URL,
		APPSTORE_URL,
		COMMON_SNS_MSG,
		RESULT_SNS_00_MSG,
		RESULT_SNS_01_MSG,
		RESULT_SNS_02_MSG,
		UNIT,
		CLASS_000,
		CLASS_001,
		CLASS_002,
		CLASS_003,
		CLASS_004,
		CLASS_005,
		CLASS_006,
		CLASS_007,
		CLASS_008,
		CLASS_009,
		CLASS_010,
		CLASS_011,
		CLASS_012,
		CLASS_013,
		CLASS_014,
		CLASS_015,
		CLASS_016,
		CLASS_017,
		CLASS_018,
		CLASS_019,
		CLASS_020,
		CLASS_021,
		CLASS_022,
		CLASS_023,
		CLASS_024,
		CLASS_025,
		CLASS_026,
		CLASS_027,
		CLASS_028,
		CLASS_029,
		CLASS_030,
		/// <summary>
		/// Kept last, so its value, 40, counts the keys above it.
		/// </summary>
		MAX_NUM,
	}
}
