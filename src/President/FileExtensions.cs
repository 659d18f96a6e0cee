/*
 * Hashes a file's contents with MD5. Any exception is reported and gives an empty digest. The text
 * form joins lowercase two-digit hex bytes, so a failure yields an empty string.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

namespace President
{
	public static class FileExtensions
	{
		public static string ComputeHashText( string path )
		{
			byte[] hash = ComputeHash( path );
			var sb = new StringBuilder();
			foreach( var v in hash ){
				sb.Append( v.ToString("x2") );
			}
			return sb.ToString();
		}

		public static byte[] ComputeHash( string path )
		{
			var md5 = MD5.Create();
			try{
				using (var fileStream = File.Open( path, FileMode.Open, FileAccess.Read ) ) {
					return md5.ComputeHash(fileStream);
				}	
			}catch( System.Exception e ){
				ExceptionDebugger.DetectUnsupportedException( e );
				return new byte[0];
			}
		}
	}
}
