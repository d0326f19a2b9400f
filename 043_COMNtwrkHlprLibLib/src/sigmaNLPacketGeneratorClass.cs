/*
 * Wraps a creatable COM packet generator whose seven methods each take an nmLicense first and are
 * forwarded by the runtime to the COM object. A request packet is built from LicRequestParams, and
 * the parameters can be read back out of a request packet. An answer packet is turned into an
 * array that GenerateNLUpdatePacket and GenerateNLReleasePacket take as currentNL. GetPacketType
 * and GetPacketNLID read a type byte and an integer ID from an existing packet.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace COMNtwrkHlprLibLib
{
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("FDA7899B-BBFF-4584-84B5-1BB95C3B31ED")]
    [ComSourceInterfaces("COMNtwrkHlprLibLib._IsigmaNLPacketGeneratorEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    public class sigmaNLPacketGeneratorClass : IsigmaNLPacketGenerator, sigmaNLPacketGenerator, _IsigmaNLPacketGeneratorEvents_Event
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern Array GenerateNLRequestPacket([In, MarshalAs(UnmanagedType.Interface)] nmLicense license, [In] LicRequestParams reqParams);

        /// <summary>
        /// The parameters come back through the out argument reqParams rather than as a return
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void GetSLRequestParameters([In, MarshalAs(UnmanagedType.Interface)] nmLicense license, [In] Array RequestPacket, out LicRequestParams reqParams);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern Array GetNLFromSLAnswer([In, MarshalAs(UnmanagedType.Interface)] nmLicense license, [In] Array SLAnswerPacket);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern Array GenerateNLUpdatePacket([In, MarshalAs(UnmanagedType.Interface)] nmLicense license, [In] Array currentNL);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern Array GenerateNLReleasePacket([In, MarshalAs(UnmanagedType.Interface)] nmLicense license, [In] Array currentNL);

        /// <summary>
        /// Returns a byte, the same type the server core's DoHighLevelPacketProcessing takes as
        /// packetType.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern byte GetPacketType([In, MarshalAs(UnmanagedType.Interface)] nmLicense license, [In] Array Packet);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern int GetPacketNLID([In, MarshalAs(UnmanagedType.Interface)] nmLicense license, [In] Array Packet);
    }
}
