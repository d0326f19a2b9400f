/*
 * Declares a delegate that takes parameter names as an object and returns a bool.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using Microsoft.Vbe.Interop;

namespace nmProjSettings
{
  public delegate bool CheckParamNamesEventHandler(System.Object oParamNames);
}
