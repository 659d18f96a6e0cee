namespace A {
    internal enum ZlibStreamFlavor {
		
		/// <summary>
		/// Starts at 1950, so DEFLATE is 1951 and GZIP is 1952.
		/// </summary>
		ZLIB = 1950,
		
		DEFLATE,
		
		GZIP
    }
}
