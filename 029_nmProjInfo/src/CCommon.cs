/*
 * Builds a property set from an optimizer algorithm description, in either file or text form, and
 * exposes it to a PropertyGrid through ICustomTypeDescriptor. Each "algorithm_parameter" line
 * becomes a typed PropertyDescriptor that holds its own value. Each "system_parameter" line fills
 * the algorithm name, the exe names and the help link. The values travel to and from an
 * nmOptimizerAlg as "name=value" text: SetOptimizerAlgObject pushes that object's text into the
 * descriptors, and GetOptimizerAlgObject writes the current values back into it. A description
 * must be loaded before SetOptimizerAlgObject, or no property names can be matched.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using nmShared;
using nmOptimizerLib;
using System.Linq;
using System.Xml.Linq;


namespace nmProjInfo
{
    /// <summary>
    /// Zero-based positions of the fields of a description line after it is split on '#'. For
    /// example, "algorithm_parameter#Iter#Iterations#int#(1;100)#10#Count" gives field 3 = "int",
    /// field 4 = "(1;100)" and field 5 = "10". Field 7, the read-only flag, is optional and is read
    /// only by AddString.
    /// </summary>
    public static class colsNames
    {
        public static int paramType = 0;
        public static int paramName = 1;
        public static int paramDisplayName = 2;
        public static int paramDataType = 3;
        public static int paramFormat = 4;
        public static int paramDefVal = 5;
        public static int paramComment = 6;
        public static int paramReadOnly = 7;
    }

    /// <summary>
    /// Class that implements ICustomTypeDescriptor and holds a collection of PropertyDescriptors
    /// </summary>
    public partial class nmDynamicObject : ICustomTypeDescriptor
    {
        /// <summary>
        /// Lower-cased, trimmed filter text. When it is non-empty, GetProperties returns
        /// _FilteredPropertyDescriptors instead of the full set.
        /// </summary>
        private string _Filter = string.Empty;

        /// <summary>
        /// Snapshot of the matching descriptors, rebuilt only when Filter is set to non-empty text.
        /// Properties added or removed afterwards are not reflected until the filter is set again.
        /// </summary>
        private PropertyDescriptorCollection _FilteredPropertyDescriptors
                = new PropertyDescriptorCollection(null);

        /// <summary>
        /// Every descriptor created by the Add methods. Lookups, GetAlgProperties and filtering all
        /// read from this collection, whatever the filter is.
        /// </summary>
        private PropertyDescriptorCollection _FullPropertyDescriptors
                = new PropertyDescriptorCollection(null);

        private string _sName = string.Empty;

        /// <summary>
        /// Null until SetOptimizerAlgObject is called. While it is null,
        /// UpdateOptimizerAlgObjectProperties does nothing and GetOptimizerAlgObject returns null.
        /// </summary>
        private nmOptimizerAlg _curObject;

        private string _sHttpHelp = string.Empty;

        private string _sNonParallelExeName = "";
        private string _sParallelExeName = "";
        /// <summary>
        /// Holds the file path, or the whole description text when loading from a string, and is
        /// copied to the algorithm object's _PathToDescFile.
        /// </summary>
        private string _sPathToDescFile = "";

        /// <summary>
        /// Used as the Category of every algorithm parameter, so all of them appear under one group
        /// in the grid.
        /// </summary>
        private readonly string csExtendedAlgorethmSettings = nmMUI.nmMUISupport.csExtendedAlgorethmSettings;
        /// <summary>
        /// Read when each int or double property is added, so it must be set before loading to
        /// affect the display names.
        /// </summary>
        public bool ShowMinMaxInPropertyDisplayName = true;

        /// <summary>
        /// Also read at add time. Enum properties always get their own converter, whatever this
        /// flag is.
        /// </summary>
        public bool UseLornetroTypeConverter = true;

        /// <summary>
        /// Value of the algorithm_name system parameter, and empty until a description containing
        /// it has been loaded.
        /// </summary>
        public string Name
        {
            get { return _sName; }
        }

        public string HttpHelp
        {
            get { return _sHttpHelp; }
            set { _sHttpHelp = value; }
        }

        public string NonParallelExeName
        {
            get { return _sNonParallelExeName; }
            set { _sNonParallelExeName = value; }
        }

        public string ParallelExeName
        {
            get { return _sParallelExeName; }
            set { _sParallelExeName = value; }
        }

        /// <summary>
        /// Properties are appended to the existing set, so loading twice adds descriptors with the
        /// same names again. Find then returns the first of them. A read failure is swallowed and
        /// leaves the set as it was.
        /// </summary>
        public void LoadPropertiesFromLORNETROOptDescFile(string sPathToDescFile)
        {
            try
            {
                _sPathToDescFile = sPathToDescFile;
                string[] sDescLines = System.IO.File.ReadAllLines(sPathToDescFile);
                LoadPropertiesFromLORNETROOptDesc(sDescLines);
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Splitting on either '\r' or '\n' and dropping empty pieces accepts CRLF, LF or CR line
        /// endings alike.
        /// </summary>
        public void LoadPropertiesFromLORNETROOptDescString(string descString)
        {
            try
            {
                _sPathToDescFile = descString;
                string[] sDescLines = descString.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries); ;
                LoadPropertiesFromLORNETROOptDesc(sDescLines);
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Each line is parsed inside its own try, so a malformed line is skipped and the remaining
        /// lines still load. Lines whose first field is neither marker are ignored.
        /// </summary>
        protected void LoadPropertiesFromLORNETROOptDesc(string[] sDescLines)
        {
            for (int i = 0; i < sDescLines.Length; i++)
            {
                try
                {
                    string sCurLine = sDescLines[i];
                    // A line whose first non-blank character is ';' is a comment. The length check
                    // on the trimmed text keeps empty and blank lines from being indexed.
                    if ((sCurLine.Trim().Length > 0) && (sCurLine.Trim().ToLower()[0] == ';')) continue;
                    // A line with no '#' splits into one element and is skipped here.
                    string[] sRetParams = sCurLine.Trim().Split('#');
                    if ((sRetParams == null) || (sRetParams.Length <= 1))
                        continue;

                    // The system parameter gets the raw line because AddSystemParameter parses it
                    // again itself.
                    if (sRetParams[(int)colsNames.paramType].Trim() == csSystemParameterMarker)
                    {
                        AddSystemParameter(sCurLine);
                        continue;
                    }
                    else if (sRetParams[(int)colsNames.paramType].Trim() == csAlgorithmParameterMarker)
                    {
                        // All fields are trimmed so that the exact, case-sensitive keyword
                        // comparisons and the number parsing that follow ignore spaces around '#'.
                        for (int j = 0; j < sRetParams.Length; j++)
                        {
                            sRetParams[j] = sRetParams[j].Trim();
                        }
                        AddAlgorithmParameter(sRetParams);
                        continue;
                    }
                }
                catch (Exception e)
                {

                }
            }
        }

        /// <summary>
        /// Keywords expected in field 3, which pick the kind of descriptor to create.
        /// </summary>
        private static readonly string csOptAlgDataType_int = "int";
        private static readonly string csOptAlgDataType_double = "double";
        private static readonly string csOptAlgDataType_string = "string";
        private static readonly string csOptAlgDataType_bool = "bool";
        private static readonly string csOptAlgDataType_string_const = "string_const";
        private static readonly string csOptAlgDataType_int_enum = "int_enum";
        private static readonly string csOptAlgDataType_double_enum = "double_enum";
        private static readonly string csOptAlgDataType_string_enum = "string_enum";

        /// <summary>
        /// Keys expected on the left of '=' in a system_parameter line.
        /// </summary>
        private static readonly string csOptAlgDataType_alg_name = "algorithm_name";
        private static readonly string csOptAlgDataType_non_parallel_exe_name = "algorithm_filename(non_parallel)";
        private static readonly string csOptAlgDataType_parallel_exe_name = "algorithm_filename(parallel)";
        private static readonly string csOptAlgDataType_algorithm_help_http_link = "algorithm_help_http_link";

        /// <summary>
        /// Keywords expected in field 0 of a line.
        /// </summary>
        private static readonly string csSystemParameterMarker = "system_parameter";
        private static readonly string csAlgorithmParameterMarker = "algorithm_parameter";



        //LORNETRO Opt DLL Description File format	
        //Keyword for system parameter = 'system_parameter'	
        //Keyword for system name		 = 'algorithm_name'
        //Keyword for exe name(non parallel) = 'algorithm_filename(non_parallel)'
        //Keyword for exe name(parallel) = 'algorithm_filename(parallel)'



        public static readonly string EndOfLine = nmMUI.nmMUISupport.EOL;
        /// <summary>
        /// Real line break that replaces the EndOfLine marker inside descriptions before they are
        /// shown.
        /// </summary>
        public static readonly string EndOfLineCode = "\r\n";

        /// <summary>
        /// For example, "system_parameter#algorithm_filename(parallel)=opt.exe" is cut after the
        /// first '#' to "algorithm_filename(parallel)=opt.exe", so _sParallelExeName becomes
        /// "opt.exe". An unknown key is ignored. The algorithm name is stored without trimming,
        /// while the other three values are trimmed.
        /// </summary>
        private void AddSystemParameter(string sCurLine)
        {
            sCurLine = sCurLine.Substring(sCurLine.IndexOf("#") + 1);
            // Only the text before the second '=' survives as the value, so a value that contains
            // '=' is cut short. A line with no '=' throws on splines[1], and the caller's catch
            // skips that line.
            string[] splines = sCurLine.Trim().Split('=');
            if (splines[0].Trim() == csOptAlgDataType_alg_name) { _sName = splines[1]; return; }
            if (splines[0].Trim() == csOptAlgDataType_non_parallel_exe_name) { _sNonParallelExeName = splines[1].Trim(); return; }
            if (splines[0].Trim() == csOptAlgDataType_parallel_exe_name) { _sParallelExeName = splines[1].Trim(); return; }
            if (splines[0].Trim() == csOptAlgDataType_algorithm_help_http_link) { _sHttpHelp = splines[1].Trim(); return; }
        }

        /// <summary>
        /// Dispatches on the data-type field. A type that matches no keyword adds nothing, and a
        /// line with fewer than four fields throws, so the loader skips it.
        /// </summary>
        private void AddAlgorithmParameter(string[] sFields)
        {
            if (sFields[(int)colsNames.paramDataType] == csOptAlgDataType_int)
            {
                AddInt(sFields, csExtendedAlgorethmSettings);
                return;
            }
            if (sFields[(int)colsNames.paramDataType] == csOptAlgDataType_double)
            {
                AddDouble(sFields, csExtendedAlgorethmSettings);
                return;
            }
            if (sFields[(int)colsNames.paramDataType] == csOptAlgDataType_string)
            {
                AddString(sFields, csExtendedAlgorethmSettings);
                return;
            }
            if (sFields[(int)colsNames.paramDataType] == csOptAlgDataType_bool)
            {
                AddBool(sFields);
                return;
            }
            if (sFields[(int)colsNames.paramDataType] == csOptAlgDataType_string)
            {
                AddString(sFields, csExtendedAlgorethmSettings);
                return;
            }
            if (sFields[(int)colsNames.paramDataType] == csOptAlgDataType_string_const)
            {
                AddStringConst(sFields);
                return;
            }
            if (sFields[(int)colsNames.paramDataType] == csOptAlgDataType_int_enum)
            {
                AddIntEnum(sFields, csExtendedAlgorethmSettings);
                return;
            }
            if (sFields[(int)colsNames.paramDataType] == csOptAlgDataType_double_enum)
            {
                AddDoubleEnum(sFields, csExtendedAlgorethmSettings);
                return;
            }
            if (sFields[(int)colsNames.paramDataType] == csOptAlgDataType_string_enum)
            {
                AddStringEnum(sFields, csExtendedAlgorethmSettings);
                return;
            }
        }

        /// <summary>
        /// One "name=value" line per property, ended by '\n', which is the layout
        /// ParseAlgProperties reads back.
        /// </summary>
        private const string sPropertiesCommon = "{0}={1}\n";


        /// <summary>
        /// Copies the current grid values into the object before returning it, so the caller always
        /// gets up-to-date _sProperties.
        /// </summary>
        public nmOptimizerAlg GetOptimizerAlgObject()
        {
            UpdateOptimizerAlgObjectProperties();
            return _curObject;
        }

        /// <summary>
        /// Turns "name=value" lines into a dictionary. The try wraps the whole loop, so the first
        /// bad line ends parsing, and only the pairs read before it are returned.
        /// </summary>
        public static Dictionary<string, string> ParseAlgProperties(string sPropList)
        {
            Dictionary<string, string> propList = new Dictionary<string, string>();

            try
            {
                var lines = sPropList.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var oneLine in lines)
                {
                    // Trim removes the '\r' left by CRLF text. Only the text between the first and
                    // second '=' is kept as the value. A line without '=' throws on words[1].
                    var words = oneLine.Trim().Split(new[] { '=' });
                    string propName = words[0];
                    string propValue = words[1];
                    // A repeated name makes Add throw, which also stops parsing at that line.
                    propList.Add(propName, propValue);
                }
            }
            catch (Exception e)
            {

            }

            return propList;
        }

        /// <summary>
        /// Uses CRLF between pairs. ParseAlgProperties splits on '\n' and trims the '\r', so the
        /// text reads back as the same pairs. An empty dictionary gives "".
        /// </summary>
        public static string JoinAlgProperties(Dictionary<string, string> propList)
        {
            return string.Join("\r\n", propList.Select(s=>s.Key + "=" + s.Value));
        }

        /// <summary>
        /// Applies every parsed pair to the matching descriptor and returns one error line per
        /// failure, or "" if all succeed. Pairs are independent, so one failure does not stop the
        /// rest.
        /// </summary>
        public string SetAlgProperties(string sPropList)
        {
            Dictionary<string, string> propList = ParseAlgProperties(sPropList);

            var err = new StringBuilder();

            foreach (var propName in propList.Keys)
            {
                string propValue = propList[propName];
                try
                {
                    // The current value's runtime type is the conversion target, because the
                    // descriptor's SetValue only casts. For example, with a double property and
                    // the text "0.25", ChangeType parses it in the current culture to the double
                    // 0.25. An unknown name throws from GetPropertyValue and is reported like any
                    // other failure.
                    var oldVal = GetPropertyValue(propName);
                    SetPropertyValue(propName, Convert.ChangeType(propValue, oldVal.GetType()));
                }
                catch (Exception e)
                {
                    // For example: "Iter(abc) - Input string was not in a correct format."
                    err.AppendLine(String.Format("{0}({1}) - {2}", propName,  propValue, e.Message));
                }
            }

            return err.ToString();
        }

        /// <summary>
        /// The error text from SetAlgProperties is discarded here. Names that do not exist and
        /// values that do not convert simply leave the defaults from the description in place.
        /// </summary>
        public void SetOptimizerAlgObject(nmOptimizerAlg optAlg)
        {
            _curObject = optAlg;
            SetAlgProperties(_curObject._sProperties);
        }

        /// <summary>
        /// Writes the grid values back as "name=value\n" text, together with the description path
        /// and exe names read from the system parameters.
        /// </summary>
        public void UpdateOptimizerAlgObjectProperties()
        {
            if (_curObject == null)
                return;
            _curObject._sProperties = GetAlgProperties(sPropertiesCommon);
            _curObject._PathToDescFile = _sPathToDescFile;
            _curObject._NonParallelExeName = _sNonParallelExeName;
            _curObject._ParallelExeName = _sParallelExeName;
        }

        /// <summary>
        /// Walks the full set even when a filter is active, so every property is written. {0}
        /// receives the name and {1} the converted value.
        /// </summary>
        public string GetAlgProperties(string format = "{0}={1}\n")
        {
            StringBuilder str = new StringBuilder();
            foreach (PropertyDescriptor curPropertyDescr in _FullPropertyDescriptors)
            {
                // The property's Converter is used, so with UseLornetroTypeConverter on, values
                // are written with ToString() in the current culture.
                str.Append(String.Format(format, curPropertyDescr.Name, curPropertyDescr.Converter.ConvertToString(curPropertyDescr.GetValue(null))));
            }
            return str.ToString();
        }

        /// <summary>
        /// The format field is "-" for no bounds, or "(min;max)", where either bound may be "-". A
        /// format that is not in parentheses or does not hold exactly two bounds returns without
        /// adding the property.
        /// </summary>
        private void AddInt(string[] sFields, string sGroupName)
        {
            int iMinVal = int.MinValue;
            int iMaxVal = int.MaxValue;
            string sName = sFields[(int)colsNames.paramName].Trim();
            string sParamFormat = sFields[(int)colsNames.paramFormat].Trim();
            string sDisplayName = sFields[(int)colsNames.paramDisplayName].Trim();

            if (sParamFormat != "-")
            {
                // First() and Last() throw on an empty format column. The exception is caught by
                // the loader, which skips this line.
                if ((sParamFormat.First() != '(') || (sParamFormat.Last() != ')')) return;

                // Strips the surrounding parentheses, so "(0;100)" becomes "0;100".
                sParamFormat = sParamFormat.Remove(0, 1);
                sParamFormat = sParamFormat.Remove(sParamFormat.Length - 1, 1);
                string[] param = sParamFormat.Trim().Split(';');
                // "(5)" and "(1;2;3)" both fail this check, and the property is dropped.
                if (param.Length != 2) return;
                if (param[(int)(0)] != "-")
                    iMinVal = Convert.ToInt32(param[(int)(0)]);
                if (param[(int)(1)] != "-")
                    iMaxVal = Convert.ToInt32(param[(int)(1)]);
                // For example, "Iterations" with "(-;100)" becomes "Iterations [-∞, 100]", and the
                // minimum stays int.MinValue.
                sDisplayName = (ShowMinMaxInPropertyDisplayName) ? String.Format("{0} [{1}, {2}]", sDisplayName, (param[(int)(0)] != "-") ? param[(int)(0)] : "-∞", (param[(int)(1)] != "-") ? param[(int)(1)] : "∞") : sDisplayName;
            }
            // Convert.ToInt32 throws on text such as "2.5". The loader's catch then skips the
            // whole line.
            int iDefVal = Convert.ToInt32(sFields[(int)colsNames.paramDefVal]);
            string sComment = sFields[(int)colsNames.paramComment];

            AddMinMaxProperty(sName, iDefVal, iMinVal, iMaxVal, sDisplayName, sComment, sGroupName, false);
        }

        /// <summary>
        /// Same as AddInt, for doubles. Open bounds become Double.MinValue or Double.MaxValue, and
        /// the bounds and default are parsed with the current culture's decimal separator.
        /// </summary>
        private void AddDouble(string[] sFields, string sGroupName)
        {
            double fMinVal = Double.MinValue;
            double fMaxVal = Double.MaxValue;
            string sName = sFields[(int)colsNames.paramName].Trim();
            string sParamFormat = sFields[(int)colsNames.paramFormat].Trim();
            string sDisplayName = sFields[(int)colsNames.paramDisplayName].Trim();

            if (sParamFormat != "-")
            {
                if ((sParamFormat.First() != '(') || (sParamFormat.Last() != ')')) return;

                sParamFormat = sParamFormat.Remove(0, 1);
                sParamFormat = sParamFormat.Remove(sParamFormat.Length - 1, 1);
                string[] param = sParamFormat.Trim().Split(';');
                if (param.Length != 2) return;
                if (param[(int)(0)] != "-")
                    fMinVal = Convert.ToDouble(param[(int)(0)]);
                if (param[(int)(1)] != "-")
                    fMaxVal = Convert.ToDouble(param[(int)(1)]);
                sDisplayName = (ShowMinMaxInPropertyDisplayName) ? String.Format("{0} [{1}, {2}]", sDisplayName, (param[(int)(0)] != "-") ? param[(int)(0)] : "-∞", (param[(int)(1)] != "-") ? param[(int)(1)] : "∞") : sDisplayName;
            }

            double fDefVal = Convert.ToDouble(sFields[(int)colsNames.paramDefVal]);
            string sComment = sFields[(int)colsNames.paramComment];
            AddMinMaxProperty(sName, fDefVal, fMinVal, fMaxVal, sDisplayName, sComment, csExtendedAlgorethmSettings, false);
        }

        /// <summary>
        /// A string parameter is added only when its format field is "-". Any other format drops
        /// it.
        /// </summary>
        private void AddString(string[] sFields, string sGroupName)
        {
            string sName = sFields[(int)colsNames.paramName].Trim();
            string sParamFormat = sFields[(int)colsNames.paramFormat].Trim();
            string sDisplayName = sFields[(int)colsNames.paramDisplayName].Trim();

            if (sParamFormat != "-") return;

            string sDefVal = sFields[(int)colsNames.paramDefVal];
            string sComment = sFields[(int)colsNames.paramComment];

            // The optional eighth field marks the property read-only.
            string sReadOnly = (sFields.Length > (int)colsNames.paramReadOnly) ? sFields[(int)colsNames.paramReadOnly] : null;
            int iReadOnly;
            // "1" or "5" sets read-only through the integer test. "True" fails that test, and
            // Boolean.TryParse then sets it. "0", "no" or a missing field leaves it false, because
            // a failed TryParse writes false.
            bool readOnly = !string.IsNullOrEmpty(sReadOnly) && Int32.TryParse(sReadOnly, out iReadOnly) && iReadOnly != 0;
            if (!readOnly)
                Boolean.TryParse(sReadOnly, out readOnly);

            AddProperty(sName, sDefVal, sDisplayName, sComment, csExtendedAlgorethmSettings, readOnly);
        }

        /// <summary>
        /// The format must be "[v1|v2|...]" with at least two integers. "-" or an unbracketed
        /// format adds nothing, and a non-integer item throws, so the loader skips the line.
        /// </summary>
        private void AddIntEnum(string[] sFields, string sGroupName)
        {
            string sName = sFields[(int)colsNames.paramName].Trim();
            string sParamFormat = sFields[(int)colsNames.paramFormat].Trim();
            string sDisplayName = sFields[(int)colsNames.paramDisplayName].Trim();
            List<int> lstVals = new List<int>();

            if (sParamFormat != "-")
            {
                if ((sParamFormat.First() != '[') || (sParamFormat.Last() != ']')) return;

                sParamFormat = sParamFormat.Remove(0, 1);
                sParamFormat = sParamFormat.Remove(sParamFormat.Length - 1, 1);
                // For example, "[1|2|4]" becomes {"1","2","4"} and then the list {1, 2, 4}.
                string[] param = sParamFormat.Trim().Split('|');
                // A single value such as "[7]" is rejected.
                if (param.Length < 2) return;
                for (int i = 0; i < param.Length; ++i)
                {
                    lstVals.Add(Convert.ToInt32(param[(int)(i)]));
                }
            }
            else
            {
                return;
            }

            int iDefVal = Convert.ToInt32(sFields[(int)colsNames.paramDefVal]);
            string sComment = sFields[(int)colsNames.paramComment];
            AddEnumProperty(sName, iDefVal, sDisplayName, sComment, csExtendedAlgorethmSettings, false, lstVals);
        }

        /// <summary>
        /// Same as AddIntEnum, with each item and the default parsed as doubles in the current
        /// culture.
        /// </summary>
        private void AddDoubleEnum(string[] sFields, string sGroupName)
        {
            string sName = sFields[(int)colsNames.paramName].Trim();
            string sParamFormat = sFields[(int)colsNames.paramFormat].Trim();
            string sDisplayName = sFields[(int)colsNames.paramDisplayName].Trim();
            List<double> lstVals = new List<double>();

            if (sParamFormat != "-")
            {
                if ((sParamFormat.First() != '[') || (sParamFormat.Last() != ']')) return;

                sParamFormat = sParamFormat.Remove(0, 1);
                sParamFormat = sParamFormat.Remove(sParamFormat.Length - 1, 1);
                string[] param = sParamFormat.Trim().Split('|');
                if (param.Length < 2) return;
                for (int i = 0; i < param.Length; ++i)
                {
                    lstVals.Add(Convert.ToDouble(param[(int)(i)]));
                }
            }
            else
            {
                return;
            }

            double fDefVal = Convert.ToDouble(sFields[(int)colsNames.paramDefVal]);
            string sComment = sFields[(int)colsNames.paramComment];
            AddEnumProperty(sName, fDefVal, sDisplayName, sComment, csExtendedAlgorethmSettings, false, lstVals);
        }

        /// <summary>
        /// Same bracket rule as the numeric enums, but the items are kept as text.
        /// </summary>
        private void AddStringEnum(string[] sFields, string sGroupName)
        {
            string sName = sFields[(int)colsNames.paramName].Trim();
            string sParamFormat = sFields[(int)colsNames.paramFormat].Trim();
            string sDisplayName = sFields[(int)colsNames.paramDisplayName].Trim();
            List<string> lstVals = new List<string>();

            if (sParamFormat != "-")
            {
                if ((sParamFormat.First() != '[') || (sParamFormat.Last() != ']')) return;

                sParamFormat = sParamFormat.Remove(0, 1);
                sParamFormat = sParamFormat.Remove(sParamFormat.Length - 1, 1);
                string[] param = sParamFormat.Trim().Split('|');
                if (param.Length < 2) return;

                // Items are not trimmed one by one, so "[a | b]" yields "a " and " b".
                lstVals.AddRange(param);
            }
            else
            {
                return;
            }

            // The default is taken as it is, and it is not matched against the list.
            string sDefVal = sFields[(int)colsNames.paramDefVal];
            string sComment = sFields[(int)colsNames.paramComment];
            AddEnumProperty(sName, sDefVal, sDisplayName, sComment, csExtendedAlgorethmSettings, false, lstVals);
        }

        /// <summary>
        /// Returns the algorithm_name value, or "" before one is loaded.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// using your own type converter, make sure you handle INT from anything you need to show to the PropertyGrid
        /// </summary>
        public class lornetroTypeConverter<T> : TypeConverter
        {
            /// <summary>
            /// Accepting every source and target type lets the grid send any typed text to
            /// ConvertFrom, which then decides whether to keep it.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return true;
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return true;
            }

            /// <summary>
            /// Parses the text according to T, using TryParse in the current culture and ignoring
            /// the culture argument. When parsing fails, the value currently shown for the property
            /// is returned instead.
            /// </summary>
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                // A non-string value is turned into text first. A null value stays null, so every
                // TryParse below fails.
                string strVal = value is string ? (string)value : (value == null ? null : value.ToString());

                if (typeof(T) == typeof(int))
                {
                    int intVal;
                    if (Int32.TryParse(strVal, out intVal))
                    {
                        return intVal;
                    }
                    else
                    {
                        double dVal;
                        // An int property also accepts decimal text and rounds it with
                        // Math.Round's default to-even rule: "3.6" gives 4, and "2.5" gives 2.
                        if (Double.TryParse(strVal, out dVal))
                        {
                            return (int)Math.Round(dVal);
                        }
                    }
                }
                else if (typeof(T) == typeof(Double))
                {
                    double dVal;
                    if (Double.TryParse(strVal, out dVal))
                    {
                        return dVal;
                    }
                }
                else if (typeof(T) == typeof(bool))
                {
                    bool boolVal;
                    if (Boolean.TryParse(strVal, out boolVal))
                    {
                        return boolVal;
                    }
                }
                else if (typeof(T) == typeof(string))
                {
                    // Text is returned unchanged for string properties, so it never reaches the
                    // fallback.
                    return strVal;
                }

                // Fallback for text that does not parse. It expects the context to be a GridItem
                // and returns its current Value, which leaves the property as it was.
                var curProperty = context as GridItem;
                return curProperty.Value;
            }

            /// <summary>
            /// Text goes through ToString(), so doubles are shown in the current culture and read
            /// back the same way by ConvertFrom.
            /// </summary>
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    return value.ToString();
                }

                return base.ConvertTo(context, culture, value, destinationType);
            }



        }

        /// <summary>
        /// Add property with min max
        /// </summary>
        public void AddMinMaxProperty<T>(string name, T value, T min, T max, string displayName, string description, string category, bool readOnly)
        {
            // An empty display name, description or category adds no attribute, so the grid falls
            // back to the property name or to no group.
            List<Attribute> attributes = new List<Attribute>();

            if (!String.IsNullOrEmpty(displayName))
            {
                attributes.Add(new DisplayNameAttribute(displayName));
            }
            if (!String.IsNullOrEmpty(description))
            {
                // Each EndOfLine marker is turned into CRLF so the description shows as several
                // lines.
                attributes.Add(new DescriptionAttribute(description.Replace(EndOfLine, EndOfLineCode)));
            }
            if (!String.IsNullOrEmpty(category))
            {
                attributes.Add(new CategoryAttribute(category));
            }

            if (readOnly)
            {
                attributes.Add(new ReadOnlyAttribute(true));
            }

            if (UseLornetroTypeConverter)
                attributes.Add(new TypeConverterAttribute(typeof(lornetroTypeConverter<T>)));

            // The bounds are only stored on the descriptor, and setting a value does not consult
            // them.
            _FullPropertyDescriptors.Add(new MinMaxPropertyDescriptor<T>(name, value, min, max, attributes.ToArray()));
        }

        public void AddEnumProperty<T>(string name, T value, string displayName, string description, string category, bool readOnly, List<T> lstEnumVals)
        {
            // The enum converter comes first, followed by the optional display name, description,
            // category and read-only attributes.
            List<Attribute> attributes = new List<Attribute>();

            // The enum converter is always attached, regardless of UseLornetroTypeConverter,
            // because the choice list comes from that converter.
            TypeConverterAttribute typeConverterCustomAttribute = new TypeConverterAttribute(typeof(EnumTypeConverter<T>));
            attributes.Add(typeConverterCustomAttribute);


            if (!String.IsNullOrEmpty(displayName))
            {
                attributes.Add(new DisplayNameAttribute(displayName));
            }
            if (!String.IsNullOrEmpty(description))
            {
                attributes.Add(new DescriptionAttribute(description.Replace(EndOfLine, EndOfLineCode)));
            }
            if (!String.IsNullOrEmpty(category))
            {
                attributes.Add(new CategoryAttribute(category));
            }

            if (readOnly)
            {
                attributes.Add(new ReadOnlyAttribute(true));
            }

            // The list object passed in is kept by reference as EnumVals.
            _FullPropertyDescriptors.Add(new EnumPropertyDescriptor<T>(name, value, lstEnumVals, attributes.ToArray()));
        }

        /// <summary>
        /// Same as the full overload, with no extra attributes.
        /// </summary>
        public void AddProperty<T>(string name, T value, string displayName, string description, string category, bool readOnly)
        {
            AddProperty(name, value, displayName, description, category, readOnly, null);
        }

        /// <summary>
        /// Uses the property name as its display name.
        /// </summary>
        public void AddProperty<T>(string name, T value, string description, string category, bool readOnly)
        {
            AddProperty(name, value, name, description, category, readOnly, null);
        }

        public void AddProperty<T>(string name, T value, string displayName, string description, string category, bool readOnly,
            IEnumerable<Attribute> attributes)
        {
            // The caller's attributes are copied first, then the standard ones are appended after
            // them.
            List<Attribute> attrList = attributes == null ? new List<Attribute>() : new List<Attribute>(attributes);

            if (!String.IsNullOrEmpty(displayName))
            {
                attrList.Add(new DisplayNameAttribute(displayName));
            }
            if (!String.IsNullOrEmpty(description))
            {
                attrList.Add(new DescriptionAttribute(description.Replace(EndOfLine, EndOfLineCode)));
            }
            if (!String.IsNullOrEmpty(category))
            {
                attrList.Add(new CategoryAttribute(category));
            }
            if (readOnly)
            {
                attrList.Add(new ReadOnlyAttribute(true));
            }

            if (UseLornetroTypeConverter)
            {
                TypeConverterAttribute customTypeConverter = new TypeConverterAttribute(typeof(lornetroTypeConverter<T>));

                attrList.Add(customTypeConverter);
            }

            _FullPropertyDescriptors.Add(new GenericPropertyDescriptor<T>(name, value, attrList.ToArray()));
        }

        /// <summary>
        /// Remove all instances of a property
        /// </summary>
        /// <param name="propertyName"></param>
        public void RemoveProperty(string propertyName)
        {
            // The lookup ignores case and removes only the first matching descriptor. A missing
            // name throws.
            PropertyDescriptor pd = _FullPropertyDescriptors.Find(propertyName, true);

            if (pd != null)
            {
                // The filtered snapshot is not touched, so a filtered grid still lists this
                // property until Filter is set again.
                _FullPropertyDescriptors.Remove(pd);
            }
            else
            {
                throw new Exception("Property is not found");
            }
        }

        /// <summary>
        /// Filter Properties.
        /// </summary>
        public string Filter
        {
            get { return _Filter; }
            // Setting "" or spaces turns filtering off without clearing the old snapshot, and null
            // throws on Trim.
            set
            {
                _Filter = value.Trim().ToLower();
                if (_Filter.Length != 0)
                    FilterProperties(_Filter);
            }
        }

        /// <summary>
        /// Filter Properties.
        /// </summary>
        /// <param name="filter"></param>
        private void FilterProperties(string filter)
        {
            // Matching is a case-insensitive substring search on the property Name, not on the
            // display name. For example, the filter "iter" matches "MaxIter".
            _FilteredPropertyDescriptors.Clear();
            foreach (PropertyDescriptor curPropertyDescr in _FullPropertyDescriptors)
            {
                if (curPropertyDescr.Name.ToLower().IndexOf(filter) > -1)
                {
                    _FilteredPropertyDescriptors.Add(curPropertyDescr);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the specified property.
        /// </summary>
        public object this[string propertyName]
        {
            // Throws when the name is unknown, and the write is logged in the same way as the
            // read.
            get { return this.GetPropertyValue(propertyName); }
            // The value is not converted, so its boxed type must match the property type, as
            // SetPropertyValue explains.
            set { this.SetPropertyValue(propertyName, value); }
        }

        public List<T> GetPropertyEnumVals<T>(string propertyName)
        {
            // The cast requires an EnumPropertyDescriptor with exactly this T. Asking an int enum
            // for List<double>, or asking a plain property, throws InvalidCastException.
            PropertyDescriptor surname = _FullPropertyDescriptors.Find(propertyName, true);

            if (surname != null)
            {
                return ((EnumPropertyDescriptor<T>)surname).EnumVals;
            }
            else
            {
                throw new Exception("Property is not found");
            }
        }

        /// <summary>
        /// Uses the same case-insensitive lookup as the getters and setters.
        /// </summary>
        public bool ContainsProperty(string propertyName)
        {
            return _FullPropertyDescriptors.Find(propertyName, true) != null;
        }

        /// <summary>
        /// Gets the value of the specified property.
        /// </summary>
        /// <param name="propertyName"></param>
        private object GetPropertyValue(string propertyName)
        {
            // Descriptors ignore the component argument because each one stores its own value, so
            // null is passed.
            PropertyDescriptor pd = _FullPropertyDescriptors.Find(propertyName, true);

            if (pd != null)
            {
                return pd.GetValue(null);
            }
            else
            {
                // The miss is logged with the name before throwing, so a failed lookup during
                // SetAlgProperties leaves a trace in the shared log.
                nmShared.SharedLog.AddToLogAssertIf("GetPropertyValue. Property is not found: " + propertyName, true);
                throw new Exception("Property is not found");
            }
        }

        /// <summary>
        /// Sets the value of the specified property.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        private void SetPropertyValue(string propertyName, object value)
        {
            PropertyDescriptor pd = _FullPropertyDescriptors.Find(propertyName, true);

            if (pd != null)
            {
                // GenericPropertyDescriptor casts the object to T, so a boxed int given to a
                // double property throws InvalidCastException.
                pd.SetValue(null, value);
            }
            else
            {
                throw new Exception("Property is not found");
            }
        }

        /// <summary>
        /// Returns the properties for this instance of a component.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.ComponentModel.PropertyDescriptorCollection"/>
        /// that represents the properties for this instance of a component.
        /// </returns>
        public PropertyDescriptorCollection GetProperties()
        {
            // Any attribute filter is ignored, so this is the same as the overload below.
            return GetProperties(new Attribute[0]);
        }

        /// <summary>
        /// Returns the properties for this instance of a component using the
        /// attribute array as a filter.
        /// </summary>
        /// <param name="attributes">
        /// An array of type <see cref="T:System.Attribute"/> that is used as 
        /// a filter.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.ComponentModel.PropertyDescriptorCollection"/>
        /// that represents the filtered properties for this instance of a 
        /// component.
        /// </returns>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute argument is never consulted. The choice between the two collections
            // depends only on the filter.
            if (_Filter.Length != 0)
                return _FilteredPropertyDescriptors;
            else
                return _FullPropertyDescriptors;

        }

        /// <summary>
        /// Returns a type converter for this instance of a component.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.ComponentModel.TypeConverter"/> 
        /// that is the converter for this object.
        /// </returns>
        public TypeConverter GetConverter()
        {
            // Passing true for noCustomTypeDesc makes TypeDescriptor use plain reflection instead
            // of calling back into this ICustomTypeDescriptor, which would recurse.
            return TypeDescriptor.GetConverter(this, true);
        }

        /// <summary>
        /// Returns the events for this instance of a component using the 
        /// specified attribute array as a filter.
        /// </summary>
        /// <param name="attributes">
        /// An array of type <see cref="T:System.Attribute"/> that is used as a 
        /// filter.
        /// </param>
        /// <returns>
        /// An <see cref="T:System.ComponentModel.EventDescriptorCollection"/>
        /// that represents the filtered events for this instance of a 
        /// component.
        /// </returns>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            // Same pattern: events are taken by reflection, bypassing this descriptor.
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// Returns the events for this instance of a component.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.ComponentModel.EventDescriptorCollection"/>
        /// that represents the events for this instance of a component.
        /// </returns>
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Returns the name of the class for this instance of a component.
        /// </summary>
        /// <returns>
        /// The name of the class for this instance of a component.
        /// </returns>
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// Returns an editor of the specified type for this instance of a 
        /// component.
        /// </summary>
        /// <param name="editorBaseType">
        /// A <see cref="T:System.Type"/> that represents the editor for this 
        /// object.
        /// </param>
        /// <returns>
        /// An <see cref="T:System.Object"/> of the specified type that is the 
        /// editor for this object, or null if the editor cannot be found.
        /// </returns>
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Always this object, whatever the descriptor. The descriptors keep their values
            // themselves and ignore it.
            return this;
        }


        /// <summary>
        /// Returns the default property for this instance, of a component.
        /// </summary>
        /// <returns>
        /// A <see cref="T:PropertyDescriptor"/> 
        /// that represents the default property for this object, or null if 
        /// this object does not have properties.
        /// </returns>
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        /// <summary>
        /// Returns the attributes for this instance of a component.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.ComponentModel.AttributeCollection"/>
        /// with the attributes for this instance of a component.
        /// </returns>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// Returns the default event for this instance of a component.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.ComponentModel.EventDescriptor"/>
        /// that represents the default event for this object, or null if this 
        /// object does not have events.
        /// </returns>
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Returns the class name of this instance of a component.
        /// </summary>
        /// <returns>
        /// The class name of the object, or null if the class does not have a
        /// name.
        /// </returns>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }
    }

    /// <summary>
    /// Property descriptor class
    /// </summary>
    public class GenericPropertyDescriptor<T> : PropertyDescriptor
    {
        /// <summary>
        /// The value lives inside the descriptor itself, so each descriptor holds exactly one
        /// value, whatever component is passed.
        /// </summary>
        private T _value;

        /// <summary>
        /// Leaves the value at default(T), for example 0, false or null.
        /// </summary>
        public GenericPropertyDescriptor(string name, Attribute[] attrs)
            : base(name, attrs)
        {
        }

        public GenericPropertyDescriptor(string name, T value, Attribute[] attrs)
            : base(name, attrs)
        {
            _value = value;
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        /// <summary>
        /// Reports the descriptor type instead of the owning class.
        /// </summary>
        public override Type ComponentType
        {
            get { return typeof(GenericPropertyDescriptor<T>); }
        }

        /// <summary>
        /// The component is ignored, which is why callers here pass null.
        /// </summary>
        public override object GetValue(object component)
        {
            return _value;
        }

        public override bool IsReadOnly
        {
            get
            {
                // Any ReadOnlyAttribute counts, whatever its value, so ReadOnlyAttribute(false)
                // also makes the property read-only.
                return Array.Exists(this.AttributeArray, 
                    delegate(Attribute attr) { return attr is ReadOnlyAttribute; });
            }
        }

        public override Type PropertyType
        {
            get { return typeof(T); }
        }

        public override void ResetValue(object component) { }

        /// <summary>
        /// A direct cast with no conversion: the object must already be a T, or a null for
        /// reference types.
        /// </summary>
        public override void SetValue(object component, object value)
        {
            _value = (T)value;
        }

        /// <summary>
        /// Returning false makes the grid show every value as unchanged from its default.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }

    /// <summary>
    /// Carries the bounds parsed from "(min;max)" as public fields for other code to read.
    /// </summary>
    public class MinMaxPropertyDescriptor<T> : GenericPropertyDescriptor<T>
    {
        public T _min;
        public T _max;

        public MinMaxPropertyDescriptor(string name, T value, T min, T max, Attribute[] attrs)
            : base(name, value, attrs)
        {
            _min = min;
            _max = max;
        }
    }

    /// <summary>
    /// Carries the list of allowed values parsed from "[a|b|...]".
    /// </summary>
    public class EnumPropertyDescriptor<T> : GenericPropertyDescriptor<T>
    {
        private List<T> _lstEnumVals;

        public List<T> EnumVals
        {
            get { return _lstEnumVals; }
        }

        public EnumPropertyDescriptor(string name, T value, List<T> lstEnumVals, Attribute[] attrs)
            : base(name, value, attrs)
        {
            _lstEnumVals = lstEnumVals;
        }
    }

    /// <summary>
    /// A bool property that also stores the texts for true and false and a display text.
    /// </summary>
    public class BoolDescriptor : GenericPropertyDescriptor<bool>
    {
        private string _true_value;
        private string _false_value;
        private string _display_value = "";

        public BoolDescriptor(string name, bool value, string true_value, string false_value, string display_value, Attribute[] attrs)
            : base(name, value, attrs)
        {
            _true_value = true_value;
            _false_value = false_value;
            _display_value = display_value;
        }

        public string Display_value
        {
            get { return _display_value; }
        }

        /// <summary>
        /// The checkbox editor is returned for every editor type requested.
        /// </summary>
        public override object GetEditor(Type editorBaseType)
        {
            return new MyBoolEditor();
        }

        /// <summary>
        /// Maps the current value to the stored true or false text. Convert.ToBoolean throws if the
        /// value cannot become a bool.
        /// </summary>
        public string GetValueAsString()
        {
            if (Convert.ToBoolean(GetValue(null)))
                return _true_value;
            else
                return _false_value;
        }
    }

    /// <summary>
    /// Draws a bool value as a checkbox in the grid's value cell.
    /// </summary>
    public class MyBoolEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Rectangle r = e.Bounds;
            // Grows the paint area by one pixel on each side, so the checkbox fills the small
            // value box.
            r.Inflate(1, 1);
            // The value is cast to bool, so this editor must only be used on bool properties.
            // Checked is added only for true.
            ControlPaint.DrawCheckBox(e.Graphics, r,
                ButtonState.Flat | ((bool)e.Value ? ButtonState.Checked : 0));
        }

        public override UITypeEditorEditStyle GetEditStyle(
            ITypeDescriptorContext context)
        {
            // None means no drop-down or dialog button is offered, so the editor only paints the
            // value.
            return UITypeEditorEditStyle.None;
        }

    }

}
