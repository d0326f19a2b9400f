/*
 * Describes the parameters of a model file and the reference points they are positioned against,
 * and moves both to and from XML. nmFileParamInfo holds one parameter's location in the file
 * (line, column, field, separator), its type, link kind and an nmFileParamTypeFormat. nmRefPoint
 * names a reference point by ID, and each of the two types has a matching CollectionBase
 * collection. Every type writes itself with ToXml, which builds an element, appends it to an
 * optional parent and returns it, and reads itself back with FromXml, which keeps the current
 * value for any attribute that is absent. Collection FromXml clears the list before refilling it,
 * and collection CreateCopy builds new item objects. TemplateLinesCash keeps a parsed line list
 * beside a reference-point position cache.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Runtime.Serialization;
using nmShared;
using static nmSharedConst.nmSeparatorConst;
namespace nmProjInfo
{
	//================================================================================
	/// <summary> Формат для типа "Параметр модели" или "Объемный параметр" или "Ссылка поинт"</summary>
	/// <remarks> 
	///  <para>	Идентификатор класса: nmProjInfo.nmFileParamTypeFormat, Создан: 29.04.2005 11:01:27 </para>
	/// </remarks>
	[Serializable]
	public class nmFileParamTypeFormat
	{
		//-	Описание класса......................................................
		//		Формат для типа "Параметр модели" или "Объемный параметр" или "Ссылка поинт".
		//---------------------------------------------------------------------------
		//-	Описание переменных класса...........................................
		
		public nmFileParamFormatType FormatType = nmFileParamFormatType.Float;
		public int Length;
		public int Precision;

		/// <summary> выравнивание по левому краю</summary>
		public bool LeftJustify;  
		/// <summary> добавлять "+", если положительное число</summary>
		public bool LeadingPlus;

		/// <summary>
		/// ToXml uses this as the element name by default, and nmFileParamInfo.FromXml looks for a
		/// child with this same name, so changing one without the other breaks the round trip.
		/// </summary>
		public const string DefaultXmlName = "format";
		//---------------------------------------------------------------------------
		//-	Конструкторы класса..................................................
		//---------------------------------------------------------------------------
		//-	Методы класса .......................................................
		public XElement ToXml (XElement xndParent = null, string name = DefaultXmlName)
		{
			XElement xnd = new XElement(name);
			// The enum is stored as its integer value and FromXml casts it back, so renumbering
			// nmFileParamFormatType changes the meaning of saved files.
			xnd.Add(new XAttribute("type", (int) this.FormatType));
			xnd.Add(new XAttribute("length", this.Length));
			xnd.Add(new XAttribute("precision", this.Precision));
			xnd.Add(new XAttribute("left_justify", this.LeftJustify));
			xnd.Add(new XAttribute("leading_plus", this.LeadingPlus));
			// The element is filled in before it is attached and is returned either way, so
			// callers may also use it without a parent.
			if (xndParent != null)
				xndParent.Add(xnd);
			return xnd;
		}
		
		public nmFileParamTypeFormat FromXml (XElement xnd)
		{
			// Each read passes the field's current value as the fallback, so a missing attribute
			// leaves the field unchanged; on a fresh object that means the initializer defaults,
			// such as Float.
			this.FormatType		= (nmFileParamFormatType) XElementExtension.GetAttributeInt(xnd, "type",	(int)this.FormatType);
			this.Length			= XElementExtension.GetAttributeInt(xnd, "length",			this.Length);
			this.Precision		= XElementExtension.GetAttributeInt(xnd, "precision",		this.Precision);
			this.LeftJustify	= XElementExtension.GetAttributeBool(xnd, "left_justify",	this.LeftJustify);
			this.LeadingPlus	= XElementExtension.GetAttributeBool(xnd, "leading_plus",	this.LeadingPlus);
			// Returning this lets callers write new nmFileParamTypeFormat().FromXml(x) in one
			// expression.
			return this;
		}
		
	}
	
	//================================================================================
	/// <summary> Точка привязки</summary>
	/// <remarks> 
	///  <para>	Идентификатор класса: nmProjInfo.nmRefPoint, Создан: 29.04.2005 11:01:45 </para>
	/// </remarks>
	[Serializable]
	[System.Diagnostics.DebuggerDisplay("{ToString()}")]
	public class nmRefPoint
	{
		//-	Описание класса......................................................
		//		Точка привязки.
		//---------------------------------------------------------------------------
		//-	Описание переменных класса...........................................
		
		public int Index;       // Index - 0,1,2
		public string Name;		// Название RefPoint
		public uint   ID;		// Идентификатор RefPoint

		public const string DefaultXmlName = "ref_point";
		//---------------------------------------------------------------------------
		//-	Конструкторы класса..................................................
		//---------------------------------------------------------------------------
		//-	Методы класса .......................................................
		public override string ToString ()
		{
			// The suffix shows Index plus one and only for Index above zero: Name "P" with Index 0
			// shows "P", and with Index 2 it shows "P (3)".
			return this.Name + (this.Index > 0 ? " (" + (this.Index + 1) + ")" : "");
		}
		
		public nmRefPoint CreateCopy ()
		{
			nmRefPoint np = new nmRefPoint();
			np.Index = this.Index;
			np.Name  = this.Name;
			np.ID	 = this.ID;
			return np;
		}
		
		public XElement ToXml (XElement xndParent = null, string name = DefaultXmlName)
		{
			XElement xnd = new XElement(name);
			// These attribute names must match the ones FromXml reads back below.
			xnd.Add(new XAttribute("id",	 this.ID));
			xnd.Add(new XAttribute("name",	 this.Name));
			xnd.Add(new XAttribute("index",	 this.Index));
			if (xndParent != null)
				xndParent.Add(xnd);
			return xnd;
		}

		public nmRefPoint FromXml(XElement xnd)
		{
			// Missing attributes keep the current values, as in nmFileParamTypeFormat.FromXml.
			this.ID		= XElementExtension.GetAttributeUInt(xnd, "id",		this.ID);
			this.Name	= XElementExtension.GetAttributeString(xnd, "name",	this.Name);
			this.Index	= XElementExtension.GetAttributeInt(xnd, "index",	this.Index);
			return this;
		}
	}
	
	//================================================================================
	/// <summary> Коллекция объектов типа 'nmRefPoint'</summary>
	/// <remarks> 
	///  <para>	Идентификатор класса: nmProjInfo.nmRefPointCln, Создан: 29.04.2005 11:02:15 </para>
	/// </remarks>
	[Serializable]
	public class nmRefPointCln : CollectionBase
	{
		//-	Описание класса......................................................
		//		Коллекция объектов типа 'nmRefPoint'.
		//---------------------------------------------------------------------------
		//-	Описание переменных класса...........................................

		public const string DefaultXmlName = "ref_points";
		//---------------------------------------------------------------------------
		//-	Конструкторы класса..................................................
		//---------------------------------------------------------------------------
		//-	Методы класса .......................................................
		public int Add(nmRefPoint nmrpItem)
		{
			return base.List.Add(nmrpItem);
		}
		
		//-	Добавить новый объект в коллекцию....................................
		// Возвращает добавленный объект
		public nmRefPoint AddNew()
		{
			// Add returns the new position, and Item turns that position back into the added
			// object.
			return Item(Add(new nmRefPoint()));
		}
		
		//-	.....................................................................
		public nmRefPoint Item(int iIndex)
		{
			// An out-of-range index returns null instead of throwing, so every caller of Item must
			// check for null.
			if (!nmListHelper.CheckBounds(List, iIndex))
				return null;
			return (nmRefPoint) List[iIndex];
		}
		
		//-	.....................................................................
		/// <summary> Получить объект RefPoint по имени и индексу.</summary>
		public nmRefPoint Item(string sName, int iIndex)
		{
			// Both Name and Index must match, so "A" with Index 0 and "A" with Index 1 are
			// different entries; the first match in list order wins.
			for (int i = 0; i < this.Count; i++)
			{
				if (this.Item(i).Name.Equals(sName) && iIndex == this.Item(i).Index)
				{
					return this.Item(i);
				}
			}
			return null;
		}
		
		//-	.....................................................................
		public nmRefPoint Item(uint uiID)
		{
			// Linear scan returning the first entry with this ID; later entries with the same ID
			// are never reached.
			for (int i = 0; i < this.Count; i++)
			{
				if (this.Item(i).ID == uiID)
					return this.Item(i);
			}
			return null;
		}
		
		//-	.....................................................................
		public int IndexOf(nmRefPoint nmrpItem)
		{
			return base.List.IndexOf(nmrpItem);
		}
		
		//-	.....................................................................
		public int IndexOf(uint uiID)
		{
			// When no entry has the ID, Item returns null and the search is for a null entry.
			return base.List.IndexOf(this.Item(uiID));
		}
		
		//-	.....................................................................
		public void ItemSet(int iItemIndex, nmRefPoint nmrpNewVal)
		{
			// An index outside the list is ignored, so this can replace an entry but never append
			// one.
			if (!nmListHelper.CheckBounds(List, iItemIndex)) return;
			
			// Выполняем
			List[iItemIndex] = nmrpNewVal;
		}
		
		/// <summary>
		/// Items are copied through nmRefPoint.CreateCopy, so edits to the copy do not reach the
		/// original collection.
		/// </summary>
		public nmRefPointCln CreateCopy ()
		{
			nmRefPointCln nmrpcReturn = new nmRefPointCln();	
			foreach (nmRefPoint nmrpItem in this)
				nmrpcReturn.Add(nmrpItem.CreateCopy());
			return nmrpcReturn;
		}

		public XElement ToXml (XElement xndParent = null, string name = DefaultXmlName)
		{
			XElement xnd = new XElement(name);
			foreach (nmRefPoint item in this)
			{
				// Each point is written with its default element name "ref_point", the name
				// FromXml reads below.
				item.ToXml(xnd);
			}
			if (xndParent != null)
				xndParent.Add(xnd);
			return xnd;
		}
		
		public nmRefPointCln FromXml(XElement xnd)
		{
			// A null element returns null and leaves the current contents as they were.
			if( null == xnd )
				return null;

			// Clearing first makes a reload replace the contents instead of appending to them.
			this.Clear();
			// Only children named "ref_point" are read; children written under another name are
			// skipped.
			foreach( XElement xndRP in xnd.Elements("ref_point") )
			{
				this.Add(new nmRefPoint().FromXml(xndRP));
			}
			return this;
		}
		
	}
	
	//================================================================================
	/// <summary> Параметр файла</summary>
	/// <remarks> 
	///  <para>	Идентификатор класса: nmProjInfo.nmFileParamInfo, Создан: 29.04.2005 11:01:33 </para>
	/// </remarks>
	[Serializable]
	[System.Diagnostics.DebuggerDisplay("{Name} [Type: {Type}, ID: {ID}, RefID: {RefID}]")]
	public class nmFileParamInfo: nmSerializeHelperSiteImpl, nmShared.InmSerializeHelperSite, System.Runtime.Serialization.ISerializable
	{
		// Параметр файла(модели)
		// Используется в nmModelInfoCln
		//---------------------------------------------------------------------------
		//-	Описание переменных класса...........................................
		public uint ID;                         // Идентификатор (0 - нет привязки, для выходных параметров RefID - Id входного параметра
		/// <summary>
		/// ToXml writes this as 0 when dropTransfers is set, so it survives XML only when transfers
		/// are kept.
		/// </summary>
		public uint RefID;
		public string Name;						// Имя
		public string Description;				// Описание
		public nmFileParamType Type;			// Тип параметра (нет/вход/расч/выход/смешанный/объемный)
		
		/// <summary>Тип позиционирования</summary>
		public nmFileParamPosType PosType;
		/// <summary> Идентификатор RefPoint</summary>
		public uint RefPointID;    
		// Номер строки
		public int LineNumber;
		// Смещение-отступ и колонки
		public int StartColumn;    
		// Номер поля
		public int FieldNumber;    
		/// <summary>
		/// ToXml writes a null separator as an empty string, so after a round trip it comes back as
		/// "" rather than null.
		/// </summary>
		public string Separator = csSeparatorDefault; 
		// Тримлить ли поле
		public bool TrimField = true;       

		/// <summary>
		/// Each instance owns its own Format; CopyTo copies values into the target's existing
		/// Format rather than sharing the source's.
		/// </summary>
		public nmFileParamTypeFormat
				Format = new nmFileParamTypeFormat();

		/// <summary>
		/// True only for a Transfer parameter whose format is String.
		/// </summary>
		public bool isText { get { return nmFileParamType.Transfer == Type && nmFileParamFormatType.String == Format.FormatType; } }
		
		public string PredefinedValue = ""; // Предопределенное значение
		
		public nmFileParamLinkType LinkType = nmFileParamLinkType.File; // тип привязки параметра

		public object defaultValue = new object(); // value, set and serialized by nmShared.nmConverter only

		public const string DefaultXmlName = "param";
		//---------------------------------------------------------------------------
		//-	Конструкторы класса..................................................
		// Для каждого параметра создается сразу Format (формат)
		public nmFileParamInfo() { }


		/// <summary>
		/// Deserialization constructor: nmSerializeHelper fills the fields with this object as the
		/// helper site, so failures come back through AfterOperation below.
		/// </summary>
		protected nmFileParamInfo(SerializationInfo info, StreamingContext context )
			: this()
		{  
			nmSerializeHelper.Deserialize(this,info,context,this); 

			// Пытаемся считать значение userValue
			try
			{
				string userValue = "";
				// A stored "userValue" string is read separately and registered in
				// DeserializeProblemFields with this object for later handling.
				userValue = (string)info.GetValue("userValue", userValue.GetType());
				nmShared.nmSerializeHelper.DeserializeProblemFields.Add(this, new nmSerializeHelper.DeserializeField(this, "userValue", userValue));
			}
			catch(Exception e)
			{
				// A SerializationException here is ignored without logging; any other exception is
				// written to the project log.
				if( !(e is SerializationException) )
				{
					nmProjInfoCls.AddToLog("nmModelInfo. Deserialization: "+e.Message);
				}
			}
		}
		
		void System.Runtime.Serialization.ISerializable.GetObjectData(SerializationInfo info,StreamingContext context)
		{
			nmShared.nmSerializeHelper.Serialize(this,info,context, null); 
		}
		
		/// <summary>
		/// Acts only when deserializing a field has failed. It then resets that field: TrimField to
		/// false (not the true of its initializer), LinkType to File and defaultValue to a new
		/// object. It always returns false.
		/// </summary>
		bool nmShared.InmSerializeHelperSite.AfterOperation(nmShared.nmSerializeDirection enuDirection,object obj,System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context, System.Reflection.FieldInfo fi, System.Exception e)
		{
			if (nmSerializeDirection.Deserialize != enuDirection || null == e)
				return false;
		
			switch (fi.Name)
			{
				case "TrimField": TrimField = false;
					break;
				case "LinkType": LinkType = nmFileParamLinkType.File;
					break;
				case "defaultValue":
					defaultValue = new object();
					break;
				case "userValue":
					break;
			}
			return false;
		}

		//---------------------------------------------------------------------------
		//-	Методы класса .......................................................

		/// <summary> Обрезка строки не выполняется, строка остается без изменений </summary>
		/// <param name="trim">Обрезать строку или нет</param>
		/// <param name="field">Строка</param>
		/// <returns>Всегда false</returns>
		public static bool TrimFieldIfNeed(bool trim, ref string field)
		{
			// Returns false and leaves field untouched whatever trim is, so the instance overload
			// below also always returns false.
			return false;
		}
		public bool TrimFieldIfNeed(ref string field)
		{
			return TrimFieldIfNeed(TrimField, ref field);
		}

		public bool TrimFieldGetValue(ref string field)
		{
			// Returns false without changing field when trimming is off or the field is null or
			// empty.
			if( false == TrimField )		// Если не надо обрезать, то просто выходим
				return false;
			if (string.IsNullOrEmpty(field))
				return false;

			int len = field.Length;
			// Only outer spaces, tabs, CR and LF are trimmed here; the character filter below
			// removes the rest.
			field = field.Trim(" \t\r\n".ToCharArray());
			
            // при обрезке строки учитывается текущий десятичный разделитель системы, а не .
            char thread_dec_sep = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Length == 1 ? System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator[0] : '.'; 

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for( int i = 0; i < field.Length; ++i )
			{
				char ch = field[i];
				// Only digits, ',', '.', '+', '-', 'e', 'E' and the culture separator are kept.
				// For example " 12.5 kg\n" (9 characters) becomes "12.5" and the method returns
				// true, while "1.5e3" is left as it was and returns false.
				if( (ch >= '0' && ch <= '9') ||
					( ',' == ch || '.' == ch || '+' == ch || '-' == ch || 'e' == ch || 'E' == ch || thread_dec_sep == ch ) )
					sb.Append(ch);
			}
			field = sb.ToString();
			// The result reports whether the length changed, not whether any character was
			// replaced.
			return field.Length != len;
		}
		
		//---------------------------------------------------------------------------
		
		public override string ToString()
		{
			return Name;
		}

		//---------------------------------------------------------------------------

		public static void CopyTo ( nmFileParamInfo nmfpiSource, nmFileParamInfo nmfpiTarget )
		{
			// Copies every field one by one, so a field added to the class must also be added here
			// or copies will silently lose it.
			nmfpiTarget.ID          = nmfpiSource.ID;
			nmfpiTarget.RefID       = nmfpiSource.RefID;
			nmfpiTarget.Name        = nmfpiSource.Name;
			nmfpiTarget.Description = nmfpiSource.Description;
			nmfpiTarget.Type        = nmfpiSource.Type;
			nmfpiTarget.PosType     = nmfpiSource.PosType;

			nmfpiTarget.RefPointID  = nmfpiSource.RefPointID;
			nmfpiTarget.LineNumber  = nmfpiSource.LineNumber;
			nmfpiTarget.StartColumn = nmfpiSource.StartColumn;
			nmfpiTarget.FieldNumber = nmfpiSource.FieldNumber;
			nmfpiTarget.Separator   = nmfpiSource.Separator;
			nmfpiTarget.TrimField   = nmfpiSource.TrimField;
			
			// Format members are copied into the target's own Format object, so the two parameters
			// do not share one.
			nmfpiTarget.Format.FormatType   = nmfpiSource.Format.FormatType;
			nmfpiTarget.Format.LeadingPlus  = nmfpiSource.Format.LeadingPlus;
			nmfpiTarget.Format.LeftJustify  = nmfpiSource.Format.LeftJustify;
			nmfpiTarget.Format.Length       = nmfpiSource.Format.Length;
			nmfpiTarget.Format.Precision    = nmfpiSource.Format.Precision;
			
			nmfpiTarget.PredefinedValue     = nmfpiSource.PredefinedValue;

			nmfpiTarget.LinkType			= nmfpiSource.LinkType;
			// defaultValue is assigned by reference, so source and target point to the same
			// object.
			nmfpiTarget.defaultValue		= nmfpiSource.defaultValue;
		}

		public static  nmFileParamInfo CopyToNew ( nmFileParamInfo nmfpiSource )
		{
			// The new object starts from constructor defaults and then takes every value CopyTo
			// copies.
			nmFileParamInfo nmfpiTarget = new nmFileParamInfo();
			CopyTo(nmfpiSource, nmfpiTarget);
			return nmfpiTarget;
		}

		public nmFileParamInfo CreateCopy()
		{
			return CopyToNew(this);
		}

		public XElement ToXml (XElement xndParent = null, bool dropTransfers = true, string name = DefaultXmlName)
		{
			XElement xnd = new XElement(name);
			xnd.Add(new XAttribute("id",	this.ID));
			// With dropTransfers set, ref_id is written as 0 and Transfer parameters are written
			// as In below, so the saved XML has no transfer links.
			xnd.Add(new XAttribute("ref_id", dropTransfers ? 0 : this.RefID));
			xnd.Add(new XAttribute("name",	this.Name == null ? "" : this.Name));
			// Description is stored as a child element rather than an attribute; FromXml reads it
			// from that element.
			xnd.Add(new XElement("description",	this.Description == null ? "" : this.Description));
			// For example, a Transfer parameter with RefID 7 is saved as type In with ref_id 0
			// when dropTransfers is true, and as Transfer with ref_id 7 when it is false.
			xnd.Add(new XAttribute("type",	(int)(dropTransfers && nmFileParamType.Transfer == Type ? nmFileParamType.In : Type) ));
			xnd.Add(new XAttribute("pos_type",(int)this.PosType));
			xnd.Add(new XAttribute("ref_point_id",	this.RefPointID	));
			xnd.Add(new XAttribute("line",	this.LineNumber));
			xnd.Add(new XAttribute("column",this.StartColumn));
			xnd.Add(new XAttribute("field",	this.FieldNumber));
			xnd.Add(new XAttribute("separator", this.Separator == null ? "" : this.Separator));
			xnd.Add(new XAttribute("trim",	this.TrimField));
			xnd.Add(new XAttribute("predefined", this.PredefinedValue));
			xnd.Add(new XAttribute("link_type", (int) this.LinkType));
			// The default value is written as text by XElementExtension.Serialize.
			xnd.Add(new XAttribute("default", nmShared.XElementExtension.Serialize(this.defaultValue)));

			// Format is appended as a child named "format", the name FromXml looks for.
			Format.ToXml(xnd);
			
			if (xndParent != null)
				xndParent.Add( xnd );
			return xnd;
		}
		
		public nmFileParamInfo FromXml (XElement xnd)
		{
			// As in the other FromXml methods, each missing attribute keeps the current value.
			this.ID			= XElementExtension.GetAttributeUInt(xnd, "id",			this.ID);
			this.RefID		= XElementExtension.GetAttributeUInt(xnd, "ref_id",		this.RefID);
			this.Name		= XElementExtension.GetAttributeString(xnd, "name",		this.Name);
			var xndDescription = xnd.Element("description");
			// Description is replaced only when the element exists; otherwise the old value stays.
			if( null != xndDescription )
				this.Description = xndDescription.Value;
			
			this.Type		= (nmFileParamType) XElementExtension.GetAttributeInt(xnd, "type",	(int)this.Type);
			
			this.PosType	= (nmFileParamPosType) XElementExtension.GetAttributeInt(xnd, "pos_type",	(int)this.PosType);

			this.RefPointID = XElementExtension.GetAttributeUInt(xnd, "ref_point_id",		this.RefPointID);
			
			this.LineNumber  = XElementExtension.GetAttributeInt(xnd, "line",		this.LineNumber);
			this.StartColumn = XElementExtension.GetAttributeInt(xnd, "column",	this.StartColumn);
			this.FieldNumber = XElementExtension.GetAttributeInt(xnd, "field",		this.FieldNumber);
			this.Separator	 = XElementExtension.GetAttributeString(xnd, "separator",	this.Separator);
			this.TrimField	 = XElementExtension.GetAttributeBool(xnd, "trim",		this.TrimField);
			
			this.PredefinedValue = XElementExtension.GetAttributeString(xnd, "predefined", this.PredefinedValue);
			
			this.LinkType		 = (nmFileParamLinkType) XElementExtension.GetAttributeInt(xnd, "link_type", (int) this.LinkType);
			
			this.defaultValue = XElementExtension.GetAttributeObject(xnd, "default", nmConverter.DefaultToCellValue(defaultValue));
			this.defaultValue = XElementExtension.GetAttributeString(xnd, "user_value", nmConverter.DefaultToStringValue(defaultValue));

			// The format child is found by the literal name "format", which matches
			// nmFileParamTypeFormat.DefaultXmlName.
			Format.FromXml( xnd.Element("format"));

			return this;
		}

	}

	//================================================================================
	/// <summary> Информация о параметрах файла(модели)</summary>
	/// <remarks> 
	///  <para>	Идентификатор класса: nmProjInfo.nmFileParamInfoCln, Создан: 29.04.2005 11:01:40 </para>
	/// </remarks>
	[Serializable]
	public class nmFileParamInfoCln: CollectionBase
	{
		//-	Описание класса......................................................
		//		Информация о параметрах файла(модели).
		//---------------------------------------------------------------------------
		//-	Описание переменных класса...........................................

		public const string DefaultXmlName = "params";
		//---------------------------------------------------------------------------
		//-	Методы класса .......................................................
		//...................................................................................
		public nmFileParamInfo this[int index]
		{
			// The getter and setter go through nmListHelper, which decides how bad indexes are
			// handled.
			get { return GetItem(index); }
			set { nmListHelper.Set(List, index, value); }
		}
		//...................................................................................
		public nmFileParamInfo this[ uint id ]
		{
			get 
			{ 
				// Returns the first parameter with this ID, or null when none has it.
				foreach( nmFileParamInfo item in this )
				{
					if( id == item.ID )
						return item;
				}
				return null;
			}
			set 
			{ 
				// Replaces the first parameter with this ID; when none matches, nothing is added
				// or changed.
				for( int i = 0; i < Count; i++ )
				{
					nmFileParamInfo item = this[i];
					if( id == item.ID )
					{
						this[i] = value;
						return;
					}
				}
			}
		}
		//...................................................................................
		public int Add(nmFileParamInfo nmfpiItem) 
		{
			return nmListHelper.Add(List, nmfpiItem);
		}
		//...................................................................................
		public nmFileParamInfo AddNew()
		{
			// Add returns the new position, which the indexer turns back into the added object.
			return this[Add(new nmFileParamInfo())];
		}
		//.....................................................................................
		//. ● Добавить новые объекты из коллекции 
		public void AddCln(nmFileParamInfoCln nmfpiCln)
		{   
			// A null or empty source is ignored; otherwise its items are added as the same
			// instances, so both collections share them.
			if( (null == nmfpiCln) || (nmfpiCln.Count <= 0) )
				return; 

			for( int i = 0; i < nmfpiCln.Count; i++ ) 
				Add(nmfpiCln[i]); 
		}
		//...................................................................................
		public nmFileParamInfo GetItem(int iIndex)
		{ return (nmFileParamInfo)nmListHelper.Item(List,iIndex); }
		//...................................................................................
		public nmFileParamInfo GetItem(nmProjInfoCls nmpiProj, string sName)
		{
			return GetItem(nmpiProj, sName, false);
		}
		//...................................................................................
		public nmFileParamInfo GetItem(nmProjInfoCls nmpiProj, string sName, bool bIgnoreTransfer)
		{
			// A null project returns null before any search.
			if( nmpiProj == null )
				return null;
            // Names are compared with nmpiProj.ParamGetName, not with the stored Name, and the
            // first match in list order wins.
            for (int i = 0; i < this.Count; i++)
			{
                //Если просят пропустить трансфер, то трансфер не попадет.
                //Иначе попашет связанный параметр
                if (bIgnoreTransfer && this[i].Type == nmFileParamType.Transfer)
                    continue;
                if (sName.Equals(nmpiProj.ParamGetName(this[i]))) // Для трансфер параметров всовывается значение связанного, когда получается его имя и значение, а код вызывет с трансфером (Например, при обновлении списка расчетов).
				{ return this[i]; }
			}
			return null;
		}

		public nmFileParamInfo ItemByRealName(nmProjInfoCls nmpiProj, string sName)
		{
			if( nmpiProj == null )
				return null;
			// Compares the stored Name directly; the project is only checked for null and is not
			// used in the match.
			for( int i = 0; i < this.Count; i++ )
			{
				if( sName.Equals(this[i].Name) )
				{
					return this[i]; 
				}
			}
			return null;
		}

		//...................................................................................
		public nmFileParamInfo GetItem(uint uiID)
		{
			// Returns the first parameter with this ID, or null.
			for( int i = 0; i < this.Count; i++ )
			{
				if( uiID == this[i].ID )
				{ return this[i]; }
			}
			return null;
		}
		//...................................................................................
		public int IndexOf(nmFileParamInfo nmfpiItem)
		{
			return nmListHelper.IndexOf(List, nmfpiItem);
		}
		//...................................................................................
		public int IndexOf(uint uiID)
		{
			// A missing ID makes GetItem return null, and nmListHelper.IndexOf is then asked for
			// null.
			return nmListHelper.IndexOf(List, GetItem(uiID));
		}
		//...................................................................................
		public bool CheckBounds(int iIndex)
		{ return nmListHelper.CheckBounds(List,iIndex); }
		//...................................................................................
		public bool Move( nmFileParamInfo nmfpiItem, int iIndexNew )
		{ return nmListHelper.Move(List,nmfpiItem,iIndexNew); }
		//...................................................................................
		//. ● Удаление из коллекции
		public bool Remove(nmFileParamInfo nmfpiItem) 
		{ return Remove(IndexOf(nmfpiItem)); }
		//...................................................................................
		public bool Remove(uint uiID)
		{
			// The parameter is looked up by ID first and then removed through its index.
			nmFileParamInfo nmfpi = GetItem(uiID);
			return Remove(nmfpi);
		}
		//...................................................................................
		public bool Remove(int iIndex)
		{
			return nmListHelper.Remove(List, iIndex);
		}
		//...................................................................................

		public int FileLinkedParamsCount()
		{
			int count = 0;
			// Counts only parameters whose LinkType is File.
			foreach(nmFileParamInfo param in this)
				if (nmFileParamLinkType.File == param.LinkType)
					++count;
			return count;
		}
		public nmFileParamInfoCln CreateCopy()
		{
			nmFileParamInfoCln list = new nmFileParamInfoCln();
			// Each item is copied through CreateCopy, so the new list holds new parameter objects.
			foreach( nmFileParamInfo item in this )
				list.Add(item.CreateCopy());
			return list;
		}
		
		public XElement ToXml (XElement xndParent, bool dropTransfers = true, string name = DefaultXmlName )
		{
			XElement xnd = new XElement(name);
			foreach (nmFileParamInfo item in this)
			{
				// dropTransfers is passed to every item, so the whole list is saved either with or
				// without transfer links.
				item.ToXml(xnd, dropTransfers);
			}
			if (xndParent != null)
				xndParent.Add(xnd);
			return xnd;
		}
		
		public nmFileParamInfoCln FromXml(XElement xnd)
		{
			// A null element returns null and leaves the current contents as they were.
			if( null == xnd )
				return null;
			
			// Clearing first makes a reload replace the parameters instead of adding to them.
			this.Clear();
			// Only children named "param" are read, which matches nmFileParamInfo.DefaultXmlName.
			foreach (XElement xndParam in xnd.Elements("param"))
			{
				nmFileParamInfo item = new nmFileParamInfo();
				this.Add(item.FromXml(xndParam));
			}

			return this;
		}

		public nmFileParamInfo[] ToArray ()
		{
			// Converts the inner list to an object array and then to a typed array through
			// nmArrayHelper.
			return nmArrayHelper.ToArray<object, nmFileParamInfo>(InnerList.ToArray());
		}
	}

	public class TemplateLinesCash
	{
		/// <summary>
		/// Both caches are marked NonSerialized, so they are rebuilt rather than stored.
		/// </summary>
		[NonSerialized]
		public nmTextView.nmLineList		Lines = new nmTextView.nmLineList();
		[NonSerialized]
		public nmRefPointsPositionsCashe	RefPointsCashe = new nmRefPointsPositionsCashe();

		public TemplateLinesCash()
		{
		}
		public TemplateLinesCash(string sText)
		{
			// The text is parsed into Lines right away; the reference-point cache starts empty.
			Lines.Parse(sText);
		}
		public TemplateLinesCash(nmTextView.nmLineList posList)
		{
			// The given list is adopted, not copied, so later changes to it show here too.
			Lines = posList;
		}
		/// <summary>
		/// The text comes from Lines, so it reflects any edits made to the list.
		/// </summary>
		public string Text() { return Lines.Text; }
	}
}
