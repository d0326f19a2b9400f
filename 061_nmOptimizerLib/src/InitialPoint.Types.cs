// The kinds of an initial point as the core (058) names them; iInitialPointType holds the value
// (0: only the input values are stored).
namespace nmOptimizerLib
{
    public partial struct InitialPoint
    {
        public static class InitialPointTypes
        {
            public const int cstPointInitialPointNotCalculated = 0;
            public const int cstPointInitialPointCalculated = 1;
        }
    }
}
