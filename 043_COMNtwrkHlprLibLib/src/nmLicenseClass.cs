/*
 * Wraps a creatable COM license object. Every member is extern with InternalCall, so the runtime
 * forwards each call to the COM object and no logic runs in managed code. Byte arrays are passed
 * in through Init, InitNetworkDefaultActivation or AssignNetLic, and CreateNetNodeActivation and
 * AcademicLic return arrays. The read-only properties report counts, time-limit data and integer
 * type codes held by the COM object. The other COM classes here take this object as an nmLicense
 * argument.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace COMNtwrkHlprLibLib
{
    /// <summary>
    /// ComImport with this GUID makes new nmLicenseClass() create the registered COM class instead
    /// of a managed instance, so the GUID must match that registration.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("69AE4EEE-698E-44AB-B3FA-06297AAF7C5A")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class nmLicenseClass : InmLicense, nmLicense
    {
        /// <summary>
        /// Late-bound callers use the DispId numbers, so changing one breaks those callers even
        /// when the method name stays the same.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern void Init([In] Array LicData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void InitNetworkDefaultActivation([In] Array publicKey);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void AssignNetLic([In] Array LicFromNetworkData);

        /// <summary>
        /// Id is passed by reference with [In], so the COM side receives a pointer to the GUID
        /// rather than a copy of its value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern Array CreateNetNodeActivation([In] ref Guid Id);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void LicenseValidCheck();

        [DispId(6)]
        public virtual extern Array AcademicLic
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(7)]
        public virtual extern int NumIndepVar
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(8)]
        public virtual extern int NumConstraints
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(9)]
        public virtual extern int NumCriteria
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(10)]
        public virtual extern int NumCalcNode
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(11)]
        public virtual extern bool IsTimeLimited
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// A managed DateTime is marshalled by default from a COM DATE value.
        /// </summary>
        [DispId(12)]
        public virtual extern DateTime TimeLimit
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(13)]
        public virtual extern bool IsLicServer
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(14)]
        public virtual extern int GetLicType
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(15)]
        public virtual extern int GetAproxType
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(16)]
        public virtual extern int GetLicOwnerType
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Returns a LicRequestParams, the type the packet generator's GenerateNLRequestPacket
        /// takes as reqParams.
        /// </summary>
        [DispId(17)]
        public virtual extern LicRequestParams LicParams
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
}
