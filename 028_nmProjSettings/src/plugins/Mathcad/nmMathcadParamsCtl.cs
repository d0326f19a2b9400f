namespace nmProjSettings.plugins.Mathcad
{
    /// <summary>The editor of a Mathcad model: its input and output parameters.</summary>
    public class nmMathcadParamsCtl : nmModelParamsListCtl
    {
    }
}
