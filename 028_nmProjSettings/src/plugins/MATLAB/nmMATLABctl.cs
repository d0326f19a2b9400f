namespace nmProjSettings.plugins.MATLAB
{
    /// <summary>The editor of a MATLAB model: its input and output parameters.</summary>
    public class nmMATLABctl : nmModelParamsListCtl
    {
    }
}
