using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace COMNtwrkHlprLibLib
{
    /// <summary>
    /// COM coclass wrapper; the Guid must match the registered native class, or creation fails at
    /// runtime.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("69AE4EEE-698E-44AB-B3FA-06297AAF7C5A")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class nmLicenseClass : InmLicense, nmLicense
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Init([In] Array LicData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void InitNetworkDefaultActivation([In] Array publicKey);

        /// <summary>
        /// Takes licence bytes received over the network, as opposed to the local data given to
        /// Init.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void AssignNetLic([In] Array LicFromNetworkData);

        /// <summary>
        /// The Guid is passed by reference because the COM signature expects a pointer to it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern Array CreateNetNodeActivation([In] ref Guid Id);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void LicenseValidCheck();
    }
}
