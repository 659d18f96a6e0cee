// Stands in for BestHTTP's zlib helpers (BestHTTP.Decompression.Zlib); the work is handed on to System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace BestHTTP.Decompression.Zlib
{
	/// <summary>
	/// Whole-buffer zlib (RFC 1950) compression as BestHTTP's ZlibStream gives it. Uncompressing also
	/// takes a gzip stream (it starts with 1F 8B).
	/// </summary>
	public static class ZlibStreamUtil
	{
		public static byte[] CompressBuffer(byte[] b)
		{
			using (var output = new MemoryStream())
			{
				using (var z = new ZLibStream(output, CompressionLevel.Optimal, true))
					z.Write(b, 0, b.Length);
				return output.ToArray();
			}
		}

		public static byte[] UncompressBuffer(byte[] compressed)
		{
			bool gzip = compressed.Length > 1 && compressed[0] == 0x1F && compressed[1] == 0x8B;
			using (var input = new MemoryStream(compressed))
			using (Stream z = gzip ? new GZipStream(input, CompressionMode.Decompress) : new ZLibStream(input, CompressionMode.Decompress))
			using (var output = new MemoryStream())
			{
				z.CopyTo(output);
				return output.ToArray();
			}
		}

		public static byte[] UncompressStream(Stream input)
		{
			using (var m = new MemoryStream())
			{
				input.CopyTo(m);
				return UncompressBuffer(m.ToArray());
			}
		}
	}
}
