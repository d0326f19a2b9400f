using System;
using System.Text;
using System.Diagnostics;

using nmSharedConst;

namespace nmShared
{
	/// <summary>
	/// Класс для работы с перекодировкой данных.
	/// </summary>
	public class nmDataConvert
	{
		/// <summary>
		/// Пытается определить кодировку текста, представленного байтовым массивом.
		/// </summary>
		/// <param name="text">Массив байтов</param>
		/// <param name="leftBytes">Количество байтов кодировки в начале текста.</param>
		/// <returns>Класс кодировки</returns>
		public static System.Text.Encoding AutodetectEncoding(byte[] text, out int leftBytes)
		{
			// On .NET Framework, Encoding.Default is the system ANSI code page.
			return AutodetectEncoding(text, System.Text.Encoding.Default, out leftBytes);
		}

		/// <summary>
		/// Пытается определить кодировку текста, представленного байтовым массивом.
		/// </summary>
		/// <param name="text">Массив байтов</param>
		/// <param name="defaultEncoding">Кодировка по умолчанию</param>
		/// <param name="leftBytes">Количество байтов кодировки в начале текста.</param>
		/// <returns>Класс кодировки</returns>
		public static System.Text.Encoding AutodetectEncoding(byte[] text, System.Text.Encoding defaultEncoding, out int leftBytes)
		{
			leftBytes = 0;
			if (text == null) return defaultEncoding;//особо не парились...

			// Signatures are matched at the start of the buffer, and leftBytes tells the caller
			// how many leading bytes to skip. A null buffer, or one with no known signature, gives
			// the default encoding with leftBytes 0.
			if(text.Length>3
				&& (0x2b==text[0] && 0x2f==text[1] && 0x76==text[2])
				)
			{
				leftBytes = 4;
				return System.Text.Encoding.UTF7;
			}
			if(text.Length>2
				&& (0xef==text[0] && 0xbb==text[1] && 0xbf==text[2])
				)
			{
				leftBytes = 3;
				return System.Text.Encoding.UTF8;
			}
			if(text.Length>3
				&& (0x00==text[0] && 0x00==text[1] && 0xfe==text[2] && 0xff==text[3])
				)
			{
				leftBytes = 4;
				return System.Text.Encoding.UTF32;
			}
			// This four-byte check must stay ahead of the last two-byte check, which shares its
			// first two bytes. Otherwise the buffer would be read as Unicode with only two bytes
			// skipped.
			if(text.Length>3
				&& (0xff==text[0] && 0xfe==text[1] && 0x00==text[2] && 0x00==text[3])
				)
			{
				leftBytes = 4;
				return System.Text.Encoding.UTF32;
			}
			if(text.Length>1
				&& (0xfe==text[0] && 0xff==text[1])
				)
			{
				leftBytes = 2;
				return System.Text.Encoding.BigEndianUnicode;
			}
			if(text.Length>1
				&& (0xff==text[0] && 0xfe==text[1])
				)
			{
				leftBytes = 2;
				return System.Text.Encoding.Unicode;
			}
	
			return defaultEncoding;
		}

		/// <summary>
		/// Определяет кодировку на основании свойства Encoding для класса StreamReader.
		/// </summary>
		/// <param name="encoding">Кодировка строки</param>
		/// <returns>Значение перечисления кодировок</returns>
		public static nmFileEncoding GetEncoding(System.Text.Encoding encoding)
		{
			// UTF32 maps to Unicode, so converting back with GetEncoding(nmFileEncoding) yields
			// UTF-16. ASCII and code page 866 both map to Ascii, which maps back to 866 only.
			if (System.Text.Encoding.UTF32==encoding)
				return nmFileEncoding.Unicode;//невозможный вариант

			if (System.Text.Encoding.Unicode==encoding)
				return nmFileEncoding.Unicode;

			if (System.Text.Encoding.ASCII==encoding
				|| System.Text.Encoding.GetEncoding(866)==encoding)
				return nmFileEncoding.Ascii;

			if (System.Text.Encoding.UTF8==encoding)
				return nmFileEncoding.UTF8;

			if (System.Text.Encoding.Default==encoding)
				return nmFileEncoding.Ansi;

			return nmFileEncoding.Ansi;//особо не парились...
		}

		/// <summary>
		/// Определяет описатель кодировки по значению перечисления.
		/// </summary>
		/// <param name="nmfe">Значение перечисления кодировок</param>
		/// <returns>Кодировка текста</returns>
		public static System.Text.Encoding GetEncoding(nmFileEncoding nmfe)
		{
			// Binary and any value not listed fall back to Encoding.Default.
			switch(nmfe)
			{
				case nmFileEncoding.Ansi:
					return System.Text.Encoding.Default;
				case nmFileEncoding.Ascii:
					return System.Text.Encoding.GetEncoding(866);
				case nmFileEncoding.Unicode:
					return System.Text.Encoding.Unicode;
				case nmFileEncoding.UTF8:
					return System.Text.Encoding.UTF8;
				case nmFileEncoding.Binary:
				{
					Trace.WriteLine("nmFileHelper.GetEncoding - не имеет смысла для типа nmFileEncoding.Binary, будет подставлена кодировка Encoding.Default.");
					return System.Text.Encoding.Default;
				}
			}
			return System.Text.Encoding.Default;
		}

		/// <summary>
		/// Формирует массив байт.
		/// </summary>
		/// <param name="sText">Исходный текст</param>
		/// <param name="enuEncoding">Кодировка</param>
		/// <returns>Массив байтов</returns>
		public static byte[] StringToByteArray(string sText, nmFileEncoding enuEncoding)
		{
			// Strings are UTF-16 in memory. When the target is Unicode the bytes come straight
			// from GetBytes; otherwise they are converted from UTF-16.
			System.Text.Encoding encSource	= System.Text.Encoding.Unicode;
			System.Text.Encoding encDest	= GetEncoding(enuEncoding);
			
			if (encSource == encDest)
				return encDest.GetBytes(sText);
			return System.Text.Encoding.Convert(encSource, encDest, encSource.GetBytes(sText));
		}

		/// <summary>
		/// Получает из массива байтов строку текста в определенной кодировке.
		/// </summary>
		/// <param name="arr">Исходный текст</param>
		/// <param name="enuEncoding">Кодировка</param>
		/// <returns>Строка</returns>
		public static string StringFromByteArray(byte[] arr, nmFileEncoding enuEncoding)
		{
            // Null or empty input yields an empty string. Other input is read in the given
            // encoding and converted to UTF-16 before the string is built.
            if (arr == null || arr.Length == 0)
                return String.Empty;

            System.Text.Encoding encDest	= GetEncoding(enuEncoding);
			System.Text.Encoding encSource	= System.Text.Encoding.Unicode;

            if (encSource == encDest)
				return encSource.GetString(arr);

			byte[] bytesSource	= System.Text.Encoding.Convert(encDest, encSource, arr);
            char[] charSource	= new char[encSource.GetCharCount(bytesSource, 0, bytesSource.Length)];
			encSource.GetChars(bytesSource, 0, bytesSource.Length, charSource, 0);

			return new String(charSource);
		}
	}
}
