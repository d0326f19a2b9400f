/*
 * Describes how values are found in and written to text files: reference points that anchor
 * positions, array blocks read relative to those points, and single parameters with their
 * position, separator and output format. Each type can copy itself and round-trip through
 * XElement: ToXml builds an element and can attach it to a parent, and FromXml fills the existing
 * object from an element and returns it for chaining. nmArrayInfo and nmFileParamInfo also use
 * nmSerializeHelper for binary serialization, and AfterOperation restores chosen fields when a
 * stored value fails to load. nmArrayInfo hands the text scanning to nmArrayInfoParser and keeps
 * the delimiters it detects.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml.Linq;
using nmShared;
using nmSharedConst;
using nmTextView;
using iosoLog;

namespace nmProjInfo
{
    /// <summary>
    /// Параметры формата для текстового файла 
    /// </summary>
    [ Serializable()]
    public class nmFileParamTypeFormat
    {
        public nmFileParamFormatType FormatType = nmFileParamFormatType.Float;
        public int Length  = 0;
        public int Precision  = 0;
        public bool LeftJustify = false;
        public bool LeadingPlus = false;

        public const string DefaultXmlName = "format";

        /// <summary>
        /// FormatType is written as its integer value, so renumbering nmFileParamFormatType would
        /// change what existing XML reads back as.
        /// </summary>
        public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName)
        {
            XElement xnd = new XElement(name);

            xnd.Add(new XAttribute("type", (int)this.FormatType));
            xnd.Add(new XAttribute("length", this.Length));
            xnd.Add(new XAttribute("precision", this.Precision));
            xnd.Add(new XAttribute("left_justify", this.LeftJustify));
            xnd.Add(new XAttribute("leading_plus", this.LeadingPlus));

            // The element is returned whether or not a parent is given, so callers can build a
            // detached element and insert it themselves.
            if (null != xndParent)
                xndParent.Add(xnd);

            return xnd;
        }

        public nmFileParamTypeFormat FromXml(XElement xnd)
        {
            // Each attribute passes the value the object already holds as its fallback, so an
            // element that lacks some attributes leaves those fields as they were; the cast
            // mirrors the integer written by ToXml.
            this.FormatType = (nmFileParamFormatType)xnd.GetAttributeInt("type", (int)(this.FormatType));
            this.Length = xnd.GetAttributeInt("length", this.Length);
            this.Precision = xnd.GetAttributeInt("precision", this.Precision);
            this.LeftJustify = xnd.GetAttributeBool("left_justify", this.LeftJustify);
            this.LeadingPlus = xnd.GetAttributeBool("leading_plus", this.LeadingPlus);

            return this;
        }
    }

    /// <summary>
    /// Contains text reference point info. All referenced points are unique.
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{ToString()}")]
    public class nmRefPoint
    {
        /// <summary>
        /// Tells apart points that share the same Name; it is zero-based but shown one-based by
        /// ToString.
        /// </summary>
        public int Index;
        public string Name;
        public uint ID;

        public const string DefaultXmlName = "ref_point";

        public override string ToString()
        {
            // The first occurrence shows only the name; for example Name "Header" with Index 2
            // gives "Header (3)", and Index 0 gives "Header".
            return Name + ((Index > 0) ? " (" + (Index + 1) + ")" : "");
        }

        /// <summary>
        /// Every field is a value type or an immutable string, so the copy does not change when the
        /// original does.
        /// </summary>
        public nmRefPoint CreateCopy()
        {
            return new nmRefPoint()
            {
                Index = this.Index,
                Name = this.Name,
                ID = this.ID
            };
        }

        public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName)
        {
            XElement xnd = new XElement(name);

            xnd.Add(new XAttribute("id", this.ID));
            xnd.Add(new XAttribute("name", this.Name));
            xnd.Add(new XAttribute("index", this.Index));

            if (null != xndParent)
                xndParent.Add(xnd);

            return xnd;
        }

        /// <summary>
        /// As in the format class, missing attributes keep the current field values.
        /// </summary>
        public nmRefPoint FromXml(XElement xnd)
        {
            this.ID = xnd.GetAttributeUInt("id", this.ID);
            this.Name = xnd.GetAttributeString("name", this.Name);
            this.Index = xnd.GetAttributeInt("index", this.Index);

            return this;
        }
    }

    /// <summary>
    /// Базовый список ссылочных точек с собственными методами
    /// </summary>
    [Serializable()]
    public class nmRefPointCln : CollectionBase
    {
        /// <summary>
        /// Returns the position at which the point was appended.
        /// </summary>
        public int Add(nmRefPoint nmrpItem)
        {
            return List.Add(nmrpItem);
        }
        public nmRefPoint AddNew()
        {
            // Appends a blank point and returns it through the index that Add reports, so the
            // caller fills in ID, Name and Index afterwards.
            return Item(Add(new nmRefPoint()));
        }

        public nmRefPoint Item(int iIndex)
        {
            // An index outside the list gives null instead of an exception.
            if (!nmListHelper.CheckBounds(List, iIndex))
                return null;
            return (nmRefPoint)List[iIndex];
        }

        public nmRefPoint Item(string sName, int iIndex)          // при кочующие имена
        {
            // The Name and Index pair acts as the key here; the first point that matches both is
            // returned, and null if none does.
            for (int i = 0; i < Count; i++)
            {
                if (Item(i).Name.Equals(sName) && iIndex == Item(i).Index)
                {
                    return Item(i);
                }
            }

            return null;
        }

        public nmRefPoint Item(uint uiID)
        {
            // Linear search; the first point with the given ID wins, and null is returned when no
            // point has it.
            for (int i = 0; i < Count; i++)
            {
                if (Item(i).ID == uiID)
                    return Item(i);
            }

            return null;
        }

        public int IndexOf(nmRefPoint nmrpItem) { return List.IndexOf(nmrpItem); }
        /// <summary>
        /// Resolves the point by ID first and then asks for its position in the list.
        /// </summary>
        public int IndexOf(uint uiID) { return List.IndexOf(Item(uiID)); }

        public void ItemSet(int iItemIndex, nmRefPoint nmrpNewVal)
        {
            // An out-of-range index is ignored without notice, so this never appends.
            if (!nmListHelper.CheckBounds(List, iItemIndex))
                return;

            List[iItemIndex] = nmrpNewVal;
        }

        /// <summary>
        /// Creates a deep copy of the current <see cref="nmRefPointCln"/> object.
        /// </summary>
        /// <returns>A deep copy of the current <see cref="nmRefPointCln"/> object.</returns>
        public nmRefPointCln CreateCopy()
        {
            nmRefPointCln rpCln = new nmRefPointCln();

            // Points are copied in list order, so positions in the copy match the original.
            foreach (nmRefPoint rp in this)
                rpCln.Add(rp.CreateCopy());

            return rpCln;
        }

        public const string DefaultXmlName = "ref_points";

        public XElement ToXml(XElement xndParent = null, string name = DefaultXmlName)
        {
            XElement xnd = new XElement(name);

            // Each point becomes a ref_point child in list order, which is the name FromXml reads
            // back.
            foreach (nmRefPoint rp in this)
                rp.ToXml(xnd);

            if (null != xndParent)
                xndParent.Add(xnd);

            return xnd;
        }

        public nmRefPointCln FromXml(XElement xnd)
        {
            // A null element returns null and leaves the current contents alone.
            if (null == xnd)
                return null;

            // Existing points are dropped first, so loading replaces the list rather than merging
            // into it.
            Clear();

            // Only direct children named ref_point are read; any other child elements are skipped.
            foreach (XElement xndTmp in xnd.Elements(nmRefPoint.DefaultXmlName))
                this.Add(new nmRefPoint().FromXml(xndTmp));
            
            return this;
        }
    }

    /// <summary>
    /// Информация произвольного массива
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{ToString()}")]
    public class nmArrayInfo : nmSerializeHelperSiteImpl, InmSerializeHelperSite, ISerializable
    {
        public uint ID;                         // ID
        public string Name;                     // Имя
        public string Description;              // Описание
        public uint StartingRefPointID;         // ID ссылочной точки, после которой начинается поиск
        public int StartingLineNumber;          // Сдвиг относительно этой ГЛОБАЛЬНОЙ ссылочной точки
        public int StartingColumn;              // Колонка, с которой начинается массив
        public List<string> Columns = new List<string>(); // Наименования колонок массива
        /// <summary>
        /// Default candidate separators; AnalyzeArray replaces this with the single delimiter it
        /// detects.
        /// </summary>
        public char[] ColDelimiters = " \t;\"'|".ToCharArray(); // Колонки отделяются этими символами
        public char DecimalDelimiter = '.';     // Десятичный разделитель в массиве
        public int MinimumCols = -1;            // Минимальное кол-во колонок. Для той группы данных требующих минимум одну колонку.
        public bool MultiDelimiters = true;     // Колонки могут отделяться несколькими разделителями подряд
        /// <summary>
        /// A negative value means the row count is not fixed: AnalyzeArray then scans with no row
        /// limit and ToDimensionString shows "..".
        /// </summary>
        public int FixedRows = -1;              // Зафиксированное количество строк в массиве
        public bool StandardDeviationFullSample = true;
        public object DefaultVal;               // Значение по умолчанию
        public uint StandardDeviationChecked;
        public uint AverageChecked;
        public uint MinChecked;
        public uint MaxChecked;

        #region ctors
        public nmArrayInfo()
        {
        }

        /// <summary>
        /// Serialization constructor; nmSerializeHelper fills the fields from info and calls back
        /// into this object as the helper site.
        /// </summary>
        protected nmArrayInfo(SerializationInfo info, StreamingContext context)
            : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, this);
        }

        /// <summary>
        /// MemberPublicSerialization - сериализует ТОЛЬКО публичные члены класса
        /// потому что я не могу в конструкторе проинициализировать нужными значениями приватные переменные
        /// Поэтому сериализую ТОЛЬКО! то что мне можно сериализовать
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Serializes with no site, so AfterOperation is not consulted when writing.
            nmSerializeHelper.Serialize(this, info, context, null);
        }

        #endregion

        bool InmSerializeHelperSite.AfterOperation
            (nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi, Exception e)
        {
            // Only a deserialization step that failed with an exception gets any recovery; every
            // other call returns at once.
            if (nmSerializeDirection.Deserialize != enuDirection || null == e) return false;

            switch (fi.Name)
            {
                // A stored value that cannot be read is replaced by true, the same as the field
                // initializer.
                case "StandardDeviationFullSample":
                    StandardDeviationFullSample = true;
                    break;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Analyzes array by ColDelimiters using the column count and FixedRows.
        /// Takes over the detected column delimiter and decimal delimiter.
        /// </summary>
        public (int, List<ArrayRowRange>, int, int) AnalyzeArray(nmLineList lines, int refPointPos)
        {
            int lineNum = refPointPos + this.StartingLineNumber + 1;
            // The check only logs an assertion and does not return, so the indexing on the next
            // line still runs.
            SharedLog.AddToLogAssertIf(String.Format("nmArrayInfo.AnalyzeArray - индекс начальной строки {0} + индекс ссылочной строки {1} вылетает за кол-во строк {2}.", 
                StartingLineNumber, refPointPos, lines.Count), lineNum >= lines.Count);

            // Pos is the offset of the line inside lines.Text, which is where the parser starts
            // scanning.
            int lineBegin = lines[lineNum].Pos;

            // FixedRows below zero becomes int.MaxValue, letting the parser read rows until the
            // array ends; the expected column count is the number of named Columns.
            var result = nmArrayInfoParser.AnalyzeArray(
                lines.Text, lineBegin, this.MultiDelimiters, this.ColDelimiters,
                (this.FixedRows < 0) ? int.MaxValue : this.FixedRows,
                this.StartingColumn, this.Columns.Count);

            // A '\0' from the parser means nothing was detected, and the current delimiters stay;
            // otherwise the set shrinks to the one detected char, which the single-delimiter
            // overload of AnalyzeColumnsInLine relies on.
            if (result.Item3 != '\0')
                this.ColDelimiters = new char[] { result.Item3 };

            if (result.Item4 != '\0')
                this.DecimalDelimiter = result.Item4;

            // Passes on the parser's first, second and fifth results, with the line's starting
            // text offset put in third place.
            return (result.Item1, result.Item2, lineBegin, result.Item5);
        }

        /// <summary>
        /// Analyzes columns in the starting line of the array.
        /// </summary>
        public (int, int) AnalyzeColumnsInLine(nmLineList lines, int refPointPos, char delimiter)
        {
            // Expects exactly one column delimiter, the state AnalyzeArray leaves after it detects
            // one; a mismatch is only logged.
            SharedLog.AddToLogAssertIf("nmArrayInfo.AnalyzeColumnsInLine - этот вариант метода предполагает, что установлен единственно возможный разделитель колонок.", this.ColDelimiters.Length != 1);

            // Same start-line rule as AnalyzeArray: the reference line, plus StartingLineNumber,
            // plus one.
            int lineNum = refPointPos + this.StartingLineNumber + 1;
            SharedLog.AddToLogAssertIf(String.Format("nmArrayInfo.AnalyzeColumnsInLine - индекс начальной строки {0} + индекс ссылочной строки {1} вылетает за кол-во строк {2}.",
                StartingLineNumber, refPointPos, lines.Count), lineNum >= lines.Count);

            int lineBegin = lines[lineNum].Pos;

            return nmArrayInfoParser.AnalyzeColumnsInLine(lines.Text, lineBegin, delimiter, this.MultiDelimiters, this.StartingColumn, Columns.Count);
        }

        /// <summary>
        /// Analyzes columns in the starting line of the array.
        /// </summary>
        public (int, int) AnalyzeColumnsInLine(nmLineList lines, int refPointPos)
        {
            // Uses the first configured delimiter; with the default set that is the space.
            return AnalyzeColumnsInLine(lines, refPointPos, ColDelimiters[0]);
        }

        public override string ToString()
        {
            return this.DisplayName;
        }

        public string DisplayName
        {
            get
            {
                return this.Name + " " + this.ToDimensionString();
            }
        }

        public string ToDimensionString()
        {
            // Non-positive FixedRows and an empty Columns list both show as ".."; for example
            // FixedRows -1 with 3 columns gives "[..*3]".
            string rows = (FixedRows <= 0) ? ".." : FixedRows.ToString();
            string cols = (Columns.Count == 0) ? ".." : Columns.Count.ToString();

            return String.Format("[{0}*{1}]", rows, cols);
        }

        /// <summary>
        /// With valueByRef true the destination shares the source's DefaultVal object; with false
        /// an nmArrayVal default is copied through CreateCopy, and any other default is still
        /// shared.
        /// </summary>
        public static void CopyTo(nmArrayInfo src, nmArrayInfo dst, bool valueByRef = true)
        {
            dst.AverageChecked = src.AverageChecked;
            // A new array, so later changes to either delimiter set do not affect the other.
            dst.ColDelimiters = new List<char>(src.ColDelimiters).ToArray();
            // The destination keeps its own Columns list and only its contents are replaced.
            dst.Columns.Clear();
            dst.Columns.AddRange(src.Columns);
            dst.DecimalDelimiter = src.DecimalDelimiter;
            dst.Description = src.Description;
            dst.FixedRows = src.FixedRows;
            dst.ID = src.ID;
            dst.MaxChecked = src.MaxChecked;
            dst.MinChecked = src.MinChecked;
            dst.MinimumCols = src.MinimumCols;
            dst.MultiDelimiters = src.MultiDelimiters;
            dst.Name = src.Name;
            dst.StandardDeviationChecked = src.StandardDeviationChecked;
            dst.StartingColumn = src.StartingColumn;
            dst.StartingLineNumber = src.StartingLineNumber;
            dst.StartingRefPointID = src.StartingRefPointID;
            dst.StandardDeviationFullSample = src.StandardDeviationFullSample;
            dst.DefaultVal = !valueByRef && src.DefaultVal is nmArrayVal ? ((nmArrayVal)src.DefaultVal).CreateCopy() : src.DefaultVal;
        }

        /// <summary>
        /// Uses the default valueByRef, so DefaultVal is shared with dst.
        /// </summary>
        public void CopyTo(nmArrayInfo dst)
        {
            nmArrayInfo.CopyTo(this, dst);
        }

        public static nmArrayInfo CopyToNew(nmArrayInfo src)
        {
            nmArrayInfo dst = new nmArrayInfo();
            nmArrayInfo.CopyTo(src, dst);
            return dst;
        }

        public nmArrayInfo CopyToNew()
        {
            return nmArrayInfo.CopyToNew(this);
        }

        /// <summary>
        /// Same as CopyToNew, so the copy shares DefaultVal with this object.
        /// </summary>
        public nmArrayInfo CreateCopy()
        {
            return CopyToNew();
        }
    }


    /// <summary>
    /// Класс хранения информации о параметрах
    /// </summary>
    [Serializable()]
    [DebuggerDisplay("{Name} [Type: {Type}, ID: {ID}, RefID: {RefID}]")]
    public class nmFileParamInfo : nmSerializeHelperSiteImpl, InmSerializeHelperSite, ISerializable
    {
        // ID параметра. 
        public uint ID;

        // ID родительского созданного параметра, который можно редактировать по побочным случаям.
        public uint RefID;

        /// <summary>
        /// Читает, имеет ли смысл парсить содержимое параметра.
        /// </summary>
        public bool isText
        {
            get
            {
                // True only for input parameters formatted as strings, while isString below covers
                // output parameters with the same format.
                return nmFileParamType.In == Type &&
                    nmFileParamFormatType.String == Format.FormatType;
            }
        }

        /// <summary>
        /// isString - имеет ли смысл выполнять замену содержимого параметров 
        /// Имеет смысл выполнять эту операцию, только если содержимое параметра отображается как целая строка.
        /// </summary>
        public bool isString
        {
            get
            {
                return (nmFileParamType.Out == Type && nmFileParamFormatType.String == Format.FormatType);
            }
        }

        public string Name;                             // имя параметра (из внешне инициализованных. 
        public string Description;                      // Описание

        public nmFileParamType Type;                    // тип данных (входной выходной) 

        // Для ин-параметров: 
        public nmFileParamPosType PosType;              // тип позиционной информации (строка позиция )
        public uint RefPointID;                         // ссылочная точка для данного параметра
        public int LineNumber;                          // номер линии (относительно ссылочной точки)
        public int StartColumn;                         // номер колонки, в которой начинается значение параметра, нумерация с нуля
        public int FieldNumber;                         // номер поля для задач, где значения параметра отделяются символами

        // Источник данных параметра.
        public uint DataSource;

        public string Separator = nmSeparatorConst.csSeparatorDefault;     // разделитель полей (только в комбинированном 
        public bool TrimField = true;                   // A-0037122 триммить ли параметр после вычитывания значения. (по умолчанию мы его триммим, это проверено множестов случаев) 

        // Для выходных параметров: 
        public nmFileParamTypeFormat Format = new nmFileParamTypeFormat();

        /// <summary>
        /// Для Intranstant- значений. (Когда задачи не связаны, и точка вычитывания значений не в файле, а прямо на момент инициализации Assert-a) 
        /// </summary>
        public string PredefinedValue = "";

        /// <summary>
        /// Какой тип ссылки
        /// </summary>
        public nmFileParamLinkType LinkType = nmFileParamLinkType.File;

        // Значение по умолчанию
        public object defaultValue = new object();

        #region ctors
        public nmFileParamInfo()
        {
        }

        protected nmFileParamInfo(SerializationInfo info, StreamingContext context)
            : this()
        {
            nmSerializeHelper.Deserialize(this, info, context, this);

            // A-0093013 защищаемся от userValue.
            try
            {
                string val = "";
                val = (string)info.GetValue("userValue", val.GetType());
                nmSerializeHelper.DeserializeProblemFields.Add(this, new nmSerializeHelper.DeserializeField(this, "userValue", val));
            }
            catch (Exception e)
            {
                // SerializationInfo.GetValue throws SerializationException when the stream has no
                // such entry, which is the normal case and is ignored; any other error is logged.
                if (!(e is SerializationException))
                {
                    nmProjInfoCls.AddToLog("nmModelInfo. Deserialization: " + e.Message);
                }
            };
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, null);
        }
        #endregion

        bool InmSerializeHelperSite.AfterOperation
            (nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi, Exception e)
        {
            // As in nmArrayInfo, only fields whose deserialization threw are reset, and the method
            // returns false in every case.
            if (nmSerializeDirection.Deserialize != enuDirection || null == e) return false;

            switch (fi.Name)
            {
                // An unreadable TrimField becomes false, even though a new object starts with
                // true.
                case "TrimField":
                    TrimField = false;
                    break;
                case "LinkType":
                    LinkType = nmFileParamLinkType.File;
                    break;
                case "defaultValue":
                    defaultValue = new object();
                    break;
                case "DataSource":
                    DataSource = 0;
                    break;
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Значение не изменяется, всегда возвращает false.
        /// </summary>
        public static bool TrimFieldIfNeed(bool trim, ref string field)
        {
            return false;
        }

        /// <summary>
        /// Значение не изменяется, всегда возвращает false.
        /// </summary>
        public bool TrimFieldIfNeed(ref string field)
        {
            return nmFileParamInfo.TrimFieldIfNeed(this.TrimField, ref field);
        }

        /// <summary>
        /// Trims whitespace and keeps only digits, ',', '.', '+', '-', 'e', 'E' and the culture's
        /// decimal separator; for example " 12.5 kg" becomes "12.5" and returns true because the
        /// length went from 8 to 4.
        /// </summary>
        public bool TrimFieldGetValue(ref string field)
        {
            // Nothing happens when trimming is off or the field is null or empty, and false is
            // returned.
            if (!this.TrimField)
                return false;

            if (String.IsNullOrEmpty(field))
                return false;

            int fieldLength = field.Length;

            field = field.Trim(" \t\r\n".ToCharArray());

            StringBuilder sb = new StringBuilder();

            // The culture's decimal separator is kept as well, unless it is longer than one char,
            // in which case '.' stands in for it.
            char decimalSeparator = (System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Length == 1) 
                ? System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray()[0] 
                : '.';

            for (int i = 0; i < field.Length; i++)
            {
                char ch = field[i];

                if ('0' <= ch && ch <= '9' || // числа
                    (',' == ch || '.' == ch || '+' == ch || '-' == ch || 'e' == ch || 'E' == ch || decimalSeparator == ch)) //- там точно нет бланков.  знаки дробной части и доп знаки значащие числа.
                    sb.Append(ch);
            }

            field = sb.ToString();

            // Compares with the length before the whitespace trim, so removing only spaces also
            // counts as trimmed.
            bool trimmed = (field.Length != fieldLength);

            return trimmed;
        }

        public override string ToString()
        {
            return this.Name;
        }

        public static void CopyTo(nmFileParamInfo nmfpiSource, nmFileParamInfo nmfpiTarget)
        {
            nmfpiTarget.ID                  = nmfpiSource.ID;
            nmfpiTarget.RefID               = nmfpiSource.RefID;
            nmfpiTarget.Name                = nmfpiSource.Name;
            nmfpiTarget.Description         = nmfpiSource.Description;
            nmfpiTarget.Type                = nmfpiSource.Type;
            nmfpiTarget.PosType             = nmfpiSource.PosType;
            nmfpiTarget.RefPointID          = nmfpiSource.RefPointID;
            nmfpiTarget.LineNumber          = nmfpiSource.LineNumber;
            nmfpiTarget.StartColumn         = nmfpiSource.StartColumn;
            nmfpiTarget.FieldNumber         = nmfpiSource.FieldNumber;
            nmfpiTarget.Separator           = nmfpiSource.Separator;
            nmfpiTarget.TrimField           = nmfpiSource.TrimField;
            // Format is copied field by field into the target's existing Format object, so the two
            // parameters never share one.
            nmfpiTarget.Format.FormatType   = nmfpiSource.Format.FormatType;
            nmfpiTarget.Format.LeadingPlus  = nmfpiSource.Format.LeadingPlus;
            nmfpiTarget.Format.LeftJustify  = nmfpiSource.Format.LeftJustify;
            nmfpiTarget.Format.Length       = nmfpiSource.Format.Length;
            nmfpiTarget.Format.Precision    = nmfpiSource.Format.Precision;
            nmfpiTarget.PredefinedValue     = nmfpiSource.PredefinedValue;
            nmfpiTarget.LinkType            = nmfpiSource.LinkType;
            // defaultValue is copied by reference, so source and target share the same object.
            nmfpiTarget.defaultValue        = nmfpiSource.defaultValue;
            nmfpiTarget.DataSource          = nmfpiSource.DataSource;
        }

        public static nmFileParamInfo CopyToNew(nmFileParamInfo nmfpiSource)
        {
            nmFileParamInfo nmfpiTarget = new nmFileParamInfo();

            nmFileParamInfo.CopyTo(nmfpiSource, nmfpiTarget);

            return nmfpiTarget;
        }

        public nmFileParamInfo CreateCopy()
        {
            return nmFileParamInfo.CopyToNew(this);
        }

        public const string DefaultXmlName = "param";

        /// <summary>
        /// With dropTransfers set, ref_id is written as 0 and a Transfer type is saved as In, so
        /// the XML holds no links to other parameters.
        /// </summary>
        public XElement ToXml(XElement xndParent = null, bool dropTransfers = true, string name = DefaultXmlName)
        {
            XElement xnd = new XElement(name);

            xnd.Add(new XAttribute("id", this.ID));
            xnd.Add(new XAttribute("ref_id", dropTransfers ? 0u : this.RefID));
            xnd.Add(new XAttribute("name", this.Name==null ? "" : this.Name));
            // The description goes into a child element rather than an attribute, and FromXml
            // reads it from there.
            xnd.Add(new XElement("description", this.Description == null ? "" : this.Description));
            xnd.Add(new XAttribute("type", (int)(dropTransfers && nmFileParamType.Transfer==Type ? nmFileParamType.In : Type)));
            xnd.Add(new XAttribute("pos_type", (int)this.PosType));
            xnd.Add(new XAttribute("ref_point_id", this.RefPointID));
            xnd.Add(new XAttribute("line", this.LineNumber));
            xnd.Add(new XAttribute("column", this.StartColumn));
            xnd.Add(new XAttribute("field", this.FieldNumber));
            xnd.Add(new XAttribute("separator", this.Separator==null ? "" : this.Separator));
            xnd.Add(new XAttribute("trim", this.TrimField));
            xnd.Add(new XAttribute("predefined", this.PredefinedValue));
            xnd.Add(new XAttribute("link_type", (int)this.LinkType));
            // The default value is turned into attribute text by XElementExtension.Serialize.
            xnd.Add(new XAttribute("default", XElementExtension.Serialize(defaultValue)));

            // Writes the format as a child element named format, which FromXml looks up by that
            // name.
            this.Format.ToXml(xnd);

            if (null != xndParent)
                xndParent.Add(xnd);

            return xnd;
        }

        public nmFileParamInfo FromXml(XElement xnd)
        {
            // Missing attributes keep the current field values, as in the other FromXml methods.
            this.ID = xnd.GetAttributeUInt("id", this.ID);
            this.RefID = xnd.GetAttributeUInt("ref_id", this.RefID);
            this.Name = xnd.GetAttributeString("name", this.Name);

            XElement xndTmp = xnd.Element("description");
            // Description changes only when a description child is present.
            if (null != xndTmp)
                this.Description = xndTmp.Value;

            this.Type = (nmFileParamType)xnd.GetAttributeInt("type", (int)(this.Type));
            this.PosType = (nmFileParamPosType)xnd.GetAttributeInt("pos_type", (int)(this.PosType));
            this.RefPointID = xnd.GetAttributeUInt("ref_point_id", this.RefPointID);
            this.LineNumber = xnd.GetAttributeInt("line", this.LineNumber);
            this.StartColumn = xnd.GetAttributeInt("column", this.StartColumn);
            this.FieldNumber = xnd.GetAttributeInt("field", this.FieldNumber);
            this.Separator = xnd.GetAttributeString("separator", this.Separator);
            this.TrimField = xnd.GetAttributeBool("trim", this.TrimField);
            this.PredefinedValue = xnd.GetAttributeString("predefined", this.PredefinedValue);
            this.LinkType = (nmFileParamLinkType)xnd.GetAttributeInt("link_type", (int)(this.LinkType));

            // The current default is normalized through nmConverter before it serves as the
            // fallback.
            this.defaultValue = xnd.GetAttributeObject("default", nmConverter.DefaultToCellValue(this.defaultValue));
            this.defaultValue = xnd.GetAttributeString("user_value", nmConverter.DefaultToStringValue(this.defaultValue));

            this.Format.FromXml(xnd.Element("format"));

            return this;
        }
    }
}
