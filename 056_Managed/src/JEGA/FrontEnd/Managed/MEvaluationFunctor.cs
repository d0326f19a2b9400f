/*
 * Declares members for evaluating either one MDesign or a whole DesignVector.
 */
namespace JEGA.FrontEnd.Managed
{
	public interface MEvaluationFunctor
	{
		bool Evaluate(DesignVector designs);
		bool Evaluate(MDesign des);
		bool IsBatchEvaluator();
	}

}
