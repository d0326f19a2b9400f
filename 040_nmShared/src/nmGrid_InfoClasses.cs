/*
 * Holds per-column grid settings, column selection bounds and a type-driven value formatter.
 * nmGridColumnInfo implements ISerializable and hands both directions to nmSerializeHelper. Its
 * font is kept in an nmFont, and fields marked NonSerialized hold runtime-only state such as the
 * editor control and Tag. nmGridStoredSettings wraps a column array and deep-copies it column by
 * column, and nmGridProtocolStoredSettings groups three such sets named InParams, OutParams and
 * SynParams. nmGridSelectionRect stores row and column bounds, with -1 meaning unset.
 * nmGridFormatHelper turns a cell value into display text according to its runtime type code.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Reflection;
using System.Diagnostics;
using nmMUI;
using nmSharedConst;

namespace nmShared
{
    [Serializable]
    public class nmGridColumnInfo : nmSerializeHelperSiteImpl, InmSerializeHelperSite, ISerializable
    {
        /// <summary>
        /// Index feeds DefaultName; both indexes stay -1 until a caller assigns them.
        /// </summary>
        public int Index = -1;
        public int GridIndex = -1;
        [NonSerialized]
        public int VisibleGridIndex = -1;
        public string Name;
        public string Caption;
        [NonSerialized]
        public System.Windows.Forms.Control Editor;
        public bool ReadOnly;
		public Color BackColor = nmGridConst.BackColorEnabled;
        public Color ForeColor = nmGridConst.ForeColorEnabled;
        public nmFont nmSavedFont = new nmFont();//Save as is (we should convert it from Framework 1.0 Font)
        [NonSerialized]
        public string genNum = "";
		public bool Default = true;
        public nmGridAlingnment TextAlign;
        public string Format;
        [NonSerialized]
        public string WorkFormat;
        public bool Visible = true;
		public int Width = -1;
        [NonSerialized]
        public int PicIndex = -1;
        public bool DecimalsByColumnWidth = true;//for grid; internal business
        [NonSerialized]
        public object Tag;//DO NOT SERIALIZE

        public nmGridColumnInfo()
        {
            PicIndex = -1;
        }
		public nmGridColumnInfo(bool bDefault)
		{
			Default = bDefault;
            PicIndex = -1;
		}
        /// <summary>
        /// Font is assigned through the Font property, which stores the passed instance in
        /// nmSavedFont as its cache. A null fFont throws there.
        /// </summary>
        public nmGridColumnInfo(bool bDefault, string sName, string sCaption, int iIndex, int iGridIndex, Control ctlEditor, bool bReadOnly, Color clrBackColor, Color clrForeColor, Font fFont, nmGridAlingnment nmgaTextAlign, string sFormat, bool bVisible, int iWidth)
        {
			Default = bDefault;
            Name = sName;
            Caption = sCaption;
            Index = iIndex;
            GridIndex = iGridIndex;
            Editor = ctlEditor;
            ReadOnly = bReadOnly;
            BackColor = clrBackColor;
            ForeColor = clrForeColor;
            Font = fFont;
            TextAlign = nmgaTextAlign;
            Format = sFormat;
            Visible = bVisible;
            Width = iWidth;
            PicIndex = -1;
        }
        public String DefaultName()
        {
			return nmMUISupport.nmSharednmGridClassesnmGridColumnInfoDefaultName + Index.ToString();
        }
        /// <summary>
        /// Fallback order is Caption, then Name, then DefaultName, the localized prefix followed by
        /// Index (Index 3 gives the prefix plus "3"). GetVisibleParams uses this text as the
        /// parameter name.
        /// </summary>
        public override string ToString()
        {
            if (Caption == null)
            {
                if (Name == null)
                    return DefaultName();
                return Name;
            }
            return Caption;
        }
        /// <summary>
        /// The font is cloned so the copy owns its own Font instance. Editor and Tag are shared
        /// references, not copied. VisibleGridIndex and genNum are not copied and keep their
        /// defaults in the copy.
        /// </summary>
        public nmGridColumnInfo CreateCopy()
        {
            nmGridColumnInfo res = new nmGridColumnInfo();
            res.BackColor = BackColor;
            res.Caption = Caption;
			res.Default = Default;
            res.Editor = this.Editor;
            res.Font = (Font)Font.Clone();
            res.ForeColor = ForeColor;
            res.Format = Format;
            res.Index = Index;
            res.GridIndex = GridIndex;
            res.Name = Name;
            res.nmSavedFont.SetFont(res.Font);
            res.ReadOnly = ReadOnly;
            res.TextAlign = TextAlign;
            res.Visible = Visible;
            res.Width = Width;
            res.PicIndex = PicIndex;
            res.DecimalsByColumnWidth = DecimalsByColumnWidth;
            res.Tag = Tag;
            res.WorkFormat = WorkFormat;
            return res;
        }
        public static nmGridAlingnmentBase nmGridDefaultAlingmentH
        {
            get { return nmGridAlingnmentBase.Right; }
        }
        public static nmGridAlingnmentBase nmGridDefaultAlingmentV
        {
            get { return nmGridAlingnmentBase.CenterV; }
        }
        /// <summary>
        /// Passes the object itself as the InmSerializeHelperSite argument, while GetObjectData
        /// passes null. Only the deserializing side therefore supplies a site.
        /// </summary>
        protected nmGridColumnInfo(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Deserialize(this, info, context, this);
        }
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            nmSerializeHelper.Serialize(this, info, context, null);
        }

        /// <summary>
        /// Acts only for deserialization with a reported exception. If the failing field is
        /// PicIndex, the value is reset to -1; every path returns false.
        /// </summary>
        bool InmSerializeHelperSite.AfterOperation(nmSerializeDirection enuDirection, object obj, SerializationInfo info, StreamingContext context, FieldInfo fi, Exception e)
        {
            if (nmSerializeDirection.Deserialize != enuDirection)
                return false;
            if (e == null)
                return false;
            if (fi.Name == "PicIndex")
               PicIndex = -1; //(if it was version 2) ignore this field
            return false;
        }

        public Font Font
        {
            // Returns the cached font when nmSavedFont has one; otherwise a new Font is built on
            // each read.
            get { return nmSavedFont.GetNetFont(); }
            set
            {
                nmSavedFont.SetFont(value);
            }
        }
    }

    [Serializable]
    public class nmGridSelectionRect
    {
        public int RowSelStart = -1;
        public int RowSelEnd = -1;
        public int ColSelStart = -1; 
        public int ColSelEnd = -1;
        public nmGridSelectionRect() { }
        public nmGridSelectionRect(int iRowSelStart, int iRowSelEnd, int iColSelStart, int iColSelEnd)
        {
            RowSelStart = iRowSelStart;
            RowSelEnd = iRowSelEnd;
            ColSelStart = iColSelStart;
            ColSelEnd = iColSelEnd;
        }
        /// <summary>
        /// The three checks classify by column span and ignore column order: span 1 (two columns)
        /// is XY, span 0 (one column) is a histogram, and span 2 or more is a matrix. Start 2 with
        /// end 4 is a matrix. Any -1 bound makes all three return false.
        /// </summary>
        public bool IsXYGraph()
        {
            if (ColSelEnd == -1 || ColSelStart == -1)
                return false;
            return (Math.Abs(ColSelEnd - ColSelStart) == 1);
        }
        public bool IsHistGraph()
        {
            if (ColSelEnd == -1 || ColSelStart == -1)
                return false;
            return (Math.Abs(ColSelEnd - ColSelStart) == 0);
        }
        public bool IsMatrxGraph()
        {
            if (ColSelEnd == -1 || ColSelStart == -1)
                return false;
            return (Math.Abs(ColSelEnd - ColSelStart) > 1); 
        }
        /// <summary>
        /// The array length is span + 1. Trace.Assert requires ColSelStart to be strictly less than
        /// ColSelEnd, because the loop counts upward from ColSelStart to ColSelEnd inclusive.
        /// Example: columns 2 to 4 with iAdjust 1 give [3,4,5].
        /// </summary>
        public int[] GetArrColIndexs(int iAdjust)
        {
            int[] arr = new int[Math.Abs(this.ColSelEnd - this.ColSelStart) + 1];
            int i = 0;
            Trace.Assert((ColSelStart < ColSelEnd), "nmGridSelectionRect::GetArrColIndexs, ColSelStart < ColSelEnd");
            for (int j = ColSelStart; j != (ColSelEnd + 1); j++)
            {
                arr[i] = j + iAdjust;
                i++;
            }
            return arr;
        }
    }

	[Serializable]
	public class nmGridStoredSettings
	{
		public nmGridColumnInfo[] ColumnArr;
		/// <summary>
		/// A null ColumnArr yields a copy whose array is also null. Each element is deep-copied
		/// through nmGridColumnInfo.CreateCopy, so a null element throws.
		/// </summary>
		public nmGridStoredSettings CreateCopy()
		{
			nmGridStoredSettings res = new nmGridStoredSettings();
			if (ColumnArr == null)
				return res;
			res.ColumnArr = new nmGridColumnInfo[ColumnArr.Length];
			for (int j = 0; j < ColumnArr.Length; j++)
			{
				res.ColumnArr[j] = ColumnArr[j].CreateCopy();
			}
			return res;
		}
        /// <summary>
        /// Includes columns that are Visible or marked Default. ArrIndex keeps the position in
        /// ColumnArr, so for three columns where only column 1 is hidden and non-default the result
        /// has ArrIndex 0 and 2.
        /// </summary>
        public List<GraphParam> GetVisibleParams()
        {
            List<GraphParam> gpList = new List<GraphParam>();
            if (ColumnArr != null)
            {
                for (int i = 0; i < ColumnArr.Length; i++)
                {
                    nmGridColumnInfo ci = ColumnArr[i];
                    if ((ci.Visible) || (ci.Default))
                    {
                        GraphParam gp = new GraphParam();
                        gp.ArrIndex = i;
                        gp.Name = ci.ToString();
                        gpList.Add(gp);
                    }
                }
            }
            return gpList;
        }

        /// <summary>
        /// Produces the same deep copy as CreateCopy.
        /// </summary>
        public nmGridStoredSettings GetCopy()
        {
            nmGridStoredSettings nmgds = this;
            nmGridStoredSettings res = new nmGridStoredSettings();
            if (nmgds.ColumnArr != null)
            {
                res.ColumnArr = new nmGridColumnInfo[nmgds.ColumnArr.Length];
                for (int j = 0; j < nmgds.ColumnArr.Length; j++)
                {
                    res.ColumnArr[j] = nmgds.ColumnArr[j].CreateCopy();
                }
            }
            return res;
        }
    }

	[Serializable]
	public class nmGridProtocolStoredSettings 
	{
		public nmGridStoredSettings InParams = new nmGridStoredSettings();
		public nmGridStoredSettings OutParams = new nmGridStoredSettings();
		public nmGridStoredSettings SynParams = new nmGridStoredSettings();
        /// <summary>
        /// Deep-copies all three sets; a null set throws NullReferenceException.
        /// </summary>
        public nmGridProtocolStoredSettings CreateCopy()
        {
            nmGridProtocolStoredSettings nmSubIn = this;
            nmGridProtocolStoredSettings res = new nmGridProtocolStoredSettings();
            res.InParams = nmSubIn.InParams.CreateCopy();
            res.OutParams = nmSubIn.OutParams.CreateCopy();
            res.SynParams = nmSubIn.SynParams.CreateCopy();
            return res;
        }
	}

    public class nmGridFormatHelper
    {
        /// <summary>
        /// Dispatches on Convert.GetTypeCode. A null value has TypeCode.Empty and returns null, as
        /// do DBNull and any other unlisted code. Boolean and Char ignore sFormat, and objects fall
        /// back to ToString. Numeric and date formatting uses the current culture, and an invalid
        /// format string throws FormatException.
        /// </summary>
        public static string Format(Object objData, string sFormat)
        {
            TypeCode tcData = Convert.GetTypeCode(objData);
            switch (tcData)
            {
                case TypeCode.Boolean:
                    return ((bool)objData).ToString();
                case TypeCode.Byte:
                    return ((byte)objData).ToString(sFormat);
                case TypeCode.Char:
                    return ((char)objData).ToString();
                case TypeCode.DateTime:
                    return ((DateTime)objData).ToString(sFormat);
                case TypeCode.Decimal:
                    return ((decimal)objData).ToString(sFormat);
                case TypeCode.Double:
                    return ((double)objData).ToString(sFormat);
                case TypeCode.Empty:
                    return null;
                case TypeCode.Int16:
                    return ((Int16)objData).ToString(sFormat);
                case TypeCode.Int32:
                    return ((Int32)objData).ToString(sFormat);
                case TypeCode.Int64:
                    return ((Int64)objData).ToString(sFormat);
                case TypeCode.Object:
                    return objData.ToString();
                case TypeCode.SByte:
                    return ((sbyte)objData).ToString(sFormat);
                case TypeCode.Single:
                    return ((float)objData).ToString(sFormat);
                case TypeCode.String:
                    {
                        string strData = (string)objData;
                        // Empty and multi-line strings are returned unchanged, so text containing
                        // line breaks is never parsed as a number or date.
                        if (strData == null || strData.Length == 0 || strData.IndexOf('\n') >= 0 || strData.IndexOf('\r') >= 0)
                            return strData;

                        double dData;
                        // Numeric text is parsed first and then reformatted through the Double
                        // case. For example, "3.14159" with "F2" becomes "3.14" under a culture
                        // using '.' as the decimal separator. Text that is not a number is then
                        // tried as a DateTime.
                        if (Double.TryParse(strData, out dData))
                            return nmGridFormatHelper.Format(Convert.ToDouble(objData), sFormat);
                        DateTime dt;
                        if (DateTime.TryParse(strData, out dt))
                            return nmGridFormatHelper.Format(Convert.ToDateTime(objData), sFormat);

                        return strData;
                    }
                case TypeCode.UInt16:
                    return ((UInt16)objData).ToString(sFormat);
                case TypeCode.UInt32:
                    return ((UInt32)objData).ToString(sFormat);
                case TypeCode.UInt64:
                    return ((UInt64)objData).ToString(sFormat);
                default:
                    return null;
            }
        }
    }
}
