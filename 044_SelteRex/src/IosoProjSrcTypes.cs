// Written for SelteRex (the files use it and no part holds it): what part of a project the source points come from.
namespace SelteRex
{
    public enum IosoProjSrcTypes
    {
        Undefined,
        Parametric,
        CurrentTask,
        FullProtocol
    }
}
