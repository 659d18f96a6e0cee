/*
 * Names the zlib compression strategies, with Default as value zero.
 */
namespace BestHTTP.Decompression.Zlib {
	
	
	
    public enum CompressionStrategy {
		Default,		
		Filtered,		
		HuffmanOnly 	
    }
}
