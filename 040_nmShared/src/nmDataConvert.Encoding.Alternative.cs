/*
 * Detects a byte array's text encoding from its byte-order mark and maps between .NET Encoding
 * objects and nmFileEncoding values. It also converts strings to and from bytes in a chosen
 * nmFileEncoding. Conversions use UTF-16 as the middle form.
 */
using System;
using System.Text;

namespace nmShared
{
	/// <summary>
	/// Summary description for nmDataConvert.
	/// </summary>
	public class nmDataConvert
	{
		public static Encoding AutodetectEncoding(byte[] text, out int leftBytes)
		{
			return AutodetectEncoding(text, Encoding.Default, out leftBytes);
		}

		/// <summary>
		/// leftBytes is set to the length of the matched mark so callers can skip it; null input
		/// returns the default with 0. The UTF-32 little-endian mark begins with the same two bytes
		/// as the UTF-16 one, so it must be tested first. For example, FF FE 41 00 fails that test
		/// at the third byte and matches UTF-16 with leftBytes 2. Both UTF-32 marks return
		/// Encoding.UTF32.
		/// </summary>
		public static Encoding AutodetectEncoding(byte[] text, Encoding defaultEncoding, out int leftBytes)
		{
			leftBytes = 0;

			if (text == null) return defaultEncoding;

			if (text.Length > 3 && '+' == text[0] && '/' == text[1] && 'v' == text[2])
			{
				//UTF-7
				leftBytes = 4;
				return Encoding.UTF7;
			}
			else if (text.Length > 2 && (byte)239 == text[0] && (byte)187 == text[1] && (byte)191 == text[2])
			{
				leftBytes = 3;
				return Encoding.UTF8;
			}
			else if (text.Length > 3 && 0 == text[0] && 0 == text[1] && (byte)254 == text[2] && (byte)255 == text[3])
			{
				leftBytes = 4;
				return Encoding.UTF32;
			}
			else if (text.Length > 3 && (byte)255 == text[0] && (byte)254 == text[1] && 0 == text[2] && 0 == text[3])
			{
				leftBytes = 4;
				return Encoding.UTF32;
			}
			else if (text.Length > 1 && (byte)254 == text[0] && (byte)255 == text[1])
			{
				leftBytes = 2;
				return Encoding.BigEndianUnicode;
			}
			else if (text.Length > 1 && (byte)255 == text[0] && (byte)254 == text[1])
			{
				leftBytes = 2;
				return Encoding.Unicode;
			}
			else
				return defaultEncoding;
		}

		public static nmSharedConst.nmFileEncoding GetEncoding(Encoding encoding)
		{
			// Matches by equality with the standard instances. UTF-32 and UTF-16 both map to
			// UNICODE, and ASCII or code page 866 map to ASCII. Anything not listed, such as
			// BigEndianUnicode or UTF-7, maps to Def, so UTF-32 does not survive a round trip
			// through GetEncoding.
			if (encoding == Encoding.UTF32)
				return nmSharedConst.nmFileEncoding.UNICODE;
			else if (encoding == Encoding.Unicode)
				return nmSharedConst.nmFileEncoding.UNICODE;
			else if (encoding == Encoding.ASCII || encoding == Encoding.GetEncoding(866))
				return nmSharedConst.nmFileEncoding.ASCII;
			else if (encoding == Encoding.UTF8)
				return nmSharedConst.nmFileEncoding.UTF8;
			else if (encoding == Encoding.Default)
				return nmSharedConst.nmFileEncoding.Def;
			else
				return nmSharedConst.nmFileEncoding.Def;
		}

		public static Encoding GetEncoding(nmSharedConst.nmFileEncoding nmfe)
		{
			switch (nmfe)
			{
				case nmSharedConst.nmFileEncoding.Def:
					return Encoding.Default;
				case nmSharedConst.nmFileEncoding.ASCII:
					// The ASCII value maps to code page 866, not to Encoding.ASCII.
					return Encoding.GetEncoding(866);
				case nmSharedConst.nmFileEncoding.UNICODE:
					return Encoding.Unicode;
				case nmSharedConst.nmFileEncoding.UTF8:
					return Encoding.UTF8;
				case nmSharedConst.nmFileEncoding.Binary:
					System.Diagnostics.Trace.WriteLine("nmFileHelper.GetEncoding - не имеет смысла для типа nmFileEncoding.Binary, будет подставлена кодировка Encoding.Default.");
					return Encoding.Default;
				default:
					return Encoding.Default;
			}
		}

		/// <summary>
		/// Takes the UTF-16 bytes and converts them to the target encoding. No byte-order mark is
		/// added.
		/// </summary>
		public static byte[] StringToByteArray(string sText, nmSharedConst.nmFileEncoding enuEncoding)
		{
			Encoding encFrom = Encoding.Unicode;
			Encoding encTo = GetEncoding(enuEncoding);

			if (encFrom == encTo)
			{
				return encTo.GetBytes(sText);
			}
			else
			{
				return Encoding.Convert(encFrom, encTo, encFrom.GetBytes(sText));
			}
		}

		/// <summary>
		/// Null or empty input gives an empty string. A leading byte-order mark is decoded as a
		/// character rather than skipped, so callers should remove leftBytes first.
		/// </summary>
		public static string StringFromByteArray(byte[] arr, nmSharedConst.nmFileEncoding enuEncoding)
		{
			if (arr == null || arr.Length == 0)
				return "";

			Encoding encFrom = GetEncoding(enuEncoding);
			Encoding encTo = Encoding.Unicode;

			if (encTo == encFrom)
			{
				return encTo.GetString(arr);
			}
			else
			{
				byte[] arrConv = Encoding.Convert(encFrom, encTo, arr);
				char[] arrChars = new char[encTo.GetCharCount(arrConv, 0, arrConv.Length)];

				encTo.GetChars(arrConv, 0, arrConv.Length, arrChars, 0);

				return new string(arrChars);
			}
		}
	}
}
