/*
 * Holds the English display text for a parameters grid as static readonly strings nested in the
 * partial support form class: column header captions plus the two text values a data-type cell can
 * hold. Nothing here assigns them to controls; they are read through the class name, so no
 * instance or shared state is involved.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace nmMUI {
    public partial class nmMUISupportForm : nmMUISupportHelp {

      #region " Control declarations "
      
      /// <summary>
      /// The public constructor has an empty body, and every member is static, so the strings are
      /// reachable without creating an instance.
      /// </summary>
      public class iosoProjParamsGridCtl {
        public iosoProjParamsGridCtl() { }

        #region " Public strings: Column headers "
        /// <summary>
        /// Captions do not always echo field names: the align-type column reads "Left Justify", so
        /// locate columns by field, not by caption.
        /// </summary>
        public static readonly string colAlignType_HeaderText  = "Left Justify";
        public static readonly string colDataType_HeaderText   = "Data Type";
        public static readonly string colDelimiter_HeaderText  = "Separator";
        public static readonly string colDesc_HeaderText       = "Description";
        public static readonly string colFieldNumber_HeaderText = "Field number";
        public static readonly string colFile_HeaderText       = "File";
        public static readonly string colFirstPos_HeaderText   = "First Position";
        public static readonly string colFormat_HeaderText     = "Format";
        public static readonly string colLeaderPlus_HeaderText = "Positive Number Sign";
        public static readonly string colLength_HeaderText     = "Length";
        public static readonly string colLineNumber_HeaderText = "Line Number";
        public static readonly string colLinked_HeaderText     = "Linked to File";
        public static readonly string colModel_HeaderText      = "Model";
        public static readonly string colName_HeaderText       = "Parameter";
        public static readonly string colNumber_HeaderText     = "#";
        public static readonly string colNumericOnly_HeaderText = "Trimming field";
        public static readonly string colPosType_HeaderText    = "Markup Method";
        public static readonly string colPrecision_HeaderText  = "Accuracy";
        public static readonly string colPredefinedValue_HeaderText = "Value";
        public static readonly string colRefPoint_HeaderText   = "Reference Point String";
        public static readonly string colType_HeaderText       = "Exchange Type";
        #endregion

        #region " Public strings: Column values: "
        /// <summary>
        /// Being static readonly rather than const, these values are read at run time, so callers
        /// need no recompiling when they change.
        /// </summary>
        public static readonly string colDataType_CellValue_Text    = "text";
        public static readonly string colDataType_CellValue_Numeric = "numeric"; 
        #endregion
        }

      #endregion
    }
}
