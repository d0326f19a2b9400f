/*
 * Declares COM interop interfaces through which .NET code reaches native objects: indexed
 * collections of model items and parameters, named items, parameter values, parameter owners and
 * windows. Each interface is marked ComImport with a fixed GUID, so the runtime binds it to an
 * existing COM interface instead of generating one. Calls go through vtable slots, so member order
 * must match the native interface. Those not marked InterfaceIsIUnknown default to dual, so their
 * DispId values also serve late-bound callers.
 */
using System;
using System.Runtime.InteropServices;

namespace pfcls
{
  [ComImport]
  [Guid("8F195630-D2AA-3190-AF51-DB6CA70A47CB")]
  public interface IpfcModelItems : System.Collections.IEnumerable
  {
    /// <summary>
    /// DispId 0 marks this indexer as the default member, which late-bound callers and
    /// enumeration-style access rely on.
    /// </summary>
    IpfcModelItem this[[In] int lIndex]
    {
      [DispId(0)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }
    
    [DispId(1610743810)]
    int Count { get; }
  }
  
  [ComImport]
  [Guid("95C86626-D9D4-39F7-86D5-44A094A5103B")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IpfcNamedModelItem
  {
    string Name
    {
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
    }
  }
  
  [ComImport]
  [Guid("3387CB58-3F7B-3CB5-AC4B-68D18A0D0549")]
  public interface IpfcParamValue
  {
    [DispId(1610743808)]
    int discr { get; }
    /// <summary>
    /// Getter and setter share one DispId because COM treats them as the get/put pair of a single
    /// property.
    /// </summary>
    string StringValue
    {
      [DispId(1610743809)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [DispId(1610743809)]
      [param: In, MarshalAs(UnmanagedType.BStr)]
      set;
    }
    int IntValue
    {
      [DispId(1610743811)]
      get;
      [DispId(1610743811)]
      [param: In]
      set;
    }
    bool BoolValue
    {
      [DispId(1610743813)]
      get;
      [DispId(1610743813)]
      [param: In]
      set;
    }
    double DoubleValue
    {
      [DispId(1610743815)]
      get;
      [DispId(1610743815)]
      [param: In]
      set;
    }
  }
  
  [ComImport]
  [Guid("9B8B3A33-88D6-3DF3-9D4F-1DB684AA108B")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IpfcParameter : IpfcBaseParameter
  {
    IpfcUnit Units
    {
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }
    
    [return: MarshalAs(UnmanagedType.Interface)]
    IpfcParamValue GetScaledValue();
    /// <summary>
    /// The units argument is marshalled as a VARIANT, so a null reference arrives as an empty
    /// VARIANT rather than a null interface pointer.
    /// </summary>
    void SetScaledValue([In, MarshalAs(UnmanagedType.Interface)] IpfcParamValue _value, [In, MarshalAs(UnmanagedType.Struct)] object _Units);
  }
  
  [ComImport]
  [Guid("D90E995D-AF01-3193-83CD-2AE5A600CEC4")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IpfcParameterOwner
  {
    
    [return: MarshalAs(UnmanagedType.Interface)]
    IpfcParameter GetParam([In, MarshalAs(UnmanagedType.BStr)] string _Name);
    
    [return: MarshalAs(UnmanagedType.Interface)]
    CpfcParameters ListParams();
  }
  
  [ComImport]
  [Guid("48A4E651-4921-336F-A217-73159AC2A2BC")]
  public interface IpfcParameters : System.Collections.IEnumerable
  {
    IpfcParameter this[[In] int lIndex]
    {
      [DispId(0)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }
    
    [DispId(1610743810)]
    int Count { get; }
  }
  
  [ComImport]
  [Guid("BF5BFD46-BDDD-3204-A247-37AC4EF62D77")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface IpfcWindow
  {
    IpfcModel Model
    {
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }
  }
}
