/*
 * Lists licence network types; ltType_None is an alias with the same value as Local.
 */
using nmRegMUIConst;
using System;
using System.Security.Cryptography;

namespace norteNo
{
    [Serializable()]
    public enum nmLicenseNetType
    {
        Local = 0,
        ltType_None = Local,
        SingleCorporative = 1,
        MultiCorporative = 2
    };
}
