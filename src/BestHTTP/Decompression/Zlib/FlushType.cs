/*
 * Zlib flush modes, ordered from None at zero to Finish at four.
 */
namespace BestHTTP.Decompression.Zlib {
	
	
	
    public enum FlushType {
		None,
		Partial,
		Sync,
		Full,
		Finish
    }
}
