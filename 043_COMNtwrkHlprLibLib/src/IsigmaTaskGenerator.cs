/*
 * Imports a COM interface that exchanges arrays with the COM object, some of them typed as safe
 * arrays of user-defined records. GenerateTask and the two app-data methods also take an nmLicense
 * object.
 */
using System;
using System.Runtime.InteropServices;
namespace COMNtwrkHlprLibLib
{
	[ComImport]
	[Guid("F6BBC18C-8403-4302-9A6D-7D842B7F4383")]
	[TypeLibType(4288)]
	public interface IsigmaTaskGenerator
	{
		/// <summary>
		/// Each array must hold elements of the record type named in its MarshalAs:
		/// AnalysisInputDef, AnalysisResponseDef and SyntheticDef, in that order. The marshaler
		/// builds a VT_RECORD safe array from that type.
		/// </summary>
		[DispId(0x00000001)]
		System.Array GenerateTask ([In,MarshalAs(UnmanagedType.Interface)] nmLicense license,[In,MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_RECORD,SafeArrayUserDefinedSubType=typeof(AnalysisInputDef))] System.Array/*AnalysisInputDef[]*/ inputsa,[In,MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_RECORD,SafeArrayUserDefinedSubType=typeof(AnalysisResponseDef))] System.Array/*AnalysisResponseDef[]*/ outputsa,[In,MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_RECORD,SafeArrayUserDefinedSubType=typeof(SyntheticDef))] System.Array/*SyntheticDef[]*/ synsa) ; 
		/// <summary>
		/// This return attribute makes the marshaler turn the returned record safe array into
		/// AMDataIn elements, so the result can be cast to AMDataIn[].
		/// </summary>
		[DispId(0x00000002)]
		[return: MarshalAs(UnmanagedType.SafeArray,SafeArraySubType=VarEnum.VT_RECORD,SafeArrayUserDefinedSubType=typeof(AMDataIn))]
		System.Array/*AMDataIn[]*/ ReadInput ([In] System.Array pInputData) ; 
		[DispId(0x00000003)]
		System.Array GenerateAppData ([In,MarshalAs(UnmanagedType.Interface)] nmLicense license,[In] System.Array pInputData) ; 
		[DispId(0x00000004)]
		System.Array ReadAppData ([In,MarshalAs(UnmanagedType.Interface)] nmLicense license,[In] System.Array pInputData) ; 
	}
}
