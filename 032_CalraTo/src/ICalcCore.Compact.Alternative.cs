/*
 * Defines the COM-visible dual interface of the calculation core with fixed dispatch IDs: two load
 * methods that report success as a bool, and three calculate methods that take their inputs as a
 * params array or as one object.
 */
using System;
using System.Runtime.InteropServices;

namespace CalraTo
{
  [ComVisible(true)]
  [GuidAttribute("41958F15-EB85-49F0-BA24-C27B62BDEF9C")]
  [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICalcCore
    {
      [DispId(1)]
      bool Load();

      [DispId(2)]
      bool LoadFromFile(String path);

      [DispId(3)]
      double Calculate(int outParamIndex, params double[] inParams);

      [DispId(4)]
      double[] CalculateVector(params double[] inParams);

      [DispId(5)]
      double CalculateVar(int outParamIndex, object inParams);
    }
}
