/*
 * Wraps a creatable COM task generator whose extern calls the runtime forwards to the COM object.
 * GenerateTask takes a license and three typed record arrays. ReadInput decodes an input array
 * into AMDataIn records. GenerateAppData and ReadAppData each turn an input array into another
 * array under a license.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace COMNtwrkHlprLibLib
{
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("COMNtwrkHlprLibLib._IsigmaTaskGeneratorEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("DD97322A-64D6-40EB-BA1E-0E847391AB30")]
    public class sigmaTaskGeneratorClass : IsigmaTaskGenerator, sigmaTaskGenerator, _IsigmaTaskGeneratorEvents_Event
    {
        /// <summary>
        /// Each array is marshalled as a SAFEARRAY of VT_RECORD, so its elements should be
        /// AnalysisInputDef, AnalysisResponseDef and SyntheticDef structs respectively, matching
        /// the record type declared here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern Array GenerateTask([In, MarshalAs(UnmanagedType.Interface)] nmLicense license,
            [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD, SafeArrayUserDefinedSubType=typeof(AnalysisInputDef))] Array inputsa,
            [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD, SafeArrayUserDefinedSubType=typeof(AnalysisResponseDef))] Array outputsa,
            [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD, SafeArrayUserDefinedSubType=typeof(SyntheticDef))] Array synsa);

        /// <summary>
        /// The return attribute makes the marshaller read the result as a SAFEARRAY of AMDataIn
        /// records rather than an untyped array.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_RECORD, SafeArrayUserDefinedSubType=typeof(AMDataIn))]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern Array ReadInput([In] Array pInputData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern Array GenerateAppData([In, MarshalAs(UnmanagedType.Interface)] nmLicense license, [In] Array pInputData);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern Array ReadAppData([In, MarshalAs(UnmanagedType.Interface)] nmLicense license, [In] Array pInputData);
    }
}
