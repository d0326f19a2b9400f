/*
 * Status codes for an optimizer run: zero means continue, and every other value names a reason for
 * stopping.
 */
namespace nmOptimizerLib
{
    public enum nmOptimizerStatus
    {
        Continue = 0,
        StopCritEndIter = 1,
        StopCritMaxTime = 2,
        StopCritToznost = 3,
        StopCritDegeneration = 4,
        StopCritDiapazon = 5,
        /// <summary>
        /// Values skip numbers from here on, so code must not assume the members are consecutive.
        /// </summary>
        StopCritRemoteServerBreak = 10,
        StopCritProtectonCopyNumError = 13,
        StopCritProtectionError = 15,
        StopCritServerStartDenied = 20
    }
}
