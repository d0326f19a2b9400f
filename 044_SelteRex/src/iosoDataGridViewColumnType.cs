// Written for SelteRex (the files use it and no part holds it): the kind of a column of the source points grid.
namespace SelteRex
{
    public enum iosoDataGridViewColumnType
    {
        None,
        Input,
        Output,
        OutputSynthetic,
        OutputApproximation,
        Synthetic
    }
}
