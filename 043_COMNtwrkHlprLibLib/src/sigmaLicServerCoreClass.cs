/*
 * Wraps a creatable COM license server core, and the runtime forwards each extern call to the COM
 * object. InitServer takes the server's own license. Shared licenses are added, removed and
 * queried by integer ID. Packets arrive as arrays and are answered with arrays. Events from
 * _IsigmaLicServerCoreEvents, including the log-message delegate declared alongside, reach managed
 * handlers through the implemented _Event interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace COMNtwrkHlprLibLib
{
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("COMNtwrkHlprLibLib._IsigmaLicServerCoreEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("45622554-5E71-45A6-9899-05F299C8EE5A")]
    public class sigmaLicServerCoreClass : IsigmaLicServerCore, sigmaLicServerCore, _IsigmaLicServerCoreEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void InitServer([In, MarshalAs(UnmanagedType.Interface)] nmLicense license);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void AddSharedLicense(int iLicID, [In, MarshalAs(UnmanagedType.Interface)] nmLicense sharedLicense);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void RemoveLicense(int iLicID);

        /// <summary>
        /// sClient is marshalled as a BSTR next to the raw packet, and the reply comes back as an
        /// array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern Array DoLowLevelPacketProcessing([In] Array Packet, [In, MarshalAs(UnmanagedType.BStr)] string sClient);

        /// <summary>
        /// The incoming type travels as a byte beside its data. The answer's type returns through
        /// pAnswerPacketType, separate from the returned data array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern Array DoHighLevelPacketProcessing([In] byte packetType, [In] Array PacketData, out byte pAnswerPacketType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern LicenseInfo GetLicenseStatus(int iLicID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void LicensesValidCheck();
    }
}
