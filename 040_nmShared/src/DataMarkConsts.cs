/*
 * Holds the marker strings that tag data lines and the '|' separator between a marker and its
 * value. DataMarkConstsHelper splits a line on this separator and compares its first field with
 * one of these markers.
 */
using System;

namespace nmShared
{
    public class DataMarkConsts
    {
        public DataMarkConsts()
        {
        }

        //метки данных стандартные
        public static readonly String csExclFileMaxIDMark = "IOSOEXFILEMAXID";
        public static readonly String csExclFileMainDataMark = "IOSOEXFILE";
        public static readonly String csExcelFilePropsMark = "IOSOEXFILEPROPS";
        public static readonly String csMacroesDataMark = "IOSOEXFILEMACRO";
        public static readonly String csAddInsDataMark = "IOSOEXFILEADDIN";
        public static readonly String csExcelInParams = "IOSOEXFILEINPARAM";
        public static readonly String csExcelOutParams = "IOSOEXFILEOUTPARAM";
        //разделитель в метках данных
        public static readonly Char cchrSeparator = '|';
    }
}
