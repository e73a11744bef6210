using UnityEngine;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// Compression as the server stores players (gzip of UTF-8), and number formatting.
/// </summary>
public class Helpers
{
	public static byte[] CompressString(string text)
	{
		var output = new MemoryStream();
		using(var gzip = new GZipStream(output, CompressionMode.Compress))
		{
			var bytes = Encoding.UTF8.GetBytes(text);
			gzip.Write(bytes, 0, bytes.Length);
		}
		return output.ToArray();
	}

	public static string DecompressString(byte[] data)
	{
		using(var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
		using(var reader = new StreamReader(gzip, Encoding.UTF8))
		{
			return reader.ReadToEnd();
		}
	}

	/// <summary>
	/// The string is the compressed bytes in base64.
	/// </summary>
	public static string DecompressString(string data)
	{
		return DecompressString(System.Convert.FromBase64String(data));
	}

	public static float Round(float value, int digits)
	{
		return (float)System.Math.Round(value, digits);
	}

	/// <summary>
	/// Maps value from the range from1..to1 onto from2..to2.
	/// </summary>
	public static float Remap(float value, float from1, float to1, float from2, float to2)
	{
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}

	/// <summary>
	/// Minutes, seconds and hundredths: 65.3 gives "01:05.30".
	/// </summary>
	public static string FormatTimeStamp(float seconds)
	{
		int hundredths = (int)System.Math.Round(seconds * 100);
		return string.Format("{0:00}:{1:00}.{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}
}
