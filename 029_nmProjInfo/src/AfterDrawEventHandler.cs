/*
 * Declares a callback that receives four integers: a minimum X, a maximum Y, and lower and upper
 * values.
 */
namespace nmProjInfo
{
    public delegate void AfterDrawEventHandler(int iMinX, int iMaxY, int iLowerVal, int iUpperVal);
}
