/*
 * Translates between enum values and display text constants held in nmMUISupport, with one pair of
 * static methods per enum: file parameter direction, input, output and synthetic task parameter
 * kinds, the two limit kinds, and the GDI+ HatchStyle. Each StringTo method compares the input
 * with the constants in a fixed order using whole-string equality and returns the first match.
 * When nothing matches it returns the enum cast from -1 and does not throw. Each StringFrom method
 * switches on the value and returns the matching constant, falling back to
 * nmMUISupport.cs_EnumNameError for anything else, including that -1. A text survives a round trip
 * as long as the constants within one enum are distinct, except for the input task parameter,
 * where two texts map to one value.
 */
using nmMUI;

namespace nmProjInfo
{
    /// <summary>
    /// Holds no state: every member is static and depends only on its argument and on nmMUISupport
    /// constants, so results do not depend on call order.
    /// </summary>
    public class nmEnumHelper
    {
        /// <summary>
        ///     Konvertuje textový řetězec na korespondující hodnotu typu nmFileParamType
        /// </summary>
        /// <param name="sVal">textový řetězec</param>
        /// <returns>korespondující hodnota nmFileParamType</returns>
        public static nmFileParamType StringToFileParamType(string sVal)
        {
            // C# string == compares by value, ordinal and case-sensitive, so the input must equal
            // the constant exactly, including case and any surrounding spaces. A null sVal fails
            // every test unless one of the constants is itself null.
            if (nmMUISupport.nmMainCtlPrintInput == sVal)
                return nmFileParamType.In;
            // Tests run top to bottom and the first equal constant wins; if two of these constants
            // held the same text, the later branch could never be reached.
            if (nmMUISupport.nmMainCtlPrintTransfer == sVal)
                return nmFileParamType.Transfer;
            if (nmMUISupport.nmMainCtlPrintOutput == sVal)
                return nmFileParamType.Out;
            // No match yields the enum cast from -1 instead of an exception, so callers detect
            // failure by comparing with (nmFileParamType)(-1). Passing that value to
            // StringFromFileParamType gives cs_EnumNameError.
            return (nmFileParamType)(-1);
        }   // public static nmFileParamType StringToFileParamType(string sVal)
        /// <summary>
        ///     Konvertuje hodnotu typu nmFileParamType na korespondující textový řetězec
        /// </summary>
        /// <param name="enmVal">hodnota nmFileParamType</param>
        /// <returns>korespondující textový řetězec</returns>
        public static string StringFromFileParamType(nmFileParamType enmVal)
        {
            // Uses the same three constants as StringToFileParamType, so for example In becomes
            // nmMainCtlPrintInput, and converting that text back returns In.
            switch (enmVal)
            {
                case nmFileParamType.In: return nmMUISupport.nmMainCtlPrintInput;
                case nmFileParamType.Transfer: return nmMUISupport.nmMainCtlPrintTransfer;
                case nmFileParamType.Out: return nmMUISupport.nmMainCtlPrintOutput;
                // Catches the -1 failure value and any other number cast to the enum, and returns
                // the shared error text rather than throwing.
                default: return nmMUISupport.cs_EnumNameError;
            }
        }   // public static string StringFromFileParamType(nmFileParamType enmVal)
        /// <summary>
        ///     Konvertuje textový řetězec na korespondující hodnotu typu nmInTaskParamType
        /// </summary>
        /// <param name="sVal">textový řetězec</param>
        /// <returns>korespondující hodnota nmInTaskParamType</returns>
        public static nmInTaskParamType StringToInTaskParamType(string sVal)
        {
            // Dependent is checked first; the order only matters if its constant has the same text
            // as one of the independent texts.
            if (nmMUISupport.cs_nmInTaskParamType_Dependent == sVal)
                return nmInTaskParamType.Dependent;
            // Two texts, the Independent name and cs_nmInTaskParamType_Enum, both map to
            // Independent, so this direction is many-to-one. Converting the Enum text to a value
            // and back yields cs_nmInTaskParamType_Independent, not the text that came in.
            if (nmMUISupport.cs_nmInTaskParamType_Independent == sVal || nmMUISupport.cs_nmInTaskParamType_Enum == sVal)
                return nmInTaskParamType.Independent;
            // Same failure convention as the other parsers: the enum cast from -1, never an
            // exception.
            return (nmInTaskParamType)(-1);
        }
        /// <summary>
        ///     Konvertuje hodnotu typu nmInTaskParamType na korespondující textový řetězec
        /// </summary>
        /// <param name="enmVal">hodnota nmInTaskParamType</param>
        /// <returns>korespondující textový řetězec</returns>
        public static string StringFromInTaskParamType(nmInTaskParamType enmVal)
        {
            // Only two named cases exist here, and Independent always turns into
            // cs_nmInTaskParamType_Independent, never into the Enum text that
            // StringToInTaskParamType also accepts.
            switch (enmVal)
            {
                case nmInTaskParamType.Independent: return nmMUISupport.cs_nmInTaskParamType_Independent;
                case nmInTaskParamType.Dependent: return nmMUISupport.cs_nmInTaskParamType_Dependent;
                // Any value besides the two cases, including the -1 from a failed parse, returns
                // cs_EnumNameError.
                default: return nmMUISupport.cs_EnumNameError;
            }
        }   // public static string StringFromInTaskParamType(nmInTaskParamType enmVal)

        /// <summary>
        /// Parses the output task parameter kind by exact comparison with three nmMUISupport
        /// constants, in the order Maximized, Minimized, Uncontrolled.
        /// </summary>
        public static nmOutTaskParamType StringToOutTaskParamType(string sVal)
        {
            if (nmMUISupport.cs_nmOutTaskParamType_Maximized == sVal)
                return nmOutTaskParamType.Maximized;
            if (nmMUISupport.cs_nmOutTaskParamType_Minimized == sVal)
                return nmOutTaskParamType.Minimized;
            if (nmMUISupport.cs_nmOutTaskParamType_Uncontrolled == sVal)
                return nmOutTaskParamType.Uncontrolled;
            // Reached for empty, null or unrecognised text; the caller receives
            // (nmOutTaskParamType)(-1) and must test for it.
            return (nmOutTaskParamType)(-1);
        }
        /// <summary>
        ///     Konvertuje hodnotu typu nmOutTaskParamType na korespondující textový řetězec
        /// </summary>
        /// <param name="enmVal">hodnota nmOutTaskParamType</param>
        /// <returns>korespondující textový řetězec</returns>
        public static string StringFromOutTaskParamType(nmOutTaskParamType enmVal)
        {
            // Uses the same three constants as StringToOutTaskParamType, so Maximized, Minimized
            // and Uncontrolled each come back unchanged from a text round trip when the constants
            // differ from one another.
            switch (enmVal)
            {
                case nmOutTaskParamType.Maximized: return nmMUISupport.cs_nmOutTaskParamType_Maximized;
                case nmOutTaskParamType.Minimized: return nmMUISupport.cs_nmOutTaskParamType_Minimized;
                case nmOutTaskParamType.Uncontrolled: return nmMUISupport.cs_nmOutTaskParamType_Uncontrolled;
                // Any other number, such as the -1 from a failed parse, becomes the error text.
                default: return nmMUISupport.cs_EnumNameError;
            }
        }   // public static string StringFromOutTaskParamType(nmOutTaskParamType enmVal)
        /// <summary>
        ///     Konvertuje textový řetězec na korespondující hodnotu typu nmOutTaskParamLimitType
        /// </summary>
        /// <param name="sVal">textový řetězec</param>
        /// <returns>korespondující hodnota nmOutTaskParamLimitType</returns>
        public static nmOutTaskParamLimitType StringToOutTaskParamLimitType(string sVal)
        {
            // Four limit kinds are tested in the order MaxLimited, MinLimited, MinMaxLimited,
            // Unlimited. Because the comparison is whole-string equality rather than a prefix
            // test, a text that begins with another constant's text is not mistaken for it.
            if (nmMUISupport.cs_nmOutTaskParamLimitType_MaxLimited == sVal)
                return nmOutTaskParamLimitType.MaxLimited;
            if (nmMUISupport.cs_nmOutTaskParamLimitType_MinLimited == sVal)
                return nmOutTaskParamLimitType.MinLimited;
            if (nmMUISupport.cs_nmOutTaskParamLimitType_MinMaxLimited == sVal)
                return nmOutTaskParamLimitType.MinMaxLimited;
            if (nmMUISupport.cs_nmOutTaskParamLimitType_Unlimited == sVal)
                return nmOutTaskParamLimitType.Unlimited;
            // No limit kind matched; the cast from -1 signals failure to the caller.
            return (nmOutTaskParamLimitType)(-1);
        }   // public static nmOutTaskParamLimitType StringToOutTaskParamLimitType(string sVal)
        /// <summary>
        ///     Konvertuje hodnotu typu nmOutTaskParamLimitType na korespondující textový řetězec
        /// </summary>
        /// <param name="enmVal">hodnota nmOutTaskParamLimitType</param>
        /// <returns>korespondující textový řetězec</returns>
        public static string StringFromOutTaskParamLimitType(nmOutTaskParamLimitType enmVal)
        {
            // Mirror of StringToOutTaskParamLimitType. Adding a member to the enum needs a case
            // here and a test there; otherwise the new value prints as cs_EnumNameError and its
            // text parses to -1.
            switch (enmVal)
            {
                case nmOutTaskParamLimitType.MaxLimited: return nmMUISupport.cs_nmOutTaskParamLimitType_MaxLimited;
                case nmOutTaskParamLimitType.MinLimited: return nmMUISupport.cs_nmOutTaskParamLimitType_MinLimited;
                case nmOutTaskParamLimitType.MinMaxLimited: return nmMUISupport.cs_nmOutTaskParamLimitType_MinMaxLimited;
                case nmOutTaskParamLimitType.Unlimited: return nmMUISupport.cs_nmOutTaskParamLimitType_Unlimited;
                default: return nmMUISupport.cs_EnumNameError;
            }
        }   // public static string StringFromOutTaskParamLimitType(nmOutTaskParamLimitType enmVal)
        /// <summary>
        ///     Konvertuje textový řetězec na korespondující hodnotu typu nmSyntheticTaskParamLimitType
        /// </summary>
        /// <param name="sVal">textový řetězec</param>
        /// <returns>korespondující hodnota nmSyntheticTaskParamLimitType</returns>
        public static nmSyntheticTaskParamLimitType StringToSyntheticTaskParamLimitType(string sVal)
        {
            // Same four limit kinds as the output task version, but read from separate
            // cs_nmSyntheticTaskParamLimitType constants. The two enums can therefore show
            // different texts, and a text of one is recognised by the other only if the constants
            // happen to be equal.
            if (nmMUISupport.cs_nmSyntheticTaskParamLimitType_MaxLimited == sVal)
                return nmSyntheticTaskParamLimitType.MaxLimited;
            if (nmMUISupport.cs_nmSyntheticTaskParamLimitType_MinLimited == sVal)
                return nmSyntheticTaskParamLimitType.MinLimited;
            if (nmMUISupport.cs_nmSyntheticTaskParamLimitType_MinMaxLimited == sVal)
                return nmSyntheticTaskParamLimitType.MinMaxLimited;
            if (nmMUISupport.cs_nmSyntheticTaskParamLimitType_Unlimited == sVal)
                return nmSyntheticTaskParamLimitType.Unlimited;
            // Unrecognised input gives the cast from -1, matching every other parser here.
            return (nmSyntheticTaskParamLimitType)(-1);
        }   // public static nmSyntheticTaskParamLimitType StringToSyntheticTaskParamLimitType(string sVal)
        /// <summary>
        ///     Konvertuje hodnotu typu nmSyntheticTaskParamLimitType na korespondující textový řetězec
        /// </summary>
        /// <param name="enmVal">hodnota nmSyntheticTaskParamLimitType</param>
        /// <returns>korespondující textový řetězec</returns>
        public static string StringFromSyntheticTaskParamLimitType(nmSyntheticTaskParamLimitType enmVal)
        {
            // Returns the same constants that StringToSyntheticTaskParamLimitType tests, so each
            // of the four named values round-trips.
            switch (enmVal)
            {
                case nmSyntheticTaskParamLimitType.MaxLimited: return nmMUISupport.cs_nmSyntheticTaskParamLimitType_MaxLimited;
                case nmSyntheticTaskParamLimitType.MinLimited: return nmMUISupport.cs_nmSyntheticTaskParamLimitType_MinLimited;
                case nmSyntheticTaskParamLimitType.MinMaxLimited: return nmMUISupport.cs_nmSyntheticTaskParamLimitType_MinMaxLimited;
                case nmSyntheticTaskParamLimitType.Unlimited: return nmMUISupport.cs_nmSyntheticTaskParamLimitType_Unlimited;
                default: return nmMUISupport.cs_EnumNameError;
            }
        }   // public static string StringFromSyntheticTaskParamLimitType(nmSyntheticTaskParamLimitType enmVal)

        /// <summary>
        /// Parses the synthetic task parameter kind against its own three constants, in the order
        /// Maximized, Minimized, Uncontrolled. It returns the enum cast from -1 when none is equal.
        /// </summary>
        public static nmSyntheticTaskParamType StringToSyntheticTaskParamType(string sVal)
        {
            if (nmMUISupport.cs_nmSyntheticTaskParamType_Maximized == sVal)
                return nmSyntheticTaskParamType.Maximized;
            if (nmMUISupport.cs_nmSyntheticTaskParamType_Minimized == sVal)
                return nmSyntheticTaskParamType.Minimized;
            if (nmMUISupport.cs_nmSyntheticTaskParamType_Uncontrolled == sVal)
                return nmSyntheticTaskParamType.Uncontrolled;
            return (nmSyntheticTaskParamType)(-1);
        }
        /// <summary>
        ///     Konvertuje hodnotu typu nmSyntheticTaskParamType na korespondující textový řetězec
        /// </summary>
        /// <param name="enmVal">hodnota nmSyntheticTaskParamType</param>
        /// <returns>korespondující textový řetězec</returns>
        public static string StringFromSyntheticTaskParamType(nmSyntheticTaskParamType enmVal)
        {
            // Reverse mapping over the same three constants; any unnamed number falls to the error
            // text.
            switch (enmVal)
            {
                case nmSyntheticTaskParamType.Maximized: return nmMUISupport.cs_nmSyntheticTaskParamType_Maximized;
                case nmSyntheticTaskParamType.Minimized: return nmMUISupport.cs_nmSyntheticTaskParamType_Minimized;
                case nmSyntheticTaskParamType.Uncontrolled: return nmMUISupport.cs_nmSyntheticTaskParamType_Uncontrolled;
                default: return nmMUISupport.cs_EnumNameError;
            }
        }   // public static string StringFromSyntheticTaskParamType(nmSyntheticTaskParamType enmVal)


        /// <summary>
        /// Maps a display text to a GDI+ HatchStyle with one equality test per style in
        /// alphabetical order of member name, so an unmatched string costs all 53 comparisons
        /// before falling through.
        /// </summary>
        public static System.Drawing.Drawing2D.HatchStyle StringToHatchStyle(string sVal)
        {
            // Alphabetical order does not change the result as long as no two cs_HatchStyle
            // constants share text; if two did, the one tested first would win.
            if (nmMUISupport.cs_HatchStyle_BackwardDiagonal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal;
            // Cross has the same numeric value as HatchStyle.LargeGrid and HatchStyle.Max, so the
            // value returned here also equals those aliases, which have no text constants of their
            // own.
            if (nmMUISupport.cs_HatchStyle_Cross == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Cross;
            if (nmMUISupport.cs_HatchStyle_DarkDownwardDiagonal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal;
            if (nmMUISupport.cs_HatchStyle_DarkHorizontal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.DarkHorizontal;
            if (nmMUISupport.cs_HatchStyle_DarkUpwardDiagonal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal;
            if (nmMUISupport.cs_HatchStyle_DarkVertical == sVal)
                return System.Drawing.Drawing2D.HatchStyle.DarkVertical;
            if (nmMUISupport.cs_HatchStyle_DashedDownwardDiagonal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.DashedDownwardDiagonal;
            if (nmMUISupport.cs_HatchStyle_DashedHorizontal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.DashedHorizontal;
            if (nmMUISupport.cs_HatchStyle_DashedUpwardDiagonal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.DashedUpwardDiagonal;
            if (nmMUISupport.cs_HatchStyle_DashedVertical == sVal)
                return System.Drawing.Drawing2D.HatchStyle.DashedVertical;
            if (nmMUISupport.cs_HatchStyle_DiagonalBrick == sVal)
                return System.Drawing.Drawing2D.HatchStyle.DiagonalBrick;
            if (nmMUISupport.cs_HatchStyle_DiagonalCross == sVal)
                return System.Drawing.Drawing2D.HatchStyle.DiagonalCross;
            if (nmMUISupport.cs_HatchStyle_Divot == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Divot;
            if (nmMUISupport.cs_HatchStyle_DottedDiamond == sVal)
                return System.Drawing.Drawing2D.HatchStyle.DottedDiamond;
            if (nmMUISupport.cs_HatchStyle_DottedGrid == sVal)
                return System.Drawing.Drawing2D.HatchStyle.DottedGrid;
            if (nmMUISupport.cs_HatchStyle_ForwardDiagonal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal;
            // HatchStyle.Min shares its numeric value with Horizontal, so this result also
            // compares equal to HatchStyle.Min.
            if (nmMUISupport.cs_HatchStyle_Horizontal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Horizontal;
            if (nmMUISupport.cs_HatchStyle_HorizontalBrick == sVal)
                return System.Drawing.Drawing2D.HatchStyle.HorizontalBrick;
            if (nmMUISupport.cs_HatchStyle_LargeCheckerBoard == sVal)
                return System.Drawing.Drawing2D.HatchStyle.LargeCheckerBoard;
            if (nmMUISupport.cs_HatchStyle_LargeConfetti == sVal)
                return System.Drawing.Drawing2D.HatchStyle.LargeConfetti;
            if (nmMUISupport.cs_HatchStyle_LightDownwardDiagonal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.LightDownwardDiagonal;
            if (nmMUISupport.cs_HatchStyle_LightHorizontal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.LightHorizontal;
            if (nmMUISupport.cs_HatchStyle_LightUpwardDiagonal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal;
            if (nmMUISupport.cs_HatchStyle_LightVertical == sVal)
                return System.Drawing.Drawing2D.HatchStyle.LightVertical;
            if (nmMUISupport.cs_HatchStyle_NarrowHorizontal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.NarrowHorizontal;
            if (nmMUISupport.cs_HatchStyle_NarrowVertical == sVal)
                return System.Drawing.Drawing2D.HatchStyle.NarrowVertical;
            if (nmMUISupport.cs_HatchStyle_OutlinedDiamond == sVal)
                return System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond;
            // The PercentNN styles are separate named members, so each needs its own test; text
            // for a percentage not in the list falls through to -1.
            if (nmMUISupport.cs_HatchStyle_Percent05 == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Percent05;
            if (nmMUISupport.cs_HatchStyle_Percent10 == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Percent10;
            if (nmMUISupport.cs_HatchStyle_Percent20 == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Percent20;
            if (nmMUISupport.cs_HatchStyle_Percent25 == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Percent25;
            if (nmMUISupport.cs_HatchStyle_Percent30 == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Percent30;
            if (nmMUISupport.cs_HatchStyle_Percent40 == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Percent40;
            if (nmMUISupport.cs_HatchStyle_Percent50 == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Percent50;
            if (nmMUISupport.cs_HatchStyle_Percent60 == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Percent60;
            if (nmMUISupport.cs_HatchStyle_Percent70 == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Percent70;
            if (nmMUISupport.cs_HatchStyle_Percent75 == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Percent75;
            if (nmMUISupport.cs_HatchStyle_Percent80 == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Percent80;
            if (nmMUISupport.cs_HatchStyle_Percent90 == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Percent90;
            if (nmMUISupport.cs_HatchStyle_Plaid == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Plaid;
            if (nmMUISupport.cs_HatchStyle_Shingle == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Shingle;
            if (nmMUISupport.cs_HatchStyle_SmallCheckerBoard == sVal)
                return System.Drawing.Drawing2D.HatchStyle.SmallCheckerBoard;
            if (nmMUISupport.cs_HatchStyle_SmallConfetti == sVal)
                return System.Drawing.Drawing2D.HatchStyle.SmallConfetti;
            if (nmMUISupport.cs_HatchStyle_SmallGrid == sVal)
                return System.Drawing.Drawing2D.HatchStyle.SmallGrid;
            if (nmMUISupport.cs_HatchStyle_SolidDiamond == sVal)
                return System.Drawing.Drawing2D.HatchStyle.SolidDiamond;
            if (nmMUISupport.cs_HatchStyle_Sphere == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Sphere;
            if (nmMUISupport.cs_HatchStyle_Trellis == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Trellis;
            if (nmMUISupport.cs_HatchStyle_Vertical == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Vertical;
            if (nmMUISupport.cs_HatchStyle_Wave == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Wave;
            if (nmMUISupport.cs_HatchStyle_Weave == sVal)
                return System.Drawing.Drawing2D.HatchStyle.Weave;
            if (nmMUISupport.cs_HatchStyle_WideDownwardDiagonal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.WideDownwardDiagonal;
            if (nmMUISupport.cs_HatchStyle_WideUpwardDiagonal == sVal)
                return System.Drawing.Drawing2D.HatchStyle.WideUpwardDiagonal;
            if (nmMUISupport.cs_HatchStyle_ZigZag == sVal)
                return System.Drawing.Drawing2D.HatchStyle.ZigZag;
            // (HatchStyle)(-1) is not one of HatchStyle's defined members. Callers must test for
            // it before passing the result to drawing code such as a HatchBrush constructor, which
            // rejects out-of-range styles.
            return (System.Drawing.Drawing2D.HatchStyle)(-1);
        }   // public static System.Drawing.Drawing2D.HatchStyle StringToHatchStyle(string sVal)
        /// <summary>
        ///     Konvertuje hodnotu typu System.Drawing.Drawing2D.HatchStyle na korespondující textový řetězec
        /// </summary>
        /// <param name="enmVal">hodnota System.Drawing.Drawing2D.HatchStyle</param>
        /// <returns>korespondující textový řetězec</returns>
        public static string StringFromHatchStyle(System.Drawing.Drawing2D.HatchStyle enmVal)
        {
            // Switches on the numeric value, so aliases resolve to the case that shares their
            // number: HatchStyle.LargeGrid and HatchStyle.Max print as the Cross text, and
            // HatchStyle.Min prints as the Horizontal text.
            switch (enmVal)
            {
                case System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal: return nmMUISupport.cs_HatchStyle_BackwardDiagonal;
                // A case label for LargeGrid or Max cannot be added beside this one, because C#
                // rejects two case labels with the same constant value.
                case System.Drawing.Drawing2D.HatchStyle.Cross: return nmMUISupport.cs_HatchStyle_Cross;
                case System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal: return nmMUISupport.cs_HatchStyle_DarkDownwardDiagonal;
                case System.Drawing.Drawing2D.HatchStyle.DarkHorizontal: return nmMUISupport.cs_HatchStyle_DarkHorizontal;
                case System.Drawing.Drawing2D.HatchStyle.DarkUpwardDiagonal: return nmMUISupport.cs_HatchStyle_DarkUpwardDiagonal;
                case System.Drawing.Drawing2D.HatchStyle.DarkVertical: return nmMUISupport.cs_HatchStyle_DarkVertical;
                case System.Drawing.Drawing2D.HatchStyle.DashedDownwardDiagonal: return nmMUISupport.cs_HatchStyle_DashedDownwardDiagonal;
                case System.Drawing.Drawing2D.HatchStyle.DashedHorizontal: return nmMUISupport.cs_HatchStyle_DashedHorizontal;
                case System.Drawing.Drawing2D.HatchStyle.DashedUpwardDiagonal: return nmMUISupport.cs_HatchStyle_DashedUpwardDiagonal;
                case System.Drawing.Drawing2D.HatchStyle.DashedVertical: return nmMUISupport.cs_HatchStyle_DashedVertical;
                case System.Drawing.Drawing2D.HatchStyle.DiagonalBrick: return nmMUISupport.cs_HatchStyle_DiagonalBrick;
                case System.Drawing.Drawing2D.HatchStyle.DiagonalCross: return nmMUISupport.cs_HatchStyle_DiagonalCross;
                case System.Drawing.Drawing2D.HatchStyle.Divot: return nmMUISupport.cs_HatchStyle_Divot;
                case System.Drawing.Drawing2D.HatchStyle.DottedDiamond: return nmMUISupport.cs_HatchStyle_DottedDiamond;
                case System.Drawing.Drawing2D.HatchStyle.DottedGrid: return nmMUISupport.cs_HatchStyle_DottedGrid;
                case System.Drawing.Drawing2D.HatchStyle.ForwardDiagonal: return nmMUISupport.cs_HatchStyle_ForwardDiagonal;
                case System.Drawing.Drawing2D.HatchStyle.Horizontal: return nmMUISupport.cs_HatchStyle_Horizontal;
                case System.Drawing.Drawing2D.HatchStyle.HorizontalBrick: return nmMUISupport.cs_HatchStyle_HorizontalBrick;
                case System.Drawing.Drawing2D.HatchStyle.LargeCheckerBoard: return nmMUISupport.cs_HatchStyle_LargeCheckerBoard;
                case System.Drawing.Drawing2D.HatchStyle.LargeConfetti: return nmMUISupport.cs_HatchStyle_LargeConfetti;
                case System.Drawing.Drawing2D.HatchStyle.LightDownwardDiagonal: return nmMUISupport.cs_HatchStyle_LightDownwardDiagonal;
                case System.Drawing.Drawing2D.HatchStyle.LightHorizontal: return nmMUISupport.cs_HatchStyle_LightHorizontal;
                case System.Drawing.Drawing2D.HatchStyle.LightUpwardDiagonal: return nmMUISupport.cs_HatchStyle_LightUpwardDiagonal;
                case System.Drawing.Drawing2D.HatchStyle.LightVertical: return nmMUISupport.cs_HatchStyle_LightVertical;
                case System.Drawing.Drawing2D.HatchStyle.NarrowHorizontal: return nmMUISupport.cs_HatchStyle_NarrowHorizontal;
                case System.Drawing.Drawing2D.HatchStyle.NarrowVertical: return nmMUISupport.cs_HatchStyle_NarrowVertical;
                case System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond: return nmMUISupport.cs_HatchStyle_OutlinedDiamond;
                // Each case returns the constant that StringToHatchStyle tests for the same style,
                // so any listed style round-trips when the constants are distinct.
                case System.Drawing.Drawing2D.HatchStyle.Percent05: return nmMUISupport.cs_HatchStyle_Percent05;
                case System.Drawing.Drawing2D.HatchStyle.Percent10: return nmMUISupport.cs_HatchStyle_Percent10;
                case System.Drawing.Drawing2D.HatchStyle.Percent20: return nmMUISupport.cs_HatchStyle_Percent20;
                case System.Drawing.Drawing2D.HatchStyle.Percent25: return nmMUISupport.cs_HatchStyle_Percent25;
                case System.Drawing.Drawing2D.HatchStyle.Percent30: return nmMUISupport.cs_HatchStyle_Percent30;
                case System.Drawing.Drawing2D.HatchStyle.Percent40: return nmMUISupport.cs_HatchStyle_Percent40;
                case System.Drawing.Drawing2D.HatchStyle.Percent50: return nmMUISupport.cs_HatchStyle_Percent50;
                case System.Drawing.Drawing2D.HatchStyle.Percent60: return nmMUISupport.cs_HatchStyle_Percent60;
                case System.Drawing.Drawing2D.HatchStyle.Percent70: return nmMUISupport.cs_HatchStyle_Percent70;
                case System.Drawing.Drawing2D.HatchStyle.Percent75: return nmMUISupport.cs_HatchStyle_Percent75;
                case System.Drawing.Drawing2D.HatchStyle.Percent80: return nmMUISupport.cs_HatchStyle_Percent80;
                case System.Drawing.Drawing2D.HatchStyle.Percent90: return nmMUISupport.cs_HatchStyle_Percent90;
                case System.Drawing.Drawing2D.HatchStyle.Plaid: return nmMUISupport.cs_HatchStyle_Plaid;
                case System.Drawing.Drawing2D.HatchStyle.Shingle: return nmMUISupport.cs_HatchStyle_Shingle;
                case System.Drawing.Drawing2D.HatchStyle.SmallCheckerBoard: return nmMUISupport.cs_HatchStyle_SmallCheckerBoard;
                case System.Drawing.Drawing2D.HatchStyle.SmallConfetti: return nmMUISupport.cs_HatchStyle_SmallConfetti;
                case System.Drawing.Drawing2D.HatchStyle.SmallGrid: return nmMUISupport.cs_HatchStyle_SmallGrid;
                case System.Drawing.Drawing2D.HatchStyle.SolidDiamond: return nmMUISupport.cs_HatchStyle_SolidDiamond;
                case System.Drawing.Drawing2D.HatchStyle.Sphere: return nmMUISupport.cs_HatchStyle_Sphere;
                case System.Drawing.Drawing2D.HatchStyle.Trellis: return nmMUISupport.cs_HatchStyle_Trellis;
                case System.Drawing.Drawing2D.HatchStyle.Vertical: return nmMUISupport.cs_HatchStyle_Vertical;
                case System.Drawing.Drawing2D.HatchStyle.Wave: return nmMUISupport.cs_HatchStyle_Wave;
                case System.Drawing.Drawing2D.HatchStyle.Weave: return nmMUISupport.cs_HatchStyle_Weave;
                case System.Drawing.Drawing2D.HatchStyle.WideDownwardDiagonal: return nmMUISupport.cs_HatchStyle_WideDownwardDiagonal;
                case System.Drawing.Drawing2D.HatchStyle.WideUpwardDiagonal: return nmMUISupport.cs_HatchStyle_WideUpwardDiagonal;
                case System.Drawing.Drawing2D.HatchStyle.ZigZag: return nmMUISupport.cs_HatchStyle_ZigZag;
                // Reached for the -1 from a failed StringToHatchStyle or any other number outside
                // the 53 listed styles.
                default: return nmMUISupport.cs_EnumNameError;
            }
        }   // public static string StringFromHatchStyle(System.Drawing.Drawing2D.HatchStyle enmVal)
    }   // public class nmEnumHelper
}   // namespace nmProjInfo
