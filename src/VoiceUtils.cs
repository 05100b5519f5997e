/*
 * Wraps Ionic.Zlib's ZlibStream to compress or decompress whole byte arrays in memory. Each method
 * writes the first length bytes of input and returns everything the stream produced.
 */
using System.IO;
using Ionic.Zlib;
using HNPlat;


public class VoiceUtils
{
	public static byte[] ZlibCompress(byte[] input, int length)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (ZlibStream stream = new ZlibStream(ms,CompressionMode.Compress,CompressionLevel.BestCompression))
			{
				// Disposing the stream at the end of this block flushes the zlib trailer into ms,
				// so ToArray is read only afterwards.
				stream.Write(input, 0, length);
			}
			return ms.ToArray();
		}
	}

	public static byte[] ZlibDecompress(byte[] input, int length)
	{
		using (MemoryStream ms = new MemoryStream())
		{
			using (ZlibStream stream = new ZlibStream(ms,CompressionMode.Decompress,CompressionLevel.BestCompression))
			{
				stream.Write(input, 0, length);
			}
			return ms.ToArray();
		}
	}
}
