namespace nmMUI
{
    /// <summary>
    /// Upper bounds for project sizes, plus a lower bound for criteria. The fields are not
    /// readonly, so changing one affects the whole process.
    /// </summary>
    public class nmProjLimit
    {
        
        //minimum number fof criteria
        public static int iNumberOfCriteriaMin = 1;
        //maximum number fof criteria
        public static int iNumberOfCriteriaMax = 5;
        //maximum number fof independent variables
        public static int iNumberOfIndependentVariablesMax = 5;
        //maximum number fof constraints
        public static int iNumberOfConstraintsMax = 5;
        //maximum number fof initial points
        public static int iNumberOfInitialPointsMax = 350;
        //maximum number fof pareto points
        public static int iNumberOfParetoPointsMax = 100;


    }
}
