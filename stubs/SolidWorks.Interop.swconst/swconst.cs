// Stand-in for the SolidWorks API constants (SolidWorks.Interop.swconst): the enumerations that RenleZa
// names, with values of the stand-in's own (the module only compares against them).
namespace SolidWorks.Interop.swconst
{
    public enum swFileLoadError_e
    {
        swGenericError = 1,
        swFileNotFoundError = 2,
        swInvalidFileTypeError = 3,
        swFutureVersion = 4,
        swFileWithSameTitleAlreadyOpen = 5,
        swLiquidMachinesEncryptedFile = 6,
        swLowResourcesError = 7,
        swNoDisplayData = 8
    }

    public enum swDesignTableUpdateOptions_e
    {
        swUpdateDesignTableAll = 1
    }

    public enum swSaveAsOptions_e
    {
        swSaveAsOptions_Silent = 1
    }

    public enum swSaveAsVersion_e
    {
        swSaveAsCurrentVersion = 0
    }
}
