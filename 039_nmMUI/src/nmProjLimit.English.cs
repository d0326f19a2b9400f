/*
 * Holds shared integer limits on project counts as static fields that any code can change.
 */
namespace nmMUI
{
    public class nmProjLimit
    {
        public nmProjLimit()
        {
        }

        /// <summary>
        /// Criteria count runs from one to five; the other counts have only maximums here.
        /// </summary>
        public static int iNumberOfCriteriaMin = 1;
        public static int iNumberOfCriteriaMax = 5;
        public static int iNumberOfIndependentVariablesMax = 5;
        public static int iNumberOfConstraintsMax = 5;
        public static int iNumberOfInitialPointsMax = 100;
        public static int iNumberOfParetoPointsMax = 100;
    }
}
