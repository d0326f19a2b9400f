using System;
using System.Text;			// For StringBuilder
using System.IO;			// For StreamReader, Path

namespace SDS
{
	/// <summary>
	/// Интерпретирует текст из строки как данные в формате SDS.
	/// </summary>
	public class SdsLoader
	{
		private static void AppendWithEscapeSubsequence(StringBuilder sb, string source, string escapeSubsequence, int pos, ref int oldPos)
		{
			// pos is the index of the character after the backslash, so the source run ends one
			// before it and the backslash itself is dropped.
			sb.Append(source.Substring(oldPos, pos - oldPos - 1));
			sb.Append(escapeSubsequence);
			// Skips the escape character; this is right only for one-character sequences, which is
			// all the callers pass.
			oldPos = pos + escapeSubsequence.Length;
		}

		/// <summary>
		/// Rewrites s only if at least one escape was found; otherwise the original reference is
		/// kept. Example: a\"b becomes a"b, and a\\b becomes a\b.
		/// </summary>
		private static void ReplaceEscapeSubsequences(ref string s)
		{
			StringBuilder sb = new StringBuilder();
			bool isEscape = false;
			int oldPos = 0;
			int i;
			for(i = 0; i < s.Length; i++) 
			{
				if (s[i] == '\\')
				{
					if (isEscape)
						AppendWithEscapeSubsequence(sb, s, "\\", i, ref oldPos);
					// A doubled backslash clears the flag, so a third backslash starts a new
					// escape.
					isEscape = !isEscape;
				}
				else
				{
					if (isEscape)
					{
						switch (s[i])
						{
							case '"':
								AppendWithEscapeSubsequence(sb, s, "\"", i, ref oldPos);
								break;
							case 't':
							case 'T':
								AppendWithEscapeSubsequence(sb, s, "\t", i, ref oldPos);
								break;
							case 'r':
							case 'R':
								AppendWithEscapeSubsequence(sb, s, "\r", i, ref oldPos);
								break;
							case 'n':
							case 'N':
								AppendWithEscapeSubsequence(sb, s, "\n", i, ref oldPos);
								break;
							default:
								// Any other character after a single backslash is rejected rather
								// than kept as typed.
								throw new Exception(string.Format("Unknown escape subsequent: \"\\{0}\". You need a string (text) type variable definition prefix '@' or use double \"\\\\\" instead of \"\\\". And don't mix it!", s[i]));
						}
					}
					isEscape = false;
				}
			}
			// oldPos stays 0 when nothing was replaced, so the copy is skipped.
			if (oldPos > 0)
			{
				if (oldPos < i)
					sb.Append(s.Substring(oldPos, i - oldPos));
				s = sb.ToString();
			}
		}

		/// <summary>
		/// Reads lines from strIndex into dataParent and returns the index of the line that closed
		/// the block with End, or strings.Length at end of input. Nested blocks recurse, so each
		/// End closes only the innermost open block.
		/// </summary>
		private static int Load(string[] strings, int strIndex, SdsData dataParent)
		{
			for (; strIndex < strings.Length; strIndex++)
			{
				// Only spaces, tabs and newlines are trimmed; a stray carriage return would
				// already have been turned into a newline by the file loader.
				string s = strings[strIndex].Trim(new char[] {' ', '\t', '\n'});
				// A whole-line comment becomes its own item with no name, so it takes no part in
				// array collection.
				if (s.StartsWith("//"))
				{
					SdsData sds = new SdsData();
					sds.Parent = dataParent;
					sds.LineStart = sds.LineEnd  = strIndex;
					sds.Comment = s.Substring("//".Length).TrimStart(new char[] {' ', '\t'});
					dataParent.Items.Add(sds);
					continue;
				}
				if (s.Length == 0)
					continue;
				int posValue = -1;
				int posStringValueStart = -1;
				SdsData d = new SdsData();
				d.Parent = dataParent;
				d.LineStart = strIndex;
				for (int i = 0; i < s.Length; i++)
				{
					switch (s[i])
					{
						case '"':
							// Quotes are accepted only after an '=' at position 1 or later;
							// posValue is 0 only when '=' is the first character, which already
							// throws.
							if (posValue <= 0)
								throw new Exception(string.Format("Error occured.\nMessage: incorrent quotes area. Quotes may be used only in variable values or in comments.\nLine: {0}\nSource: {1}.", strIndex, s));
							// The first quote only marks where the string starts; the value is
							// taken at the closing quote.
							if (posStringValueStart <= 0)
							{
								posStringValueStart = i;
								break;
							}
							// An '@' string keeps backslashes as typed, so none of them escape the quote;
							// otherwise only an odd run of backslashes does.
							int backslashes = 0;
							while (i - 1 - backslashes > posStringValueStart && s[i - 1 - backslashes] == '\\')
								backslashes++;
							if ('@' != s[posStringValueStart - 1] && backslashes % 2 == 1)
								break;
							string strValue = s.Substring(posStringValueStart + 1, i - posStringValueStart - 1);
							// An '@' right before the opening quote makes a raw string, with
							// backslashes kept as typed.
							if (posStringValueStart == 0 || '@' != s[posStringValueStart - 1])
							{
								try
								{
									ReplaceEscapeSubsequences(ref strValue);
								}
								catch (Exception e)
								{
									throw new Exception(string.Format("Error occured.\nMessage: {1}\nLine: {0}\nSource: {2}", strIndex, e.Message, s));
								}
							}
							d.Value = strValue;
							break;
						case '/':
							// A slash inside a quoted value is ordinary text.
							if (posStringValueStart > 0 && d.Value == null)
								break;
							if (i + 1 >= s.Length || '/' != s[i + 1])
								throw new Exception(string.Format("Error occured.\nMessage: using of single symbol '/' is incorrect. Maybe error in comments region. For begining comments region use a double symbol: \"\\\\\".\nLine: {0}\nSource: {1}.", strIndex, s));
							if (d.Value == null && posValue > 0)
								d.Value = s.Substring(posValue, i - posValue).Trim(new char[] {' ', '\t'});
							if (i + 2 < s.Length)
								d.Comment = s.Substring(i + 2).TrimStart(new char[] {' ', '\t'});
							if (d.Name == null || d.Name.Length == 0)
								d.Name = s.Substring(0, i).TrimEnd(new char[] {' ', '\t'});
							// Setting i to the end stops the scan, so anything after the comment
							// marker is ignored.
							i = s.Length;	// Прополчка до конца
							break;
						case '=':
							// An '=' inside a quoted string is part of the value. A later '='
							// outside quotes moves the value start and replaces the name.
							if (posStringValueStart <= 0)
							{
								if (i == 0)
									throw new Exception(string.Format("Ошибка в {0}-й строке. Присутствует символ \"=\", но перед ним нет имени переменной.", strIndex));
								posValue = i + 1;
								d.LineEnd = strIndex;
								d.Name = s.Substring(0, i).TrimEnd(new char[] {' ', '\t'});
							}
							break;
					}
				}
				// A line with no quoted value and no comment value is either "name = value", a
				// block opener or End.
				if (d.Value == null)
				{
					if (posValue > 0)
					{
						d.Value = s.Substring(posValue).TrimStart(new char[] {' ', '\t'});
						dataParent.Items.Add(d);
						continue;
					}
					// A bare word with no '=' names a compound block whose children follow on the
					// next lines.
					if (d.Name == null || d.Name.Length == 0)
						d.Name = s;
					// The "End" keyword is matched without regard to case.
					if (0 == string.Compare(d.Name, "End", true))
					{
						// Прошли по дереву вверх
						if (d.Value != null)
							throw new Exception(string.Format("Ошибка в {0}-й строке. Не может быть значения у оператора закрытия составной переменной. Возможно, ключевое слово \"End\" использовано не по назначению.", strIndex));
						// An End line with a trailing comment is kept as a nameless item so the
						// comment is not lost.
						if (d.Comment != null && d.Comment.Length > 0)
						{
							// Запись коментария о закрытии области в отдельный элемент
							d.Name = null;
							d.LineEnd = strIndex;
							dataParent.Items.Add(d);
						}
						return strIndex;
					}
					// Заходим внутрь составного элемента
					strIndex = Load(strings, strIndex + 1, d);
					d.LineEnd = strIndex;
					dataParent.Items.Add(d);
					continue;
				}
				dataParent.Items.Add(d);
			}
			return strIndex;
		}

		private static void AddArrayItem(SdsData arr, SdsData item)
		{
			item.Name = SdsData.ArrayItemName;
			item.Parent = arr;
			arr.Items.Add(item);
		}
		/// <summary>
		/// Groups siblings with the same name, ignoring case, into one array item placed where the
		/// first of them stood. Recurses into containers before the regrouping.
		/// </summary>
		private static void CollectArrays(SdsData data)
		{
			System.Collections.Hashtable dic = new System.Collections.Hashtable();
			foreach (SdsData sds in data.Items)
			{
				if (sds.Name != null)
				{
					string s_lower = sds.Name.ToLower();
					// On the second occurrence a wrapper is made; later occurrences are added to
					// the existing wrapper.
					if (dic.ContainsKey(s_lower))
					{
						SdsData d = (SdsData)dic[s_lower];
						if (!d.IsArray)
						{
							SdsData d1 = d;
							// Создаём новый массив для группы элементов с одинаковыми именами
							d = new SdsData();
							d.Parent = data;
							d.Name = d1.Name;
							d.LineStart = d1.LineStart;
							d.LineEnd = d1.LineEnd;
							// Добавляем в него первый старый элемент
							AddArrayItem(d, d1);
							dic[s_lower] = d;
						}
						// Добавляем элемент
						AddArrayItem(d, sds);
						// Собственно, в этом вся ф-я. В конечном итоге сюда запишется последний элемент,
						// поэтому просто запомним линию его положения (конца)
						d.LineEnd = sds.LineEnd;
					}
					else
						dic.Add(s_lower, sds);

					// Рекурсивный обход контейнеров
					if (sds.Items.Count > 0)
						CollectArrays(sds);
				}
			}

			// Обобщение всех одинакового имени элементов в одном массиве
			foreach (SdsData d in dic.Values)
			{
				if (d.IsArray)
				{
					bool b = true;
					// The first member's slot is taken by the array and the rest are removed, so
					// the original order of other siblings is kept.
					foreach(SdsData s in d.Items)
					{
						if (b)
						{
							data.Items[data.Items.IndexOf(s)] = d;
							b = false;
						}
						else
							data.Items.Remove(s);
					}
				}
			}
		}
		/// <summary>
		/// Создаёт новый объект с SDS описанием из файла
		/// </summary>
		/// <param name="sdsFilePath">Ссылка на SDS файл</param>
		public static SdsData Load(string sdsFilePath)
		{
			// Arrays are collected by default.
			return Load(sdsFilePath, true);
		}
		/// <summary>
		/// Создаёт новый объект с SDS описанием из файла
		/// </summary>
		/// <param name="sdsFilePath">Ссылка на SDS файл</param>
		/// <param name="collectArrays">True, если в процессе интерпретации SDS-файла необходимо объединить одинаковые группы значений в массивы. Иначе false, если необходимо вернуть просто список значений</param>
		public static SdsData Load(string sdsFilePath, bool collectArrays)
		{
			if (sdsFilePath != null)
				sdsFilePath = sdsFilePath.Replace("\"", "").Trim();
			StreamReader sr = null;
			// Read with the system ANSI code page, not UTF-8.
			sr = new StreamReader(sdsFilePath, Encoding.Default);
			string s = sr.ReadToEnd();
			sr.Close();
			char ch = (char)0x0A;
			// CRLF is replaced first so it is not turned into two line breaks; lone CR and LF then
			// all become LF.
			s = s.Replace("\r\n", ch.ToString()).Replace((char)0x0D, ch);
			// Line indexes used in error messages are zero-based.
			string[] strs = s.Split(new char[] {ch});

			SdsData sds = new SdsData();
			sds.Parent = null;
			sds.Name = "Global";
			sds.Comment = "Global object area";
			sds.LineStart = 0;
			sds.LineEnd = Load(strs, 0, sds);
			if (collectArrays)
			{
				// Объединение элементов с одинаковыми именами в массивы
				CollectArrays(sds);
			}
			return sds;
		}
	}
}
