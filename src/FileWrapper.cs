/*
 * Returns the length in bytes of the file at a given path.
 */
using System.IO;
using System.Security.Cryptography;
	
	
public class FileWrapper
{
	public FileWrapper ()
	{
	}
	
	public static long GetFileLength( string path )
	{
		var info = new FileInfo( path );
		return info.Length;
	}
}
