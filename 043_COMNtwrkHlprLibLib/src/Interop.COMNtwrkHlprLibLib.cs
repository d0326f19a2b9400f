/*
 * Lets .NET code create two COM classes with new and call their methods through the COM runtime.
 * Each class is marked ComImport with a fixed GUID, so constructing one asks COM to create the
 * registered object with that class ID. Each extern InternalCall method has no managed body, and
 * the runtime forwards the call to the matching member of the COM object's interface.
 * ClassInterfaceType.None means no class interface is generated, so calls go through the
 * interfaces listed on each class. No state is kept on the managed side; it all lives in the COM
 * object.
 */
namespace COMNtwrkHlprLibLib {
    
    
    /// <summary>
    /// Wrapper object for control DllFuncCallHpr; this object implements the default interface IDllFuncCallHpr.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("CFFA50DB-BF3C-4FFC-A444-28F4C04959EE")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class DllFuncCallHprClass : IDllFuncCallHpr, DllFuncCallHpr {
        
        /// <summary>
        /// hWnd is passed by reference but marked In only, so any change the COM side makes to it
        /// is not copied back, and IOSODir goes in one way as a BSTR. Every other parameter is In
        /// and Out: the caller's current values are marshalled in, and whatever the object writes
        /// is copied back into the caller's variables after the call returns. The strings cross as
        /// BSTRs in both directions. Callers must therefore give every ref argument a value before
        /// the call. DispId 1 identifies this member for late-bound dispatch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern void GetRegInfo([System.Runtime.InteropServices.InAttribute()] ref int hWnd, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int KeyWhatToDo, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IOSODir, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int LRNVarMax, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int LRNObjMax, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int LRNConMax, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int NSimMax, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int NCPUMax, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string LRRegOwner, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string LRRegOrganization, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int LRLEY, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int LRLYM, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int LRLED, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int iLanguageCode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int iLicenseType, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int LicenseSerialNumber, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int iTechSupportCode, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int TSED_Y, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int TSED_M, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int TSED_D);
        
        /// <summary>
        /// Uses the same In-only hWnd and one-way BSTR IOSODir as GetRegInfo. iLanguageCode and
        /// ILicenseSerialNumber are sent by value, so IRetCode is the only value copied back to the
        /// caller, through In and Out marshalling. DispId 2 keeps this member apart from GetRegInfo
        /// on the same interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern void ManageNetLicense([System.Runtime.InteropServices.InAttribute()] ref int hWnd, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string IOSODir, [System.Runtime.InteropServices.InAttribute()] int iLanguageCode, [System.Runtime.InteropServices.InAttribute()] int ILicenseSerialNumber, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref int IRetCode);
    }
    
    /// <summary>
    /// Wrapper object for control FontCOMHelper; this object implements the default interface IFontCOMHelper.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("5E461DCD-20AE-4A5E-8866-1560BAECDD8B")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class FontCOMHelperClass : IFontCOMHelper, FontCOMHelper {
        
        /// <summary>
        /// varFont is sent by value, while FirstChar and LastChar are out only. Nothing is
        /// marshalled in for them, so callers need not set them first, and the values the object
        /// writes are copied back when the call returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern void GetFontInfo([System.Runtime.InteropServices.InAttribute()] int varFont, out int FirstChar, out int LastChar);
    }
}
