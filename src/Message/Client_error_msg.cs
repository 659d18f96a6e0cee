/*
 * Client error codes from zero, and MAX_NUM equals their count, three.
 */
namespace Message {
	
	public enum Client_error_msg: int {
		ERR_UNKNOWN = 0,
		ERR_CONNECTION_TIMEOUT = 1,
		ERR_UNCONNECTED = 2,
		MAX_NUM = 3,
	}
}
