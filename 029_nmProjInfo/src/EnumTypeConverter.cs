// EnumTypeConverter<T>: the converter that nmDynamicObject and nmCAPIPropertiesDescriptor attach to a
// choice property, so that the property grid offers exactly the values of its EnumPropertyDescriptor.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace nmProjInfo
{
    public class EnumTypeConverter<T> : TypeConverter
    {
        private static List<T> Values(ITypeDescriptorContext context)
        {
            EnumPropertyDescriptor<T> pd = context == null ? null : context.PropertyDescriptor as EnumPropertyDescriptor<T>;
            return (pd == null || pd.EnumVals == null) ? new List<T>() : pd.EnumVals;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Values(context));
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string s = value as string;
            if (s == null) return base.ConvertFrom(context, culture, value);
            foreach (T v in Values(context))
                if (Convert.ToString(v, culture) == s) return v;
            return Convert.ChangeType(s, typeof(T), culture);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string)) return Convert.ToString(value, culture);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
