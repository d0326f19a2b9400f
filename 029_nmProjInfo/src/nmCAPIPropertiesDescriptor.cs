/*
 * Builds a property bag that a property grid reads through ICustomTypeDescriptor, with properties
 * created at runtime from a text description. InitFromDesc splits the description into lines and
 * each line into '#'-separated fields. AddAlgorithmParameter then dispatches on the type field to
 * the AddInt, AddDouble, AddBool, AddString and enum builders. Each builder checks the format
 * field and registers a descriptor in _FullPropertyDescriptors through AddMinMaxProperty,
 * AddProperty, AddBoolProperty or AddEnumProperty. Values are later read and written as
 * "name=value" text by GetProperties and SetProperties, or by name through the indexer. Setting
 * Filter takes a snapshot of matching descriptors, which GetProperties(Attribute[]) returns while
 * the filter is non-empty.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using nmShared;
using System.Windows.Forms;
using System.Xml.Linq;
using nmMUI;

namespace nmProjInfo
{
    #region NET Property API


    /// <summary>
    /// nmCAPIPropertiesDescriptor is a Dynamic Property Bag, built using the .NET 
    /// PropertyDescriptor mechanism. As such, you can add properties at runtime.
    /// </summary>
    public class nmCAPIPropertiesDescriptor : ICustomTypeDescriptor
    {
        

        #region Declarations

        /// <summary>
        /// Holds lower-cased, trimmed filter text. While it is empty, GetProperties(Attribute[])
        /// returns the full list and ignores _FilteredPropertyDescriptors.
        /// </summary>
        private string _Filter = string.Empty;

        //Filtered properties
        private PropertyDescriptorCollection _FilteredPropertyDescriptors = new PropertyDescriptorCollection(null);

        //All properties
        private PropertyDescriptorCollection _FullPropertyDescriptors = new PropertyDescriptorCollection(null);

        private string _sName = String.Empty;

        private string _sHttpHelp = String.Empty;

        private readonly string csExtendedAlgorethmSettings = nmMUISupport.csExtendedAlgorethmSettings;

        #region Properties

        public string Name
        {
            get { return _sName; }
        }

        public string HttpHelp
        {
            get { return _sHttpHelp; }
            set { _sHttpHelp = value; }
        }

        #endregion

        #endregion

        #region Methods
        /// <summary>
        /// Splits on both CR and LF characters with empty entries removed, so CRLF and bare LF line
        /// ends give the same lines. A null description throws inside the try and is swallowed,
        /// adding nothing.
        /// </summary>
        public void InitFromDesc(string descString)
        {
            //734
            try
            {
                string[] sDescLines = descString.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                this.InitFromDesc(sDescLines);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Each line gets its own try block, so one bad line does not stop the rest. Properties are
        /// appended in line order, and a repeated id appends a second descriptor instead of
        /// replacing the first; name lookups later find the first one.
        /// </summary>
        protected void InitFromDesc(string[] sDescLines)
        {
            //736
            for (int i = 0; i < sDescLines.Length; i++)
            {
                try
                {
                    string sDescLine = sDescLines[i];
                    // Lines whose first non-blank character is ';' are comments and are skipped.
                    // The length check on the trimmed text keeps empty and blank lines from
                    // being indexed.
                    if (sDescLine.Trim().Length <= 0 || sDescLine.Trim().ToLower()[0] != ';')
                    {
                        // The field positions within the split line are given by the
                        // prop_component indices.
                        string[] sFields = sDescLine.Trim().Split('#');

                        // A line needs at least two fields, so text without any '#' is ignored.
                        if (sFields != null && sFields.Length > 1)
                        {

                            //Trim results
                            for (int iSF = 0; iSF < sFields.Length; iSF++)
                            {
                                // Every field is trimmed once here, so the default, description
                                // and group reach the Add methods without surrounding spaces.
                                sFields[iSF] = sFields[iSF].Trim();
                            }

                            string sGroupName = sFields[prop_component.group];
                            // Any exception from a malformed line, such as too few fields or an
                            // unparsable number, is caught by the handler of this line, which
                            // skips the line; later lines are still read.
                            this.AddAlgorithmParameter(sFields, sGroupName);

                        }
                    }

                }
                catch (Exception ex)
                {

                }
            }
        }


        private static readonly string csDataType_int = "int";
        private static readonly string csDataType_double = "double";
        private static readonly string csDataType_string = "string";
        private static readonly string csDataType_bool = "bool";
        private static readonly string csDataType_string_const = "string_const";



        private static readonly string csDataType_int_enum = "int_enum";
        private static readonly string csDataType_double_enum = "double_enum";
        private static readonly string csDataType_string_enum = "string_enum";
     
        /// <summary>
        /// Chooses the builder by an exact, case-sensitive comparison of the type field with the
        /// csDataType_ strings. The first match returns; a type such as "Int" or "float" adds
        /// nothing and raises no error.
        /// </summary>
        private void AddAlgorithmParameter(string[] sFields, string group_name)//is called
        {
            if (sFields[prop_component.type] == csDataType_int)
            {
                AddInt(sFields, group_name);
                return;
            }

            if (sFields[prop_component.type] == csDataType_double)
            {
                AddDouble(sFields, group_name);
                return;
            }

            if (sFields[prop_component.type] == csDataType_string)
            {
                AddString(sFields, group_name);
                return;
            }

            if (sFields[prop_component.type] == csDataType_bool)
            {
                AddBool(sFields, group_name);
                return;
            }




            //Edited to limitate string(text fields) types only to string type. 735
            if (sFields[prop_component.type] == csDataType_string)
            {
                AddString(sFields, group_name);
                return;
            }

            if (sFields[prop_component.type] == csDataType_string_const)
            {
                AddStringConst(sFields);
                return;
            }



           
      

            if (sFields[prop_component.type] == csDataType_int_enum)
            {
                AddIntEnum(sFields, group_name);
                return;
            }

            if (sFields[prop_component.type] == csDataType_double_enum)
            {
                AddDoubleEnum(sFields, group_name);
                return;
            }

            if (sFields[prop_component.type] == csDataType_string_enum)
            {
                AddStringEnum(sFields, group_name);
                return;
            }


        }


        /// <summary>
        /// Parses newline-separated name=value lines into a dictionary. Each line is trimmed, which
        /// also drops a trailing CR, then split on '='. Only the first two pieces are used, so
        /// "a=b=c" stores "b" under "a", and spaces around '=' stay in the key and value. A line
        /// without '=', or a name seen before, throws; the catch then returns the entries read
        /// before that line. Example: "x=1\r\ny=2" gives {x:"1", y:"2"}.
        /// </summary>
        public static Dictionary<string, string> ParseAlgProperties(string sPropList)
        {
            Dictionary<string, string> ap_list = new Dictionary<string, string>();
            try
            {
                string[] sAPList = sPropList.Split(new char[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);

                foreach (string sapLine in sAPList)
                {
                    string[] sNameValue = sapLine.Trim().Split('=');
                    string name = sNameValue[0];
                    string value = sNameValue[1];
                    ap_list.Add(name, value);
                }
            }
            catch (Exception ex)
            {

            }
            return ap_list;
        }






        /// <summary>
        /// Inverse of ParseAlgProperties: {x:"1", y:"2"} becomes "x=1\r\ny=2", with no trailing
        /// line end and pairs in the dictionary's enumeration order.
        /// </summary>
        public static string JoinAlgProperties(Dictionary<string, string> propList)
        {
            string str = string.Join("\r\n", propList.Select(s => s.Key + "=" + s.Value).ToArray());
            return str;
        }

        /// <summary>
        /// This Function is here because of the design of the Algorithm Library.
        /// The current algorithm library can return propery list computed 
        /// from the default one. This list has a format attribute("name=value". 
        /// </summary>
        /// <param name="sPropList"></param>
        /// <returns></returns>
        public string SetProperties(string sPropList)
        {
            //<read properties specified 
            Dictionary<string, string> ap_list = nmCAPIPropertiesDescriptor.ParseAlgProperties(sPropList);
            System.Text.StringBuilder sbErrors = new System.Text.StringBuilder();
            //read properties specified>


            //<Rebuild String to contain only specified values
            foreach (string propName in ap_list.Keys)
            {
                string sValue = ap_list[propName];
                try
                {
                    // The target type comes from the property's current value, so "7" for an int
                    // property becomes the int 7. Convert.ChangeType uses the current culture, so
                    // double text must use that culture's decimal separator.
                    object oValue = this.GetPropertyValue(propName);
                    this.SetPropertyValue(propName, Convert.ChangeType(sValue, oValue.GetType()));
                }
                catch (Exception ex)
                {
                    // An unknown name, a failed conversion or a setter exception becomes one line
                    // "name(value) - message", and the loop goes on to the next name. An empty
                    // result means every value was applied.
                    sbErrors.AppendLine(string.Format ("{0}({1}) - {2}", propName, sValue, ex.Message));
                }
            }
            //Rebuild String to contain only specified values>

            return sbErrors.ToString();
        }
        /// <summary>
        /// Writes every descriptor of the full list, regardless of Filter. The format receives the
        /// name as {0} and the value text as {1}. With the default format the output is name=value
        /// lines that ParseAlgProperties and SetProperties read back.
        /// </summary>
        public string GetProperties(string format = "{0}={1}\n")
        {
            System.Text.StringBuilder sbProperties = new System.Text.StringBuilder();

            foreach (PropertyDescriptor pd in _FullPropertyDescriptors)
            {
                // Bool descriptors supply their text through GetValueAsString instead of their
                // type converter. Every other value is read with a null component and turned into
                // text by the descriptor's Converter.
                if (pd is BoolDescriptor)
                    sbProperties.Append(string.Format(format, 
                        pd.Name, ((BoolDescriptor)pd).GetValueAsString()));
                else
                    sbProperties.Append(string.Format(format, pd.Name, pd.Converter.ConvertToString(pd.GetValue(null))));
            }
           

            return sbProperties.ToString();
        }


        /// <summary>
        /// The format field is "-" for no limits, or "min;max" where either side may be "-" for
        /// unbounded. "0;100" gives limits 0 and 100 and the display name "Name [0, 100]"; "-;10"
        /// gives int.MinValue to 10, shown as "[-∞, 10]". A format with other than two parts, such
        /// as "5", leaves the property out without error.
        /// </summary>
        private void AddInt(string[] sFields, string sGroupName)
        {
            int iMin = int.MinValue;
            int iMax = int.MaxValue;

            string sId = sFields[prop_component.id].Trim();
            string sFormat = sFields[prop_component.format].Trim();
            string sDisplayName = sFields[prop_component.name].Trim();
            
            if (sFormat != "-")
            {
                string[] sLimits = sFormat.Trim().Split(';');//Limits

                if (sLimits.Length != 2)
                {
                    return;
                }

                if (sLimits[0] != "-")
                {
                    iMin = Convert.ToInt32(sLimits[0]);
                }

                if (sLimits[1] != "-")
                {
                    iMax = Convert.ToInt32(sLimits[1]);
                }

                // ShowMinMaxInPropertyDisplayName is read at this moment, so it must be set before
                // InitFromDesc to change the display names.
                sDisplayName = ShowMinMaxInPropertyDisplayName ? string.Format("{0} [{1}, {2}]", sDisplayName, sLimits[0] != "-" ? sLimits[0] : "-∞", sLimits[1] != "-" ? sLimits[1] : "∞") : sDisplayName;
            }

            // Convert.ToInt32 on a non-integer default throws, and InitFromDesc skips this line.
            int iDefault = Convert.ToInt32(sFields[prop_component.default_value]);
            string sDescription = sFields[prop_component.description];

            // The trailing false leaves the property editable.
            AddMinMaxProperty<int>(sId, iDefault, iMin, iMax, sDisplayName, sDescription, sGroupName, false);
        }

        private void AddDouble(string[] sFields, string sGroupName)
        {
            double dMin = Double.MinValue;
            double dMax = Double.MaxValue;

            string sId = sFields[prop_component.id].Trim();
            string sFormat = sFields[prop_component.format].Trim();
            string sDisplayName = sFields[prop_component.name].Trim();

            if (sFormat != "-")
            {
                string[] sLimits = sFormat.Trim().Split(';');//Limits

                if (sLimits.Length != 2)
                {
                    return;
                }

                if (sLimits[0] != "-")
                {
                    dMin = Convert.ToDouble(sLimits[0]);
                }

                if (sLimits[1] != "-")
                {
                    dMax = Convert.ToDouble(sLimits[1]);
                }

                sDisplayName = ShowMinMaxInPropertyDisplayName ? string.Format("{0} [{1}, {2}]", sDisplayName, sLimits[0] != "-" ? sLimits[0] : "-∞", sLimits[1] != "-" ? sLimits[1] : "∞") : sDisplayName;
            }

            double dDefault = Convert.ToDouble(sFields[prop_component.default_value]);
            string sDescription = sFields[prop_component.description];

            AddMinMaxProperty<double>(sId, dDefault, dMin, dMax, sDisplayName, sDescription, sGroupName, false);
        }
        /// <summary>
        /// A string property takes no format: anything other than "-" in the format field drops the
        /// line.
        /// </summary>
        private void AddString(string[] sFields, string sGroupName)
        {


            string sId = sFields[prop_component.id].Trim();
            string sFormat = sFields[prop_component.format].Trim();
            string sDisplayName = sFields[prop_component.name].Trim();

            if (sFormat != "-")
            {
                return;
            }



            string sDefault = sFields[prop_component.default_value];
            string sDescription = sFields[prop_component.description];
            // The tag field is optional for strings; a line too short to have one yields null.
            string sTag = sFields.Length > prop_component.tag ? sFields[prop_component.tag] : null;
            int value;
            // The tag counts as set when it is a non-zero integer or parses as a bool. "1" and
            // "True" give true, while "0", "-", "false" or no tag give false.
            bool bPassword = !string.IsNullOrEmpty(sTag) && int.TryParse(sTag, out value) && value != 0;

            if (!bPassword)
                bool.TryParse(sTag, out bPassword);

            // The flag is passed as AddProperty's readOnly argument, so a set tag adds
            // ReadOnlyAttribute(true).
            AddProperty<string>(sId, sDefault, sDisplayName, sDescription, sGroupName, bPassword);

        }



        /// <summary>
        /// The format field holds the true and false texts as "trueText|falseText". A "-" format or
        /// fewer than two choices drops the line, and choices after the second are ignored.
        /// </summary>
        private void AddBool(string[] sFields, string sGroupName)
        {
            string sId = sFields[prop_component.id].Trim();
            string sFormat = sFields[prop_component.format].Trim();
            string sDisplayName = sFields[prop_component.name].Trim();


            List<string> sVal = new List<string>();
            if (sFormat != "-")
            {
                string[] sValues = sFormat.Trim().Split('|');//Limits

                if (sValues.Length < 2)
                {
                    return;
                }
                sVal.AddRange(sValues);
            }
            else
            {
                return;
            }

            string sDefault = sFields[prop_component.default_value].Trim();
            string sDescription = sFields[prop_component.description];
            bool bDefault = false;

            // The default is true only when it equals the first choice exactly. With "Yes|No",
            // "Yes" gives true, while "No", "yes" or any other text gives false. The second check
            // runs last, so when both choices are the same text the result is false.
            if (string.Compare(sDefault, sVal[0]) == 0)
            {
                bDefault = true;
            }

            if (string.Compare(sDefault, sVal[1]) == 0)
            {
                bDefault = false;
            }

            // Unlike AddString, the tag field is indexed directly here, so a bool line without it
            // throws and InitFromDesc skips it. "-" stands for an empty display value.
            string tag = sFields[prop_component.tag].Trim();
            if (string.Compare("-", tag) == 0)
                tag = "";
            AddBoolProperty(sId, bDefault, sDisplayName, sDescription, sGroupName, false, null, sVal[0], sVal[1], tag);

        }

        private void AddStringConst(string[] sFields)
        {

        }



        /// <summary>
        /// Builds an int choice list from "a|b|c" in the format field; for example "1|2|4" gives
        /// [1, 2, 4]. The default is parsed here but is not checked against the choices.
        /// </summary>
        private void AddIntEnum(string[] sFields, string sGroupName)
        {
            string sId = sFields[prop_component.id].Trim();
            string sFormat = sFields[prop_component.format].Trim();
            string sDisplayName = sFields[prop_component.name].Trim();


            List<int> iEnumVal = new List<int>();
            if (sFormat != "-")
            {
                // An enum needs at least two '|' separated choices; every choice must parse as the
                // element type or the whole line is skipped.
                string[] sValues = sFormat.Trim().Split('|');//Limits

                if (sValues.Length < 2)
                {
                    return;
                }

                for (int val_ind = 0; val_ind < sValues.Length; val_ind++)
                {
                    iEnumVal.Add(Convert.ToInt32(sValues[val_ind]));
                }

            }
            else
            {
                return;
            }

            int iDefault = Convert.ToInt32(sFields[prop_component.default_value]);
            string sDescription = sFields[prop_component.description];

            AddEnumProperty<int>(sId, iDefault, sDisplayName, sDescription, sGroupName, false, iEnumVal);
        }

        /// <summary>
        /// Works like AddIntEnum with doubles. Each choice and the default parse with the current
        /// culture, so one bad number drops the whole line.
        /// </summary>
        private void AddDoubleEnum(string[] sFields, string sGroupName)
        {
            string sId = sFields[prop_component.id].Trim();
            string sFormat = sFields[prop_component.format].Trim();
            string sDisplayName = sFields[prop_component.name].Trim();


            List<double> dEnumVal = new List<double>();
            if (sFormat != "-")
            {
                string[] sValues = sFormat.Trim().Split('|');//Limits

                if (sValues.Length < 2)
                {
                    return;
                }

                for (int val_ind = 0; val_ind < sValues.Length; val_ind++)
                {
                    dEnumVal.Add(Convert.ToDouble(sValues[val_ind]));
                }

            }
            else
            {
                return;
            }

            double dDefault = Convert.ToDouble(sFields[prop_component.default_value]);
            string sDescription = sFields[prop_component.description];

            AddEnumProperty<double>(sId, dDefault, sDisplayName, sDescription, sGroupName, false, dEnumVal);
        }

        /// <summary>
        /// Choices are kept as raw text after the split, so in "A | B" the spaces stay part of "A "
        /// and " B". The default is passed through without conversion.
        /// </summary>
        private void AddStringEnum(string[] sFields, string sGroupName)
        {
            string sId = sFields[prop_component.id].Trim();
            string sFormat = sFields[prop_component.format].Trim();
            string sDisplayName = sFields[prop_component.name].Trim();


            List<string> sEnumVal = new List<string>();
            if (sFormat != "-")
            {
                string[] sValues = sFormat.Trim().Split('|');//Limits

                if (sValues.Length < 2)
                {
                    return;
                }
               sEnumVal.AddRange(sValues);
               
            }
            else
            {
                return;
            }

            string sDefault = sFields[prop_component.default_value];
            string sDescription = sFields[prop_component.description];

            AddEnumProperty<string>(sId, sDefault, sDisplayName, sDescription, sGroupName, false, sEnumVal);

        }

        #endregion

        #region NET Property API

        /// <summary>
        /// Marker in description text. The Add methods replace it with EndOfLineCode, a CR LF pair,
        /// before building the DescriptionAttribute.
        /// </summary>
        public static readonly string EndOfLine = nmMUISupport.EOL;
        public static readonly string EndOfLineCode = "\r\n";

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// EnumTypeConverter&lt;T&gt; is always attached. Display name, description and category
        /// are attached only when non-empty; without a DisplayNameAttribute the grid shows the
        /// property name.
        /// </summary>
        public void AddEnumProperty<T>(string name, T value, string displayName, string description,
            string category, bool readOnly, List<T> lstEnumVals)
        {

            TypeConverterAttribute TypeConverter = new TypeConverterAttribute(typeof(EnumTypeConverter<T>));

            var attributes = new List<Attribute>();
            attributes.Add(TypeConverter);
            if (!string.IsNullOrEmpty(displayName))
                attributes.Add(new DisplayNameAttribute(displayName));

            if (!string.IsNullOrEmpty(description))
                attributes.Add(new DescriptionAttribute(description.Replace(EndOfLine, EndOfLineCode)));

            if (!string.IsNullOrEmpty(category))
                attributes.Add(new CategoryAttribute(category));

            if (readOnly)
                attributes.Add(new ReadOnlyAttribute(true));

            _FullPropertyDescriptors.Add(new EnumPropertyDescriptor<T>(name, value, lstEnumVals,  attributes.ToArray()));

        }





        /// <summary>
        /// Both flags are read when a property is added, so changing them affects only properties
        /// added afterwards.
        /// </summary>
        public bool ShowMinMaxInPropertyDisplayName = true;
        public bool UseIosoTypeConverter = true;

        /// <summary>
        /// min and max go into MinMaxPropertyDescriptor&lt;T&gt; together with the value. With
        /// UseIosoTypeConverter set, text typed into the grid is parsed by
        /// iosoTypeConverter&lt;T&gt;.
        /// </summary>
        public void AddMinMaxProperty<T>(string name, T value, T min, T max, string displayName, string description, string category,
            bool readOnly)
        {
            var attributes = new List<Attribute>();
            if (!string.IsNullOrEmpty(displayName))
                attributes.Add(new DisplayNameAttribute(displayName));

            if (!string.IsNullOrEmpty(description))
                attributes.Add(new DescriptionAttribute(description.Replace(EndOfLine, EndOfLineCode)));

            if (!string.IsNullOrEmpty(category))
                attributes.Add(new CategoryAttribute(category));

            if (readOnly)
                attributes.Add(new ReadOnlyAttribute(true));

            if (UseIosoTypeConverter)
                attributes.Add(new TypeConverterAttribute(typeof (iosoTypeConverter<T>)));

            // full
            _FullPropertyDescriptors.Add(new MinMaxPropertyDescriptor<T>(name, value, min, max, attributes.ToArray()));
        }

        /// <summary>
        /// Reports every conversion as possible in both directions and parses grid text according
        /// to the T it was built for.
        /// </summary>
        public class iosoTypeConverter<T>: TypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return true;
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return true;
            }

            public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
            {
                // Non-string input is turned into text first. Null stays null, so every TryParse
                // below fails for it.
                string sValue = value is string ? (string)value : value == null ? null : value.ToString(); 
                double val;
                if (typeof (T) == typeof (int))
                {
                    int newValue;
                    if (int.TryParse(sValue, out newValue))
                        return newValue;

                    // An int property also accepts decimal text, rounded by Math.Round's default
                    // to-even rule: "3.7" gives 4 and "2.5" gives 2.
                    if (double.TryParse(sValue, out val))
                        return (int)Math.Round(val);
                }
                else if (typeof(T) == typeof(double))
                {
                    if (double.TryParse(sValue, out val))
                        return val;
                }
                else if (typeof (T) == typeof (bool))
                {
                    bool newValue;

                    if (bool.TryParse(sValue, out newValue))
                        return newValue;
                }
                else if (typeof (T) == typeof (string))
                {
                    // For a string property the text is returned unchanged.
                    return sValue;
                }

                // When the text does not parse, or T is some other type, the value currently shown
                // in the grid row is returned, so a bad entry leaves the property unchanged. This
                // needs context to be a GridItem; otherwise the cast yields null and reading Value
                // throws.
                return (context as GridItem).Value;
            }

            public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    // Any value is shown through its own ToString.
                    return (value).ToString();
                }
             
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        /// <summary>
        /// Copies the caller's attributes into a new list before adding its own. Each bool property
        /// gets ReadOnlyAttribute(true) and boolTypeConverter. The true, false and display texts
        /// are stored in the BoolDescriptor, whose GetValueAsString is what GetProperties writes
        /// out.
        /// </summary>
        public void AddBoolProperty(string name, bool value, string displayName, string description, string category,
            bool readOnly, IEnumerable<Attribute> attributes, string true_value, string false_value, string display_value)
        {
             List<Attribute> _attributes;
             if (attributes == null)
                 _attributes = new List<Attribute>();
             else
                 _attributes = new List<Attribute>(attributes);

            if (!string.IsNullOrEmpty(displayName))
                _attributes.Add(new DisplayNameAttribute(displayName));

            if (!string.IsNullOrEmpty(description))
                _attributes.Add(new DescriptionAttribute(description.Replace(EndOfLine, EndOfLineCode)));

            if (!string.IsNullOrEmpty(category))
                _attributes.Add(new CategoryAttribute(category));

            _attributes.Add(new ReadOnlyAttribute(true));

            _attributes.Add(new TypeConverterAttribute(typeof(boolTypeConverter)));         

            // full
            _FullPropertyDescriptors.Add(new BoolDescriptor(name, value, true_value, false_value, display_value, _attributes.ToArray()));

        }

        /// <summary>
        /// The caller's attributes are copied, so the passed sequence is not changed. The
        /// descriptor is appended even when a property with the same name already exists.
        /// </summary>
        public void AddProperty<T>(string name, T value, string displayName, string description, string category,
            bool readOnly, IEnumerable<Attribute> attributes)
        {
            List<Attribute> _attributes;
            if (attributes == null)
                _attributes = new List<Attribute>();
            else
                _attributes = new List<Attribute>(attributes);

            if (!string.IsNullOrEmpty(displayName))
                _attributes.Add(new DisplayNameAttribute(displayName));

            if (!string.IsNullOrEmpty(description))
                _attributes.Add(new DescriptionAttribute(description.Replace(EndOfLine, EndOfLineCode)));

            if (!string.IsNullOrEmpty(category))
                _attributes.Add(new CategoryAttribute(category));

            if (readOnly)
                _attributes.Add(new ReadOnlyAttribute(true));

            if (UseIosoTypeConverter)
                _attributes.Add(new TypeConverterAttribute(typeof(iosoTypeConverter<T>)));

            _FullPropertyDescriptors.Add(new GenericPropertyDescriptor<T>(name, value, _attributes.ToArray()));

        }

        public void AddProperty<T>(string name, T value, string displayName, string description, string category,
            bool readOnly)
        {
            AddProperty<T>(name, value, displayName, description, category, readOnly, null);
        }

        public void AddProperty<T>(string name, T value, string description, string category,
            bool readOnly)
        {
            // The property name is also used as its display name.
            AddProperty<T>(name, value, name, description, category, readOnly);
        }

        /// <summary>
        /// The name match ignores case and takes the first descriptor found. Only the full list
        /// changes, so a filtered view keeps the removed descriptor until Filter is set again. A
        /// missing name throws.
        /// </summary>
        public void RemoveProperty(string propertyName)
        {
            var prop = _FullPropertyDescriptors.Find(propertyName, true);

            if (prop != null)
            {
                _FullPropertyDescriptors.Remove(prop);
            }
            else
                throw new Exception("Property is not found");
        }

        #region CustomTypeDescriptor members

        public string Filter
        {
            get
            {
                return _Filter;
            }
            set
            {

                // Setting empty or blank text only resets _Filter, which is enough to switch
                // GetProperties back to the full list. The old filtered list stays as it was.
                _Filter = value.Trim().ToLower();

                if (_Filter.Length != 0)
                {
                    FilterProperties(_Filter);
                }
            }
        }

        /// <summary>
        /// Matches the filter as a substring of the lower-cased property name, not the display
        /// name. Filter "iter" keeps both "MaxIter" and "IterCount".
        /// </summary>
        private void FilterProperties(string filter)
        {

            _FilteredPropertyDescriptors.Clear();

            //add all the properties from our full list that contain the filter
            foreach (PropertyDescriptor pd in _FullPropertyDescriptors)
            {
                if (pd.Name.ToLower().IndexOf(filter) > -1)
                    _FilteredPropertyDescriptors.Add(pd);
            }

        }

        /// <summary>
        /// Gets or sets the value of a property by its name.
        /// </summary>
        public object this[string propertyName]
        {
            get
            {
                return this.GetPropertyValue(propertyName);
            }
            set
            {
                this.SetPropertyValue(propertyName, value);
            }
        }

        /// <summary>
        /// The cast requires the property to be an EnumPropertyDescriptor of exactly this T. Asking
        /// for a non-enum property, or passing another T, throws InvalidCastException.
        /// </summary>
        public List<T> GetPropertyEnumVals<T>(string propertyName)
        {
            //find 
            PropertyDescriptor value = _FullPropertyDescriptors.Find(propertyName, true);
            if (value != null)
            {
                EnumPropertyDescriptor<T> boolProp = (EnumPropertyDescriptor<T>)value;
                // right type, so use it
                return boolProp.EnumVals;
            }
            else
                throw new Exception("Property is not found");
            
        }

        /// <summary>
        /// The name match ignores case, as in every lookup of this class.
        /// </summary>
        public bool ContainsProperty(string propertyName)
        {
            return (_FullPropertyDescriptors.Find(propertyName, true) != null);
        }

 
        /// <summary>
        /// Both value accessors find the descriptor ignoring case and call it with a null
        /// component, as GetProperties does. A missing name throws.
        /// </summary>
        private object GetPropertyValue(string propertyName)
        {
            //find 
            PropertyDescriptor value = _FullPropertyDescriptors.Find(propertyName, true);

            if (value != null)
                return value.GetValue(null);
            else
                throw new Exception("Property is not found");
        }

        private void SetPropertyValue(string propertyName, object value )
        {
            PropertyDescriptor prop = _FullPropertyDescriptors.Find(propertyName, true);

            if (prop != null)
                prop.SetValue(null, value);
            else
                throw new Exception("Property is not found");
        }






        #endregion


        #region ICustomTypeDescriptor Members

        /// <summary>
        /// Each TypeDescriptor call passes noCustomTypeDesc true, so it reads this class's metadata
        /// directly instead of calling back into these ICustomTypeDescriptor members, which would
        /// recurse.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public PropertyDescriptorCollection GetProperties()
        {
          return  this.GetProperties(new Attribute[] {  }   );
        }

        /// <summary>
        /// The attributes argument is not applied; the result depends only on whether Filter is
        /// empty. The live collections are returned, not copies.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return this._Filter.Length == 0 ? this._FullPropertyDescriptors : this._FilteredPropertyDescriptors;            
        }

        /// <summary>
        /// Every descriptor reports the bag itself as its owner.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }



        #endregion



        #endregion
    }
    #endregion

}
