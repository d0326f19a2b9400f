// Codes of the task description that nmProjInfo hands to the optimizer (task.xml, OptDataIn): the kinds
// of analysis inputs, responses and initial points, and the error code of a bound check. The files use
// them and nothing defines them; the values follow the comments of COMNtwrkHlprLibLib.AnalysisInputDef
// (0 = dependent input) and InitialPoint (0 = inputs only).
namespace nmProjInfo
{
    public static class nmOptIOInputType
    {
        public const int Dependent = 0;
        public const int Independent = 1;
    }

    public static class nmOptIORespType
    {
        public const int Unocontrolled = 0;
        public const int Minimize = 1;
        public const int Maximize = 2;
        public const int LowerBd = 3;
        public const int UpperBd = 4;
        public const int LowerUpperBd = 5;
        public const int MinimizeLowerBd = 6;
        public const int MinimizeUpperBd = 7;
        public const int MinimizeLowerUpperBd = 8;
        public const int MaximizeLowerBd = 9;
        public const int MaximizeUpperBd = 10;
        public const int MaximizeLowerUpperBd = 11;
    }

    public enum nmOptInitialPointType
    {
        Planned = 0,
        Calculated = 1
    }

    public enum nmErrorsMes
    {
        nmMathParserUIUpperBorderLessLower = 1
    }
}
