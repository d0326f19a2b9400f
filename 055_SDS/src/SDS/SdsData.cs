/*
 * Holds one node of a parsed SDS tree: a name, an optional scalar value, an optional comment, a
 * parent link, a source line range and an ArrayList of child nodes. Lookups find children by name,
 * ignoring case, and can resume after a given child so that repeated names can be walked one at a
 * time. The typed getters build on those lookups: they return the caller's default when the child
 * is absent and otherwise convert the child's value, throwing when the conversion fails.
 */
using System;
using System.Collections;

namespace SDS
{
	public class SdsData
	{
		/// <summary>
		/// Name given to every element of an array node; IsArray and ToString both test for it.
		/// </summary>
		public const string ArrayItemName = "[]";

		public string Name;
		public string Comment;
		public SdsData Parent;
		private object _value;
		public object Value
		{
			get
			{
				// An array object stored in the value is hidden from readers and comes back as
				// null.
				if (_value == null || !_value.GetType().IsArray)
					return _value;
				return null;
			}
			set
			{
				_value = value;
			}
		}
		/// <summary>
		/// Возвращает истинну если переменная является массивом. Состояние определяется следующим образом - если первая дочерняя ссылка имеет имя [], значит является массивом.
		/// </summary>
		public bool IsArray
		{
			get
			{
				// Only the first child is checked, so a node whose first child is named "[]"
				// counts as an array whatever its other children are called.
				return Items.Count > 0 && SdsData.ArrayItemName == ((SdsData)Items[0]).Name;
			}
		}
		public SdsData GetItem(int index)
		{
			// An out-of-range index returns null instead of throwing.
			if (Items.Count <= index || index < 0)
				return null;
			return (SdsData)Items[index];
		}
		public SdsData GetItem(string Name)
		{
			return GetItem(Name, null);
		}
		public SdsData GetItem(string Name, SdsData startAfter)
		{
			// The search starts just past startAfter; when startAfter is null or not a child,
			// IndexOf gives -1 and the search starts at 0. For example, with children A, B, a and
			// the first A passed, the call returns the third child, because names match ignoring
			// case.
			for (int i = Items.IndexOf(startAfter) + 1; i < Items.Count; i++)
			{
				SdsData sds = GetItem(i);
				if (string.Compare(sds.Name, Name, true) == 0)
					return sds;
			}
			return null;
		}
		public object GetItemValue(string Name)
		{
			return GetItemValue(Name, null, null);
		}
		public object GetItemValue(string Name, object defaultValue)
		{
			return GetItemValue(Name, null, defaultValue);
		}
		public object GetItemValue(string Name, SdsData startAfter, object defaultValue)
		{
			SdsData sds = GetItem(Name, startAfter);
			if (sds == null)
				return defaultValue;
			return sds.Value;
		}
		public int GetItemValueInt(string Name)
		{
			return GetItemValueInt(Name, null, 0);
		}
		public int GetItemValueInt(string Name, int defaultValue)
		{
			return GetItemValueInt(Name, null, defaultValue);
		}
		public int GetItemValueInt(string Name, SdsData startAfter, int defaultValue)
		{
			SdsData sds = GetItem(Name, startAfter);
			if (sds == null)
				return defaultValue;
			return sds.GetValueInt();
		}
		public double GetItemValueDouble(string Name)
		{
			// NaN is the default here, so callers can test a missing field with double.IsNaN.
			return GetItemValueDouble(Name, null, double.NaN);
		}
		public double GetItemValueDouble(string Name, double defaultValue)
		{
			return GetItemValueDouble(Name, null, defaultValue);
		}
		public double GetItemValueDouble(string Name, SdsData startAfter, double defaultValue)
		{
			SdsData sds = GetItem(Name, startAfter);
			if (sds == null)
				return defaultValue;
			return sds.GetValueDouble();
		}
		public string GetItemValueString(string Name)
		{
			// A missing field yields an empty string rather than null.
			return GetItemValueString(Name, null, "");
		}
		public string GetItemValueString(string Name, string defaultValue)
		{
			return GetItemValueString(Name, null, defaultValue);
		}
		public string GetItemValueString(string Name, SdsData startAfter, string defaultValue)
		{
			SdsData sds = GetItem(Name, startAfter);
			if (sds == null)
				return defaultValue;
			return sds.GetValueString();
		}
		public bool GetItemValueBool(string Name)
		{
			return GetItemValueBool(Name, null, false);
		}
		public bool GetItemValueBool(string Name, bool defaultValue)
		{
			return GetItemValueBool(Name, null, defaultValue);
		}
		public bool GetItemValueBool(string Name, SdsData startAfter, bool defaultValue)
		{
			SdsData sds = GetItem(Name, startAfter);
			if (sds == null)
				return defaultValue;
			return sds.GetValueBool();
		}
		public int GetValueInt()
		{
			try
			{
				// A string value is parsed with the current culture; any other value must be a
				// boxed int exactly, so a boxed long or double fails the cast. A null value also
				// ends in the catch below.
				return	Value.GetType().FullName == "System.String" ? 
						int.Parse((string)Value) : 
						(int)Value;
			}
			catch(Exception e)
			{
				// Every failure is rethrown as a plain Exception carrying the field name and the
				// original message; the original exception is not attached.
				throw new Exception(
					"Unsupported data format by the field \"" + Name + "\". Must be integer or correct string.\r\n" + 
					"Message: " + e.Message);
			}
		}
		public double GetValueDouble()
		{
			try
			{
				// Same rule as GetValueInt: strings are parsed, and anything else must be a boxed
				// double.
				return	Value.GetType().FullName == "System.String" ? 
						double.Parse((string)Value) : 
						(double)Value;
			}
			catch(Exception e)
			{
				throw new Exception(
					"Unsupported data format by the field \"" + Name + "\". Must be double or correct string.\r\n" + 
					"Message: " + e.Message);
			}
		}
		public string GetValueString()
		{
			try
			{
				// A null value throws here and is reported as a format error.
				return Value.ToString();
			}
			catch(Exception e)
			{
				throw new Exception(
					"Unsupported data format by the field \"" + Name + "\". Must be string.\r\n" + 
					"Message: " + e.Message);
			}
		}
		public bool GetValueBool()
		{
			try
			{
				// Strings must parse as a boolean literal; other values must be a boxed bool.
				return	Value.GetType().FullName == "System.String" ? 
						bool.Parse((string)Value) : 
						(bool)Value;
			}
			catch(Exception e)
			{
				throw new Exception(
					"Unsupported data format by the field \"" + Name + "\". Must be boolean or correct string.\r\n" + 
					"Message: " + e.Message);
			}
		}
		/// <summary>
		/// Both stay -1 until a loader sets them.
		/// </summary>
		public int LineStart = -1;
		public int LineEnd = -1;
		public ArrayList Items = new ArrayList();

		public override string ToString()
		{
			// Array elements show their parent's name and position instead of "[]"; for example,
			// the third element of "Model" prints as "Model [2]".
			return	(ArrayItemName != Name
					? Name 
					  + (IsArray 
						 ? " array (count = " + Items.Count.ToString() + ")" 
						 : "")
					: Parent.Name + " [" + Parent.Items.IndexOf(this).ToString() + "]")
				    + (Value == null 
						? "" 
						: " = " + Value.ToString()) 
					+ (Comment == null 
						? "" 
						: " {" + Comment + "}") 
					+ " [lines: " + LineStart.ToString() + " to " + LineEnd.ToString() + "]";
		}
	}
}
