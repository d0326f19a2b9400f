/*
 * Wraps a creatable COM client core, and the runtime forwards each extern call to it. AssignLic
 * hands it a license. Activation data travels as arrays: CreateNetworkActivationByPublicKey and
 * GenNetActivationRequest produce them, and Activate consumes them.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace COMNtwrkHlprLibLib
{
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("0ED5E75F-8585-4571-AD9D-BBACE593849B")]
    [ComSourceInterfaces("COMNtwrkHlprLibLib._IsigmaLicClientCoreEvents\0\0")]
    public class sigmaLicClientCoreClass : IsigmaLicClientCore, sigmaLicClientCore, _IsigmaLicClientCoreEvents_Event
    {
        /// <summary>
        /// The license is marshalled as a COM interface pointer, so an nmLicenseClass instance can
        /// be passed directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void AssignLic([In, MarshalAs(UnmanagedType.Interface)] nmLicense license);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern Array CreateNetworkActivationByPublicKey([In] Array publicKey);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern Array GenNetActivationRequest();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void Activate([In] Array activationData);
    }
}
