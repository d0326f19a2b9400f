/*
 * Recognises marked data lines of the form MARK|number. Each public check passes one marker from
 * DataMarkConsts to IsUniversalHelperFunc. That method returns the second field as a uint when the
 * first field equals the marker, and 0 otherwise.
 */
using System;

namespace nmShared
{
    public class DataMarkConstsHelper
    {
        //множество функций для работы с метками данных
        public static uint IsExcelFileMaxIDMark(String sFileLine)
        {
            return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExclFileMaxIDMark);
        }

        public static uint IsExcelFile(String sFileLine)
        {
            return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExclFileMainDataMark);
        }

        public static uint IsExcelFileProps(String sFileLine)
        {
            return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExcelFilePropsMark);
        }

        public static uint IsMacroesData(String sFileLine)
        {
            return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csMacroesDataMark);
        }

        public static uint IsExcelInParams(String sFileLine)
        {
            return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExcelInParams);
        }

        public static uint IsExcelOutParams(String sFileLine)
        {
            return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csExcelOutParams);
        }

        public static uint IsAddInData(String sFileLine)
        {
            return IsUniversalHelperFunc(sFileLine, DataMarkConsts.csAddInsDataMark);
        }

        private static uint IsUniversalHelperFunc(String sFileLine, String sStringDataMark)
        {
            String[] arrStrings = sFileLine.Split(DataMarkConsts.cchrSeparator);
            // A line without a separator yields 0. Fields after the second are ignored, so
            // "IOSOEXFILE|7|x" gives 7.
            if (arrStrings == null || arrStrings.Length < 2)
                return 0;//нет метки как таковой

            uint ui = 0;
            try
            {
                // A number that fails to convert, is negative or exceeds uint.MaxValue is
                // swallowed and leaves 0. A result of 0 therefore means either no match or no
                // usable number.
                ui = Convert.ToUInt32(arrStrings[1]);
            }
            catch { };

            // The comparison is exact and case-sensitive. It runs after parsing, so a different
            // marker yields 0 even when the number is valid.
            if (arrStrings[0] != sStringDataMark)
                ui = 0;

            return ui;
        }
    }
}
