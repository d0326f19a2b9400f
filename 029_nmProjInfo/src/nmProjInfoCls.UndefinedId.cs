// nmProjInfoCls.UNDEFINED_ID, which the detail area (022 nmDetailCtl) compares ids with and nmProjInfo
// lacks: the id that no object has, the value of an id not set (idCurrentParamTask starts with it).
namespace nmProjInfo
{
    public partial class nmProjInfoCls
    {
        public const uint UNDEFINED_ID = uint.MaxValue;
    }
}
