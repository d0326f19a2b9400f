// nmProjInfoCls.UNDEFINED_ID, which the detail area (022 nmDetailCtl) compares ids with:
// the id that no object has, the value of an id not set (IdNew never gives 0; ApplyProjInfo turns a current
// study id of 0 into the default study's, uint.MaxValue = IdParamStudio, which is no undefined id).
namespace nmProjInfo
{
    public partial class nmProjInfoCls
    {
        public const uint UNDEFINED_ID = 0;
    }
}
